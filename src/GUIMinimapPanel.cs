/*
 * Builds a minimap panel from four floats passed to a GUIPanel, with zero-sized rects for the font
 * calculator and a black fill at half alpha.
 */
using UnityEngine;

/// <summary>
/// GUIMinimapPanel.
/// </summary>
public class GUIMinimapPanel : GUIPanelEx {

	/// <summary>
	/// Initializes a new instance of the <see cref="GUIMinimapPanel"/> class.
	/// </summary>
	/// <param name="f">The array of float.</param>
	public GUIMinimapPanel( float[] f ) {
		// Any other array length leaves the panel, calculator and colour unset and only logs, and
		// only in debug builds.
		if ( f.Length == 4 ) {
			panel_ = new GUIPanel( f[0], f[1], f[2], f[3] , 1 );
			calc_ = new GUIFontCalculator( RectHelper.zero, RectHelper.zero, Vector2.zero, Vector2.zero, GUIFontCalculator.DEFAULT_GAP );
			color_ = new Color( 0,0,0,0.5f );
		}
		else {
			if ( Debug.isDebugBuild ) {
				Debug.Log( "invalid array length[4] " + f.Length );
			}
		}
	}

}

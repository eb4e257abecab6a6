using UnityEngine;

/// <summary>
/// Base of the built panels: the panel, the font calculator for its text and its fill colour.
/// </summary>
public class GUIPanelEx
{
	protected GUIPanel panel_;
	protected GUIFontCalculator calc_;
	protected Color color_;
}

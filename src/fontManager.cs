/*
 * Loads a font description text and its texture from Resources by language and style, keeps both
 * in static fields shared by every caller, and applies them to a SpriteText's material.
 */
using UnityEngine;

public class fontManager : MonoBehaviour
{
	static TextAsset fontTxt;
	static Texture2D texture;
	
	//直接读取Resources下的字体文件
	//如果没有fnt转换成txt的情况下 使用这种方法
	public static void loadFont(SpriteText st,string lang,string effect) 
	{
		// For lang "en" and effect "normal" this gives "i18n/Fonts/en-normal-txt" for the text and
		// "i18n/Fonts/en-normal" for the texture.
		string fntfile = "i18n/Fonts/" + lang + "-" + effect + "-txt";
		string tmtfile = "i18n/Fonts/" + lang + "-" + effect ;
		fontTxt = (TextAsset)Resources.Load(fntfile);
		texture = (Texture2D)Resources.Load(tmtfile,typeof(Texture2D));
	}
	

	public static SpriteText setFont(SpriteText st,string lang,string effect)
	{
		// Loads only when nothing is cached, so a later call with another lang or effect reuses
		// the first font; changeFont always reloads.
		if(fontTxt == null)
		{
			loadFont(st,lang,effect);
		}
		st.renderer.material.SetTexture("_MainTex",texture);
		st.SetFont(fontTxt,st.renderer.material);
		
		return st;
	}
	//直接读取Resources下的字体文件
	public static SpriteText changeFont(SpriteText st,string lang,string effect)
	{
		loadFont(st,lang,effect);
		return setFont(st,lang,effect);
	}
	public static SpriteText changeFont(SpriteText st,string lang)
	{
		string effect="normal";
		return changeFont(st,lang,effect);		
	}
	
}

/*
 * Loads an image from a URL onto the background sprite of the enclosing popup: SetMessageBox finds
 * the child named "BG", stores the URL and starts LoadURLImage, which waits for the download and
 * swaps the texture in.
 */
using UnityEngine;
using System.Collections;

public class msgBox_URL : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares the URL, texture and sprite.
	/// </summary>
	private static string	strURL			= string.Empty;
	private static Texture texture;
	private static AutoSprite sprBG;
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
				
	}
	
	private void SetMessageBox(string strURL) {
	    Component[]spriteTextArray = transform.parent.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
		for(int i=0; i<spriteTextArray.Length; i++){
			if(spriteTextArray[i].name == "BG"){
				sprBG = (AutoSprite) spriteTextArray[i];
			}
		}
		msgBox_URL.strURL = strURL;
	    StartCoroutine(LoadURLImage());
	}
	
	private IEnumerator LoadURLImage()
	{
		WWW	www	= new WWW(strURL);
	    yield return www;

		if(www.error == null) {
			// Frees the previous download before replacing it.
			if(texture != null) {
				Destroy(texture);
			}
			texture = (Texture)www.texture;
			sprBG.renderer.material.mainTexture = texture;
		}
		else {
			Debug.Log("_____@ [msgBox_URL.cs] LoadURLImage___Error : " + www.error);
		}
	    yield return www;
		www.Dispose();
	}
}

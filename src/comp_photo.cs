/*
 * Shows the player's photo on an AutoSprite and moves it between native Android code, KartOptions
 * and the server. Start shows stored image bytes from KartOptions.myPhotoString when they exist.
 * getphoto and getSave ask the native class to take or save a photo. SetTextureString takes a
 * Base64 string, stores the decoded bytes, shows them and sends a photo-upload message. The
 * SetTexture overloads swap the displayed texture directly.
 */
using UnityEngine;
using System.Collections;
using System;
using NXMP;

public class comp_photo : MonoBehaviour {

	public AutoSprite texture;

	// Use this for initialization
	void Start () {
		if( KartOptions.Instance.myPhotoString != null)
		{
			// 64x64 is only a starting size, because LoadImage resizes the texture to the decoded
			// PNG or JPG.
			Texture2D tex = new Texture2D(64,64);
			tex.LoadImage(KartOptions.Instance.myPhotoString);
			texture.renderer.material.SetTexture("_MainTex",tex);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void getphoto()
	{
		Debug.Log("takePhoto");
		AndroidJavaClass ajc = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
		// Calls the native class's static TakePhoto with an action string; getSave calls the same
		// method with takeSave.
		ajc.CallStatic ("TakePhoto", "takePhoto");
	}

	void getSave(){
		  Debug.Log("takeSave");
		  AndroidJavaClass ajc = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
		  ajc.CallStatic ("TakePhoto", "takeSave");
	}
	void showNormal(){
		string path = string.Format("Prefabs/default/controller/comp_normalPhoto");
		GameObject compPrefabs = (GameObject)Resources.Load(path);
		Instantiate(compPrefabs);
	}


	void backBtn()
	{
		Destroy(gameObject.transform.parent.gameObject);
	}

	void upphoto()
	{
		// Upload is requested only when photo bytes exist; the message itself carries just the two
		// ints passed to Initialize.
		if (KartOptions.Instance.myPhotoString != null) {
			MonoBehaviourMessage2Param<int, int> eventmsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
			eventmsg.Initialize (0, (int)MsgClass_0.CL0_PHOTO_UPLOAD);
			MonoBehaviourExCenter.Instance.SendMessage ((int)MonoBehaviourMessageChannel.CHANNEL_0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, eventmsg);
		}
	}

	/// <summary>
	/// Sets the texture.
	/// </summary>
	public void SetTexture(){
		Debug.Log("LoadTexture1");
		Texture2D tex = new Texture2D(64,64);
		tex.LoadImage(KartOptions.Instance.myPhotoString);
		texture.renderer.material.SetTexture("_MainTex",tex);
	}

	public void SetTexture(Texture photoTextture){
		texture.renderer.material.SetTexture("_MainTex",photoTextture);
	}

	public void SetTexture(Texture2D ConvertPNG){
		texture.renderer.material.SetTexture("_MainTex",ConvertPNG);
	}

	void SetTextureString(string str){
		Debug.Log(str.Length);
		Debug.Log (str);
		KartOptions.Instance.length = str.Length;
		// An invalid Base64 string throws FormatException here, after length has been set but
		// before the stored bytes or the texture change.
		KartOptions.Instance.myPhotoString = Convert.FromBase64String (str);
		Texture2D tex = new Texture2D (16, 16);
		tex.LoadImage (KartOptions.Instance.myPhotoString);
		texture.renderer.material.SetTexture ("_MainTex", tex);
		Debug.Log (KartOptions.Instance.myPhotoString);
		MonoBehaviourMessage2Param<int, int> eventmsg = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage (MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
		eventmsg.Initialize (0, (int)MsgClass_0.CL0_PHOTO_UPLOAD);
		MonoBehaviourExCenter.Instance.SendMessage ((int)MonoBehaviourMessageChannel.CHANNEL_0, (int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, eventmsg);
	}

	private IEnumerator LoadTexture(string name) {
		string path = "file://" + Application.persistentDataPath +"/"+name;
		Debug.Log("LoadTexture2"+path);
		WWW www = new WWW(path);
		while (!www.isDone)
		{
			
		}
		yield return www;
		Debug.Log("LoadTexture3");
		Debug.Log("LoadTexture4");
	}


}

using UnityEngine;

public class list_help_sub4 : MonoBehaviour {
	public Texture2D	tex360;
	public Texture2D	tex91;
	public Texture2D	texUC;
	public UIButton		help5;

	// Use this for initialization
	void Start () {
		// Store types 2, 6 and 5 each get their own help artwork; any other store keeps the
		// texture set on the button.
		if(iOSUtil.STORE_TYPE == 2)	{//360
			help5.renderer.material.SetTexture("_MainTex", tex360);
		}else if(iOSUtil.STORE_TYPE == 6){//uc
			help5.renderer.material.SetTexture("_MainTex", texUC);
		}else if(iOSUtil.STORE_TYPE == 5){
			help5.renderer.material.SetTexture("_MainTex", tex91);
		}
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Receives login, logout and publish results by method name, logs each one, and forwards it to the
 * static Facebook class. DontDestroyOnLoad keeps the receiving object alive across scene loads, so
 * results arriving after a scene change still find a target.
 */
using UnityEngine;

// The purpose of this script it to pass callbacks from the native code (Java or Obj-C) to Unity's C# and send
// these functions to the proper classes.

// While we could just call these functions directly from the plugins scripts, usually that file is intended for
// reusable components that are dropped into a project.  Instead, this script is intended to centralize all of
// invokations for callbacks.  

// If you move this script to another project, it may be necessary to update the Game Controller object name
// in Android and iOS.  You can also just move the GameObject to match the existing one in your scene.  
public class FBCallback : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void FacebookLoginSuccess(string accessToken)
	{
		Debug.Log("\n\ncallback: FacebookLoginSuccess\n\n");
		
		// pass the login information up to the Facebook singleton object
		Facebook.FacebookLoginSuccess(accessToken);
	}
	
	void FacebookLoginFailure(string msg)
	{
		Debug.Log("\n\ncallback: FacebookLoginFailure\n\n");
		bool user_cancelled = false;
		
		// The failure message carries the cancel state as text: "true" means the user cancelled
		// and "false" means they did not. Any other text is logged and is forwarded as not
		// cancelled.
		if (msg == "true")
			user_cancelled = true;
		else if (msg == "false")
			user_cancelled = false;
		else
			Debug.Log("LoginFailure: Invalid message");
		
		// pass the login information up to the Facebook singleton object
		Facebook.FacebookLoginFailure(user_cancelled);
	}
	
	void FacebookLogoutSuccess(string msg)
	{
		Debug.Log("\n\ncallback: LogoutSuccess\n\n");
		
		Facebook.FacebookLogoutSuccess();
	}
	
	void FacebookPublishSuccess(string msg)
	{
		Debug.Log("\n\ncallback: PublishSuccess\n\n");
		
		Facebook.FacebookPublishSuccess();
	}
	
	void FacebookPublishFailure(string msg)
	{
		Debug.Log("\n\ncallback: PublishFailure\n\n");
		
		Facebook.FacebookPublishFailure();
	}
}

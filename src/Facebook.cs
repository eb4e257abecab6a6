/*
 * Keeps one social session. The native side's answers reach static handlers that write into
 * current_ (the instance that last began a login) or else Inst. FacebookLogin checks state_ once
 * per frame, so the handlers only set fields and resume nothing themselves. The id and token read
 * during login are what FacebookPublish and FacebookUploadPhoto post with, so both need a finished
 * FacebookLogin first.
 */
using System.Collections;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The social session. FacebookLogin asks the native side to log in (its answer comes back through
/// FBCallback to the static handlers), then reads the user from the Graph and gets the ranking
/// server's auth token; failures end it with FacebookCanceledException, FacebookRequestException or
/// TelvimexAuthException. FacebookPublish and FacebookUploadPhoto post to the Graph.
/// </summary>
public class Facebook
{
	public const string GRAPH_URL = "https://graph.facebook.com/";
	public const float LOGIN_TIMEOUT = 60.0f;

	private static Facebook inst_;
	/// <summary>
	/// Set by FacebookLogin, so a subclass instance that overrides BeginLogin receives its own
	/// answers instead of Inst.
	/// </summary>
	private static Facebook current_;

	protected string accessToken_;
	protected string fbid_;
	protected string userName_;
	protected bool loggedIn_;
	protected FbEvent state_ = FbEvent.FB_NONE;

	public static Facebook Inst
	{
		get
		{
			if (inst_ == null)
				inst_ = new Facebook();
			return inst_;
		}
	}

	public string AccessToken { get { return accessToken_; } }
	public string FBID { get { return fbid_; } }
	public string UserName { get { return userName_; } }
	public bool LoggedIn { get { return loggedIn_; } }
	public FbEvent State { get { return state_; } }

	public static void FacebookLoginSuccess(string accessToken)
	{
		Facebook fb = current_ != null ? current_ : Inst;
		fb.accessToken_ = accessToken;
		fb.state_ = FbEvent.FB_LOGIN_SUCCESS;
	}

	public static void FacebookLoginFailure(bool userCancelled)
	{
		Facebook fb = current_ != null ? current_ : Inst;
		fb.state_ = userCancelled ? FbEvent.FB_LOGIN_CANCELED : FbEvent.FB_LOGIN_FAILURE;
	}

	public static void FacebookLogoutSuccess()
	{
		Facebook fb = current_ != null ? current_ : Inst;
		fb.loggedIn_ = false;
		fb.accessToken_ = null;
		fb.state_ = FbEvent.FB_LOGOUT_SUCCESS;
	}

	public static void FacebookPublishSuccess()
	{
		(current_ != null ? current_ : Inst).state_ = FbEvent.FB_PUBLISH_SUCCESS;
	}

	public static void FacebookPublishFailure()
	{
		(current_ != null ? current_ : Inst).state_ = FbEvent.FB_PUBLISH_FAILURE;
	}

	/// <summary>
	/// Starts the native login; the answer arrives in FacebookLoginSuccess or FacebookLoginFailure.
	/// </summary>
	protected virtual void BeginLogin()
	{
		new AndroidJavaClass("com.facebook.android.FacebookPlugin").CallStatic("FacebookLogin");
	}

	public IEnumerator FacebookLogin()
	{
		// state_ is set before BeginLogin, so an answer delivered during that call is not
		// overwritten by FB_LOGGING_IN.
		current_ = this;
		loggedIn_ = false;
		state_ = FbEvent.FB_LOGGING_IN;
		BeginLogin();
		// Time.time is scaled game time, so while Time.timeScale is 0 this 60-second limit never
		// runs out.
		float timeout = Time.time + LOGIN_TIMEOUT;
		while (state_ == FbEvent.FB_LOGGING_IN && Time.time < timeout)
			yield return null;
		if (state_ == FbEvent.FB_LOGIN_CANCELED)
			throw new FacebookCanceledException();
		// Reached on FB_LOGIN_FAILURE, on a timeout that left FB_LOGGING_IN, or on any other
		// answer that ended the wait, such as a logout.
		if (state_ != FbEvent.FB_LOGIN_SUCCESS)
			throw new FacebookRequestException("login failed");

		GetRequest me = new GetRequest(GRAPH_URL + "me");
		me.AddField("access_token", accessToken_);
		yield return me.Run();
		if (me.Error != null)
			throw new FacebookRequestException(me.Error.Message);
		ReadUser(me.Text);

		yield return TelvimexAuth.FetchAuthToken(fbid_, accessToken_);
		// Set only after the auth token step; any throw above leaves loggedIn_ false, as reset at
		// the start of the call.
		loggedIn_ = true;
	}

	protected void ReadUser(string json)
	{
		// GetProperty throws when id or name is missing, and GetString throws when either value is
		// neither a JSON string nor null.
		using (JsonDocument doc = JsonDocument.Parse(json))
		{
			fbid_ = doc.RootElement.GetProperty("id").GetString();
			userName_ = doc.RootElement.GetProperty("name").GetString();
		}
	}

	public IEnumerator FacebookPublish(string title, string comment, string content, string url, string pictureUrl, FacebookDelegate callback)
	{
		PostRequest req = new PostRequest(GRAPH_URL + fbid_ + "/feed");
		req.AddField("access_token", accessToken_);
		req.AddField("message", comment);
		req.AddField("name", title);
		req.AddField("description", content);
		req.AddField("link", url);
		req.AddField("picture", pictureUrl);
		yield return req.Run();
		// Sets state_ directly rather than through FacebookPublishSuccess, so the callback reads
		// the outcome from State.
		state_ = req.Error == null ? FbEvent.FB_PUBLISH_SUCCESS : FbEvent.FB_PUBLISH_FAILURE;
		if (callback != null)
			callback(this);
	}

	/// <summary>
	/// Posts the screen of this frame as a photo.
	/// </summary>
	public IEnumerator FacebookUploadPhoto()
	{
		// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen into the
		// texture.
		yield return new WaitForEndOfFrame();
		Texture2D shot = new Texture2D(Screen.width, Screen.height);
		shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		shot.Apply();

		PostRequest req = new PostRequest(GRAPH_URL + fbid_ + "/photos");
		req.AddField("access_token", accessToken_);
		req.AddBinaryData("source", shot.EncodeToPNG());
		yield return req.Run();
		// There is no callback, so callers learn the outcome only from State after the coroutine
		// ends.
		state_ = req.Error == null ? FbEvent.FB_PUBLISH_SUCCESS : FbEvent.FB_PUBLISH_FAILURE;
	}
}

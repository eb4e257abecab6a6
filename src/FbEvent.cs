/// <summary>
/// The last thing that happened to the social session (Facebook.State).
/// </summary>
public enum FbEvent
{
	FB_NONE = 0,
	FB_LOGGING_IN,
	FB_LOGIN_SUCCESS,
	FB_LOGIN_FAILURE,
	FB_LOGIN_CANCELED,
	FB_LOGOUT_SUCCESS,
	FB_PUBLISH_SUCCESS,
	FB_PUBLISH_FAILURE,
}

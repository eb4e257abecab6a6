/*
 * On Awake, runs a coroutine that fetches an auth token for the mock identity's ID and access
 * token, then logs the token or the exception, only in debug builds.
 */
using UnityEngine;

public class TelvimexAuthTest : MonoBehaviour
{
    public void Awake()
    {
        Facebook telvimexAuth = MockFacebook.Inst;

        TelvimexCoroutine coroutine = new TelvimexCoroutine(
            TelvimexAuth.FetchAuthToken(telvimexAuth.FBID, telvimexAuth.AccessToken), 
            FetchSuccess, FetchFailure);
        StartCoroutine(coroutine);
    }

    public void FetchSuccess()
    {
        if (Debug.isDebugBuild) Debug.Log("success " + TelvimexAuth.AuthToken);
    }

    public void FetchFailure(System.Exception ex)
    {
        if (Debug.isDebugBuild) Debug.Log(ex);
    }
}

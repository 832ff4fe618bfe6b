/*
 * Configures Google Play Games to request an ID token and email, then starts sign-in. The sign-in
 * callback sets the static done and fail flags, and the token callback stores idToken. A caller
 * polls isInitialized to learn when sign-in has either failed or produced a token.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public static class GooglePlaySession
{
    private static PlayGamesClientConfiguration config;
    private static bool done;
    private static bool fail;

    public static string idToken = null;

    //Configure Google Play Games and try to sign in silently
    public static void initialize()
    {
        config = new PlayGamesClientConfiguration.Builder()
            .RequestIdToken()
            .RequestEmail()
            .SetOnIdTokenChange(OnIdTokenChanged)
            .Build();

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // If the user is already authenticated, this call is skipped and SignInCallback does
            // not run here, so done and fail keep their current values.
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
        }
    }

    public static void SignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log("(Google Play Services) Signed in! " + Social.localUser.userName);
            Debug.Log("(Google Play Services) local user id: " + PlayGamesPlatform.Instance.localUser.id.ToString());
            Debug.Log("(Google Play Services) email: " + PlayGamesPlatform.Instance.GetUserEmail().ToString());
            fail = false;
        }
        else
        {
            Debug.Log("(Google Play Services) Sign-in failed...");
            fail = true;
        }

        done = true;
    }

    public static void OnIdTokenChanged(string newIdToken)
    {
        Debug.Log("New Id token received");

        // Empty or null tokens are ignored, so an earlier valid token is kept.
        if (newIdToken != string.Empty && newIdToken != null)
        {
            idToken = newIdToken;
        }
    }

    //Initialized when the sign-in finished with a token, or when it failed
    public static bool isInitialized()
    {
        // fail alone makes this true, so a failed sign-in counts as initialized without a token.
        // Success needs done and also a non-empty idToken, whichever callback arrives last.
        return (done && idToken != string.Empty && idToken != null) || fail;
    }

    public static bool signInFailed()
    {
        return fail;
    }
}

// Stand-in for Firebase Auth and the Firebase app (Firebase, Firebase.Auth, Firebase.Unity.Editor,
// Firebase.Extensions), a sign-in service: it signs in the account that Google Play's stand-in gave
// the token to.
using System;
using System.Threading.Tasks;
using GooglePlayGames;

namespace Firebase
{
    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        internal string databaseUrl;
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        // Runs the continuation on the main thread, in the frame after the task ends.
        public static Task ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            return task.ContinueWith(continuation, UnityEngine.Engine.scheduler);
        }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        // Keeps the URL; nothing connects to it.
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url) { app.databaseUrl = url; }
    }
}

namespace Firebase.Auth
{
    public sealed class Credential
    {
        internal string idToken;
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken) { return new Credential { idToken = idToken }; }
    }

    public sealed class FirebaseUser
    {
        public string UserId { get; internal set; }
        public string Email { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public sealed class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        // Faulted for an empty token or one that Google Play's stand-in never gave.
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string[] account = PlayGamesPlatform.AccountForToken(credential.idToken);
            if (account == null) return Task.FromException<FirebaseUser>(new InvalidOperationException("The id token is not valid."));
            CurrentUser = new FirebaseUser { UserId = account[0], Email = account[1], DisplayName = account[2] };
            return Task.FromResult(CurrentUser);
        }
    }
}

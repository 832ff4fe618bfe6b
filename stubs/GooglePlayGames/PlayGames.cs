// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi), a sign-in service.
// The device's account is the setting PLAY_GAMES_ACCOUNT, "id,email,name"; with none the silent
// sign-in fails, as on a device with no account.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        internal Action<string> onIdTokenChange;

        public sealed class Builder
        {
            readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();
            public Builder RequestIdToken() { return this; }
            public Builder RequestEmail() { return this; }
            public Builder SetOnIdTokenChange(Action<string> callback) { configuration.onIdTokenChange = callback; return this; }
            public PlayGamesClientConfiguration Build() { return configuration; }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        static readonly Dictionary<string, string[]> tokens = new Dictionary<string, string[]>();
        static PlayGamesClientConfiguration configuration;
        readonly LocalUser user = new LocalUser();
        string email = "";

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public ILocalUser localUser { get { return user; } }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }

        // From here on Social.localUser is this platform's user.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        internal static string[] AccountForToken(string token)
        {
            return token != null && tokens.TryGetValue(token, out string[] account) ? account : null;
        }

        // The id-token callback gets a token for the account before the sign-in callback answers.
        public void Authenticate(Action<bool> callback, bool silent)
        {
            // silent is ignored here. The real platform may show a sign-in screen when it is
            // false.
            string setting = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT");
            string[] account = string.IsNullOrEmpty(setting) ? null : setting.Split(',');
            if (account == null || account.Length != 3)
            {
                callback(false);
                return;
            }
            user.id = account[0];
            email = account[1];
            user.userName = account[2];
            user.authenticated = true;
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = account;
            if (configuration != null && configuration.onIdTokenChange != null) configuration.onIdTokenChange(token);
            callback(true);
        }

        public string GetUserEmail() { return email; }

        /// <summary>
        /// Always answers true without sending anything, unlike the real platform.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("(Play Games stand-in) achievement " + achievementID + " at " + progress);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("(Play Games stand-in) score " + score + " on " + board);
            callback(true);
        }
    }
}

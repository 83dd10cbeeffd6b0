// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform, PlayGamesLocalUser,
// GooglePlayGames.BasicApi.PlayGamesClientConfiguration): a sign-in service. Activate makes the
// platform Social.Active; Authenticate signs the local user in and answers true; score and progress
// reports are printed and answered; the screens print that they open.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi {
    public struct PlayGamesClientConfiguration {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        /// <summary>
        /// The builder is dropped: this stub stores no settings, and EnableSavedGames turns nothing
        /// on, unlike the plugin, where it enables the saved-games API.
        /// </summary>
        private PlayGamesClientConfiguration(Builder builder) {
        }

        public class Builder {
            public Builder EnableSavedGames() {
                return this;
            }

            public PlayGamesClientConfiguration Build() {
                return new PlayGamesClientConfiguration(this);
            }
        }
    }
}

namespace GooglePlayGames {
    public class PlayGamesLocalUser : ILocalUser {
        private bool signedIn;

        internal PlayGamesLocalUser() {
        }

        public bool authenticated { get { return signedIn; } }
        public string userName { get { return signedIn ? "Player" : string.Empty; } }
        /// <summary>
        /// While signed in, the name and id are fixed values here, whereas the plugin gives the
        /// signed-in player's own.
        /// </summary>
        public string id { get { return signedIn ? "g00000000000000000001" : string.Empty; } }

        /// <summary>
        /// No sign-in screen appears and the user cannot cancel here, unlike the plugin, where
        /// sign-in can fail and the callback then gets false.
        /// </summary>
        public void Authenticate(Action<bool> callback) {
            signedIn = true;
            Debug.Log("PlayGamesPlatform: signed in as " + userName);
            if (callback != null) {
                callback(true);
            }
        }

        internal void SignOut() {
            signedIn = false;
        }
    }

    public class PlayGamesPlatform : ISocialPlatform {
        private static volatile PlayGamesPlatform sInstance = null;

        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        private PlayGamesPlatform() {
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance {
            get {
                if (sInstance == null) {
                    InitializeInstance(PlayGamesClientConfiguration.DefaultConfiguration);
                }
                return sInstance;
            }
        }

        /// <summary>
        /// The configuration is ignored here; the plugin keeps it for the client it creates.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
            if (sInstance != null) {
                Debug.Log("PlayGamesPlatform already initialized. Ignoring this call.");
                return;
            }
            sInstance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            if (DebugLogEnabled) {
                Debug.Log("PlayGamesPlatform activated: " + Social.Active);
            }
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public bool IsAuthenticated() {
            return user.authenticated;
        }

        public void SignOut() {
            user.SignOut();
            Debug.Log("PlayGamesPlatform: signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (!IsAuthenticated()) {
                Debug.LogError("ReportScore can only be called after authentication.");
                if (callback != null) {
                    callback(false);
                }
                return;
            }
            Debug.Log("ReportScore " + score + " to " + board);
            if (callback != null) {
                callback(true);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            if (!IsAuthenticated()) {
                Debug.LogError("ReportProgress can only be called after authentication.");
                if (callback != null) {
                    callback(false);
                }
                return;
            }
            Debug.Log("ReportProgress " + progress + " to " + achievementID);
            if (callback != null) {
                callback(true);
            }
        }

        public void ShowAchievementsUI() {
            Debug.Log("PlayGamesPlatform: the achievements screen opens");
        }

        public void ShowLeaderboardUI() {
            Debug.Log("PlayGamesPlatform: the leaderboards screen opens");
        }

        public void ShowLeaderboardUI(string leaderboardId) {
            Debug.Log("PlayGamesPlatform: the leaderboard screen opens: " + leaderboardId);
        }
    }
}

// Stand-in for Unity's social API: UnityEngine.Social, UnityEngine.SocialPlatforms (ISocialPlatform,
// ILocalUser, IUserProfile, the default Local platform) and UnityEngine.SocialPlatforms.GameCenter
// (GameCenterPlatform). A sign-in service: Authenticate signs the local user in and answers true;
// score and progress reports are printed and answered; the screens print that they open.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
    public interface IUserProfile {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>The platform Social.Active holds until another is activated.</summary>
    public class Local : ISocialPlatform {
        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback) {
            Debug.Log("Social: ReportScore " + score + " to " + board);
            if (callback != null) {
                callback(user.authenticated);
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Debug.Log("Social: ReportProgress " + progress + " to " + achievementID);
            if (callback != null) {
                callback(user.authenticated);
            }
        }

        public void ShowAchievementsUI() {
            Debug.Log("Social: the achievements screen opens");
        }

        public void ShowLeaderboardUI() {
            Debug.Log("Social: the leaderboard screen opens");
        }

        private class LocalUser : ILocalUser {
            public bool authenticated { get; private set; }
            public string userName { get { return authenticated ? "Local User" : "Uninitialized"; } }
            public string id { get { return authenticated ? "1000" : "0"; } }

            public void Authenticate(Action<bool> callback) {
                authenticated = true;
                Debug.Log("Social: local user signed in");
                if (callback != null) {
                    callback(true);
                }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {
    /// <summary>
    /// ShowDefaultAchievementCompletionBanner does nothing here on any platform. Unity's version
    /// sets, on iOS, whether Game Center shows its banner when an achievement completes.
    /// </summary>
    public class GameCenterPlatform {
        /// <summary>Only acts on iOS.</summary>
        public static void ShowDefaultAchievementCompletionBanner(bool value) {
        }    }
}

namespace UnityEngine {
    public static class Social {
        private static ISocialPlatform active;

        /// <summary>
        /// Made lazily as Local on every platform, where Unity picks the Game Center platform on
        /// iOS.
        /// </summary>
        public static ISocialPlatform Active {
            get {
                if (active == null) {
                    active = new Local();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI() {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI() {
            Active.ShowLeaderboardUI();
        }
    }
}

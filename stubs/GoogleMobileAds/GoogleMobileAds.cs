// Stand-in for the Google Mobile Ads plugin (namespace GoogleMobileAds.Api: MobileAds, AdRequest,
// AdSize, AdPosition, InterstitialAd, RewardBasedVideoAd, Reward, AdFailedToLoadEventArgs,
// CustomNativeEventArgs). An ad service: an ad loads at once (OnAdLoaded is raised inside LoadAd), and
// Show opens and closes it at once (for a rewarded video OnAdRewarded, then OnAdClosed, all inside
// Show). A shown ad must be loaded again.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {
    public class MobileAds {
        public static void Initialize(string appId) {
            Debug.Log("MobileAds: initialized " + appId);
        }
    }

    public class AdRequest {
        private AdRequest() {
        }

        public class Builder {
            public AdRequest Build() {
                return new AdRequest();
            }
        }
    }

    public class AdSize {
    }

    public enum AdPosition {
    }

    public class AdFailedToLoadEventArgs : EventArgs {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs {
    }

    public class Reward : EventArgs {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// This stub never raises OnAdFailedToLoad, so every load succeeds; the plugin raises it
        /// when no ad can be served.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) {
            loaded = true;
            Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " loaded");
            if (OnAdLoaded != null) {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded() {
            return loaded;
        }

        public void Show() {
            if (!loaded) {
                Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " is not ready to be shown");
                return;
            }
            loaded = false;
            Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " opens");
            Debug.Log("GoogleMobileAds: interstitial " + adUnitId + " closes");
            if (OnAdClosed != null) {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Destroy here only marks the ad unloaded, while the plugin also releases the ad's native
        /// resources.
        /// </summary>
        public void Destroy() {
            loaded = false;
        }
    }

    public class RewardBasedVideoAd {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd() {
        }

        public static RewardBasedVideoAd Instance {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId) {
            this.adUnitId = adUnitId;
            loaded = true;
            Debug.Log("GoogleMobileAds: rewarded video " + adUnitId + " loaded");
            if (OnAdLoaded != null) {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded() {
            return loaded;
        }

        public void Show() {
            if (!loaded) {
                Debug.Log("GoogleMobileAds: rewarded video is not ready to be shown");
                return;
            }
            loaded = false;
            Debug.Log("GoogleMobileAds: rewarded video " + adUnitId + " opens");
            // The reward is fixed at 1 of type "reward"; the plugin passes the type and amount set
            // up for the ad unit.
            var reward = new Reward() { Type = "reward", Amount = 1 };
            Debug.Log("GoogleMobileAds: rewarded video " + adUnitId + " rewards " + reward.Amount + " " + reward.Type);
            if (OnAdRewarded != null) {
                OnAdRewarded(this, reward);
            }
            Debug.Log("GoogleMobileAds: rewarded video " + adUnitId + " closes");
            if (OnAdClosed != null) {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}

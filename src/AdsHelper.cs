using GoogleMobileAds.Api;

/// <summary>
/// The game's two ads over Google Mobile Ads: an interstitial (normalAd) and a rewarded video
/// (rewardedAd). Initialize sets them up and starts loading both.
/// </summary>
public static class AdsHelper {
    public enum Result {
        /// <summary>Shown to the end (a rewarded ad: the user earned the reward).</summary>
        Finished,
        /// <summary>Closed before the reward.</summary>
        Skipped,
        /// <summary>Not shown.</summary>
        Failed
    }

    // Google's published test ids.
    static readonly string appId = "ca-app-pub-3940256099942544~3347511713";
    static readonly string interstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";
    static readonly string rewardedAdUnitId = "ca-app-pub-3940256099942544/5224354917";

    public static AdsProvider normalAd;
    public static AdsProvider rewardedAd;

    /// <summary>
    /// Runs once; later calls do nothing.
    /// </summary>
    public static void Initialize() {
        if (normalAd != null) {
            return;
        }

        MobileAds.Initialize(appId);
        normalAd = new AdMobInterstitialAd(interstitialAdUnitId);
        rewardedAd = new AdMobRewardedAd(rewardedAdUnitId);
        normalAd.StartLoad();
        rewardedAd.StartLoad();
    }
}

using System;

using GoogleMobileAds.Api;

/// <summary>
/// A rewarded video ad over the RewardBasedVideoAd singleton. Show's action gets Finished when the
/// user earned the reward and the ad closed, Skipped when it closed without the reward; then the
/// next ad loads.
/// </summary>
class AdMobRewardedAd : AdMobAd {
    RewardBasedVideoAd ad;
    bool rewarded;

    public AdMobRewardedAd(string adUnitId) : base(adUnitId) {
        ad = RewardBasedVideoAd.Instance;
        ad.OnAdLoaded += HandleAdLoaded;
        ad.OnAdFailedToLoad += HandleAdFailedToLoad;
        ad.OnAdRewarded += HandleAdRewarded;
        ad.OnAdClosed += HandleAdClosed;
    }

    public override bool IsLoaded {
        get { return ad != null && ad.IsLoaded(); }
    }

    /// <summary>
    /// False when an ad is already loading or loaded, or after Destroy.
    /// </summary>
    public override bool StartLoad() {
        if (ad == null || loading || IsLoaded) {
            return false;
        }

        loading = true;
        ad.LoadAd(new AdRequest.Builder().Build(), adUnitId);
        return true;
    }

    protected override void ShowAd() {
        rewarded = false;
        ad.Show();
    }

    /// <summary>
    /// The singleton ad stays; this provider stops listening to it.
    /// </summary>
    public override void Destroy() {
        if (ad != null) {
            ad.OnAdLoaded -= HandleAdLoaded;
            ad.OnAdFailedToLoad -= HandleAdFailedToLoad;
            ad.OnAdRewarded -= HandleAdRewarded;
            ad.OnAdClosed -= HandleAdClosed;
            ad = null;
        }
        loading = false;
    }

    void HandleAdRewarded(object sender, Reward args) {
        rewarded = true;
    }

    void HandleAdClosed(object sender, EventArgs args) {
        var result = rewarded ? AdsHelper.Result.Finished : AdsHelper.Result.Skipped;
        rewarded = false;
        OnClosed(result);
    }
}

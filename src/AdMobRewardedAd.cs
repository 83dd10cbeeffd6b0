using System;
using UnityEngine;

using GoogleMobileAds.Api;

/// <summary>
/// A rewarded video ad over the RewardBasedVideoAd singleton. Show's action gets Finished when the
/// user earned the reward and the ad closed, Skipped when it closed without the reward; then the
/// next ad loads.
/// </summary>
class AdMobRewardedAd : AdsProvider {
    readonly string adUnitId;
    RewardBasedVideoAd ad;
    bool loading;
    bool rewarded;
    Action<AdsHelper.Result> onResult;

    public AdMobRewardedAd(string adUnitId) {
        this.adUnitId = adUnitId;
        ad = RewardBasedVideoAd.Instance;
        ad.OnAdLoaded += HandleAdLoaded;
        ad.OnAdFailedToLoad += HandleAdFailedToLoad;
        ad.OnAdRewarded += HandleAdRewarded;
        ad.OnAdClosed += HandleAdClosed;
    }

    public bool IsLoading {
        get { return loading; }
    }

    public bool IsLoaded {
        get { return ad != null && ad.IsLoaded(); }
    }

    /// <summary>
    /// False when an ad is already loading or loaded, or after Destroy.
    /// </summary>
    public bool StartLoad() {
        if (ad == null || loading || IsLoaded) {
            return false;
        }

        loading = true;
        ad.LoadAd(new AdRequest.Builder().Build(), adUnitId);
        return true;
    }

    /// <summary>
    /// Without a loaded ad, action gets Failed at once and this returns false. action may be
    /// null.
    /// </summary>
    public bool Show(Action<AdsHelper.Result> action) {
        if (!IsLoaded) {
            if (action != null) {
                action(AdsHelper.Result.Failed);
            }
            return false;
        }

        rewarded = false;
        onResult = action;
        ad.Show();
        return true;
    }

    /// <summary>
    /// The singleton ad stays; this provider stops listening to it.
    /// </summary>
    public void Destroy() {
        if (ad != null) {
            ad.OnAdLoaded -= HandleAdLoaded;
            ad.OnAdFailedToLoad -= HandleAdFailedToLoad;
            ad.OnAdRewarded -= HandleAdRewarded;
            ad.OnAdClosed -= HandleAdClosed;
            ad = null;
        }
        loading = false;
    }

    void HandleAdLoaded(object sender, EventArgs args) {
        loading = false;
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        loading = false;
        Debug.Log("Rewarded ad failed to load: " + args.Message);
    }

    void HandleAdRewarded(object sender, Reward args) {
        rewarded = true;
    }

    void HandleAdClosed(object sender, EventArgs args) {
        var result = rewarded ? AdsHelper.Result.Finished : AdsHelper.Result.Skipped;
        rewarded = false;
        var action = onResult;
        onResult = null;
        if (action != null) {
            action(result);
        }
        StartLoad();
    }
}

using System;
using UnityEngine;

using GoogleMobileAds.Api;

/// <summary>
/// An interstitial ad. Each load makes a new InterstitialAd; after one is shown and closed the
/// next one loads.
/// </summary>
class AdMobInterstitialAd : AdsProvider {
    readonly string adUnitId;
    InterstitialAd ad;
    bool loading;
    Action<AdsHelper.Result> onResult;

    public AdMobInterstitialAd(string adUnitId) {
        this.adUnitId = adUnitId;
    }

    public bool IsLoading {
        get { return loading; }
    }

    public bool IsLoaded {
        get { return ad != null && ad.IsLoaded(); }
    }

    /// <summary>
    /// False when an ad is already loading or loaded.
    /// </summary>
    public bool StartLoad() {
        if (loading || IsLoaded) {
            return false;
        }

        Destroy();
        loading = true;
        ad = new InterstitialAd(adUnitId);
        ad.OnAdLoaded += HandleAdLoaded;
        ad.OnAdFailedToLoad += HandleAdFailedToLoad;
        ad.OnAdClosed += HandleAdClosed;
        ad.LoadAd(new AdRequest.Builder().Build());
        return true;
    }

    /// <summary>
    /// Without a loaded ad, action gets Failed at once and this returns false; else action gets
    /// Finished when the ad closes. action may be null.
    /// </summary>
    public bool Show(Action<AdsHelper.Result> action) {
        if (!IsLoaded) {
            if (action != null) {
                action(AdsHelper.Result.Failed);
            }
            return false;
        }

        onResult = action;
        ad.Show();
        return true;
    }

    public void Destroy() {
        if (ad != null) {
            ad.OnAdLoaded -= HandleAdLoaded;
            ad.OnAdFailedToLoad -= HandleAdFailedToLoad;
            ad.OnAdClosed -= HandleAdClosed;
            ad.Destroy();
            ad = null;
        }
        loading = false;
    }

    void HandleAdLoaded(object sender, EventArgs args) {
        loading = false;
    }

    void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        loading = false;
        Debug.Log("Interstitial ad failed to load: " + args.Message);
    }

    void HandleAdClosed(object sender, EventArgs args) {
        var action = onResult;
        onResult = null;
        if (action != null) {
            action(AdsHelper.Result.Finished);
        }
        StartLoad();
    }
}

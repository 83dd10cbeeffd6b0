using System;
using UnityEngine;

using GoogleMobileAds.Api;

/// <summary>
/// What the game's two Google Mobile Ads providers share: the loading flag, Show with its result
/// callback, and loading the next ad once one has closed.
/// </summary>
abstract class AdMobAd : AdsProvider {
    protected readonly string adUnitId;
    protected bool loading;
    Action<AdsHelper.Result> onResult;

    protected AdMobAd(string adUnitId) {
        this.adUnitId = adUnitId;
    }

    public bool IsLoading {
        get { return loading; }
    }

    public abstract bool IsLoaded { get; }

    public abstract bool StartLoad();

    public abstract void Destroy();

    protected abstract void ShowAd();

    /// <summary>
    /// Without a loaded ad, action gets Failed at once and this returns false; else action gets
    /// the result when the ad closes. action may be null.
    /// </summary>
    public bool Show(Action<AdsHelper.Result> action) {
        if (!IsLoaded) {
            if (action != null) {
                action(AdsHelper.Result.Failed);
            }
            return false;
        }

        onResult = action;
        ShowAd();
        return true;
    }

    protected void HandleAdLoaded(object sender, EventArgs args) {
        loading = false;
    }

    protected void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        loading = false;
        Debug.Log(GetType().Name + " failed to load: " + args.Message);
    }

    /// <summary>
    /// The ad closed: Show's action gets the result, then the next ad loads.
    /// </summary>
    protected void OnClosed(AdsHelper.Result result) {
        var action = onResult;
        onResult = null;
        if (action != null) {
            action(result);
        }
        StartLoad();
    }
}

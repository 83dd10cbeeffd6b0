using System;

using GoogleMobileAds.Api;

/// <summary>
/// An interstitial ad. Each load makes a new InterstitialAd; Show's action gets Finished when it
/// closes, then the next one loads.
/// </summary>
class AdMobInterstitialAd : AdMobAd {
    InterstitialAd ad;

    public AdMobInterstitialAd(string adUnitId) : base(adUnitId) {
    }

    public override bool IsLoaded {
        get { return ad != null && ad.IsLoaded(); }
    }

    /// <summary>
    /// False when an ad is already loading or loaded.
    /// </summary>
    public override bool StartLoad() {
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

    protected override void ShowAd() {
        ad.Show();
    }

    public override void Destroy() {
        if (ad != null) {
            ad.OnAdLoaded -= HandleAdLoaded;
            ad.OnAdFailedToLoad -= HandleAdFailedToLoad;
            ad.OnAdClosed -= HandleAdClosed;
            ad.Destroy();
            ad = null;
        }
        loading = false;
    }

    void HandleAdClosed(object sender, EventArgs args) {
        OnClosed(AdsHelper.Result.Finished);
    }
}

using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common {
    /// <summary>
    /// Interface to load banner ads.
    /// </summary>
    internal interface IBannerClient {
        /// <summary>
        /// Occurs when an ad is loaded into the banner view.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Occurs when an ad load failure was reported on the banner view.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when one of the banner view thinks if we should open a new activity (for example
        /// because the ad is clicked). The app should pause app-specific operations, such as game
        /// play, when receiving this notification.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Occurs when one of the banner view's Activites is about to be closed. The app can use
        /// this method to resume paused operations.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Occurs when the user is about to return to the application after clicking on an ad.
        /// The app should resume previously paused operations (for example, game play).
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates a BannerView which will load ads with the specified ad unit ID and display them at
        /// the specified position in the screen. A value of AdSize.SmartBanner specifies smart
        /// banners, an alternative is to pass an AdSize which specifies the exact dimensions to use
        /// instead.
        /// </summary>
        /// <param name="adUnitId">the ad unit ID</param>
        /// <param name="adSize">the ad dimensions</param>
        /// <param name="position">the position of the ad</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Load a new ad for display on the banner view.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Displays the previously loaded banner ad.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the banner view from display.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view and frees all associated resources.
        /// </summary>
        void DestroyBannerView();

    } // interface IBannerClient

    /// <summary>
    /// Interface to load native express ads.
    /// </summary>
    internal interface INativeExpressAdClient {
        /// <summary>
        /// Occurs when an ad is loaded into the banner view.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Occurs when an ad load failure was reported on the banner view.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Occurs when one of the banner view thinks if we should open a new activity (for example
        /// because the ad is clicked). The app should pause app-specific operations, such as game
        /// play, when receiving this notification.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Occurs when one of the banner view's Activites is about to be closed. The app can use
        /// this method to resume paused operations.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Occurs when the user is about to return to the application after clicking on an ad.
        /// The app should resume previously paused operations (for example, game play).
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates a NativeExpressAdView which will load ads with the specified ad unit ID and
        /// display them at the specified position in the screen. A value of AdSize.SmartBanner
        /// specifies a smart banner ad view, an alternative is to pass an AdSize which
        /// specifies the exact dimensions to use for the ad view instead.
        /// </summary>
        /// <param name="adUnitId">the ad unit ID</param>
        /// <param name="adSize">the ad dimensions</param>
        /// <param name="position">the position of the ad</param>
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Load a new ad for display on the banner view.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Displays the previously loaded banner ad.
        /// </summary>
        void ShowNativeExpressAdView();

        /// <summary>
        /// Hides the banner view from display.
        /// </summary>
        void HideNativeExpressAdView();

        /// <summary>
        /// Destroys the banner view and frees all associated resources.
        /// </summary>
        void DestroyNativeExpressAdView();

    } // interface INativeExpressAdClient

    /// <summary>
    /// Interface to load an ad.
    /// </summary>
    internal interface IAdLoaderClient {
        /// <summary>
        /// Occurs when an ad is loaded into the banner view.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Occurs when an ad load failure was reported on the banner view.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Load a new ad for display on the banner view.
        /// </summary>
        void LoadAd(AdRequest request);
    } // interface IAdLoaderClient

    /// <summary>
    /// Abstraction of a native custom template object.
    /// </summary>
    internal interface ICustomNativeTemplateClient {
        /// <summary>
        /// Gets the custom template id.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the image byte array.
        /// This should only be called on an asset that is known to be image based.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the list of available asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the raw string.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs the click.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an ad impression. To be called once the ad has been rendered.
        /// </summary>
        void RecordImpression();
    }
} // namespace GoogleMobileAds.Common

/*
 * Contract for one ad source: start a load, check its state, show it with a result callback, and
 * destroy it.
 */
using System;

using GoogleMobileAds.Api;

public interface AdsProvider {
    bool StartLoad();
    bool IsLoading {
        get;
    }
    bool IsLoaded {
        get;
    }

    bool Show(System.Action<AdsHelper.Result> action);
    void Destroy();
} //public interface AdsProvider

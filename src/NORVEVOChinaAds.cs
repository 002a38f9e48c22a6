/*
 * Adapts a native China services binding to the video, static ad and More Apps interfaces as a
 * lazily created singleton. Nearly every member forwards straight to the binding, which holds the
 * ad state, and the class itself keeps none. The one callback, the video-closed event, is
 * subscribed in the constructor and drives the end-of-watch and reward reports.
 */
using UnityEngine;

internal class NORVEVOChinaAds : VideoAdProvider, StaticAdProvider, MoreAppsProvider {
    private static NORVEVOChinaAds _Instance;
    public static NORVEVOChinaAds Instance {
        get {
            if (_Instance == null)
                _Instance = new NORVEVOChinaAds();
            return _Instance;
        }
    }

    private NORVEVOChinaAds()
    {
        NORVEVOChinaServicesListener.VideoAdClosedEvent += HandleVideoAdClosed;
    }

#region VideoAdProvider API
    public void CacheVideo()
    {
    }

    public bool IsVideoAvailable()
    {
        return NORVEVOChinaServicesBinding.IsVideoAdAvailable();
    }

    public void WatchVideo()
    {
        // Pre-watch is reported here, before the video is shown, rather than from an SDK callback.
        // HandleVideoAdClosed reports the matching post-watch.
        PlatformServices.Instance.Ads.HandlePreAdWatch();
        NORVEVOChinaServicesBinding.ShowVideoAd();
    }
#endregion

    public void CacheAd(string inZone)
    {
        NORVEVOChinaServicesBinding.CacheStaticAd(inZone);
    }
    
    public bool IsAdAvailable(string inZone)
    {
        return NORVEVOChinaServicesBinding.IsStaticAdAvailable(inZone);
    }
    
    public void ShowAd(string inZone)
    {
        NORVEVOChinaServicesBinding.ShowStaticAd(inZone);
    }
    
    public void SetShouldDisplayInterstitial(bool inShouldDisplayInterstitial)
    {
        NORVEVOChinaServicesBinding.SetShouldDisplayStaticAd(inShouldDisplayInterstitial);
    }

    public bool HandleStaticAdBackButton()
    {
        return NORVEVOChinaServicesBinding.HandleStaticAdBackButton();
    }

    public bool IsAdShowing
    {
        get { return NORVEVOChinaServicesBinding.IsStaticAdShowing(); }
    }

    private void HandleVideoAdClosed(bool inShouldGiveReward)
    {
        Debug.Log("NORVEVOChinaAds.HandleVideoClosed: " + inShouldGiveReward);
        // Post-watch is reported at once and the reward result 0.5 s later, so listeners see the
        // watch end before the outcome, whether rewarded or not.
        PlatformServices.Instance.Ads.HandlePostAdWatch();
        // Give video watching a bit of time to resolve
        DelayedFunctionCaller.CallAfterDelay(0.5f,
            delegate {
                PlatformServices.Instance.Ads.HandleVideoAdWatched(inShouldGiveReward, string.Empty);
            }
        );
    }

#region MoreAppsProvider API
    public bool ShowMoreApps()
    {
        NORVEVOChinaServicesBinding.ShowMoreApps();
        return true;
    }

    public void CacheMoreApps()
    {
        // Nothing is downloaded here. More Apps is reported as cached when the binding says it
        // should be shown; otherwise nothing is reported.
        if (NORVEVOChinaServicesBinding.ShouldShowMoreApps())
            PlatformServices.Instance.Ads.HandleMoreAppsCached();
    }

    public bool IsMoreAppsShowing
    {
        get { return NORVEVOChinaServicesBinding.IsMoreAppsShowing(); }
    }

    public bool HandleMoreAppsBackButton()
    {
        return NORVEVOChinaServicesBinding.HandleMoreAppsBackButton();
    }
#endregion
}

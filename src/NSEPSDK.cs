/*
 * Adapts the TabTale PSDK to the banner, rewarded-video and static-ad interfaces as a lazily
 * created singleton. The constructor runs PSDK setup and, only if it succeeds, fetches the
 * services and subscribes the listeners. If setup fails, the service fields stay null and any
 * member that uses them throws. Rewarded-ad callbacks relay start, end and reward to
 * PlatformServices.Instance.Ads, and the location shown and closed callbacks maintain the set of
 * zones behind IsAdShowing.
 */
using TabTale.Plugins.PSDK;
using UnityEngine;
using System.Collections.Generic;

public class NSEPSDK : BannerAdProvider, VideoAdProvider, StaticAdProvider {
    private IPsdkRewardedAds _RewardedAds;
    private IPsdkBanners _BannerAds;
    private IPsdkAppLifeCycleManager _AppLifeCycleMgr;
    private IPsdkLocationManagerService _LocationMgrService;
    private static NSEPSDK _Instance;

    /// <summary>
    /// Holds zone names between their shown and closed callbacks. Because it is a set, a repeated
    /// shown callback for one zone counts once and a single close clears it.
    /// </summary>
    private HashSet<string> _ZonesShowingAd = new HashSet<string>();

    public static NSEPSDK Instance {
        get {
            if (_Instance == null)
                _Instance = new NSEPSDK();
            return _Instance;
        }
    }

    private NSEPSDK()
    {
        // Setup is passed null. If it returns false, nothing below runs, including listener
        // subscription.
        if (PSDKMgr.Instance.Setup(null))
        {
            _AppLifeCycleMgr = PSDKMgr.Instance.GetAppLifecycleManager();
            _RewardedAds = PSDKMgr.Instance.GetRewardedAdsService();
            _BannerAds = PSDKMgr.Instance.GetBannersService();
            _LocationMgrService = PSDKMgr.Instance.GetLocationManagerService();
            _AppLifeCycleMgr.SetConfigParams(300, 3600);

            /* Rewarded Ads Listner */
            PsdkRewardedAdsListnerService.Instance.adWillShowEvent += HandleAdWillShow;
            PsdkRewardedAdsListnerService.Instance.adDidCloseEvent += HandleAdDidClose;
            PsdkRewardedAdsListnerService.Instance.adIsNotReadyEvent += HandleAdIsNotReady;
            PsdkRewardedAdsListnerService.Instance.adIsReadyEvent += HandleAdIsReady;
            PsdkRewardedAdsListnerService.Instance.adShouldNotRewardEvent += HandleShouldNotReward;
            PsdkRewardedAdsListnerService.Instance.adShouldRewardEvent += HandleShouldReward;

            /* service listenr */
            PsdkBannersListnerService.Instance.onBannerConfigurationUpdateEvent += HandleBannerConfigurationUpdate;
            PsdkBannersListnerService.Instance.onBannerFailedEvent += HandleBannerFailed;
            PsdkBannersListnerService.Instance.onBannerShownEvent += HandleBannerShown;

            PsdkLocationListnerService.Instance.onLocationLoadedEvent += OnLocationLoaded;
            PsdkLocationListnerService.Instance.onLocationFailedEvent += OnLocationFailed;
            PsdkLocationListnerService.Instance.onShownEvent += OnShown;
            PsdkLocationListnerService.Instance.onClosedEvent += OnClosed;
            PsdkLocationListnerService.Instance.onConfigurationLoadedEvent += OnConfigurationLoaded;
        }
    }

#region VideoAdProvider API
    public void CacheVideo()
    {
    }

    /// <summary>
    /// Readiness is asked of the rewarded-ads service on each call; no local flag is kept.
    /// </summary>
    public bool IsVideoAvailable()
    {
        return _RewardedAds.IsAdReady();
    }

    public void WatchVideo()
    {
        // Pre-watch and post-watch are not reported here; they come from HandleAdWillShow and
        // HandleAdDidClose.
        _RewardedAds.ShowAd();
    }
#endregion

#region BannerAdProvider API
    public void ShowBannerAd(BannerLocation inLocation)
    {
        // The location argument is ignored, since Show takes no location.
        _BannerAds.Show();
    }

    public void HideBannerAd()
    {
        _BannerAds.Hide();
    }

    public bool IsBannerAdVisible()
    {
        return _BannerAds.IsActive();
    }

    public bool IsBannerAdAvailable()
    {
        // Always true, whatever the state of the banner service.
        return true;
    }
#endregion

#region StaticAdProvider API
    public void CacheAd(string inZone)
    {
    }
    
    public bool IsAdAvailable(string inZone)
    {
        // Always true. ShowAd passes the zone straight to the location manager without any
        // readiness check.
        return true;
    }
    
    public void ShowAd(string inZone)
    {
        Debug.Log("NSEPSDK.ShowAd: " + inZone);
        _LocationMgrService.Show(inZone);
    }
    
    public void SetShouldDisplayInterstitial(bool inShouldDisplayInterstitial)
    {
    }

    public bool HandleStaticAdBackButton()
    {
        return false;
    }

    public bool IsAdShowing
    {
        get { return _ZonesShowingAd.Count > 0; }
    }
#endregion

#region Listeners
    private void HandleAdIsReady()
    {
        Debug.Log("NSEPSDK::HandleAdIsReady!");
    }

    private void HandleAdIsNotReady()
    {
        Debug.Log("NSEPSDK::HandleAdIsNotReady !");
    }

    private void HandleAdWillShow()
    {
        Debug.Log("NSEPSDK::HandleAdWillShow !");
        PlatformServices.Instance.Ads.HandlePreAdWatch();
    }

    private void HandleAdDidClose()
    {
        Debug.Log("NSEPSDK::HandleAdDidClose !");
        PlatformServices.Instance.Ads.HandlePostAdWatch();
    }
    
    private void HandleShouldReward()
    {
        // The reward result goes out 0.5 s after the callback with the fixed name "PSDK".
        // HandleShouldNotReward does the same with false.
        Debug.Log("NSEPSDK::HandleShouldReward !");
        // Give a moment to process everything
        DelayedFunctionCaller.CallAfterDelay(0.5f,
            delegate { PlatformServices.Instance.Ads.HandleVideoAdWatched(true, "PSDK"); }
        );
    }
    
    private void HandleShouldNotReward()
    {
        Debug.Log("NSEPSDK::HandleShouldNotReward !");
        // Give a moment to process everything
        DelayedFunctionCaller.CallAfterDelay(0.5f,
            delegate { PlatformServices.Instance.Ads.HandleVideoAdWatched(false, "PSDK"); }
        );
        
    }

    private void HandleBannerConfigurationUpdate()
    {
        Debug.Log("NSEPSDK.HandleBannerConfigurationUpdate");
    }

    private void HandleBannerFailed()
    {
        Debug.Log("NSEPSDK.HandleBannerFailed");
    }

    private void HandleBannerShown()
    {
        Debug.Log("NSEPSDK.HandleBannerShown");
    }

    private void OnLocationLoaded(string inLocation)
    {
        Debug.Log("NSEPSDK.OnLocationLoaded: " + inLocation);
    }

    private void OnLocationFailed(string inLocation, string inError)
    {
        Debug.Log("NSEPSDK.OnLocationFailed: " + inLocation + " " + inError);
    }

    private void OnShown(string inLocation)
    {
        Debug.Log("NSEPSDK.OnShown: " + inLocation);
        _ZonesShowingAd.Add(inLocation);
    }

    private void OnClosed(string inLocation)
    {
        Debug.Log("NSEPSDK.OnClosed: " + inLocation);
        // Removing a zone that was never shown does nothing.
        _ZonesShowingAd.Remove(inLocation);
    }

    private void OnConfigurationLoaded()
    {
        Debug.Log("NSEPSDK.OnConfigurationLoaded.");
    }
#endregion

    /// <summary>
    /// Has no body; calling it through Instance forces the singleton, and with it PSDK setup, to be
    /// created.
    /// </summary>
    public void EnsureLoaded() {
    }
}

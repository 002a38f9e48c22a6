/*
 * Adapts the Chartboost SDK to three interfaces at once: rewarded video, interstitials keyed by
 * location name, and the More Apps page. The singleton constructor applies the app id and
 * signature, creates a persistent Chartboost GameObject and subscribes every handler, so Instance
 * must be reached before any other member. SDK callbacks update local state: the set of locations
 * with a cached interstitial, whether a rewarded video is ready, and whether More Apps is open.
 * The public query methods read that state rather than asking the SDK, and ad start, end and
 * reward are relayed to PlatformServices.Instance.Ads.
 */
using UnityEngine;
using System.Collections.Generic;

using ChartboostSDK;

public class NORVEVOChartboost : VideoAdProvider, StaticAdProvider, MoreAppsProvider
{
    private bool _IsVideoPlaying;
    private bool _IsOkayToDisplayInterstitial;
    private bool _IsMoreAppsShowing;
    private bool _IsVideoAvailable;
    private bool _HasEverTriedToCacheMoreApps;
    /// <summary>
    /// Holds CBLocation.ToString() values. IsAdAvailable compares caller names against them, so a
    /// match needs the location's string form to equal the name passed in.
    /// </summary>
    private HashSet<string> _LocationsWithCachedAds = new HashSet<string>();

    private static NORVEVOChartboost _Instance;
    public static NORVEVOChartboost Instance {
        get {
            if (_Instance == null)
                _Instance = new NORVEVOChartboost();
            return _Instance;
        }
    }

    protected NORVEVOChartboost()
    {
        InitChartboostSettings();
        GameObject chartboost = new GameObject("Chartboost");
        chartboost.AddComponent<Chartboost>();
        // Keeps the Chartboost component alive across scene loads, matching the lifetime of the
        // singleton that owns it.
        Object.DontDestroyOnLoad(chartboost);

        Chartboost.didDismissInterstitial += HandleInterstitialDismissed;
        Chartboost.didFailToLoadInterstitial += HandleInterstitialLoadFailed;
        Chartboost.didCacheInterstitial += HandleInterstitialCached;
        Chartboost.didDisplayInterstitial += HandleInterstitialShown;

        Chartboost.didCacheMoreApps += HandleCachedMoreApps;
        Chartboost.didFailToLoadMoreApps += HandleFailedToLoadMoreApps;
        Chartboost.didDismissMoreApps += HandleDidDismissMoreApps;
        Chartboost.didDisplayMoreApps += HandleDidShowMoreApps;

        // Chartboost asks this before showing an interstitial. The answer is the flag set through
        // SetShouldDisplayInterstitial, which is false until that is called.
        Chartboost.shouldDisplayInterstitial += ShouldDisplayInterstitial;

        Chartboost.didCacheRewardedVideo += HandleDidCacheRewardedVideo;
        Chartboost.didDismissRewardedVideo += HandleDidDismissRewardedVideo;
        Chartboost.didCompleteRewardedVideo += HandleDidCompleteRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += HandleDidFailToLoadRewardedVideo;
        Chartboost.didDisplayRewardedVideo += HandleDidDisplayRewardedVideo;

        Debug.Log("NORVEVOChartboost.about to try to cache rewarded video and initialized");
    }

    private void InitChartboostSettings()
    {
        CBSettings chartboostSettings = CBSettings.Instance;
        chartboostSettings.iOSAppId = VersionInfo.Instance.Config.ChartboostId;
        chartboostSettings.iOSAppSecret = VersionInfo.Instance.Config.ChartboostSignature;
        chartboostSettings.androidAppId = VersionInfo.Instance.Config.ChartboostId;
        chartboostSettings.androidAppSecret = VersionInfo.Instance.Config.ChartboostSignature;
        chartboostSettings.amazonAppId = VersionInfo.Instance.Config.ChartboostId;
        chartboostSettings.amazonAppSecret = VersionInfo.Instance.Config.ChartboostSignature;

        // Only Amazon store builds change the Android platform index; other builds keep the
        // CBSettings value as it is.
        if (VersionInfo.Instance.PlatformAppStore == PlatformAppStore.AmazonAppStore) {
            chartboostSettings.selectedAndroidPlatformIndex = 1;
        }
    }

#region Chartboost callback functions
    protected void HandleInterstitialDismissed(CBLocation inLocation)
    {
        Debug.Log("Chartboost ad dismissed at location: " + inLocation.ToString());

        // A dismissed location is recached unless its cached entry has already come back, which
        // avoids repeating the request made when the ad was shown.
        if (!_LocationsWithCachedAds.Contains(inLocation.ToString()))
            CacheAd(inLocation);
    }

    protected void HandleInterstitialLoadFailed(CBLocation inLocation, CBImpressionError inError)
    {
        Debug.Log("NORVEVOChartboost.HandleInterstitialLoadFailed " + inLocation + " failed to load: " + inError);
    }

    protected void HandleInterstitialCached(CBLocation inLocation)
    {
        Debug.Log("NORVEVOChartboost.HandleInterstitialCached " + inLocation);
        _LocationsWithCachedAds.Add(inLocation.ToString());
    }

    protected void HandleInterstitialShown(CBLocation inLocation)
    {
        Debug.Log("NORVEVOChartboost.HandleInterstitialShown " + inLocation);
        // Showing consumes the cached ad, so the location leaves the set and a new interstitial is
        // requested right away. HandleInterstitialCached adds the location back when that ad
        // arrives.
        _LocationsWithCachedAds.Remove(inLocation.ToString());

        CacheAd(inLocation);
    }

    protected void HandleCachedMoreApps(CBLocation inLocation)
    {
        Debug.Log("NORVEVOChartboost.HandleCachedMoreApps");
        // Only a successful cache is reported; load failures are just logged.
        PlatformServices.Instance.Ads.HandleMoreAppsCached();
    }

    protected void HandleFailedToLoadMoreApps(CBLocation inLocation, CBImpressionError inError)
    {
        Debug.Log("NORVEVOChartboost.HandleFailedToLoadMoreApps: " + inError + " at location " + inLocation);
    }

    protected void HandleDidShowMoreApps(CBLocation inLocation)
    {
        Debug.Log("HandleDidShowMoreApps");
        _IsMoreAppsShowing = true;
    }

    protected void HandleDidDismissMoreApps(CBLocation inLocation)
    {
        Debug.Log("HandleDidDismissMoreApps");
        _IsMoreAppsShowing = false;
    }
#endregion

#region StaticAdProvider API
    public void SetShouldDisplayInterstitial(bool inIsOkayToDisplayInterstitial)
    {
        _IsOkayToDisplayInterstitial = inIsOkayToDisplayInterstitial;
    }

    protected bool ShouldDisplayInterstitial(CBLocation inLocation)
    {
        return _IsOkayToDisplayInterstitial;
    }

    /// <summary>
    /// This overload is used by the callbacks, which already hold the SDK's location object. The
    /// public overload builds one from a name.
    /// </summary>
    private void CacheAd(CBLocation inLocation)
    {
        Chartboost.cacheInterstitial(inLocation);
    }
    
    public void CacheAd(string inLocationName)
    {
        Chartboost.cacheInterstitial(CBLocation.locationFromName(inLocationName));
    }

    public bool IsAdAvailable(string inLocationName)
    {
        // Answers from local state only: true between HandleInterstitialCached and
        // HandleInterstitialShown for that location.
        bool returnVal = _LocationsWithCachedAds.Contains(inLocationName);
        Debug.Log("Checking if Chartboost interstitial available at " + inLocationName + ": " + returnVal);
        return returnVal;
    }

    public void ShowAd(string inLocationName)
    {
        Chartboost.showInterstitial(CBLocation.locationFromName(inLocationName));
    }

    public bool IsAdShowing
    {
        get { return Chartboost.isImpressionVisible(); }
    }

    public bool HandleStaticAdBackButton()
    {
        return false;
    }
#endregion

#region MoreAppsProvider API
    public bool ShowMoreApps()
    {
        // Always returns true, whether or not More Apps was cached.
        Chartboost.showMoreApps(CBLocation.Default);
        return true;
    }

    public void CacheMoreApps()
    {
        // Requests More Apps at most once per instance; a failed load is not retried through this
        // method.
        if (!_HasEverTriedToCacheMoreApps) {
            _HasEverTriedToCacheMoreApps = true;
            Chartboost.cacheMoreApps(CBLocation.Default);
        }
    }

    public bool IsMoreAppsShowing
    {
        get { return _IsMoreAppsShowing; }
    }

    public bool HandleMoreAppsBackButton()
    {
        return false;
    }
#endregion

#region VideoAdProvider API
    public bool IsVideoAvailable()
    {
        return _IsVideoAvailable;
    }

    public void WatchVideo()
    {
        // The flag is cleared before showing, so a second call cannot show the same video. The
        // immediate cache request sets it true again through HandleDidCacheRewardedVideo once a
        // new video is ready.
        if (!_IsVideoAvailable) {
            Debug.LogError("How are you trying to watch video when there's no reward video?");
        } else {
            _IsVideoAvailable = false;
            Chartboost.showRewardedVideo(CBLocation.Default);
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }
    }

    public void CacheVideo()
    {
        // Caching does not set _IsVideoAvailable itself; only the didCacheRewardedVideo callback
        // does.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }
#endregion

#region Chart callbacks
    protected void HandleDidCacheRewardedVideo(CBLocation inLocation)
    {
        Debug.Log("NORVEVOChartboost.HandleDidCacheRewardedVideo: " + inLocation);
        // A cache callback for any location marks video as available, though only
        // CBLocation.Default is requested here.
        _IsVideoAvailable = true;
    }

    protected void HandleDidFailToLoadRewardedVideo(CBLocation inLocation, CBImpressionError inError)
    {
        Debug.Log("NORVEVOChartboost.HandleDidFailToLoadRewardedVideo: " + inLocation + " error: " + inError);
    }

    protected void HandleDidDismissRewardedVideo(CBLocation inLocation)
    {
        Debug.Log("NORVEVOChartboost.HandleDidDismissRewardedVideo: " + inLocation);
        PlatformServices.Instance.Ads.HandlePostAdWatch();
    }

    protected void HandleDidCompleteRewardedVideo(CBLocation inLocation, int inReward)
    {
        Debug.Log("NORVEVOChartboost.HandleDidCompleteRewardedVideo: " + inLocation + " Reward: " + inReward + " _IsVideoPlaying: " + _IsVideoPlaying);
        // The reward amount is only logged; success is always reported with an empty name.
        PlatformServices.Instance.Ads.HandleVideoAdWatched(true, string.Empty);
    }

    protected void HandleDidDisplayRewardedVideo(CBLocation inLocation)
    {
        Debug.Log("NORVEVOChartboost.HandleDidDisplayRewardedVideo: " + inLocation);
        // Pre-watch is signalled when the video is displayed. The matching post-watch call comes
        // from HandleDidDismissRewardedVideo.
        PlatformServices.Instance.Ads.HandlePreAdWatch();
        _IsVideoPlaying = true;
    }
#endregion
}

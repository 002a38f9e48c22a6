/*
 * Wraps the Flurry Android plugin for two roles: logging analytics events and serving a
 * full-screen video ad in one configured ad space. The singleton constructor subscribes the ad
 * handlers and starts the Flurry session. Two flags track the ad. _IsAdAvailable is set by the
 * fetch callbacks and cleared when the ad is displayed, and _IsAdShowing lasts from display until
 * FinishAd. Every handled ending of an ad calls FinishAd, which also fetches the next ad.
 */
using UnityEngine;
using System.Collections.Generic;

internal class NORVEVOFlurry : AnalyticsProvider, VideoAdProvider {
    private bool _IsAdShowing;
    private static NORVEVOFlurry _Instance;
    private bool _IsAdAvailable;
    
    private NORVEVOFlurry() {
        // With this false, the session starts without logging and the constructor skips its
        // initial fetch. The first ad is therefore requested by WatchVideo or FinishAd.
        bool enableLogging = false;

        FlurryAndroidManager.spaceDidReceiveAdEvent += HandleSpaceDidReceiveAd;
        FlurryAndroidManager.spaceDidFailToReceiveAdEvent += HandleSpaceDidFailToReceiveAd;
        FlurryAndroidManager.onVideoCompletedEvent += HandleVideoCompleteAd;
        FlurryAndroidManager.onRenderFailedEvent += HandleRenderFailed;
        FlurryAndroidManager.onAdClosedEvent += HandleAdClosed;
        FlurryAndroidManager.onAdOpenedEvent += HandleAdOpened;

        FlurryAndroid.onStartSession(VersionInfo.Instance.Config.FlurryKey, enableLogging, false);
        if (enableLogging)
            CacheVideo();
        Debug.Log("NORVEVOFlurry initialized");
    }

    public static NORVEVOFlurry Instance {
        get {
            if (_Instance == null)
                _Instance = new NORVEVOFlurry();
            return _Instance;
        }
    }

    /// <summary>
    /// Level, item and price go out as three key/value pairs through MakeFlurryDictionaryOfParams.
    /// </summary>
    public void SendIAPEvent(string inIAPId, int inLevelNum, string inFormattedPrice)
    {
        SendEvent("Paid Real Money For Item",
            "Level", inLevelNum,
            "Item", inIAPId,
            "Price", inFormattedPrice); 
    }
    
    public void SendEvent(string inEventName)
    {
        FlurryAndroid.logEvent(inEventName, false);
    }
    
    public void SendEvent(string inEventName, params object[] inArgs)
    {
        FlurryAndroid.logEvent(inEventName, MakeFlurryDictionaryOfParams(inArgs), false);
    }

    public void SetUserId(string inUserId) {
        FlurryAndroid.setUserID(inUserId);
    }

#region VideoAdProvider API
    public void CacheVideo() {
        FlurryAndroid.fetchAdsForSpace(VersionInfo.Instance.Config.FlurryAdSpace, FlurryAdPlacement.FullScreen);
    }

    public bool IsVideoAvailable() {
        return _IsAdAvailable;
    }

    public void WatchVideo() {
        // With no ad ready, the call only starts a fetch: nothing is shown and no watch events are
        // reported, so IsVideoAvailable must be checked again later.
        if (_IsAdAvailable) {
            PlatformServices.Instance.Ads.HandlePreAdWatch();
            _IsAdShowing = true;
            _IsAdAvailable = false;
            
            FlurryAndroid.displayAd(VersionInfo.Instance.Config.FlurryAdSpace, FlurryAdPlacement.FullScreen);
        } else {
            CacheVideo();
        }
    }
#endregion

#region Flurry event handlers
    private void HandleSpaceDidReceiveAd(string inSpace) {
        Debug.Log("NORVEVOFlurry.HandleSpaceDidReceiveAd: " + inSpace);
        _IsAdAvailable = true;
    }
    
    private void HandleSpaceDidFailToReceiveAd(string inSpace) {
        Debug.Log("NORVEVOFlurry.HandleSpaceDidFailToReceiveAd: " + inSpace);
        _IsAdAvailable = false;
    }
    
    private void HandleRenderFailed(string inSpace) {
        Debug.Log("NORVEVOFlurry.HandleRenderFailed: " + inSpace);
        // Reports failure 0.5 s later; FinishAd unpauses and fetches another ad right away.
        DelayedFunctionCaller.CallAfterDelay(0.5f,
            delegate { PlatformServices.Instance.Ads.HandleVideoAdWatched(false, inSpace); }
        );
        FinishAd();
    }
    
    private void HandleVideoCompleteAd(string inSpace) {
        Debug.Log("NORVEVOFlurry.HandleVideoCompleteAd: " + inSpace);
        // FinishAd reports post-watch and starts the next fetch before the delayed success report
        // goes out.
        FinishAd();
        // Give video watching a bit of leeway to push back
        DelayedFunctionCaller.CallAfterDelay(0.5f,
            delegate { PlatformServices.Instance.Ads.HandleVideoAdWatched(true, inSpace); }
        );
    }
    
    private void HandleAdClosed(string inSpace) {
        Debug.Log("NORVEVOFlurry.HandleAdClosed: " + inSpace);
        // Closed before the video completed: the watch ends without a reward.
        if (_IsAdShowing) {
            FinishAd();
            PlatformServices.Instance.Ads.HandleVideoAdWatched(false, inSpace);
        }
    }

    private void HandleAdOpened(string inSpace) {
        Debug.Log("NORVEVOFlurry.HandleAdOpened: " + inSpace);
    }
#endregion

    /// <summary>
    /// The _IsAdShowing guard makes post-watch fire once even if both completion and close arrive.
    /// The fetch for the next ad runs on every call.
    /// </summary>
    private void FinishAd() {
        Debug.Log("NORVEVOFlurry.FinishAd: " + _IsAdShowing);
        if (_IsAdShowing) {
            PlatformServices.Instance.Ads.HandlePostAdWatch();
            _IsAdShowing = false;
        }
        CacheVideo();
    }

    /// <summary>
    /// Reads inArgs as alternating keys and values, so ("Level", 3, "Item", "gem") gives
    /// {"Level":"3","Item":"gem"}. A null value becomes an empty string. An odd count throws
    /// IndexOutOfRangeException at the last key, a repeated key throws ArgumentException, and a
    /// null key throws NullReferenceException.
    /// </summary>
    private Dictionary<string, string> MakeFlurryDictionaryOfParams(object[] inArgs) {
        Dictionary<string, string> result = new Dictionary<string, string>();
        for (int idx = 0; idx < inArgs.Length; idx += 2)
        {
            object value = inArgs[idx + 1];
            result.Add(inArgs[idx].ToString(), value == null ? string.Empty : value.ToString());
        }

        return result;
    }
}

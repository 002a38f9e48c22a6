/*
 * Picks one ad front per run and sends video, static, banner and more-apps requests to its
 * provider lists in the order they were added. The lazy Instance chooses the subclass and
 * providers by the platform's app store, and the editor gets its own subclass. A video request
 * remembers the item, count and callback in fields until a provider calls HandleVideoAdWatched.
 * That handler pays the item and, when the video is counted per day, raises that day's PlayerPrefs
 * count before telling the caller and OnVideoWatchComplete listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's ad front: the store's providers in the order they are added, the first one with
/// something to show wins. Videos for items pay the item once watched, a few per day.
/// </summary>
public class Ads
{
    public enum Error
    {
        Success,
        Failed
    }

    private static Ads _Instance;
    public static Ads Instance
    {
        get
        {
            if (_Instance == null)
            {
                // The editor path returns here, before the Flurry line below runs, so the editor
                // instance gets no provider from this getter.
                if (Application.isEditor)
                {
                    _Instance = new AdsEditor();
                    return _Instance;
                }
                switch (VersionInfo.Instance.PlatformAppStore)
                {
                    case PlatformAppStore.AmazonAppStore:
                        _Instance = new AdsAmazon();
                        // Amazon keeps the base video list and adds a static provider; Google adds
                        // nothing here, so any providers it has come from its own class.
                        _Instance._StaticAdProviders.Add(NORVEVOAmazonAds.Instance);
                        break;
                    case PlatformAppStore.ChinaStore:
                        _Instance = new Ads();
                        _Instance._VideoAdProviders.Add(NORVEVOChinaAds.Instance);
                        _Instance._StaticAdProviders.Add(NORVEVOChinaAds.Instance);
                        _Instance._MoreAppsProviders.Add(NORVEVOChinaAds.Instance);
                        GameObject listener = new GameObject("NORVEVOChinaServicesListener");
                        listener.AddComponent<NORVEVOChinaServicesListener>();
                        UnityEngine.Object.DontDestroyOnLoad(listener);
                        break;
                    default:
                        _Instance = new AdsGoogle();
                        break;
                }
                // Flurry's video is every device store's last resort.
                _Instance._VideoAdProviders.Add(NORVEVOFlurry.Instance);
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Order matters: each lookup below takes the first provider that answers yes.
    /// </summary>
    protected List<VideoAdProvider> _VideoAdProviders = new List<VideoAdProvider>();
    protected List<StaticAdProvider> _StaticAdProviders = new List<StaticAdProvider>();
    protected List<MoreAppsProvider> _MoreAppsProviders = new List<MoreAppsProvider>();

    private ItemData _VideoItem;
    private int _VideoItemCount;
    private bool _IsVideoLimitedPerDay;
    private Action<Error> _OnVideoDone;
    private bool _WasPausedBeforeAd;

    public event Action<Error> OnVideoWatchComplete;
    public event Action OnMoreAppsCached;

    public bool HasShownAdAtSessionStart { get; set; }

    /// <summary>
    /// Only video providers that also implement BannerAdProvider serve banners; static providers
    /// are never searched.
    /// </summary>
    private IEnumerable<BannerAdProvider> BannerAdProviders
    {
        get { return _VideoAdProviders.OfType<BannerAdProvider>(); }
    }

    public void EnsureLoaded()
    {
        RefreshRewardData();
    }

    public void RefreshRewardData()
    {
        foreach (VideoAdProvider provider in _VideoAdProviders)
            provider.CacheVideo();
    }

    #region Video
    private static string GetVideosWatchedKey(ItemData inItem)
    {
        // The key joins the device's local day, as yyyyMMdd, with the item ID, so the count starts
        // again at 0 on the next local day.
        return "VideosWatched" + DateTime.Now.ToString("yyyyMMdd") + inItem.IDString;
    }

    public bool IsAdAvailableForItem(ItemData inItem)
    {
        // A missing key reads 0; with MaxVideosPerItemPerDay at 3, counts 0, 1 and 2 allow a video
        // and 3 does not.
        return PlayerPrefs.GetInt(GetVideosWatchedKey(inItem)) < TuningVariables.Instance.MaxVideosPerItemPerDay;
    }

    public bool IsVideoAvailableForItem(ItemData inItem)
    {
        return IsAdAvailableForItem(inItem) && GetAvailableVideoProvider() != null;
    }

    private VideoAdProvider GetAvailableVideoProvider()
    {
        return _VideoAdProviders.FirstOrDefault(provider => provider.IsVideoAvailable());
    }

    /// <summary>
    /// False when no provider has a video.
    /// </summary>
    public bool WatchVideoForItem(ItemData inItem, bool inIsLimitedPerDay)
    {
        // No callback here; success is reported only through OnVideoWatchComplete.
        return WatchVideoForItem(ref inItem, 1, null, inIsLimitedPerDay);
    }

    public bool WatchVideoForItem(ref ItemData inItem, int inCount, Action<Error> inOnDone, bool inIsLimitedPerDay = true)
    {
        VideoAdProvider provider = GetAvailableVideoProvider();
        if (provider == null)
            return false;
        // These fields hold one pending video at a time; a second request before the first reports
        // overwrites them.
        _VideoItem = inItem;
        _VideoItemCount = inCount;
        _IsVideoLimitedPerDay = inIsLimitedPerDay;
        _OnVideoDone = inOnDone;
        provider.WatchVideo();
        return true;
    }

    /// <summary>
    /// The providers report here; the item is paid before anyone is told of a success.
    /// </summary>
    public void HandleVideoAdWatched(bool inSuccess, string inName)
    {
        ItemData item = _VideoItem;
        Action<Error> onDone = _OnVideoDone;
        // The fields are cleared before any callback runs, so a callback that starts another video
        // keeps that video's item.
        _VideoItem = null;
        _OnVideoDone = null;
        if (inSuccess && item != null)
        {
            ItemManager.Instance.HandleSpecialRequirementItemObtained(item.IDString, _VideoItemCount);
            // Videos watched with inIsLimitedPerDay false still pay but leave the daily count
            // alone.
            if (_IsVideoLimitedPerDay)
            {
                string key = GetVideosWatchedKey(item);
                PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
                PlayerPrefs.Save();
            }
        }
        Error error = inSuccess ? Error.Success : Error.Failed;
        if (onDone != null)
            onDone(error);
        if (OnVideoWatchComplete != null)
            OnVideoWatchComplete(error);
    }

    public void HandlePreAdWatch()
    {
        // HandlePostAdWatch restores the value saved here, so the game stays paused afterwards
        // only if it was paused before the ad.
        _WasPausedBeforeAd = GameClock.Instance.IsPaused;
        GameClock.Instance.IsPaused = true;
    }

    public void HandlePostAdWatch()
    {
        GameClock.Instance.IsPaused = _WasPausedBeforeAd;
    }
    #endregion

    #region Static ads
    /// <summary>
    /// Shows at the first provider with an ad cached there; without one, every provider is asked to
    /// cache for next time.
    /// </summary>
    public void ShowStaticAd(string inLocation)
    {
        StaticAdProvider provider = _StaticAdProviders.FirstOrDefault(p => p.IsAdAvailable(inLocation));
        if (provider != null)
        {
            provider.ShowAd(inLocation);
        }
        else
        {
            foreach (StaticAdProvider p in _StaticAdProviders)
                p.CacheAd(inLocation);
        }
    }

    /// <summary>
    /// The delay runs on inHost, so it ends with that object.
    /// </summary>
    public void ShowStaticAdWithProbability(float inChance, string inLocation, float inDelay, MonoBehaviour inHost)
    {
        // An inChance of 0 or less never shows; 0.25 shows on about one call in four.
        if (UnityEngine.Random.value < inChance)
            inHost.StartCoroutine(ShowStaticAdAfterDelay(inLocation, inDelay));
    }

    private IEnumerator ShowStaticAdAfterDelay(string inLocation, float inDelay)
    {
        yield return new WaitForSeconds(inDelay);
        ShowStaticAd(inLocation);
    }

    public void SetShouldDisplayInterstitial(bool inShouldDisplay)
    {
        foreach (StaticAdProvider provider in _StaticAdProviders)
            provider.SetShouldDisplayInterstitial(inShouldDisplay);
    }

    public bool IsStaticAdShowing
    {
        get { return _StaticAdProviders.Any(provider => provider.IsAdShowing); }
    }

    /// <summary>
    /// True when an ad on screen took the back press.
    /// </summary>
    public bool HandleBackButton()
    {
        // Any stops at the first provider that takes the press, and more-apps providers are asked
        // only when no static ad took it.
        return _StaticAdProviders.Any(provider => provider.HandleStaticAdBackButton())
            || _MoreAppsProviders.Any(provider => provider.HandleMoreAppsBackButton());
    }
    #endregion

    #region Banners
    public void ShowBannerAd(BannerLocation inLocation)
    {
        BannerAdProvider provider = BannerAdProviders.FirstOrDefault(p => p.IsBannerAdAvailable());
        if (provider != null)
            provider.ShowBannerAd(inLocation);
    }

    public void HideAllBannerAds()
    {
        foreach (BannerAdProvider provider in BannerAdProviders)
            provider.HideBannerAd();
    }
    #endregion

    #region More apps
    public void CacheMoreApps()
    {
        foreach (MoreAppsProvider provider in _MoreAppsProviders)
            provider.CacheMoreApps();
    }

    public void HandleMoreAppsCached()
    {
        if (OnMoreAppsCached != null)
            OnMoreAppsCached();
    }

    public void ShowMoreApps()
    {
        // Any is used for its side effect: it asks providers in order and stops at the first one
        // whose ShowMoreApps returns true.
        _MoreAppsProviders.Any(provider => provider.ShowMoreApps());
    }

    public bool IsMoreAppsShowing
    {
        get { return _MoreAppsProviders.Any(provider => provider.IsMoreAppsShowing); }
    }
    #endregion
}

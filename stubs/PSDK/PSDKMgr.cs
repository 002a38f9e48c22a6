// Stands in for the PSDK ad plug-in's manager: it sets up, but no ad is ever ready or shown unless a test plays the service through PsdkOfflineService.AdReady and the listener services' Raise.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PSDKMgr : IPsdkServiceManager
    {
        private static PSDKMgr _Instance;
        public static PSDKMgr Instance { get { return _Instance ?? (_Instance = new PSDKMgr()); } }

        public readonly PsdkOfflineService Service = new PsdkOfflineService();
        public string ConfigJson { get; private set; }
        public AndroidJavaClass JavaClass { get { return null; } }

        public bool Setup(string configJson = null) { ConfigJson = configJson; return true; }
        public IPsdkAppShelf GetAppShelf() { return Service; }
        public IPsdkAppLifeCycleManager GetAppLifecycleManager() { return Service; }
        public IPsdkLocationManagerService GetLocationManagerService() { return Service; }
        public IPsdkGameLevelData GetGameLevelDataService() { return Service; }
        public IPsdkRewardedAds GetRewardedAdsService() { return Service; }
        public IPsdkBanners GetBannersService() { return Service; }
        public IPsdkSplash GetSplashService() { return Service; }
        public IPsdkYouTube GetYouTubeService() { return Service; }
        public IPsdkServiceManager GetImplementation() { return this; }
        public string GetStore() { return null; }
        public AppLifeCycleResumeState OnResume() { return AppLifeCycleResumeState.RESUME; }
        public void OnPaused() { }
    }
}

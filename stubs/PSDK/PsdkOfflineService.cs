// Stands in for the PSDK plug-in's services with no network: nothing is ready, shown or active, unless a test makes a rewarded ad ready through AdReady.
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    public class PsdkOfflineService : IPsdkAppLifeCycleManager, IPsdkAppShelf, IPsdkBanners, IPsdkGameLevelData, IPsdkRewardedAds,
        IPsdkSplash, IPsdkYouTube, IPsdkLocationManagerService
    {
        /// <summary>Every request the game made, e.g. "Show sessionStart".</summary>
        public List<string> Requests = new List<string>();

        public void SetConfigParams(int sessionTimeSeconds, int newSessionTimeSeconds) { Requests.Add("SetConfigParams " + sessionTimeSeconds + " " + newSessionTimeSeconds); }
        /// <summary>Plays the service: a rewarded ad is ready; showing it plays it to the reward and uses it up.</summary>
        public static bool AdReady;

        public bool IsAdReady() { return AdReady; }
        public bool ShowAd()
        {
            Requests.Add("ShowAd");
            if (!AdReady) return false;
            AdReady = false;
            foreach (string played in new[] { "adWillShowEvent", "adShouldRewardEvent", "adDidCloseEvent" })
                PsdkRewardedAdsListnerService.Instance.Raise(played);
            return true;
        }
        public bool Show() { Requests.Add("ShowBanner"); return false; }
        public bool Hide() { Requests.Add("HideBanner"); return true; }
        public bool IsActive() { return false; }
        public bool Setup() { return true; }
        public bool Show(string location) { Requests.Add("Show " + location); return false; }
        public bool IsLocationReady(string location) { return false; }
        public IPsdkLocationManagerService GetImplementation() { return this; }
    }
}

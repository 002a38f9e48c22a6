// Stands in for the PSDK plug-in's services with no network: nothing is ready, shown or active.
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
    public class PsdkOfflineService : IPsdkAppLifeCycleManager, IPsdkAppShelf, IPsdkBanners, IPsdkGameLevelData, IPsdkRewardedAds,
        IPsdkSplash, IPsdkYouTube, IPsdkLocationManagerService
    {
        /// <summary>Every request the game made, e.g. "Show sessionStart".</summary>
        public List<string> Requests = new List<string>();

        public void SetConfigParams(int sessionTimeSeconds, int newSessionTimeSeconds) { Requests.Add("SetConfigParams " + sessionTimeSeconds + " " + newSessionTimeSeconds); }
        public bool IsAdReady() { return false; }
        public bool ShowAd() { Requests.Add("ShowAd"); return false; }
        public bool Show() { Requests.Add("ShowBanner"); return false; }
        public bool Hide() { Requests.Add("HideBanner"); return true; }
        public bool IsActive() { return false; }
        public bool Setup() { return true; }
        public bool Show(string location) { Requests.Add("Show " + location); return false; }
        public bool IsLocationReady(string location) { return false; }
        public IPsdkLocationManagerService GetImplementation() { return this; }
    }
}

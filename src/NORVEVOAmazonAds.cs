/// <summary>
/// Adapts a native Amazon ads binding to StaticAdProvider as a lazily created singleton. The
/// binding holds all ad state, so location names are ignored and the caching and
/// interstitial-permission calls do nothing.
/// </summary>
internal class NORVEVOAmazonAds : StaticAdProvider {
    private static NORVEVOAmazonAds _Instance = null;
    public static NORVEVOAmazonAds Instance {
        get {
            if (_Instance == null)
                _Instance = new NORVEVOAmazonAds();
            return _Instance;
        }
    }

    /// <summary>
    /// Runs once, on first Instance access, passing the ad key and whether this is a Unity debug
    /// build.
    /// </summary>
    private NORVEVOAmazonAds() {
        NORVEVOAmazonAdsBinding.Init(VersionInfo.Instance.Config.AmazonAdKey, UnityEngine.Debug.isDebugBuild);
    }

    public void CacheAd(string inLocation) {
    }

    public bool IsAdAvailable(string inLocation) {
        return NORVEVOAmazonAdsBinding.IsAdAvailable();
    }

    public void ShowAd(string inLocation) {
        NORVEVOAmazonAdsBinding.ShowAd();
    }

    public void SetShouldDisplayInterstitial(bool inShoulDisplay) {
    }

    public bool IsAdShowing {
        get { return NORVEVOAmazonAdsBinding.IsAdShowing(); }
    }

    public bool HandleStaticAdBackButton() {
        return false;
    }
}

/// <summary>
/// Per-location ad calls: cache, check, show; plus interstitial toggle and back-button handling.
/// </summary>
public interface StaticAdProvider
{
    void CacheAd(string inLocation);
    bool IsAdAvailable(string inLocation);
    void ShowAd(string inLocation);
    void SetShouldDisplayInterstitial(bool inShouldDisplay);
    bool IsAdShowing { get; }
    bool HandleStaticAdBackButton();
}

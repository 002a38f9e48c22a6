/// <summary>
/// The calls a provider must answer to show, hide and report an ad strip; Ads looks for this among
/// its video providers.
/// </summary>
public interface BannerAdProvider
{
    void ShowBannerAd(BannerLocation inLocation);
    void HideBannerAd();
    bool IsBannerAdAvailable();
}

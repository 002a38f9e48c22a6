namespace TabTale.Plugins.PSDK
{
	public interface IPsdkRewardedAds : IPsdkService
	{
		bool IsAdReady();
		bool ShowAd();
	}
}

// Stand-in for the PSDK plug-in's IPsdkRewardedAds interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkRewardedAds : IPsdkService
	{
		bool IsAdReady();
		bool ShowAd();
	}
}

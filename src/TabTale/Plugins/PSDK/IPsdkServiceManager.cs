/*
 * Declares the contract for a central service manager: an optional-JSON Setup returning success,
 * getters for each sub-service, store and config access, pause and resume hooks, and an Android
 * Java class handle.
 */
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
	public interface IPsdkServiceManager
	{
		bool Setup(string configJson = null);
		IPsdkAppShelf GetAppShelf();
		IPsdkAppLifeCycleManager GetAppLifecycleManager();
		IPsdkLocationManagerService GetLocationManagerService();
		IPsdkGameLevelData GetGameLevelDataService();
		IPsdkRewardedAds GetRewardedAdsService();
		IPsdkSplash GetSplashService();
		IPsdkYouTube GetYouTubeService();
		IPsdkServiceManager GetImplementation();
		string GetStore();
		string ConfigJson { get; }
		/// <summary>
		/// Resume reports one of the three AppLifeCycleResumeState outcomes rather than nothing.
		/// </summary>
		AppLifeCycleResumeState OnResume();
		void OnPaused();
		AndroidJavaClass JavaClass { get; }
	}
}

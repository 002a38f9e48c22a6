/*
 * Adapts the AdColony plugin to the VideoAdProvider interface and forwards video start, finish and
 * reward results to PlatformServices.Instance.Ads. The constructor wires the plugin callbacks and
 * configures AdColony with a formatted version string, the key and the single configured zone, so
 * it must run before any video is checked or shown.
 */
using System;

public class NORVEVOAdColony : VideoAdProvider {
#region Initialization
    public NORVEVOAdColony()
    {
        // Plain assignment replaces any delegate already set, so only the most recently
        // constructed instance receives AdColony callbacks.
        AdColony.OnVideoStarted = AdColonyVideoStarted;
        AdColony.OnVideoFinished = AdColonyVideoFinished;
        AdColony.OnV4VCResult = AdColonyV4VCResultDelegate;
        AdColony.Configure(String.Format(VersionInfo.Instance.Config.AdColonyVersionFormat, VersionInfo.Instance.Version),
              VersionInfo.Instance.Config.AdColonyKey, new string[] { VersionInfo.Instance.Config.AdColonyZone });
    }
#endregion

    public void CacheVideo() {
    }

    public bool IsVideoAvailable()
    {
        bool result = AdColony.IsV4VCAvailable(VersionInfo.Instance.Config.AdColonyZone);
        UnityEngine.Debug.Log("Does AdColony have video for us? " + result);
        return result;
    }

    public void WatchVideo()
    {
        AdColony.ShowV4VC(false, VersionInfo.Instance.Config.AdColonyZone);
    }

#region AdColony callbacks
    private void AdColonyVideoStarted()
    {
        PlatformServices.Instance.Ads.HandlePreAdWatch();
    }

    private void AdColonyVideoFinished()
    {
        PlatformServices.Instance.Ads.HandlePostAdWatch();
    }

    /// <summary>
    /// Only success and the name are passed on; inAmount is not used.
    /// </summary>
    private void AdColonyV4VCResultDelegate(bool inSuccess, string inName, int inAmount)
    {
        PlatformServices.Instance.Ads.HandleVideoAdWatched(inSuccess, inName);
    }
#endregion
}

/// <summary>
/// The editor's video network: always has a video, which plays for a second and pays.
/// </summary>
public class CheatVideoAdProvider : VideoAdProvider
{
    public void CacheVideo()
    {
    }

    public bool IsVideoAvailable()
    {
        return true;
    }

    public void WatchVideo()
    {
        PlatformServices.Instance.Ads.HandlePreAdWatch();
        DelayedFunctionCaller.CallAfterDelay(1f,
            delegate {
                PlatformServices.Instance.Ads.HandlePostAdWatch();
                PlatformServices.Instance.Ads.HandleVideoAdWatched(true, "Cheat");
            }
        );
    }
}

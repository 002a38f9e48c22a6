/// <summary>
/// Caches, checks for and plays videos from one video ad network.
/// </summary>
public interface VideoAdProvider
{
    void CacheVideo();
    bool IsVideoAvailable();
    void WatchVideo();
}

/// <summary>
/// What a more-apps provider offers: show, cache, showing state, back button.
/// </summary>
public interface MoreAppsProvider
{
    bool ShowMoreApps();
    void CacheMoreApps();
    bool IsMoreAppsShowing { get; }
    bool HandleMoreAppsBackButton();
}

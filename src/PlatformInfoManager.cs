/// <summary>
/// What the game knows of the platform it runs on is the build's settings.
/// </summary>
public static class PlatformInfoManager
{
    public static VersionInfo Instance
    {
        get { return VersionInfo.Instance; }
    }
}

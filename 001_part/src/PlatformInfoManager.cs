/// <summary>
/// What the game needs to know of the platform it runs on, as the build's settings give it.
/// </summary>
public class PlatformInfoManager
{
    private static PlatformInfoManager _Instance;
    public static PlatformInfoManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new PlatformInfoManager();
            return _Instance;
        }
    }

    public PlatformAppStore PlatformAppStore
    {
        get { return VersionInfo.Instance.PlatformAppStore; }
    }

    public bool IsPlatformSlow
    {
        get { return VersionInfo.Instance.IsPlatformSlow; }
    }
}

/// <summary>
/// One place to reach the platform's services, the same objects their own Instance gives.
/// </summary>
public class PlatformServices
{
    private static PlatformServices _Instance;
    public static PlatformServices Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new PlatformServices();
            return _Instance;
        }
    }

    public Ads Ads { get { return Ads.Instance; } }
    public IAPManager IAPManager { get { return IAPManager.Instance; } }
    public LeaderboardManager LeaderboardManager { get { return LeaderboardManager.Instance; } }
    public readonly SignInManager SignInManager = new SignInManager();
}

/// <summary>
/// The service the player signs in with for leaderboards and friends.
/// </summary>
public class SignInManager
{
    private static SignInManager _Instance;
    public static SignInManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new SignInManager();
            return _Instance;
        }
    }

    public ISocialServicesProvider Provider
    {
        get { return NORVEVOFacebookManager.Instance; }
    }
}

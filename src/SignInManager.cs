/// <summary>
/// The service the player signs in with for leaderboards and friends.
/// </summary>
public class SignInManager
{
    public ISocialServicesProvider Provider
    {
        get { return NORVEVOFacebookManager.Instance; }
    }
}

/// <summary>
/// What the game shows of a player no service has a picture of: one of the bundled avatars, the
/// same one for the same player every time.
/// </summary>
public class DefaultSocialServicesProvider
{
    private const int AvatarCount = 20;

    private static DefaultSocialServicesProvider _Instance;
    public static DefaultSocialServicesProvider Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new DefaultSocialServicesProvider();
            return _Instance;
        }
    }

    public string GetDefaultPhotoURLForPlayer(string inPlayerID)
    {
        int sum = 0;
        foreach (char c in inPlayerID ?? string.Empty)
            sum += c;
        return "avatar_" + (sum % AvatarCount + 1) + ".png";
    }
}

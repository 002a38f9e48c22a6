/// <summary>
/// One player as a social service reports it: ID, short and full names, whether a friend, and the
/// source provider.
/// </summary>
public class SocialPlayer
{
    public string ID;
    public string Name;
    public string FullName;
    public bool IsFriend;
    public ISocialServicesProvider Provider;

    public SocialPlayer(string inID, string inName, string inFullName, bool inIsFriend, ISocialServicesProvider inProvider)
    {
        ID = inID;
        Name = inName;
        FullName = inFullName;
        IsFriend = inIsFriend;
        Provider = inProvider;
    }
}

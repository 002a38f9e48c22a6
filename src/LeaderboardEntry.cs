/// <summary>
/// One row of a board, tagged with the service it came from, so the player's own row is found by
/// comparing ID with that service's PlayerID.
/// </summary>
public class LeaderboardEntry
{
    public ILeaderboardProvider Provider;
    public string ID;
    public string Name;
    public long Score;
    public string FormattedScore;
    public int Rank;

    public LeaderboardEntry(ILeaderboardProvider inProvider, string inID, string inName, long inScore, string inFormattedScore, int inRank)
    {
        Provider = inProvider;
        ID = inID;
        Name = inName;
        Score = inScore;
        FormattedScore = inFormattedScore;
        Rank = inRank;
    }
}

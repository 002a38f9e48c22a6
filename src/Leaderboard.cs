/*
 * Holds one board's entries in the order Add receives them. LeaderboardManager re-sorts and
 * re-ranks them by clearing the board and adding them again.
 */
using System.Collections.Generic;

/// <summary>
/// One leaderboard's entries, best first.
/// </summary>
public class Leaderboard
{
    public string ID { get; private set; }
    public List<LeaderboardEntry> Entries { get; private set; }

    public Leaderboard(string inID)
    {
        ID = inID;
        Entries = new List<LeaderboardEntry>();
    }

    public void Add(LeaderboardEntry inEntry)
    {
        Entries.Add(inEntry);
    }

    public void Clear()
    {
        Entries.Clear();
    }

    public bool TryGetScoreByID(string inPlayerID, out long outScore)
    {
        LeaderboardEntry entry = Entries.Find(e => e.ID == inPlayerID);
        // A player not on the board gets a score of 0 and false; if an ID appears twice, the first
        // entry wins.
        outScore = entry != null ? entry.Score : 0;
        return entry != null;
    }
}

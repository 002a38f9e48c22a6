using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's leaderboards, from the services that keep them; the first service that has a board
/// answers for it.
/// </summary>
public class LeaderboardManager
{
    private static LeaderboardManager _Instance;
    public static LeaderboardManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new LeaderboardManager();
            return _Instance;
        }
    }

    private List<ILeaderboardProvider> _Providers = new List<ILeaderboardProvider>();

    private LeaderboardManager()
    {
        ILeaderboardProvider facebook = NORVEVOFacebookManager.Instance;
        facebook.DefaultLeaderboardId = MaxAxeGame.ScoreLeaderboardName;
        _Providers.Add(facebook);
    }

    public void UpdateLeaderboard(string inLeaderboardId)
    {
        foreach (ILeaderboardProvider provider in _Providers)
            provider.UpdateLeaderboard(inLeaderboardId, null);
    }

    public Leaderboard GetLeaderboard(string inLeaderboardId)
    {
        return _Providers.Select(provider => provider.GetLeaderboard(inLeaderboardId)).FirstOrDefault(board => board != null);
    }

    public bool ShowGlobalLeaderboard(string inLeaderboardId)
    {
        return _Providers.Any(provider => provider.ShowGlobalLeaderboard(inLeaderboardId));
    }

    private LeaderboardEntry GetPlayerEntry(Leaderboard inLeaderboard)
    {
        return inLeaderboard.Entries.Find(entry => entry.ID == entry.Provider.PlayerID);
    }

    /// <summary>
    /// -1 when the player is not on the board.
    /// </summary>
    public int GetPlayerRankOnLeaderboard(Leaderboard inLeaderboard)
    {
        LeaderboardEntry entry = GetPlayerEntry(inLeaderboard);
        return entry != null ? entry.Rank : -1;
    }

    /// <summary>
    /// Puts a better score of the player on the board at once, ahead of the service's next load,
    /// and ranks the board again.
    /// </summary>
    public void ForceUpdateOnLeaderboard(long inScore, Leaderboard inLeaderboard)
    {
        LeaderboardEntry entry = GetPlayerEntry(inLeaderboard);
        if (entry == null)
        {
            ILeaderboardProvider provider = _Providers.Find(p => p.GetLeaderboard(inLeaderboard.ID) == inLeaderboard);
            entry = new LeaderboardEntry(provider, provider.PlayerID, provider.PlayerName, 0, null, 0);
            inLeaderboard.Add(entry);
        }
        else if (entry.Score >= inScore)
        {
            return;
        }
        entry.Score = inScore;
        entry.FormattedScore = inScore.ToString("n0");

        List<LeaderboardEntry> ranked = inLeaderboard.Entries.OrderByDescending(e => e.Score).ToList();
        inLeaderboard.Clear();
        for (int i = 0; i < ranked.Count; i++)
        {
            ranked[i].Rank = i + 1;
            inLeaderboard.Add(ranked[i]);
        }
    }
}

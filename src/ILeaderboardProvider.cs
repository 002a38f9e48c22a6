/*
 * A leaderboard service. LeaderboardManager treats a null GetLeaderboard as a board this service
 * does not hold, and finds the player's row by PlayerID.
 */
using System;

public interface ILeaderboardProvider
{
    string DefaultLeaderboardId { get; set; }
    string PlayerID { get; }
    string PlayerName { get; }
    void UpdateLeaderboard(string inLeaderboardId, Action inOnUpdated);
    Leaderboard GetLeaderboard(string inLeaderboardId);
    bool ShowGlobalLeaderboard(string inLeaderboardId);
}

using UnityEngine;

/// <summary>
/// The main menu's leaderboard popup; hidden until Show.
/// </summary>
public class NGUILeaderboardPopupMenu : MonoBehaviour
{
	/// <summary>
	/// Hides the popup and asks for a fresh leaderboard, so the board is ready when it is shown.
	/// </summary>
	public void Init()
	{
		gameObject.SetActive(false);
		LeaderboardManager.Instance.UpdateLeaderboard(MaxAxeGame.ScoreLeaderboardName);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Reset()
	{
		gameObject.SetActive(false);
	}
}

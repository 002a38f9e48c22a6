/*
 * Supplies a leaderboard's rows to the scroll box: one fixed-height row per entry, drawn at the
 * vertical offset the scroll box passes in. Each rect is shifted down by that offset. The player's
 * row is picked out because its ID matches its own provider's PlayerID.
 */
using UnityEngine;

/// <summary>
/// The rows of a leaderboard: rank, name and score, the player's own row on a tinted background.
/// </summary>
[System.Serializable]
public class LeaderboardScrollBoxContentProvider : BaseScrollBoxContentProvider
{
	[SerializeField]
	private float _RowHeight = 60.0f;

	[SerializeField]
	private Rect _RowRect = new Rect(60.0f, 0.0f, 520.0f, 56.0f);

	[SerializeField]
	private Rect _RankRect = new Rect(70.0f, 5.0f, 70.0f, 50.0f);

	[SerializeField]
	private Rect _NameRect = new Rect(140.0f, 5.0f, 260.0f, 50.0f);

	[SerializeField]
	private Rect _ScoreRect = new Rect(400.0f, 5.0f, 170.0f, 50.0f);

	[SerializeField]
	private GUIStyle _RowStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	public Leaderboard Leaderboard
	{
		get; set;
	}

	public override int GetItemCount()
	{
		// With no board set there are no rows.
		return Leaderboard != null ? Leaderboard.Entries.Count : 0;
	}

	public override float GetItemHeight(int inItemIndex)
	{
		// Every row has the same height, whatever the index.
		return _RowHeight;
	}

	public override void DrawElement(float inVerticalOffset, int inItemIndex)
	{
		LeaderboardEntry entry = Leaderboard.Entries[inItemIndex];
		if (entry.ID == entry.Provider.PlayerID)
		{
			SharedUI.Instance.DrawTintedBackground(UIUtils.GetYOffsetRect(_RowRect, inVerticalOffset));
		}
		// Rank 3 shows as "3.".
		UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_RankRect, inVerticalOffset), entry.Rank + ".", _RowStyle, _ShadowOffset);
		UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_NameRect, inVerticalOffset), entry.Name, _RowStyle, _ShadowOffset);
		// When FormattedScore is null, this falls back to the raw score with group separators,
		// e.g. 12345 shows as 12,345 under a culture that uses commas.
		UIUtils.LabelWithDropShadow(UIUtils.GetYOffsetRect(_ScoreRect, inVerticalOffset), entry.FormattedScore ?? entry.Score.ToString("n0"), _RowStyle, _ShadowOffset);
	}
}

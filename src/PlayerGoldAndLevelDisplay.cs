/*
 * Draws a bar with the player's banked coins and level: a tinted background, a coin bag icon and
 * two drop-shadowed labels. Every rect is shifted by the same offset, so one offset moves the
 * whole bar.
 */
using UnityEngine;

/// <summary>
/// The player's coins and level, shown at the top of the shop and of the purchase dialogs.
/// </summary>
[System.Serializable]
public class PlayerGoldAndLevelDisplay
{
	[SerializeField]
	private Rect _BackgroundRect = new Rect(0.0f, 0.0f, 640.0f, 90.0f);

	[SerializeField]
	private Rect _CoinBagRect = new Rect(20.0f, 10.0f, 70.0f, 70.0f);

	[SerializeField]
	private Rect _CoinCountRect = new Rect(100.0f, 10.0f, 260.0f, 70.0f);

	[SerializeField]
	private Rect _LevelRect = new Rect(380.0f, 10.0f, 240.0f, 70.0f);

	[SerializeField]
	private GUIStyle _TextStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	public void DoGUI(Vector2 inOffset)
	{
		SharedUI.Instance.DrawTintedBackground(UIUtils.GetOffsetRect(_BackgroundRect, inOffset));
		GUI.DrawTexture(UIUtils.GetOffsetRect(_CoinBagRect, inOffset), SharedUI.Instance.CoinBagTexture, ScaleMode.ScaleToFit);
		// The "n0" format groups thousands with no decimals, so 12345 shows as 12,345 in an
		// English culture.
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_CoinCountRect, inOffset), PersistentPlayerData.Instance.CoinCount.ToString("n0"), _TextStyle, _ShadowOffset);
		// Shows the localized word "Level" and then the level number, for example "Level 7".
		UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_LevelRect, inOffset), LM.Localize("Level") + " " + PersistentPlayerData.Instance.PlayerLevelNum, _TextStyle, _ShadowOffset);
	}
}

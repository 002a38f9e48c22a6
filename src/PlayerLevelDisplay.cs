using UnityEngine;

/// <summary>
/// The player's level: its number and title over a bar of bones, one per XP point the level
/// needs, filled up to the XP earned in it.
/// </summary>
[System.Serializable]
public class PlayerLevelDisplay
{
	[SerializeField]
	private Rect _BackgroundRect = new Rect(40.0f, 20.0f, 560.0f, 170.0f);

	[SerializeField]
	private Rect _LevelNumberRect = new Rect(60.0f, 30.0f, 140.0f, 60.0f);

	[SerializeField]
	private Rect _TitleRect = new Rect(200.0f, 30.0f, 380.0f, 60.0f);

	[SerializeField]
	private GUIStyle _LevelStyle;

	[SerializeField]
	private Vector2 _ShadowOffset = new Vector2(2.0f, 2.0f);

	[SerializeField]
	private Rect _BoneBarRect = new Rect(60.0f, 100.0f, 520.0f, 70.0f);

	[SerializeField]
	private float _BoneRotation = -30.0f;

	[SerializeField]
	private Texture2D _BoneTexture;

	[SerializeField]
	private Texture2D _EmptyBoneTexture;

	/// <summary>
	/// Hides the number and title, e.g. while a level-up swaps them.
	/// </summary>
	public bool ShouldHideInfo;

	public void DoGUI(Vector2 inOffset)
	{
		int levelIndex = PersistentPlayerData.Instance.PlayerLevelIndex;
		PlayerLevel level = PlayerLevelManager.Instance.Levels[levelIndex];

		SharedUI.Instance.DrawVellum(UIUtils.GetOffsetRect(_BackgroundRect, inOffset));
		if (!ShouldHideInfo)
		{
			UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_LevelNumberRect, inOffset), LM.Localize("Level") + " " + PersistentPlayerData.Instance.PlayerLevelNum, _LevelStyle, _ShadowOffset);
			UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_TitleRect, inOffset), LM.Localize(level.Name), _LevelStyle, _ShadowOffset);
		}
		int xp = PersistentPlayerData.Instance.XPThisLevel;
		for (int i = 0; i < level.XPToComplete; ++i)
		{
			Vector2 center;
			float rotation, halfSize;
			GetBonePose(inOffset, i, level.XPToComplete, out center, out rotation, out halfSize);
			UIUtils.DrawRotatedTexture(center, rotation, halfSize, i < xp ? _BoneTexture : _EmptyBoneTexture);
		}
	}

	/// <summary>
	/// Where bone inBoneIndex of a bar of inBoneCount bones sits on screen.
	/// </summary>
	public void GetBonePose(Vector2 inOffset, int inBoneIndex, int inBoneCount, out Vector2 outCenter, out float outRotation, out float outHalfSize)
	{
		float slotWidth = _BoneBarRect.width / Mathf.Max(1, inBoneCount);
		outHalfSize = Mathf.Min(slotWidth, _BoneBarRect.height) * 0.5f;
		outCenter = new Vector2(_BoneBarRect.x + slotWidth * (inBoneIndex + 0.5f), _BoneBarRect.center.y) + inOffset;
		outRotation = _BoneRotation;
	}
}

using UnityEngine;

/// <summary>
/// One XP point of the level display: white once earned, dark grey before. Every fifth bone is a
/// big one.
/// </summary>
public class NGUIPlayerLevelBone : UISprite
{
	private static readonly Color _DarkColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);

	private bool _IsBright;

	public bool IsBright
	{
		get { return _IsBright; }
		set
		{
			_IsBright = value;
			color = value ? Color.white : _DarkColor;
		}
	}

	public void SetStatus(bool inIsEarned, bool inIsEveryFifthBone)
	{
		spriteName = inIsEveryFifthBone ? "BigBone" : "Bone";
		IsBright = inIsEarned;
	}
}

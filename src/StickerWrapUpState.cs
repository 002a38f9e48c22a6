using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The last wrap-up step: the stickers the run earned join the menu's collection one at a time,
/// each with funfetti; then the menu idles.
/// </summary>
[Serializable]
public class StickerWrapUpState : StatWrapUpState
{
	[SerializeField]
	private float _DelayBetweenStickers = 0.5f;

	private int _ShownCount;

	public WrapUpStickerCollection StickerCollection
	{
		get; set;
	}

	private List<string> Stickers
	{
		get { return Player != null ? Player.Stickers : new List<string>(); }
	}

	protected override string Label
	{
		get { return "Stickers"; }
	}

	protected override string Value
	{
		get { return _ShownCount.ToString(); }
	}

	protected override void HandleStartSlidingIn()
	{
		base.HandleStartSlidingIn();
		_ShownCount = 0;
	}

	protected override void UpdateDoing()
	{
		List<string> stickers = Stickers;
		int dueCount = Mathf.Min(stickers.Count, (int)(TimeDoing / _DelayBetweenStickers) + 1);
		while (_ShownCount < dueCount)
		{
			StickerCollection.Add(stickers[_ShownCount++]);
			_WrapUpMenu.ShowFunfetti();
		}
		if (TimeDoing >= stickers.Count * _DelayBetweenStickers + _HoldDuration)
		{
			GoToNextState();
		}
	}

	protected override void GoToNextState()
	{
		_WrapUpMenu.GoToState(_WrapUpMenu.IdlingWrapupState);
	}
}

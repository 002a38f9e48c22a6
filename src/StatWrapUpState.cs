/*
 * Base for wrap-up steps that show a localized label and a value in the menu's shared rect;
 * subclasses supply both and the next state, which is entered once the doing phase has lasted the
 * hold time.
 */
using System;
using UnityEngine;

/// <summary>
/// A wrap-up step that shows one figure of the run under a label, holds it, then moves on.
/// </summary>
[Serializable]
public abstract class StatWrapUpState : WrapUpState
{
	[SerializeField]
	protected float _HoldDuration = 1.0f;

	protected abstract string Label { get; }

	protected abstract string Value { get; }

	protected Player Player
	{
		// Null without a running game; subclasses such as the sticker step fall back to empty
		// data.
		get { return MaxAxeGame.Instance != null ? MaxAxeGame.Instance.Player : null; }
	}

	protected abstract void GoToNextState();

	protected override void HandleStartSlidingIn()
	{
		UIAudioManager.Instance.PlayUIAudio(_WrapUpMenu.StateSlideInClip);
	}

	protected override void HandleStartSlidingOut()
	{
		UIAudioManager.Instance.PlayUIAudio(_WrapUpMenu.StateSlideOutClip);
	}

	protected override void UpdateDoing()
	{
		if (TimeDoing >= _HoldDuration)
		{
			GoToNextState();
		}
	}

	public override void DoGUI()
	{
		Rect rect = UIUtils.GetOffsetRect(_WrapUpMenu.DidRect, _Offset);
		UIUtils.LabelWithDropShadow(rect, LM.Localize(Label) + ":", _WrapUpMenu.DidLabelStyle, _WrapUpMenu.DidShadowOffset);
		UIUtils.LabelWithDropShadow(rect, Value, _WrapUpMenu.DidStyle, _WrapUpMenu.DidShadowOffset);
	}
}

using System;
using UnityEngine;

/// <summary>
/// This wrap-up step shows a hint after a run, then moves on to the distance step.
/// </summary>
[Serializable]
public class HintWrapUpState : WrapUpState
{
	[SerializeField]
	private WrapUpHintDialog _WrapUpHintDialog;

	public Hint Hint
	{
		get; set;
	}

	public override bool ShouldAllowNavigation()
	{
		// Navigation stays blocked while the hint is shown, so only the dialog's own exit leaves
		// this step.
		return false;
	}

	protected override void HandleStartSlidingIn()
	{
		// The menu reference is assigned before Show so the dialog can use it from the start.
		_WrapUpHintDialog.WrapUpMenu = _WrapUpMenu;
		_WrapUpHintDialog.Show( Hint );
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.PopUpSlideInClip);
	}

	protected override void HandleStartSlidingOut()
	{
		UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.PopUpSlideOutClip);
	}

	public override void DoGUI()
	{
		_WrapUpHintDialog.DoGUI( _Offset );
	}

	protected override void HandleEnd()
	{
		 _WrapUpHintDialog.Clear();
	}

	protected override void UpdateDoing()
	{
		if( _WrapUpHintDialog.WantsToExit )
		{
			_WrapUpMenu.GoToState( _WrapUpMenu.DistanceWrapUpState );
		}
	}
}

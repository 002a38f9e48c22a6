using System;
using UnityEngine;

/// <summary>
/// One step of the wrap-up menu: it slides in from the right, does its work until it asks the menu
/// for another step, slides out to the left, then hands over to the menu's waiting step.
/// </summary>
[Serializable]
public class WrapUpState
{
	private enum Phase
	{
		Waiting,
		SlidingIn,
		Doing,
		SlidingOut,
		SlidOut
	}

	[SerializeField]
	private float _SlideDuration = 0.25f;

	protected WrapUpMenu _WrapUpMenu;

	protected Vector2 _Offset;

	private Phase _Phase;

	private float _PhaseStartTime;

	/// <summary>
	/// Seconds since the current phase began; while doing, since the step came to rest.
	/// </summary>
	protected float TimeDoing
	{
		get { return Time.timeSinceLevelLoad - _PhaseStartTime; }
	}

	public void Init(WrapUpMenu inWrapUpMenu)
	{
		_WrapUpMenu = inWrapUpMenu;
		_Phase = Phase.Waiting;
		_Offset = new Vector2(BaseMenu.MenuWidth, 0.0f);
		inWrapUpMenu.ForceUpdateCurrentTotalCoinCount();
	}

	public void StartSlidingIn()
	{
		SetPhase(Phase.SlidingIn);
		HandleStartSlidingIn();
	}

	/// <summary>
	/// Does nothing when the step is already on its way out.
	/// </summary>
	public void StartSlidingOut()
	{
		if (_Phase == Phase.SlidingOut || _Phase == Phase.SlidOut)
		{
			return;
		}
		SetPhase(Phase.SlidingOut);
		HandleStartSlidingOut();
	}

	public void Update()
	{
		float t = _SlideDuration > 0.0f ? Mathf.Clamp01(TimeDoing / _SlideDuration) : 1.0f;
		float slide = SharedUI.Instance.SlideBounceCurve.Evaluate(t);
		switch (_Phase)
		{
			case Phase.SlidingIn:
				_Offset.x = (1.0f - slide) * BaseMenu.MenuWidth;
				if (t >= 1.0f)
				{
					_Offset.x = 0.0f;
					SetPhase(Phase.Doing);
				}
				break;

			case Phase.Doing:
				UpdateDoing();
				break;

			case Phase.SlidingOut:
				_Offset.x = -slide * BaseMenu.MenuWidth;
				if (t >= 1.0f)
				{
					SetPhase(Phase.SlidOut);
					HandleEnd();
					_WrapUpMenu.DoStateTransition();
				}
				break;
		}
	}

	private void SetPhase(Phase inPhase)
	{
		_Phase = inPhase;
		_PhaseStartTime = Time.timeSinceLevelLoad;
	}

	public virtual bool ShouldAllowNavigation()
	{
		return true;
	}

	public virtual void DoGUI()
	{
	}

	protected virtual void HandleStartSlidingIn()
	{
	}

	protected virtual void HandleStartSlidingOut()
	{
	}

	protected virtual void HandleEnd()
	{
	}

	protected virtual void UpdateDoing()
	{
	}
}

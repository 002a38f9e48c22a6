/*
 * One stat step of the wrap-up menu, showing the distance run, followed by the kill count step.
 */
using System;

/// <summary>
/// Shows how far the run went.
/// </summary>
[Serializable]
public class DistanceWrapUpState : StatWrapUpState
{
	protected override string Label
	{
		get { return "Distance"; }
	}

	protected override string Value
	{
		// The distance is cut, not rounded: 1234.9 prints as 1,234 in the current culture,
		// followed by the localized M.
		get { return ((int)(Player != null ? Player.Distance : 0.0f)).ToString("n0") + LM.Localize("M"); }
	}

	protected override void GoToNextState()
	{
		_WrapUpMenu.GoToState(_WrapUpMenu.KillCountWrapUpState);
	}
}

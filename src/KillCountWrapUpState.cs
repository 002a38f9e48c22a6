using System;

/// <summary>
/// Shows how many foes and crates the run broke.
/// </summary>
[Serializable]
public class KillCountWrapUpState : StatWrapUpState
{
	protected override string Label
	{
		get { return "Kills"; }
	}

	protected override string Value
	{
		get { return (Player != null ? Player.KillCount : 0).ToString("n0"); }
	}

	protected override void GoToNextState()
	{
		_WrapUpMenu.GoToState(_WrapUpMenu.AxeThrowCountWrapUpState);
	}
}

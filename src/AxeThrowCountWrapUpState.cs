using System;

/// <summary>
/// Shows how many axes the run threw.
/// </summary>
[Serializable]
public class AxeThrowCountWrapUpState : StatWrapUpState
{
	protected override string Label
	{
		get { return "Axes Thrown"; }
	}

	protected override string Value
	{
		get { return (Player != null ? Player.AxeThrowCount : 0).ToString("n0"); }
	}

	protected override void GoToNextState()
	{
		_WrapUpMenu.GoToState(_WrapUpMenu.StickerWrapUpState);
	}
}

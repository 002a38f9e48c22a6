/*
 * Banks the run's coins and the high score the moment the step starts sliding in, then only
 * animates the display. Over the tally time the label's coins fall as the menu's total rises, and
 * after the hold the menu moves on. Sliding out early snaps both to the end.
 */
using System;
using UnityEngine;

/// <summary>
/// The first wrap-up step: the run's coins go to the bank, and the shown total counts them in.
/// A better score becomes the high score.
/// </summary>
[Serializable]
public class TallyCoinsWrapUpState : StatWrapUpState
{
	[SerializeField]
	private float _TallyDuration = 1.5f;

	private int _RunCoinCount;

	private int _StartTotal;

	private int _TalliedCount;

	protected override string Label
	{
		get { return "Coins"; }
	}

	protected override string Value
	{
		get { return (_RunCoinCount - _TalliedCount).ToString("n0"); }
	}

	protected override void HandleStartSlidingIn()
	{
		base.HandleStartSlidingIn();
		PersistentPlayerData data = PersistentPlayerData.Instance;
		_StartTotal = data.CoinCount;
		_RunCoinCount = 0;
		_TalliedCount = 0;
		Player player = Player;
		if (player != null)
		{
			_RunCoinCount = player.CoinCount;
			// Zeroed so the coins, now banked, are not counted twice.
			player.CoinCount = 0;
			data.AddCoins(_RunCoinCount);
			data.HighScore = Mathf.Max(data.HighScore, (int)player.Score);
			data.Save();
		}
		_WrapUpMenu.CurrentTotalCoinCount = _StartTotal.ToString("n0");
	}

	protected override void HandleStartSlidingOut()
	{
		base.HandleStartSlidingOut();
		_TalliedCount = _RunCoinCount;
		_WrapUpMenu.ForceUpdateCurrentTotalCoinCount();
	}

	protected override void UpdateDoing()
	{
		// Linear ramp: 200 coins at 0.75 of 1.5 seconds gives 100 tallied, so the label shows 100.
		_TalliedCount = (int)(_RunCoinCount * Mathf.Clamp01(TimeDoing / _TallyDuration));
		_WrapUpMenu.CurrentTotalCoinCount = (_StartTotal + _TalliedCount).ToString("n0");
		if (TimeDoing >= _TallyDuration + _HoldDuration)
		{
			GoToNextState();
		}
	}

	protected override void GoToNextState()
	{
		_WrapUpMenu.GoToPostTallyState();
	}
}

using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    private int _ResurrectionCount = 0;

    /// <summary>
    /// Counters kept for the player across games, e.g. crates broken by type.
    /// </summary>
    public StatRecord PermaRecord { get { return PersistentPlayerData.Instance.PermaRecord; } }

    public bool IsDead { get; set; }

    /// <summary>
    /// Coins picked up this game, not yet banked.
    /// </summary>
    public int CoinCount { get; set; }

    public float Score { get; set; }

    // This run's figures, shown on the wrap-up menu.
    public float Distance { get; set; }

    public int KillCount { get; set; }

    public int AxeThrowCount { get; set; }

    /// <summary>
    /// Names of the stickers earned this run.
    /// </summary>
    public List<string> Stickers = new List<string>();

    /// <summary>
    /// Free until the player has ever resurrected; then 1 token for the first resurrection of a
    /// game, doubling with each one after.
    /// </summary>
    public int CostToResurrect
    {
        get { return PersistentPlayerData.Instance.HasResurrected ? 1 << _ResurrectionCount : 0; }
    }

    public void ResurrectFromPayment()
    {
        IsDead = false;
        _ResurrectionCount++;
    }
}

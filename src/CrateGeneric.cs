using UnityEngine;

/// <summary>
/// Generic crates that can be damaged by a player or their axe
/// </summary>
public class CrateGeneric : PlayerOrAxeTarget
{
    [SerializeField]
    private CrateType _CrateType;

    public override void TakeDamage(int inDamage, Player inFromPlayer, Combo inCombo)
    {
        // Base applies damage first so the Health check sees this hit.
        base.TakeDamage(inDamage, inFromPlayer, inCombo);

        // No tally or mission event when there is no player or the player is dead.
        if (Health <= 0 && inFromPlayer != null && !inFromPlayer.IsDead)
        {
            // Increment persistent counter for this crate type
            inFromPlayer.PermaRecord.IncrementValue(TypeHasher.GetHash(_CrateType, MiniGameType.MaxWalk));
            MissionEventHandler.Instance.HandleGenericCrateKilled(this);
        }
    }
}

/// <summary>
/// Bit flags: the value 3 means locked by both player level and a required item.
/// </summary>
[System.Flags]
public enum ItemLockFlags
{
    NotLocked = 0,
    LockedByPlayerLevel = 1,
    LockedByItemRequirement = 2
}

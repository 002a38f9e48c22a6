/// <summary>
/// The slots items belong to; ItemManager filters and groups items by it.
/// </summary>
public enum ItemSlotType
{
    None,
    Axe,
    Helm,
    Glove,
    Belch,
    Gold,
    ResurrectionToken,
    FreeStuff
}

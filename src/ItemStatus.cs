global using ItemPurchaseStatus = ItemStatus;
/// <summary>
/// Ordered: values below Owned are not yet owned.
/// </summary>
public enum ItemStatus
{
    Hidden,
    NotForSale,
    Locked,
    ForSale,
    NewlyUnlocked,
    Owned,
    Equipped
}

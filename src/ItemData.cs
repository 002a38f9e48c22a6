using UnityEngine;

[System.Serializable]
public class ItemData
{
    public string IDString;
    public string Name;
    public string Description;
    public string StatsDescription;
    public ItemSlotType ItemSlotType;
    public int Cost;
    public float PrimaryAttributeValue;
    public int RequiredPlayerLevel;
    public bool DoesRequirePreviousItem;
    // Not sold yet, until the item is unlocked.
    public bool IsNotForSale;
    public SpecialRequirement SpecialRequirement;
    public int CoinBonusOnPurchase;
    public int TokenBonusOnPurchase;
    public Rect SheetTexCoords = new Rect(0, 0, 1, 1);

    // Filled from the store by ItemManager.UpdatePricesOfIAPs.
    public string FormattedRealMoneyPrice;
}

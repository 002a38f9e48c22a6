using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every item of the game, per slot in shop order, loaded from Resources.
/// </summary>
public class ItemManager : ScriptableObject
{
    [SerializeField]
    private List<ItemSlotInfo> _ItemSlots = new List<ItemSlotInfo>();
    [SerializeField]
    private List<ItemCategory> _ItemCategories = new List<ItemCategory>();
    [SerializeField]
    private List<ItemData> _Items = new List<ItemData>();

    private static ItemManager _Instance = null;
    public static ItemManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load("ItemManager") as ItemManager;
            }
            return _Instance;
        }
    }

    public ItemData GetItemByID(string inID)
    {
        return _Items.Find(item => item.IDString == inID);
    }

    public ItemCategory GetItemCategory(string inName)
    {
        return _ItemCategories.Find(category => category.Name == inName);
    }

    public ItemSlotInfo GetItemSlotInfo(ItemSlotType inItemSlotType)
    {
        return _ItemSlots.Find(slot => slot.ItemSlotType == inItemSlotType);
    }

    public List<ItemData> GetItemsForSlot(ItemSlotType inItemSlotType)
    {
        return _Items.FindAll(item => item.ItemSlotType == inItemSlotType);
    }

    public void GetMinAndMaxPrimaryAttributesForSlotType(ItemSlotType inItemSlotType, out float outMin, out float outMax)
    {
        outMin = float.MaxValue;
        outMax = float.MinValue;
        foreach (ItemData item in GetItemsForSlot(inItemSlotType))
        {
            outMin = Mathf.Min(outMin, item.PrimaryAttributeValue);
            outMax = Mathf.Max(outMax, item.PrimaryAttributeValue);
        }
    }

    /// <summary>
    /// For example "Damage 12.5"; with inUseTint and a tint such as "808080ff" it is wrapped in
    /// that color tag.
    /// </summary>
    public string FormatPrimaryAttribute(string inPrimaryAttribute, float inValue, string inTintColor, bool inUseTint)
    {
        string text = LM.Localize(inPrimaryAttribute) + " " + inValue.ToString("0.#");
        if (inUseTint && !string.IsNullOrEmpty(inTintColor))
        {
            text = "<color=#" + inTintColor + ">" + text + "</color>";
        }
        return text;
    }

    /// <summary>
    /// Grants the item's coins and resurrection tokens inQuantity times, records the Facebook
    /// rewards, and saves.
    /// </summary>
    public void HandleSpecialRequirementItemObtained(string inItemID, int inQuantity)
    {
        ItemData item = GetItemByID(inItemID);
        PersistentPlayerData playerData = PersistentPlayerData.Instance;
        playerData.AddCoins(item.CoinBonusOnPurchase * inQuantity);
        playerData.PlayerBank.AddCurrency(CurrencyType.Rez, item.TokenBonusOnPurchase * inQuantity);
        if (item.SpecialRequirement == SpecialRequirement.SignInFacebook)
        {
            playerData.HasRewardForSigningInFacebook = true;
        }
        else if (item.SpecialRequirement == SpecialRequirement.LikeOnFacebook)
        {
            playerData.HasRewardForLikingOnFacebook = true;
        }
        playerData.Save();
    }

    /// <summary>
    /// Takes the store's prices for the real-money items, once the store has sent them.
    /// </summary>
    public void UpdatePricesOfIAPs()
    {
        foreach (ItemData item in _Items)
        {
            if (item.SpecialRequirement == SpecialRequirement.RealMoney)
            {
                item.FormattedRealMoneyPrice = IAPManager.Instance.GetFormattedPrice(item.IDString);
            }
        }
    }
}

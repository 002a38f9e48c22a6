/*
 * Collects the IDs of every real-money item across all slot types, asks the store for their
 * prices, and keeps the formatted price strings by product ID for later lookups. A purchase goes
 * through the store. When the store reports it paid, the item's rewards are granted through
 * ItemManager first. Only then are the per-call callback and the OnIAPComplete event told, both
 * with the same result. The single instance is created on first access.
 */
using System;
using System.Collections.Generic;
using Store;

/// <summary>
/// Real-money purchases through the platform's store. A paid purchase grants its item before the
/// buyer is told.
/// </summary>
public class IAPManager
{
    public enum Error
    {
        Success,
        Failed
    }

    private static IAPManager _Instance;
    public static IAPManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new IAPManager();
            return _Instance;
        }
    }

    private Dictionary<string, string> _FormattedPrices = new Dictionary<string, string>();

    public event Action<Error> OnIAPComplete;

    /// <summary>
    /// Asks the store for the prices of every real-money item.
    /// </summary>
    public void RefreshProductData(Action inOnDone)
    {
        List<string> productIds = new List<string>();
        foreach (ItemSlotType slotType in Enum.GetValues(typeof(ItemSlotType)))
            foreach (ItemData item in ItemManager.Instance.GetItemsForSlot(slotType))
                if (item.SpecialRequirement == SpecialRequirement.RealMoney)
                    productIds.Add(item.IDString);

        InAppStore.RequestProducts(productIds, delegate(Dictionary<string, string> inPrices) {
            // Replaces the whole price table, so a product missing from the latest answer loses
            // any price it had before.
            _FormattedPrices = inPrices;
            if (inOnDone != null)
                inOnDone();
        });
    }

    public string GetFormattedPrice(string inProductId)
    {
        string price;
        // An unknown ID leaves price null, and callers get null back; this also happens before
        // RefreshProductData has answered.
        _FormattedPrices.TryGetValue(inProductId, out price);
        return price;
    }

    public void Purchase(string inProductId, int inCount, Action<Error> inOnDone)
    {
        InAppStore.Purchase(inProductId, inCount, delegate(bool inIsPaid) {
            // Granting runs inside the store callback and before either notification, so listeners
            // already see the new coins, tokens and saved data.
            if (inIsPaid)
                ItemManager.Instance.HandleSpecialRequirementItemObtained(inProductId, inCount);
            Error error = inIsPaid ? Error.Success : Error.Failed;
            if (inOnDone != null)
                inOnDone(error);
            if (OnIAPComplete != null)
                OnIAPComplete(error);
        });
    }
}

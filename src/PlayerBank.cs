/*
 * Keeps an amount for each currency type and saves or loads it as JSON through JSONUtils.
 * Listeners hear OnCurrencyChange after each change.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The player's currencies by type. An unknown type reads as 0.
/// </summary>
public class PlayerBank
{
    private Dictionary<CurrencyType, int> _Currencies = new Dictionary<CurrencyType, int>();

    public event Action OnCurrencyChange;

    public PlayerBank()
    {

    }

    /// <summary>
    /// Replaces the empty map with whatever JSONUtils reads from the node.
    /// </summary>
    public PlayerBank(JSONClass inJSON)
    {
        _Currencies = JSONUtils.ReadValue<Dictionary<CurrencyType, int>>(inJSON);
    }

    public JSONNode GetAsJSON()
    {
        return JSONUtils.WriteValue(_Currencies);
    }

    public int GetCurrentValue(CurrencyType inType)
    {
        int value = 0;
        // TryGetValue sets value to 0 on a miss, so a type with no entry reads as 0.
        _Currencies.TryGetValue(inType, out value);
        return value;
    }

    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public void AddCurrency(CurrencyType inType, int inAmount)
    {
        // The balance may go below 0. For example, 5 plus -8 stores -3.
        _Currencies[inType] = GetCurrentValue(inType) + inAmount;
        if (OnCurrencyChange != null)
        {
            OnCurrencyChange();
        }
    }
}

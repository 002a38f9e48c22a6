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

    public PlayerBank(JSONClass inJSON)
    {
        foreach (KeyValuePair<string, JSONNode> p in inJSON)
        {
            CurrencyType type;
            if (Enum.TryParse(p.Key, out type))
            {
                _Currencies[type] = p.Value.AsInt;
            }
        }
    }

    public JSONClass GetAsJSON()
    {
        JSONClass json = new JSONClass();
        foreach (KeyValuePair<CurrencyType, int> p in _Currencies)
        {
            json[p.Key.ToString()] = new JSONData(p.Value);
        }
        return json;
    }

    public int GetCurrentValue(CurrencyType inType)
    {
        int value = 0;
        _Currencies.TryGetValue(inType, out value);
        return value;
    }

    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public void AddCurrency(CurrencyType inType, int inAmount)
    {
        _Currencies[inType] = GetCurrentValue(inType) + inAmount;
        if (OnCurrencyChange != null)
        {
            OnCurrencyChange();
        }
    }
}

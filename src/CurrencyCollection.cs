using System.Collections.Generic;

/// <summary>
/// Amounts of currency by type, as game data; a type not listed reads 0.
/// </summary>
[System.Serializable]
public class CurrencyCollection
{
    [System.Serializable]
    public class CurrencyAmount
    {
        public CurrencyType Type;
        public int Amount;
    }

    public List<CurrencyAmount> Amounts = new List<CurrencyAmount>();

    public int GetCurrentValue(CurrencyType inType)
    {
        int value = 0;
        foreach (CurrencyAmount amount in Amounts)
        {
            if (amount.Type == inType)
            {
                value += amount.Amount;
            }
        }
        return value;
    }
}

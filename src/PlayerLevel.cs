/*
 * One level's data: its name, the XP to finish it, and the gold, items and currencies tied to
 * finishing it.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerLevel
{
    public string Name;
    public int XPToComplete;
    public int GoldBonusOnCompletion;
    public List<string> ItemsUnlockedOnCompletion = new List<string>();
    public CurrencyCollection CurrencyCollection = new CurrencyCollection();
}

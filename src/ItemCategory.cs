/*
 * A named group of item slot types, which ItemManager looks up by name.
 */
using System.Collections.Generic;

[System.Serializable]
public class ItemCategory
{
    public string Name;
    public List<ItemSlotType> ItemSlotTypes = new List<ItemSlotType>();
}

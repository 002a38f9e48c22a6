using UnityEngine;

[System.Serializable]
public class ItemSlotInfo
{
    public ItemSlotType ItemSlotType;
    public string Name;
    /// <summary>
    /// Null for slots whose items carry no stat.
    /// </summary>
    public string PrimaryAttribute;
    public Texture2D PictureSheet;
}

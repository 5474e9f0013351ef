using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class VirtualItem
{
    public string Name;           //name of virtual item
    /// <summary>
    /// Duplicate keys would make two items indistinguishable by key.
    /// </summary>
    public string ItemKey;            //Unique identifier for this item. Don't repeat.
    public int Price;           //price of the item
    /// <summary>
    /// AmountToGive is what one purchase of Price grants.
    /// </summary>
    public int AmountToGive;      //amount which we want to give to user
    public Sprite Icon;            //icon for the item

    public Button ItemButton;     //buy button for item
}

using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CurrencyItem
{
    public string Name;       //product name
    public string ItemKey;   //product ID
    /// <summary>
    /// Price is display text, not a number, so it is shown as given and never calculated with.
    /// </summary>
    public string Price;   //product price

    public Sprite Icon;      //product icon
    public Button ItemButton; //product buy button
}

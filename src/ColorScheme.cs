using System;
using UnityEngine;

[Serializable]
public class ColorScheme
{
    public Color bgColor;
    public Color roadColor;
    public Color roadDividerColor;
    public Color roadOutlineColor;
    public Color progressBarColor;
}

using System;
using UnityEngine;

[Serializable]
public class VehicleItem
{
    public Sprite vehicleImage;
    public Sprite unlockBtnIcon;
    public bool isLocked;
    public VehicleUnlockType vehicleUnlockType;
    public float price;
    public int inAppProductId;
}

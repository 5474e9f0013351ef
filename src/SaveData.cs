using System;
using System.Collections.Generic;

/// <summary>
/// A struct: VehicleSelection.cs fills a local of it field by field.
/// </summary>
[Serializable]
public struct VehiclesData
{
    public int id;
    public bool isLocked;
    public VehicleUnlockType unlockType;
    public float price;
    public int remainingVideosToWatch;
}

[Serializable]
public class GlobalSettingsData
{
    public bool bgMusic = true;
    public bool sfxSounds = true;
    public bool viberation = true;
}

/// <summary>
/// Everything the save file holds. Level is the level being played.
/// </summary>
[Serializable]
public class SaveData
{
    public static SaveData Instance { get; set; }

    public int Coins;
    public int Trophies;
    public int Level = 1;
    public int SelectedVehicle;
    public GlobalSettingsData gameSettings = new GlobalSettingsData();
    public List<VehiclesData> _vehiclesInfo = new List<VehiclesData>();
    public List<Challenge> challenges = new List<Challenge>();
}

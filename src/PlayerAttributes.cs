using System;
using UnityEngine;

[Serializable]
public class PlayerAttributes
{
    public string Name;      //Name of player car

    [Tooltip("Text to display when this Player is locked.")]
    [Multiline]
    public string Info;      //Information to display when this player is locked.

    public GameObject PlayerObject; //actual player object.

    /// <summary>
    /// Range only clamps values edited in the inspector. Values set from code are not limited to
    /// 0–100.
    /// </summary>
    [Range(0, 100)]
    public int Speed;     //Speed of player car

    [Range(0, 100)]
    public int Handling;  //Handling of player car

    [Range(0, 100)]
    public int Acceleration; //Acceleration of player car

    /// <summary>
    /// Locked and LevelRequired are stored here together. Info is the text shown while Locked is
    /// set.
    /// </summary>
    public bool Locked;   //if player is locked

    [Tooltip("Enter Level Number which must be unlocked to get this Player.")]
    public int LevelRequired; //Level number needed to unlock this player.
}

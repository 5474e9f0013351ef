/*
 * Collects the selection screen's loading screen, attribute bars, info text and navigation buttons
 * so they serialize as one inspector block.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Selection_Elements
{
    public GameObject LoadingScreen;
    public Slider FillBar;

    [Header("Player Attributes")]
    public Image Speed_Bar;
    public Image Handling_Bar;
    public Image Acceleration_Bar;
    public Text InfoText;

    [Header("UI Buttons")]
    public Button PlayBtn;
    public GameObject NextBtn, PrevBtn;
}

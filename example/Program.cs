using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the splash screen and runs 1/30 s frames. A scripted finger taps Play
/// in the main menu, holds the screen through the level and taps Exit when the menu is back.
/// </summary>
static class Program
{
    const float FrameTime = 1f / 30f;

    static void Main()
    {
        GameScenes.Register();
        SceneManager.LoadScene(Scenes.SplashScreen.ToString());

        int menuVisits = 0;
        bool wasInMenu = false;
        bool tapped = false;
        float menuTime = 0;
        float time = 0;
        while (!Engine.HasQuit && time < 300)
        {
            bool inMenu = UnityEngine.Object.FindObjectOfType<GSF_MainMenu>() != null;
            bool inGame = UnityEngine.Object.FindObjectOfType<GameplayManager>() != null;
            Input.SetMouseButton(0, inGame);
            if (inMenu && !wasInMenu)
            {
                menuVisits++;
                menuTime = 0;
                tapped = false;
            }
            wasInMenu = inMenu;
            if (inMenu && !tapped && menuTime >= 1)
            {
                Tap(menuVisits == 1 ? "PlayBtn" : "ExitBtn");
                tapped = true;
            }

            Engine.Step(FrameTime);
            time += FrameTime;
            menuTime += FrameTime;
        }

        Console.WriteLine("Level " + SaveData.Instance.Level + ", coins " + SaveData.Instance.Coins + ", trophies " + SaveData.Instance.Trophies);
    }

    static void Tap(string buttonName)
    {
        Debug.Log("Finger taps " + buttonName);
        GameObject.Find(buttonName).GetComponent<Button>().onClick.Invoke();
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from a clean state: no objects, no save file, no PlayerPrefs, and
/// the game's statics as a fresh start has them. The scenes are the example's.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();
    readonly List<string> errors = new List<string>();
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GSF_SaveLoad.DeleteProgress();
        Billing.TestPurchasesSucceed = false;
        GameplayManager.maxDriftTime = 0;
        GameplayManager.closeDodges = 0;
        GameplayManager.levelsPlayedWithoutFailing = 0;
        ((List<int>)typeof(GameplayManager).GetField("continueslyCompletedLevelIndexsWithoutFailing", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        UnityEngine.Random.InitState(1);
        GameScenes.Register();
        Application.logMessageReceived += Record;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Billing.TestPurchasesSucceed = false;
        Engine.Reset();
        Directory.Delete(folder, true);
        Assert.Empty(errors);
    }

    void Record(string message, string stackTrace, LogType type)
    {
        (type == LogType.Log || type == LogType.Warning ? log : errors).Add(message);
    }

    protected void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 30); i++)
        {
            Engine.Step(1f / 30);
        }
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds; returns whether it held.
    /// </summary>
    protected bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 30 && !condition(); i++)
        {
            Engine.Step(1f / 30);
        }
        return condition();
    }

    protected void Load(Scenes scene)
    {
        SceneManager.LoadScene(scene.ToString());
        Run(2f / 30);
    }

    /// <summary>
    /// Starts the game as a player does: the splash screen, then the main menu after its wait.
    /// </summary>
    protected GSF_MainMenu StartGame()
    {
        Load(Scenes.SplashScreen);
        Assert.True(RunUntil(() => Find<GSF_MainMenu>() != null, 3));
        Run(0.1f);
        return Find<GSF_MainMenu>();
    }

    protected GameplayManager Play()
    {
        StartGame();
        Tap("PlayBtn");
        Run(0.1f);
        return GameplayManager.Instance;
    }

    /// <summary>
    /// A restart of the app: every object goes, and PlayerPrefs are read again from their file.
    /// </summary>
    protected void Restart()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(folder, "elsewhere"));
        PlayerPrefs.HasKey("");
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
    }

    protected static void Tap(string button)
    {
        Press(GameObject.Find(button).GetComponent<Button>());
    }

    protected static void Tap(GameObject row, string button)
    {
        Press(Helper.FindChild(row, button).GetComponent<Button>());
    }

    static void Press(Button button)
    {
        Assert.True(button.gameObject.activeInHierarchy && button.interactable, button.name + " can't be tapped");
        button.onClick.Invoke();
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected bool Logged(string text)
    {
        return log.Any(line => line.Contains(text));
    }

    /// <summary>
    /// Marks a vehicle owned in the save data held in memory, as an unlock leaves it.
    /// </summary>
    protected static void Own(int vehicle)
    {
        VehiclesData owned = SaveData.Instance._vehiclesInfo[vehicle];
        owned.isLocked = false;
        SaveData.Instance._vehiclesInfo[vehicle] = owned;
    }

    protected static SaveData Saved()
    {
        return JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "SaveData.json")));
    }
}

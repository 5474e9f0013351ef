/*
 * Runs a single level. Start resets per-level counters, applies a random colour scheme, spawns the
 * selected car and starts the clock, which advances only while the status is Running. Failing or
 * completing a level updates static counters, hands off to GameManager and posts leaderboard
 * scores. Completion also asks Challenges to check its challenges against those counters. The
 * statics outlive the scene, so the streak of levels without failing carries over until a failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ColorScheme
{
    public Color bgColor;
    public Color roadColor;
    public Color roadDividerColor;
    public Color roadOutlineColor;
    public Color progressBarColor;
}

public class GameplayManager : MonoBehaviour
{
    public GameStatus currentGameStatus;
    private bool isGameOver = false;

    public GameObject[] playerCars;

    [Header("Levels Customization")]
    public ColorScheme[] colorSchemes;
    [HideInInspector] public int currentColorScheme;
    public SpriteRenderer bg, road, roadDivider, roadOutline, innerCircle;
    public Text percentageText;

    public static int consectiveDaysPlaying  = 0;
    [HideInInspector] public static float maxDriftTime = 0;
    private static float levelTime = 0;
    [HideInInspector] public static int closeDodges = 0;
    public static int levelsPlayedWithoutFailing = 0;
    /// <summary>
    /// Level numbers completed since the last failure, kept sorted so the last entry is the
    /// highest; it stops replays from extending the streak.
    /// </summary>
    private static List<int> continueslyCompletedLevelIndexsWithoutFailing = new List<int>();

    public static GameplayManager Instance { get; private set; }

    public bool IsGameOver
    {
        get
        {
            return isGameOver;
        }

        set
        {

            isGameOver = value;
          
        }
    }
    public static float LevelElapsedTime
    {
        get
        {
            return levelTime;
        }
    }

    private void Awake()
    {
        // The first instance becomes Instance; a later one only logs and is not destroyed.
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Another instance of GameplayManager is already present in the scene.");
        }
    }

    private void Start()
    {
        levelTime = 0;
        closeDodges = 0;
        // Random.Range with ints excludes the maximum, so the index is 0 to Length-1 and at least
        // one scheme must exist.
        currentColorScheme = UnityEngine.Random.Range(0, colorSchemes.Length);
        ApplyColorScheme(currentColorScheme);
        
        SpawnPlayer();
        UIManager.Instance.UpdateCoins();
        UIManager.Instance.UpdateTrophies();
        GSF_AdsManager.ShowBanner(0, "Gameplay");

        currentGameStatus = GameStatus.Running;
    }

    public void SpawnPlayer()
    {
        Instantiate(playerCars[SaveData.Instance.SelectedVehicle], Vector3.zero, Quaternion.identity);
    }

    private void ApplyColorScheme(int colorSchemeIndex)
    {
        bg.color = colorSchemes[colorSchemeIndex].bgColor;
        road.color = colorSchemes[colorSchemeIndex].roadColor;
        roadDivider.color = colorSchemes[colorSchemeIndex].roadDividerColor;
        roadOutline.color = colorSchemes[colorSchemeIndex].roadOutlineColor;
        innerCircle.color = colorSchemes[colorSchemeIndex].roadColor;
        percentageText.color = colorSchemes[colorSchemeIndex].bgColor;
    }

    private void Update()
    {
        if(currentGameStatus == GameStatus.Running)
        {
            // Time accrues only while Running, so the ClearLevelIn_N_Seconds check sees the time
            // at which the level ended.
            levelTime += Time.deltaTime;
        }
    }

    public void LevelFailed(int reasonInd)
    {
        currentGameStatus = GameStatus.LevelFailed;
        isGameOver = true;

        /* reset close dodge count */
        closeDodges = 0;

        /* reset levels played without failing */
        levelsPlayedWithoutFailing = 0;
        continueslyCompletedLevelIndexsWithoutFailing.Clear();

        // reasonInd is passed on unchanged; Hurdle sends 0 for liquid hits and 1 to 4 for solid
        // ones.
        GameManager.Instance.GameLoose(reasonInd);

        /* update leaderboard */
        UpdateLeaderboard();
    }

    public void LevelCompleted()
    {
        currentGameStatus = GameStatus.LevelComplete;
        isGameOver = true;

        /* check for app review */
        if(GameManager.Instance.CurrentLevel % 5 == 0)
        {
            // Runs on every level number divisible by 5, such as 5, 10 and 15.
            NPBinding.Utility.RateMyApp.AskForReviewNow();
        }

        // The first completion after a failure counts; after that, only a level above the highest
        // already completed counts. Example: complete 3 (streak 1), then 4 (streak 2), then replay
        // 2, which is not above 4, so the streak stays 2.
        if (continueslyCompletedLevelIndexsWithoutFailing.Count == 0)
        {
            levelsPlayedWithoutFailing++;
        }

        else if(continueslyCompletedLevelIndexsWithoutFailing.Count > 0)
        {
            if(GameManager.Instance.CurrentLevel > continueslyCompletedLevelIndexsWithoutFailing[continueslyCompletedLevelIndexsWithoutFailing.Count - 1])
            {
                if(!continueslyCompletedLevelIndexsWithoutFailing.Contains(GameManager.Instance.CurrentLevel))
                {
                    levelsPlayedWithoutFailing++;
                }
            }
        }

        // The level is recorded even when it did not count, then re-sorted so the last entry stays
        // the highest. The counters are already updated before the challenge check that follows.
        continueslyCompletedLevelIndexsWithoutFailing.Add(GameManager.Instance.CurrentLevel);
        continueslyCompletedLevelIndexsWithoutFailing.Sort();

        /* logic for new unlocked achievement */
        Challenges.Instance.CheckCompletedChallenges();

        Debug.Log("LevelTime is: " + levelTime + " Close Dodges: " + closeDodges + " Levels Played Without failing are: " + levelsPlayedWithoutFailing);
        
        GameManager.Instance.TaskComplete();

        /* update leaderboard */
        UpdateLeaderboard();
    }

    public void RecordCloseDodge()
    {
        closeDodges++;
    }

    public void UpdateLeaderboard()
    {
        // Scores are posted only when above zero: the saved level, and the number of completed
        // challenges whether claimed or not.
        if(SaveData.Instance.Level > 0)
        {
            Leaderboard.Instance.AddScoreToLeaderBorad(Leaderboard.Instance.levels_leaderboard_id, SaveData.Instance.Level);
        }

        if(GetCompletedChallenges() > 0)
        {
            Leaderboard.Instance.AddScoreToLeaderBorad(Leaderboard.Instance.challenges_leaderboard_id, GetCompletedChallenges());
        }
    }

    public int GetCompletedChallenges()
    {
        int val = 0;
        
        foreach(Challenge ch in Challenges.Instance.challenges)
        {
            if(ch.isCompleted)
            {
                val++;
            }
        }

        return val;
    }

    /// <summary>
    /// Shows the notice at most once per call, for the first locked coin-priced vehicle the
    /// balance covers.
    /// </summary>
    public void AreEnoughCoinsToUnlockNewVehicle()
    {
        foreach(VehiclesData vd in SaveData.Instance._vehiclesInfo)
        {
            if(vd.unlockType == VehicleUnlockType.Coins)
            {
                if(vd.isLocked && SaveData.Instance.Coins >= vd.price)
                {
                    UIManager.Instance.ShowUnlockCarNotif();
                    break;
                }
            }
        }
    }

    public void GiveCoins(int amt)
    {
        // Coins and trophies are saved at once, so amounts given during a level, such as
        // close-dodge coins, stay even if the level then fails.
        SaveData.Instance.Coins += amt;
        GSF_SaveLoad.SaveProgress();
        UIManager.Instance.UpdateCoins();
    }

    public void GiveTrophies(int amt)
    {
        SaveData.Instance.Trophies += amt;
        GSF_SaveLoad.SaveProgress();
        UIManager.Instance.UpdateTrophies();
    }

}

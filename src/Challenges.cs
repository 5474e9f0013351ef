/*
 * Keeps the game's challenges in one object that survives scene loads. It mirrors them into
 * SaveData's list and writes that list to disk after every change. At startup it merges saved
 * state with the inspector array, then updates a consecutive-days counter kept in PlayerPrefs and
 * in a static field of GameplayManager. Level completion calls CheckCompletedChallenges, which
 * compares each open challenge with GameplayManager's static counters. Completing one unlocks the
 * next, and rewards are claimed by index from the challenges screen.
 */
using System;
using UnityEngine;

public class Challenges : MonoBehaviour
{
    public Challenge[] challenges;

    public static Challenges Instance { get; private set; }

    private void Awake()
    {
        // The first instance becomes the shared Instance and is kept across scene loads; any later
        // copy, such as one in a reloaded scene, destroys its own GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Debug.Log("Already present a 'Challenges' objet in the scene. Destroying the new one.");
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // A saved list shorter than the inspector array (0 on first run) replaces its first
        // entries, and the whole array is then saved. Otherwise the saved list replaces the
        // inspector array.
        if (SaveData.Instance.challenges.Count < challenges.Length)
        {
            SaveData.Instance.challenges.CopyTo(challenges);
            UpdateLocalSaveData();
        }
        else
        {
            LoadLocalSaveData();
        }


        RememberConsectivePlayingDays();
    }

    /// <summary>
    /// Rebuilds SaveData's list from the array in order and then persists the whole save, so
    /// callers need no separate save step.
    /// </summary>
    public void UpdateLocalSaveData()
    {
        SaveData.Instance.challenges.Clear();

        foreach (Challenge ch in challenges) {
            SaveData.Instance.challenges.Add(ch);
        }

        GSF_SaveLoad.SaveProgress();
        Debug.Log("Challenges data updated in Local file");
    }

    public void LoadLocalSaveData()
    {
        // The array is replaced by one built from the saved list, so its length follows the saved
        // count.
        challenges = SaveData.Instance.challenges.ToArray();
    }

    public void UnlockChallenge(int index)
    {
        challenges[index].isLocked = false;
        UpdateLocalSaveData();
    }

    /// <summary>
    /// The last challenge unlocks nothing, since there is no following entry.
    /// </summary>
    public void CompleteChallenge(int index)
    {
        challenges[index].isCompleted = true;
        UpdateLocalSaveData();

        if (index + 1 < challenges.Length)
        {
            UnlockChallenge(index + 1);
        }
    }

    public void ClaimReward(int challengeIndex)
    {
        // Marks the entry claimed and adds its coins; the challenges screen offers this only for
        // completed, unclaimed entries.
        challenges[challengeIndex].isClaimed = true;
        SaveData.Instance.Coins += challenges[challengeIndex].rewardCoins;

        UpdateLocalSaveData();
    }

    public void CheckCompletedChallenges()
    {
        // index follows the array position alongside foreach, because CompleteChallenge works by
        // index. Completing an entry unlocks the next one before the loop reaches it, so one pass
        // can complete several challenges in a row.
        int index = 0;
        
        foreach(Challenge ch in challenges)
        {
            if(!ch.isLocked && !ch.isCompleted)
            {
                if(ch.challengeType == ChallengesType.ClearLevelIn_N_Seconds)
                {
                    if(GameplayManager.LevelElapsedTime <= ch.n)
                    {
                        CompleteChallenge(index);
                    }
                }
                else if(ch.challengeType == ChallengesType.CloseDodge_N_Obstacles)
                {
                    if(GameplayManager.closeDodges >= ch.n)
                    {
                        CompleteChallenge(index);
                    }
                }
                else if (ch.challengeType == ChallengesType.Complete_N_LevelsConsectively)
                {
                    if(GameplayManager.levelsPlayedWithoutFailing >= ch.n)
                    {
                        CompleteChallenge(index);
                    }
                }
                else if(ch.challengeType == ChallengesType.Drift_N_seconds_InARow)
                {
                    if(GameplayManager.maxDriftTime >= ch.n)
                    {
                        CompleteChallenge(index);
                    }
                }
                else if (ch.challengeType == ChallengesType.PlayGameFor_N_DaysConsectively)
                {
                    if(GameplayManager.consectiveDaysPlaying >= ch.n)
                    {
                        CompleteChallenge(index);

                        // Completing this challenge restarts the day streak from zero, so the next
                        // day-based challenge needs a fresh run of days.
                        GameplayManager.consectiveDaysPlaying = 0;
                        PlayerPrefs.SetInt("CONSECTIVE_DAYS_PLAYING", GameplayManager.consectiveDaysPlaying);
                        PlayerPrefs.Save();
                    }
                }
                else if(ch.challengeType == ChallengesType.Unlock_Nth_Car)
                {
                    // n is truncated to an int and used as an index into the saved vehicle list.
                    if(!SaveData.Instance._vehiclesInfo[(int)(ch.n)].isLocked)
                    {
                        CompleteChallenge(index);
                    }
                }
                else if(ch.challengeType == ChallengesType.Unlock_N_NoOfCars)
                {
                    if(UnlockedVehiclesCount() >= ch.n)
                    {
                        CompleteChallenge(index);
                    }
                }
            }

            index++;
        }
    }

    public void RememberConsectivePlayingDays()
    {
        // On first run today's day is stored, so the difference below is 0 and the counter read
        // from PlayerPrefs (0 if never saved) is kept.
        if(!PlayerPrefs.HasKey("CURRENT_DAY_OF_YEAR"))
        {
            PlayerPrefs.SetInt("CURRENT_DAY_OF_YEAR", DateTime.Now.DayOfYear);
            PlayerPrefs.Save();
        }

        GameplayManager.consectiveDaysPlaying = PlayerPrefs.GetInt("CONSECTIVE_DAYS_PLAYING");

        // Difference in day of year, wrapped across New Year: stored 365 and today 1 gives -364,
        // plus 365 if last year was not a leap year, so 1. A result of 1 extends the streak and
        // moves the stored day, and 0 changes nothing. Anything else resets the streak, e.g.
        // stored 40 and today 43.
        int daysSinceLastPlay = DateTime.Now.DayOfYear - PlayerPrefs.GetInt("CURRENT_DAY_OF_YEAR");
        if (daysSinceLastPlay < 0)
        {
            daysSinceLastPlay += DateTime.IsLeapYear(DateTime.Now.Year - 1) ? 366 : 365;
        }

        if(daysSinceLastPlay == 1) {
            PlayerPrefs.SetInt("CURRENT_DAY_OF_YEAR", DateTime.Now.DayOfYear);
            PlayerPrefs.Save();

            GameplayManager.consectiveDaysPlaying++;
            PlayerPrefs.SetInt("CONSECTIVE_DAYS_PLAYING", GameplayManager.consectiveDaysPlaying);
            PlayerPrefs.Save();
        } else if(daysSinceLastPlay != 0) {
            GameplayManager.consectiveDaysPlaying = 0;
            PlayerPrefs.SetInt("CONSECTIVE_DAYS_PLAYING", 0);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt("CURRENT_DAY_OF_YEAR", DateTime.Now.DayOfYear);
            PlayerPrefs.Save();
        }
    }

    public int UnlockedVehiclesCount()
    {
        int val = 0;
        
        foreach(VehiclesData vd in SaveData.Instance._vehiclesInfo)
        {
            if(!vd.isLocked)
            {
                val++;
            }
        }

        return val;
    }
}

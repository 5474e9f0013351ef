/*
 * Checks the game's rules directly by setting GameplayManager's static counters, including the
 * private levelTime through reflection. It then calls Challenges and GameplayManager methods and
 * inspects challenge flags, counters and PlayerPrefs. Each test starts a scene first so the
 * singletons and the save data exist.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: challenges, the daily streak, the progress ring and the no-fail
/// streak, run in the scenes they live in.
/// </summary>
public class RuleTests : GameTest
{
    static void SetLevelTime(float seconds)
    {
        // levelTime is a private static field, so the value is set through reflection with a null
        // target.
        typeof(GameplayManager).GetField("levelTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, seconds);
    }

    static void SetChallengeState(float levelTime, int dodges, int levels, float drift, int days, int unlockedCars)
    {
        SetLevelTime(levelTime);
        GameplayManager.closeDodges = dodges;
        GameplayManager.levelsPlayedWithoutFailing = levels;
        GameplayManager.maxDriftTime = drift;
        GameplayManager.consectiveDaysPlaying = days;
        // Cars below unlockedCars are unlocked and the rest are locked. For example, 3 unlocks
        // indices 0 to 2.
        for (int i = 0; i < SaveData.Instance._vehiclesInfo.Count; i++)
        {
            VehiclesData vehicle = SaveData.Instance._vehiclesInfo[i];
            vehicle.isLocked = i >= unlockedCars;
            // Each element is written back so the change lands in the list even if VehiclesData is
            // a value type.
            SaveData.Instance._vehiclesInfo[i] = vehicle;
        }
    }

    [Fact]
    public void EachChallengeTypeCompletesOnlyOnItsRule()
    {
        StartGame();
        Challenge[] challenges = Challenges.Instance.challenges;
        foreach (Challenge challenge in challenges)
        {
            // Every challenge is unlocked so each one is judged on its own rule alone.
            challenge.isLocked = false;
        }
        // Each value sits just on the failing side of a threshold: time 30.5 against 30, and 2
        // against 3 for dodges, levels and unlocked cars. Drift is 2.9 against 3, and days is 1
        // against 2.
        SetChallengeState(30.5f, 2, 2, 2.9f, 1, 1);
        Challenges.Instance.CheckCompletedChallenges();
        Assert.DoesNotContain(challenges, c => c.isCompleted);

        SetChallengeState(30, 3, 3, 3, 2, 3);
        Challenges.Instance.CheckCompletedChallenges();
        Assert.All(challenges, c => Assert.True(c.isCompleted));
        // Completing the day-streak challenge resets the streak to 0 both in memory and in the
        // CONSECTIVE_DAYS_PLAYING pref.
        Assert.Equal(0, GameplayManager.consectiveDaysPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("CONSECTIVE_DAYS_PLAYING"));
    }

    [Fact]
    public void OneCheckCompletesAChainOfUnlockedChallengesInOrder()
    {
        StartGame();
        // Challenges start locked, and days is 0. One check completes the first four in a chain,
        // unlocking each in turn, and stops at the fifth, which stays unlocked but not done.
        SetChallengeState(30, 3, 3, 3, 0, 1);
        Challenges.Instance.CheckCompletedChallenges();
        bool[] completed = Saved().challenges.Select(c => c.isCompleted).ToArray();
        Assert.Equal(new[] { true, true, true, true, false, false, false }, completed);
        Assert.False(Saved().challenges[4].isLocked);
        Assert.True(Saved().challenges[5].isLocked);
    }

    [Fact]
    public void DailyStreakCountsOnlyConsecutiveDays()
    {
        // Yesterday's day of year with a stored 4 gives a streak of 5 at start.
        PlayerPrefs.SetInt("CURRENT_DAY_OF_YEAR", DateTime.Now.AddDays(-1).DayOfYear);
        PlayerPrefs.SetInt("CONSECTIVE_DAYS_PLAYING", 4);
        StartGame();
        Assert.Equal(5, GameplayManager.consectiveDaysPlaying);
        Challenges.Instance.RememberConsectivePlayingDays();
        Assert.Equal(5, PlayerPrefs.GetInt("CONSECTIVE_DAYS_PLAYING"));

        // A two-day gap resets the streak to 0 and stores today's day of year.
        PlayerPrefs.SetInt("CURRENT_DAY_OF_YEAR", DateTime.Now.AddDays(-2).DayOfYear);
        Challenges.Instance.RememberConsectivePlayingDays();
        Assert.Equal(0, GameplayManager.consectiveDaysPlaying);
        Assert.Equal(DateTime.Now.DayOfYear, PlayerPrefs.GetInt("CURRENT_DAY_OF_YEAR"));
    }

    [Fact]
    public void ProgressRingRecordsArcsThatWrapPastZero()
    {
        Play();
        LevelProgressTracker tracker = Find<LevelProgressTracker>();
        tracker.intAngles.Clear();
        // An arc from 350 to 5 wraps past zero and records 17 entries, including 0.
        tracker.RecordProgress(350, 5);
        Assert.Equal(17, tracker.intAngles.Count);
        Assert.Contains(0, tracker.intAngles);
        // A negative arc adds six more entries, taking the count from 17 to 23.
        tracker.RecordProgress(-20, -15);
        Assert.Equal(23, tracker.intAngles.Count);
    }

    [Fact]
    public void NoFailStreakCountsOnlyNewHigherLevelsAndAFailEndsIt()
    {
        GameplayManager gameplay = Play();
        // Levels 3, 4 and 3 give 1, 2 and 2. Replaying level 3 after level 4 does not raise the
        // streak.
        int[] streak = new[] { 3, 4, 3 }.Select(level =>
        {
            SaveData.Instance.Level = level;
            gameplay.LevelCompleted();
            return GameplayManager.levelsPlayedWithoutFailing;
        }).ToArray();
        Assert.Equal(new[] { 1, 2, 2 }, streak);
        // A single fail sets the streak back to 0.
        gameplay.LevelFailed(1);
        Assert.Equal(0, GameplayManager.levelsPlayedWithoutFailing);
    }

    [Fact]
    public void OwnedCoinCarsRaiseNoUnlockNotice()
    {
        Play();
        // 500 coins would pay for car 1, but it is already owned, so no unlock notice shows.
        SaveData.Instance.Coins = 500;
        Own(1);
        GameplayManager.Instance.AreEnoughCoinsToUnlockNewVehicle();
        Assert.False(UIManager.Instance.unlockCarNotif.activeSelf);
    }
}

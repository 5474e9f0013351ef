/*
 * Each test opens a level through GameTest's Play and drives it by holding the screen with
 * Input.SetMouseButton. It also moves scene objects onto the car's body so the stub physics
 * reports an overlap on the next step. Frames run at a fixed 1/30 s through Run or RunUntil.
 * Checks read both live singletons and Saved, which rereads SaveData.json, so a passing check also
 * shows the value reached the file. Many checks bracket a moment, such as 2.9 against 3.1 seconds
 * of holding, which pins the game's timings to that window.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of a level, played from the main menu's Play button with the screen held or not.
/// </summary>
public class LevelJobTests : GameTest
{
    static Transform Body()
    {
        return Find<PlayerCar>().vehicleObject.transform;
    }

    /// <summary>
    /// With both centres equal the distance is 0, which the stub's overlap test counts as touching
    /// for any positive radius sum, so the Enter message comes on the next step.
    /// </summary>
    static void PutOnCar(string name)
    {
        GameObject.Find(name).transform.position = Body().position;
    }

    /// <summary>
    /// Hurdles share the name "Hurdle", so each is found as its pivot's child.
    /// </summary>
    static void PutHurdleOnCar(string pivot)
    {
        GameObject.Find(pivot).transform.GetChild(0).position = Body().position;
    }

    static void RemoveHurdles()
    {
        GameObject.Find("HurdlesManager").SetActive(false);
    }

    /// <summary>
    /// Gives the smaller angle between two z rotations, from 0 to 180. Adding 540 keeps the left
    /// operand positive, since C# % keeps the dividend's sign. Example: from 350 to 10 gives (10 -
    /// 350 + 540) % 360 - 180 = 20.
    /// </summary>
    static float Turned(float from, Transform t)
    {
        return Math.Abs((t.rotation.eulerAngles.z - from + 540) % 360 - 180);
    }

    static bool Failed()
    {
        return GameManager.Instance.GameStatus == "Loose";
    }

    [Fact]
    public void HeldLevelFillsTheRingCompletesAndReturnsToTheMenu()
    {
        Play();
        // Starting from 450, the later check of at least 500 saved coins needs 50 or more paid and
        // saved within 3.1 seconds of holding.
        SaveData.Instance.Coins = 450;
        // With challenges 0 and 1 done, finishing the level must complete challenge 2 and report 3
        // to the challenges board.
        Challenges.Instance.CompleteChallenge(0);
        Challenges.Instance.CompleteChallenge(1);
        Input.SetMouseButton(0, true);
        Run(2.9f);
        // The perfect-drift ring appears between 2.9 and 3.1 seconds of holding.
        Assert.False(UIManager.Instance.perfectDriftIndicator.gameObject.activeSelf);
        Run(0.2f);
        Assert.True(UIManager.Instance.perfectDriftIndicator.gameObject.activeSelf);
        Assert.True(Saved().Coins >= 500);

        LevelProgressTracker tracker = Find<LevelProgressTracker>();
        Assert.True(RunUntil(() => GameManager.Instance.GameStatus == "Complete", 30));
        Assert.Equal("100%", tracker.percentageText.text);
        Assert.Equal(2, Saved().Level);
        Assert.True(Logged("Leaderboard levels_leaderboard: reported 2"));
        Assert.True(Saved().challenges[2].isCompleted);
        Assert.True(Logged("Leaderboard challenges_leaderboard: reported 3"));
        Assert.True(UIManager.Instance.unlockCarNotif.activeSelf);
        Transform win = GameObject.Find("CarWin(Clone)").transform;
        Vector3 start = win.position;
        Run(1);
        Assert.NotEqual(start, win.position);
        Run(5.5f);
        Assert.NotNull(Find<GSF_MainMenu>());
    }

    [Fact]
    public void ALongDriftCompletesTheDriftChallengeAndUnlocksTheNext()
    {
        Play();
        Input.SetMouseButton(0, true);
        Run(3.2f);
        // The drift challenge is judged on release: still open at 3.2 seconds of holding, then
        // done and saved within 0.1 seconds of letting go.
        Assert.False(Challenges.Instance.challenges[0].isCompleted);
        Input.SetMouseButton(0, false);
        Run(0.1f);
        Assert.True(Saved().challenges[0].isCompleted);
        Assert.False(Saved().challenges[1].isLocked);
        Assert.True(GameplayManager.maxDriftTime >= 3);
    }

    [Fact]
    public void HittingASolidHurdleFailsTheLevel()
    {
        Play();
        PutHurdleOnCar("SpinningHurdle");
        Run(0.1f);
        Assert.True(Failed());
        Assert.True(Logged("Hit with hurdle"));
        Assert.Equal(GameStatus.LevelFailed, GameplayManager.Instance.currentGameStatus);
        Run(1);
        // At the starting level an early fail requests no interstitial and shows no revive offer,
        // unlike level five in the last test.
        Assert.False(Logged("Interstitial requested at: Level Failed"));
        Assert.False(Find<ReviveOfferWall>().OfferWall.activeSelf);
        Run(5.5f);
        Assert.NotNull(Find<GSF_MainMenu>());
    }

    [Fact]
    public void EnteringTheLiquidFailsTheLevel()
    {
        Play();
        PutHurdleOnCar("LiquidHurdle");
        Run(0.1f);
        Assert.True(Failed());
        Assert.True(Logged("failed, reason: 0"));
    }

    [Fact]
    public void AClosePassPaysTwentyCoins()
    {
        Play();
        Input.SetMouseButton(0, true);
        int coins = 0;
        Assert.True(RunUntil(() =>
        {
            if (GameplayManager.closeDodges == 0)
            {
                // Refreshed every frame until the first close pass, so it holds the balance from
                // just before that pass, which must add exactly 20.
                coins = SaveData.Instance.Coins;
            }
            return GameplayManager.closeDodges > 0;
        }, 10));
        Assert.Equal(coins + 20, Saved().Coins);
        Assert.False(Failed());
    }

    [Fact]
    public void StaticHurdlesBlinkBeforeTheyCanHitAndMovingOnesSpeedUp()
    {
        Play();
        StaticHurdle hurdle = Find<StaticHurdle>();
        Transform moving = Find<MovingHurdle>().transform;
        Input.SetMouseButton(0, true);
        float angle = moving.rotation.eulerAngles.z;
        Run(1);
        // Turned reads at most 180, so this comparison holds only while the hurdle turns less than
        // 180 degrees a second.
        float firstSecond = Turned(angle, moving);
        // The collider is off at 1 second, on with full alpha by 3.1 seconds, and off again by 6.1
        // seconds.
        Assert.False(hurdle.hurdleCollider.enabled);
        Run(2.1f);
        Assert.True(hurdle.hurdleCollider.enabled);
        Assert.Equal(1, hurdle.GetComponentInChildren<SpriteRenderer>().color.a);
        angle = moving.rotation.eulerAngles.z;
        Run(1);
        Assert.True(Turned(angle, moving) > 2 * firstSecond);
        Run(2);
        Assert.False(hurdle.hurdleCollider.enabled);
    }

    [Fact]
    public void PickedCoinsFlyToTheIconAndPayAndTrophiesPay()
    {
        Play();
        RemoveHurdles();
        Run(2.1f);
        int coins = SaveData.Instance.Coins;
        PutOnCar("Coin0");
        PutOnCar("Trophy");
        Run(0.5f);
        // The coin pays only after its flight: nothing at 0.5 seconds, 10 coins saved by 1.1
        // seconds.
        Assert.Equal(coins, SaveData.Instance.Coins);
        Run(0.6f);
        Assert.Equal(coins + 10, Saved().Coins);
        Assert.Equal(1, Saved().Trophies);
        Assert.Null(GameObject.Find("Coin0"));
        Assert.Equal("1", UIManager.Instance.trophiesTxt.text);
    }

    [Fact]
    public void ATrophyPaysAtOnceWhenNoTrophyIconIsShown()
    {
        Play();
        RemoveHurdles();
        GameObject.Find("TrophyIcon").SetActive(false);
        PutOnCar("Trophy");
        Run(0.1f);
        Assert.Equal(1, Saved().Trophies);
        Assert.Null(GameObject.Find("Trophy"));
    }

    [Fact]
    public void BoostRaisesTheTopSpeedForItsTimeAndBreakerLowersIt()
    {
        Play();
        RemoveHurdles();
        // Both pickups are parked at x 100 until the test places them on the car.
        GameObject.Find("Boost").transform.position = new Vector3(100, 0, 0);
        GameObject.Find("Breaker").transform.position = new Vector3(100, 0, 0);
        Run(4.1f);
        PlayerCar car = Find<PlayerCar>();
        PutOnCar("Boost");
        Run(1);
        // Boost lifts the speed past 60 within a second.
        Assert.True(car.CurrentSpeed > 60);
        Run(2.5f);
        // Past its time the boost gives back the top speed and the car's own, slower acceleration.
        Assert.InRange(car.CurrentSpeed, 60, 70);
        // The speed must drop below 45 within 3 seconds. After that the Breaker brings it under 20
        // in 1.5 seconds.
        Assert.True(RunUntil(() => car.CurrentSpeed < 45, 3));
        PutOnCar("Breaker");
        Run(1.5f);
        Assert.True(car.CurrentSpeed < 20);
    }

    [Fact]
    public void AFailAtHalfProgressOffersARevivingVideoAndTheLevelPlaysOn()
    {
        Play();
        Input.SetMouseButton(0, true);
        LevelProgressTracker tracker = Find<LevelProgressTracker>();
        Assert.True(RunUntil(() => tracker.ProgressPercentage >= 50, 20));
        PutHurdleOnCar("SpinningHurdle");
        Run(0.1f);
        Assert.True(Failed());
        Assert.NotNull(GameObject.Find("ReviveBtn"));
        // The spinning hurdle's child still sits on the car, so hurdles are removed before the
        // revive.
        RemoveHurdles();
        Tap("ReviveBtn");
        // Reviving sets the enum back to Running and clears GameManager's string status. Seven
        // seconds on, the menu has not returned, though it does 6.5 seconds after an unrevived
        // fail.
        Assert.Equal(GameStatus.Running, GameplayManager.Instance.currentGameStatus);
        Assert.Null(GameManager.Instance.GameStatus);
        Run(7);
        Assert.Null(Find<GSF_MainMenu>());
    }

    [Fact]
    public void AnIgnoredReviveOfferClosesAfterItsTime()
    {
        Play();
        Input.SetMouseButton(0, true);
        Assert.True(RunUntil(() => Find<LevelProgressTracker>().ProgressPercentage >= 50, 20));
        PutHurdleOnCar("SpinningHurdle");
        Run(4.8f);
        // The offer is still up 4.8 seconds after the hit. By 5.3 seconds the ReviveOfferWall is
        // gone and the level stays failed.
        Assert.NotNull(GameObject.Find("ReviveBtn"));
        Run(0.5f);
        Assert.Null(Find<ReviveOfferWall>());
        Assert.Equal(GameStatus.LevelFailed, GameplayManager.Instance.currentGameStatus);
    }

    [Fact]
    public void AnEarlyFailFromLevelFiveShowsAnInterstitialThenTheMenu()
    {
        StartGame();
        // Set between StartGame and the Play tap, so the level played is level five.
        SaveData.Instance.Level = 5;
        Tap("PlayBtn");
        Run(0.1f);
        PutHurdleOnCar("SpinningHurdle");
        Run(0.2f);
        Assert.True(Logged("Interstitial requested at: Level Failed on <50% progress"));
        Assert.Null(GameObject.Find("ReviveBtn"));
        Run(6);
        Assert.NotNull(Find<GSF_MainMenu>());
    }
}

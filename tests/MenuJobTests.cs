/*
 * Drives the splash screen and the main menu the way a player would, by loading scenes, letting
 * time pass with Run and tapping named buttons. Each test then checks live state, the saved copy
 * from Saved(), log lines through Logged and the objects in the scene. Restart followed by
 * StartGame checks that settings, progress and purchases come back from storage. Purchases fail
 * unless Billing.TestPurchasesSucceed is set, so the failing-store and paid-store paths are
 * covered in separate tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// The jobs of the splash screen and the main menu, started as a player starts them.
/// </summary>
public class MenuJobTests : GameTest
{
    /// <summary>
    /// Returns the direct children of the named container in sibling order, so index i is the i-th
    /// challenge or vehicle row. GameObject.Find only returns active objects, so call it after the
    /// panel is open and a Run has let it fill.
    /// </summary>
    static GameObject[] Rows(string container)
    {
        Transform t = GameObject.Find(container).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).ToArray();
    }

    static string Text(GameObject row, string child)
    {
        // Passing true finds Text components on inactive objects too, so a label under a hidden
        // child can still be read.
        return Helper.FindChild(row, child).GetComponentInChildren<Text>(true).text;
    }

    [Fact]
    public void SplashCreatesSaveDataPlaysMusicAndOpensTheMainMenu()
    {
        Load(Scenes.SplashScreen);
        Assert.True(Find<GSF_SplashScreen>().bgMusic.isPlaying);
        Assert.Equal(1, Saved().Level);
        // Together with the check at 0.3 seconds later, this shows the main menu opens after 1.8
        // and by 2.1 seconds into the splash.
        Run(1.8f);
        Assert.Null(Find<GSF_MainMenu>());
        Run(0.3f);
        Assert.NotNull(Find<GSF_MainMenu>());
    }

    [Fact]
    public void SplashKeepsMusicOffWhenTheSettingIsOff()
    {
        // Both the saved settings and the SETTINGS_SAVED pref are in place before the splash
        // loads, so the splash starts from a stored music-off setting.
        SaveData.Instance = new SaveData();
        SaveData.Instance.gameSettings.bgMusic = false;
        GSF_SaveLoad.SaveProgress();
        PlayerPrefs.SetInt("SETTINGS_SAVED", 1);
        Load(Scenes.SplashScreen);
        Assert.False(Find<GSF_SplashScreen>().bgMusic.isPlaying);
    }

    [Fact]
    public void MainMenuShowsAdsHidesPanelsMarksBadgesAndPlays()
    {
        GSF_MainMenu menu = StartGame();
        Assert.True(Logged("Interstitial requested at: Main Menu"));
        Assert.True(Logged("Banner requested at: Main Menu"));
        Assert.False(menu.HelpScreen.activeSelf || menu.ExitDialogue.activeSelf || menu.vehicleSelection.activeSelf);
        Assert.True(menu.bgMusic.isPlaying);
        // The vehicles badge is on from the start, while the challenges badge turns on only within
        // Run(2) after a challenge is completed.
        Assert.True(menu.vehiclesBtnExclamationMark.activeSelf);
        Assert.False(menu.challengesBtnExclamationMark.activeSelf);
        Challenges.Instance.CompleteChallenge(0);
        Run(2);
        Assert.True(menu.challengesBtnExclamationMark.activeSelf);

        // Escape opens the exit dialogue, and Yes sets Engine.HasQuit. The test still goes on to
        // tap PlayBtn afterwards and expects gameplay to start.
        Input.SetKey(KeyCode.Escape, true);
        Run(0.1f);
        Assert.True(menu.ExitDialogue.activeSelf);
        Tap("ExitYesBtn");
        Assert.True(Engine.HasQuit);

        Tap("PlayBtn");
        Run(0.1f);
        Assert.NotNull(Find<GameplayManager>());
    }

    [Fact]
    public void MainMenuShowsNoInterstitialOrBannerOnceAdsAreRemoved()
    {
        PlayerPrefs.SetInt("REMOVE_ADS", 1);
        StartGame();
        Assert.False(Logged("Interstitial requested") || Logged("Banner requested"));
    }

    [Fact]
    public void MainMenuServicesGoThroughTheirProviders()
    {
        StartGame();
        SaveData.Instance.Coins = 300;
        GSF_SaveLoad.SaveProgress();
        // Reset clears both the in-memory coins and the saved copy. Before the tap both held 300.
        Tap("ResetBtn");
        Assert.Equal(0, SaveData.Instance.Coins);
        Assert.Equal(0, Saved().Coins);

        Tap("MoreFunBtn");
        Assert.True(Logged("OpenURL: " + ConsoliAds.Instance.MoreFunURL()));
        Tap("RateBtn");
        Assert.True(Logged("Rate my app"));
        Leaderboard.Instance.AddScoreToLeaderBorad(Leaderboard.Instance.levels_leaderboard_id, 7);
        Tap("LeaderboardBtn");
        Assert.True(Logged(Leaderboard.Instance.levels_leaderboard_id + " best"));

        // With the store left failing, remove-ads and restore only log a message, and REMOVE_ADS
        // stays 0.
        Tap("RemoveAdsBtn");
        Assert.True(Logged("Purchase failed"));
        Tap("RestoreBtn");
        Assert.True(Logged("No purchases to restore"));
        Assert.Equal(0, PlayerPrefs.GetInt("REMOVE_ADS"));
    }

    [Fact]
    public void PaidStoreRemovesAdsCreditsCoinsAndRestores()
    {
        StartGame();
        Billing.TestPurchasesSucceed = true;
        Tap("CoinsBtn");
        Tap("BuyCoinsBtn");
        // One paid coin pack credits 1000 coins, and the shop label shows the same number.
        Assert.Equal(1000, Saved().Coins);
        Assert.Equal("1000", Find<CoinsPack>().coinsUi.text);
        Tap("RemoveAdsBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("REMOVE_ADS"));

        // The pref is cleared first, so the check after RestoreBtn shows that restore alone sets
        // it back to 1.
        PlayerPrefs.SetInt("REMOVE_ADS", 0);
        Tap("RestoreBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("REMOVE_ADS"));
    }

    [Fact]
    public void SettingsAreSavedAndSurviveARestart()
    {
        StartGame();
        Animator animator = Find<GlobalSettings>().GetComponent<Animator>();
        Tap("SettingsBtn");
        // The settings panel is driven by the Animator's Open and Close bools, and the second
        // SettingsBtn tap sets Close.
        Assert.True(animator.GetBool("Open"));
        Tap("MusicBtn");
        Assert.False(Saved().gameSettings.bgMusic);
        Tap("SfxBtn");
        Assert.False(Saved().gameSettings.sfxSounds);
        Tap("VibrationBtn");
        Assert.False(Saved().gameSettings.viberation);
        Run(0.1f);
        Assert.False(Find<GSF_MainMenu>().bgMusic.isPlaying);
        Tap("SettingsBtn");
        Assert.True(animator.GetBool("Close"));

        Restart();
        GSF_MainMenu menu = StartGame();
        GlobalSettingsData settings = SaveData.Instance.gameSettings;
        Assert.False(settings.bgMusic || settings.sfxSounds || settings.viberation);
        Assert.False(menu.bgMusic.isPlaying);
        // After the restart the music button shows the disabled sprite through overrideSprite, so
        // the UI matches the loaded setting.
        Assert.Same(Find<GlobalSettings>().disableMusicSprite, GameObject.Find("MusicBtn").GetComponent<Image>().overrideSprite);
    }

    [Fact]
    public void ChallengesPanelHidesLockedRowsAndPaysAClaimOnce()
    {
        StartGame();
        Challenges.Instance.CompleteChallenge(0);
        Tap("ChallengesBtn");
        Run(0.1f);
        GameObject[] rows = Rows("ChallengesContainer");
        // There are seven rows. Completing challenge 0 unlocks row 1, which shows its real title
        // but no ActionBtn, while the still-locked row 2 shows "???".
        Assert.Equal(7, rows.Length);
        Assert.Equal(Challenges.Instance.challenges[1].title, Text(rows[1], "Title"));
        Assert.Equal("???", Text(rows[2], "Title"));
        Assert.False(Helper.FindChild(rows[1], "ActionBtn").activeSelf);

        // Claiming pays 100 coins once. Afterwards ActionBtn hides and Claimed shows, so it cannot
        // be claimed twice.
        Tap(rows[0], "ActionBtn");
        Assert.Equal(100, Saved().Coins);
        Assert.Equal("100", Find<ChallengesUI>().coinsTextUi.text);
        Assert.False(Helper.FindChild(rows[0], "ActionBtn").activeSelf);
        Assert.True(Helper.FindChild(rows[0], "Claimed").activeSelf);
    }

    [Fact]
    public void VehicleShopUnlocksEachWayAndStartsTheLevelWithTheSelectedCar()
    {
        StartGame();
        Tap("VehiclesBtn");
        Run(0.1f);
        GameObject[] rows = Rows("VehiclesContainer");
        // Row 1 costs 500 coins. The first tap with too few coins fails, and with 600 coins the
        // unlock leaves 100.
        Tap(rows[1], "UnlockBtn");
        Assert.True(Logged("You don't have enough coins yet!"));
        SaveData.Instance.Coins = 600;
        SaveData.Instance.Trophies = 2;
        Tap(rows[1], "UnlockBtn");
        Assert.Equal(100, SaveData.Instance.Coins);
        Assert.False(Saved()._vehiclesInfo[1].isLocked);

        // Row 2 costs 5 trophies. Holding 2 gives "You need 3 more trophies", and with 6 the
        // unlock leaves 1.
        Tap(rows[2], "UnlockBtn");
        Assert.True(Logged("You need 3 more trophies"));
        SaveData.Instance.Trophies = 6;
        Tap(rows[2], "UnlockBtn");
        Assert.Equal(1, Saved().Trophies);
        Assert.False(Saved()._vehiclesInfo[2].isLocked);

        // Row 3 needs three watched videos. After the first, the label reads "2", the loop watches
        // two more, and the car stays locked until the last one.
        Tap(rows[3], "UnlockBtn");
        Tap("WatchVideoBtn");
        Assert.Equal("2", Text(rows[3], "UnlockBtn"));
        for (int video = 0; video < 2; video++)
        {
            Assert.True(Saved()._vehiclesInfo[3].isLocked);
            Tap(rows[3], "UnlockBtn");
            Tap("WatchVideoBtn");
        }
        Assert.False(Saved()._vehiclesInfo[3].isLocked);
        // Row 4 is bought with real money, so with the store failing it stays locked.
        Tap(rows[4], "UnlockBtn");
        Assert.True(Logged("Purchase failed"));
        Assert.True(Saved()._vehiclesInfo[4].isLocked);

        // Selecting car 1 saves SelectedVehicle 1. The level then spawns Car1(Clone), so the
        // selected index picks the prefab.
        Tap(rows[1], "SelectBtn");
        Assert.Equal(1, Saved().SelectedVehicle);
        Run(0.1f);
        Assert.NotNull(GameObject.Find("Car1(Clone)"));
    }

    [Fact]
    public void ASaveWithFewerVehiclesAndChallengesKeepsWhatWasWon()
    {
        StartGame();
        Own(1);
        // The save now holds four vehicles and six challenges. After a restart the counts are back
        // to 5 and 7, wins are kept and the missing vehicle comes back locked.
        SaveData.Instance._vehiclesInfo.RemoveAt(4);
        Challenges.Instance.CompleteChallenge(0);
        SaveData.Instance.challenges.RemoveAt(6);
        GSF_SaveLoad.SaveProgress();

        Restart();
        StartGame();
        Assert.Equal(5, Saved()._vehiclesInfo.Count);
        Assert.False(Saved()._vehiclesInfo[1].isLocked);
        Assert.True(Saved()._vehiclesInfo[4].isLocked);
        Assert.Equal(7, Saved().challenges.Count);
        Assert.True(Saved().challenges[0].isCompleted);
        Assert.False(Saved().challenges[1].isLocked);
    }

    [Fact]
    public void VehiclePricesShowCoinsWholeAndMoneyToTwoPlaces()
    {
        StartGame();
        VehicleSelection shop = Find<GSF_MainMenu>().vehicleSelection.GetComponent<VehicleSelection>();
        // Prices are changed before the shop opens, so its rows are built from the new values.
        shop.vehicleItems[1].price = 499.9f;
        shop.vehicleItems[4].price = 1.999f;
        Tap("VehiclesBtn");
        Run(0.1f);
        GameObject[] rows = Rows("VehiclesContainer");
        // 499.9 shows as "499", and 499 coins are enough to buy it, leaving 0. The coin price is
        // the whole number shown, not the float.
        Assert.Equal("499", Text(rows[1], "UnlockBtn"));
        Assert.Equal("2", Text(rows[4], "UnlockBtn"));
        SaveData.Instance.Coins = 499;
        Tap(rows[1], "UnlockBtn");
        Assert.Equal(0, SaveData.Instance.Coins);
    }

    [Fact]
    public void PaidStoreUnlocksTheRealMoneyVehicle()
    {
        StartGame();
        Billing.TestPurchasesSucceed = true;
        Tap("VehiclesBtn");
        Run(0.1f);
        Tap(Rows("VehiclesContainer")[4], "UnlockBtn");
        Assert.False(Saved()._vehiclesInfo[4].isLocked);
        Assert.True(Logged("Vehicle purchased successfully!"));
    }

    [Fact]
    public void CoinPackPaysForAWatchedVideoAndTheStoreRefusesAPurchase()
    {
        StartGame();
        Tap("CoinsBtn");
        // A watched video pays 200 coins and hides FreeCoinsBtn. The button is back after
        // Run(2.1f).
        Tap("FreeCoinsBtn");
        Assert.Equal(200, Saved().Coins);
        Assert.Null(GameObject.Find("FreeCoinsBtn"));
        Run(2.1f);
        Assert.NotNull(GameObject.Find("FreeCoinsBtn"));
        Tap("BuyCoinsBtn");
        Assert.True(Logged("Purchase failed"));
        // A failed purchase leaves the 200 coins earned from the video unchanged.
        Assert.Equal(200, SaveData.Instance.Coins);
    }

    [Fact]
    public void AnalyticsTracksPanelsAndBusinessEvents()
    {
        StartGame();
        Assert.True(Logged("\"Start:Main Menu\""));
        // The log is cleared so the checks below only match events from the taps that follow, not
        // the menu's own start event.
        log.Clear();
        Tap("VehiclesBtn");
        Tap("CloseVehiclesBtn");
        Tap("ChallengesBtn");
        Tap("CloseChallengesBtn");
        Assert.True(Logged("\"Start:Vehicle Selection\""));
        Assert.True(Logged("\"Start:Challenges\""));
        Assert.True(Logged("\"Complete:Vehicle Selection\""));
        Assert.True(Logged("\"Complete:Challenges\""));
        Billing.TestPurchasesSucceed = true;
        Tap("CoinsBtn");
        Tap("BuyCoinsBtn");
        // A paid coin pack is sent as a business event whose id is InApp: followed by the pack
        // name.
        Assert.True(Logged("\"category\":\"business\",\"event_id\":\"InApp:coins_pack_1000\""));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        StartGame();
        SaveData.Instance.Coins = 120;
        SaveData.Instance.Trophies = 4;
        SaveData.Instance.Level = 3;
        // Progress is saved before the challenge completion and the purchase, so the checks after
        // the restart show those were stored as well.
        GSF_SaveLoad.SaveProgress();
        Challenges.Instance.CompleteChallenge(0);
        Billing.TestPurchasesSucceed = true;
        Tap("RemoveAdsBtn");

        Restart();
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("REMOVE_ADS"));
        Assert.Equal(120, SaveData.Instance.Coins);
        Assert.Equal(4, SaveData.Instance.Trophies);
        Assert.Equal(3, SaveData.Instance.Level);
        Assert.True(Challenges.Instance.challenges[0].isCompleted);
        Assert.False(Challenges.Instance.challenges[1].isLocked);
    }
}

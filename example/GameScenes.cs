/*
 * Builds every object of the three scenes in code. Register maps each Scenes name to a builder,
 * and SceneManager runs that builder when the scene loads. Each builder creates GameObjects
 * through Make and its wrappers, adds components, and then wires their public fields to each other
 * and to shared objects such as the one coins Text or the car prefabs. Templates that components
 * clone sit under an inactive holder, and several panels that buttons open later are switched off
 * once they are built. Creation order is kept wherever one component's Start reads another.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The build settings' three scenes, made as the Unity scenes are, with blank placeholder art and
/// sounds. Gameplay geometry: the track's centre is the origin; the car body circles it at radius
/// Lane (3.642) and slips out to OuterLane while the screen is held; solid static hurdles sit on the
/// outer lane, moving hurdles and the liquid on the inner one, pickups between both.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// Radius of the ring the car body starts on, measured from the track centre at the origin.
    /// </summary>
    const float Lane = 3.642f;
    /// <summary>
    /// One unit further out than Lane: the difference 4.642 - 3.642 = 1.0 becomes each car's
    /// maxSlip.
    /// </summary>
    const float OuterLane = 4.642f;
    /// <summary>
    /// The midpoint of the two lanes, (3.642 + 4.642) / 2 = 4.142, where every pickup is placed.
    /// </summary>
    const float MidLane = 4.142f;

    /// <summary>
    /// Must run before SceneManager.LoadScene is given any of these names. The keys are the enum
    /// members' ToString text, so renaming a Scenes member changes which name loads which builder.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(Scenes.SplashScreen.ToString(), BuildSplashScreen);
        SceneManager.Register(Scenes.MainMenu.ToString(), BuildMainMenu);
        SceneManager.Register(Scenes.Gameplay.ToString(), BuildGameplay);
    }

    static void BuildSplashScreen()
    {
        // The GameManager object is made at the scene root, next to the splash object rather than
        // under it.
        Make("GameManager", null, typeof(GameManager));
        GSF_SplashScreen splash = Make("SplashScreen", null, typeof(GSF_SplashScreen)).GetComponent<GSF_SplashScreen>();
        splash.NextScene = Scenes.MainMenu;
        splash.WaitTime = 2;
        // The splash music is added to the splash object itself and loops.
        splash.bgMusic = Sound(splash.gameObject, true);
    }

    static void BuildMainMenu()
    {
        // An inactive holder for the shop's item template and the challenge row template.
        Transform prefabs = Holder();
        Make("EventSystem", null, typeof(EventSystem));
        Transform canvas = MakeUI("Canvas", null).transform;
        // One Text object shared by the shop, ChallengesUI and CoinsPack, so all three show coins
        // through the same label.
        Text coinsText = MakeText("CoinsText", canvas, "0");

        Challenges challenges = Make("Challenges", null, typeof(Challenges)).GetComponent<Challenges>();
        // MakeChallenge builds every entry locked, not completed and not claimed; n carries each
        // challenge's count, such as 3 seconds or 30 seconds.
        challenges.challenges = new Challenge[]
        {
            MakeChallenge("Drift for 3 seconds in a row", 100, ChallengesType.Drift_N_seconds_InARow, 3),
            MakeChallenge("Close dodge 3 obstacles in a level", 150, ChallengesType.CloseDodge_N_Obstacles, 3),
            MakeChallenge("Clear a level in 30 seconds", 200, ChallengesType.ClearLevelIn_N_Seconds, 30),
            MakeChallenge("Complete 3 levels in a row", 250, ChallengesType.Complete_N_LevelsConsectively, 3),
            MakeChallenge("Unlock the second car", 300, ChallengesType.Unlock_Nth_Car, 1),
            MakeChallenge("Play 2 days in a row", 400, ChallengesType.PlayGameFor_N_DaysConsectively, 2),
            MakeChallenge("Unlock 3 cars", 500, ChallengesType.Unlock_N_NoOfCars, 3)
        };
        // Opens only the first challenge, drifting for 3 seconds. The other six stay locked as
        // built.
        challenges.challenges[0].isLocked = false;

        // The shop is made before the menu, so its Start fills the list before the menu hides it.
        GameObject vehiclesPanel = MakeUI("VehiclesPanel", canvas, typeof(Image), typeof(VehicleSelection));
        VehicleSelection shop = vehiclesPanel.GetComponent<VehicleSelection>();
        // Only item 0 is built unlocked. The price is a float, so the same field holds 500, 5, 3
        // and 1.99 for the different unlock types. The RealCurrency item's inAppProductId of 2 is
        // the index of the Premium Vehicle entry in inAppProducts below.
        shop.vehicleItems = new VehicleItem[]
        {
            MakeVehicle(VehicleUnlockType.Coins, 500, false, 0),
            MakeVehicle(VehicleUnlockType.Coins, 500, true, 0),
            MakeVehicle(VehicleUnlockType.Trophies, 5, true, 0),
            MakeVehicle(VehicleUnlockType.RewardedVideo, 3, true, 0),
            MakeVehicle(VehicleUnlockType.RealCurrency, 1.99f, true, 2)
        };
        // Built under the inactive holder, so the template itself never shows or runs.
        shop.vehicleItemPrefab = MakeUI("VehicleItem", prefabs, typeof(Image));
        MakeUI("DisplayImage", shop.vehicleItemPrefab.transform, typeof(Image));
        // MakeButton with no actions adds no listeners; the unlock and select buttons get none
        // here.
        Button unlockBtn = MakeButton("UnlockBtn", shop.vehicleItemPrefab.transform);
        MakeUI("Icon", unlockBtn.transform, typeof(Image));
        MakeText("Price", unlockBtn.transform, "0");
        MakeText("SelectText", MakeButton("SelectBtn", shop.vehicleItemPrefab.transform).transform, "Select");
        // The container is a child of the snapping scroll view, so items placed in it scroll with
        // it.
        GameObject scrollView = MakeUI("VehiclesScrollView", vehiclesPanel.transform, typeof(VerticalScrollSnap));
        shop.itemsContainer = MakeUI("VehiclesContainer", scrollView.transform).GetComponent<RectTransform>();
        shop.coinsText = coinsText;
        shop.btnPress = Sound(Make("ShopBtnSfx", vehiclesPanel.transform), false);
        // The offerwall is a child of the vehicles panel, so closing that panel hides it too.
        GameObject offerwallObject = MakeUI("VehiclesOfferwall", vehiclesPanel.transform, typeof(VehiclesOfferwall));
        VehiclesOfferwall offerwall = offerwallObject.GetComponent<VehiclesOfferwall>();
        offerwall.EnabeOfferWall = true;
        offerwall.SequenceID = 4;
        offerwall.OfferWall = MakeUI("OfferWall", offerwallObject.transform, typeof(Image));
        // Listeners run in the order they are passed, so the press sound plays before the rewarded
        // video is requested.
        offerwall.showVideoBtn = MakeButton("WatchVideoBtn", offerwall.OfferWall.transform, shop.PlayBtnPressSFX, offerwall.ShowRewardedVideo);
        offerwall.infoTxt = MakeText("InfoText", offerwall.OfferWall.transform, "");
        MakeButton("CloseOfferWallBtn", offerwall.OfferWall.transform, shop.PlayBtnPressSFX, delegate { offerwall.ShowOfferWall(false); });
        // Hidden at start; only ShowOfferWall can bring it back, and the close button calls it
        // with false.
        offerwall.OfferWall.SetActive(false);
        shop.vehiclesOfferwall = offerwall;
        // The VehiclesBtn made further down is the only listener that sets this panel active
        // again.
        MakeButton("CloseVehiclesBtn", vehiclesPanel.transform, shop.PlayBtnPressSFX, delegate { vehiclesPanel.SetActive(false); });

        GameObject menuObject = MakeUI("MainMenu", canvas, typeof(GSF_MainMenu));
        GSF_MainMenu menu = menuObject.GetComponent<GSF_MainMenu>();
        menu.NextScene = Scenes.Gameplay;
        // HelpScreen and ExitDialogue are canvas children, not menu children, and are not switched
        // off here.
        menu.HelpScreen = MakeUI("HelpScreen", canvas, typeof(Image));
        menu.ExitDialogue = MakeUI("ExitDialogue", canvas, typeof(Image));
        menu.vehicleSelection = vehiclesPanel;
        menu.bgMusic = Sound(Make("MenuMusic", menuObject.transform), true);
        menu.btnPress = Sound(Make("BtnPressSfx", menuObject.transform), false);
        // One delegate bound to the menu's press sound, passed first to every menu, settings and
        // coins-pack button below so each click plays it before its action.
        UnityAction sfx = menu.PlayBtnPressSFX;
        MakeButton("ExitYesBtn", menu.ExitDialogue.transform, sfx, menu.Exit);
        // Only hides the dialogue. ExitYesBtn is the one that calls Exit.
        MakeButton("ExitNoBtn", menu.ExitDialogue.transform, sfx, delegate { menu.ExitDialogue.SetActive(false); });

        GameObject challengesPanel = MakeUI("ChallengesPanel", canvas, typeof(Image), typeof(ChallengesUI));
        ChallengesUI challengesUI = challengesPanel.GetComponent<ChallengesUI>();
        // Row template under the inactive holder. Its Claimed label is built and then switched
        // off, so a fresh row shows the Claim button text instead.
        GameObject row = MakeUI("ChallengeRow", prefabs, typeof(Image));
        MakeText("Title", row.transform, "");
        MakeText("RewardText", MakeUI("Reward", row.transform, typeof(Image)).transform, "");
        MakeText("ClaimText", MakeButton("ActionBtn", row.transform).transform, "Claim");
        MakeText("IndexText", MakeUI("Index", row.transform, typeof(Image)).transform, "");
        MakeText("Claimed", row.transform, "Claimed").gameObject.SetActive(false);
        challengesUI.challengeUiItemPrefab = row;
        // Rows are meant to go in this container inside the challenges panel, so they hide with
        // it.
        challengesUI.challengeItemsContainer = MakeUI("ChallengesContainer", challengesPanel.transform);
        challengesUI.coinsTextUi = coinsText;
        challengesUI.lockedItemBg = new Sprite();
        challengesUI.unlockedItemBg = new Sprite();
        challengesUI.lockedIndexBg = new Sprite();
        challengesUI.unlockedIndexBg = new Sprite();
        challengesUI.btnPressSfx = Sound(Make("ChallengesBtnSfx", challengesPanel.transform), false);
        MakeButton("CloseChallengesBtn", challengesPanel.transform, challengesUI.PlayBtnPressSFX, delegate { challengesPanel.SetActive(false); });
        // Hidden until ChallengesBtn shows it again; its own close button hides it.
        challengesPanel.SetActive(false);

        // Program's scripted finger finds this button by the name PlayBtn through GameObject.Find
        // on its first menu visit, so renaming it breaks that tap.
        MakeButton("PlayBtn", canvas, sfx, menu.PlayBtn);
        Button vehiclesBtn = MakeButton("VehiclesBtn", canvas, sfx, delegate { vehiclesPanel.SetActive(true); });
        // The badge is a child of the button, so it moves and hides with it.
        menu.vehiclesBtnExclamationMark = MakeUI("VehiclesBadge", vehiclesBtn.transform, typeof(Image));
        Button challengesBtn = MakeButton("ChallengesBtn", canvas, sfx, delegate { challengesPanel.SetActive(true); });
        menu.challengesBtnExclamationMark = MakeUI("ChallengesBadge", challengesBtn.transform, typeof(Image));
        // Program's finger taps ExitBtn by name on its second menu visit.
        MakeButton("ExitBtn", canvas, sfx, menu.Exit);
        MakeButton("ResetBtn", canvas, sfx, menu.ResetSaveData);
        MakeButton("MoreFunBtn", canvas, sfx, menu.MoreFunBtn);
        MakeButton("RateBtn", canvas, sfx, menu.ShowRateUs);
        MakeButton("LeaderboardBtn", canvas, sfx, menu.ShowLeaderboard);
        // Kept so the Remove Ads in-app entry below can hold this button as its ItemButton.
        Button removeAdsBtn = MakeButton("RemoveAdsBtn", canvas, sfx, menu.RemoveAds);
        MakeButton("RestoreBtn", canvas, sfx, menu.RestorePurchases);

        // The music, sfx and vibration toggles are children of this object, while SettingsBtn sits
        // on the canvas beside it.
        GameObject settingsObject = MakeUI("Settings", canvas, typeof(Animator), typeof(GlobalSettings));
        GlobalSettings settings = settingsObject.GetComponent<GlobalSettings>();
        MakeButton("SettingsBtn", canvas, sfx, settings.SettingsBtnClick);
        settings.musicBtn = MakeButton("MusicBtn", settingsObject.transform, sfx, settings.MusicBtnClick);
        settings.sfxBtn = MakeButton("SfxBtn", settingsObject.transform, sfx, settings.SfxBtnClick);
        settings.viberationBtn = MakeButton("VibrationBtn", settingsObject.transform, sfx, settings.ViberationBtnClick);
        settings.disableMusicSprite = new Sprite();
        settings.disableSfxSprite = new Sprite();
        settings.disableVibrationSprite = new Sprite();

        GameObject packObject = MakeUI("CoinsPack", canvas, typeof(Image), typeof(CoinsPack));
        CoinsPack pack = packObject.GetComponent<CoinsPack>();
        pack.coinsUi = coinsText;
        // Stored as a GameObject rather than a Button, so CoinsPack can switch the whole button on
        // and off.
        pack.freeCoinsBtn = MakeButton("FreeCoinsBtn", packObject.transform, sfx, pack.ShowRewardedVideo).gameObject;
        // Index 1 of inAppProducts below is the 1000 Coins entry, whose ItemButton is this same
        // button.
        Button buyCoinsBtn = MakeButton("BuyCoinsBtn", packObject.transform, sfx, delegate { pack.BuyItem(1); });
        MakeButton("CloseCoinsBtn", packObject.transform, sfx, delegate { packObject.SetActive(false); });
        MakeButton("CoinsBtn", canvas, sfx, delegate { packObject.SetActive(true); });
        // Hidden until CoinsBtn reopens it; its close button hides it again.
        packObject.SetActive(false);

        // GSF_InAppController treats index 0 as the ads-removal product, so Remove Ads must stay
        // first. The Premium Vehicle entry at index 2 has no ItemButton.
        GSF_InAppController inApp = Make("InAppController", null, typeof(GSF_InAppController)).GetComponent<GSF_InAppController>();
        inApp.inAppProducts = new VirtualItem[]
        {
            new VirtualItem { Name = "Remove Ads", ItemKey = "remove_ads", Price = 199, Icon = new Sprite(), ItemButton = removeAdsBtn },
            new VirtualItem { Name = "1000 Coins", ItemKey = "coins_pack_1000", Price = 99, AmountToGive = 1000, Icon = new Sprite(), ItemButton = buyCoinsBtn },
            new VirtualItem { Name = "Premium Vehicle", ItemKey = "premium_vehicle", Price = 199, Icon = new Sprite() }
        };
    }

    static void BuildGameplay()
    {
        Transform prefabs = Holder();
        // A single win object is shared by all five cars as their completion animation.
        GameObject win = Make("CarWin", prefabs, typeof(SpriteRenderer), typeof(test));
        win.GetComponent<SpriteRenderer>().sprite = new Sprite();
        GameObject skidmark = Make("Skidmark", prefabs, typeof(SpriteRenderer));
        GameObject[] cars = new GameObject[5];
        // Five car prefabs with top speeds 40 + 2 * i: 40, 42, 44, 46 and 48.
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = MakeCar("Car" + i, prefabs, win, skidmark, 40 + 2 * i);
        }
        GameObject explosion = Make("Explosion", prefabs, typeof(ParticleSystem));
        GameObject coinEffect = Make("CoinPickEffect", prefabs, typeof(ParticleSystem));
        // The fill starts at 0 and is handed to the tracker as its progress bar template.
        Image progressBar = MakeUI("ProgressBar", prefabs, typeof(Image)).GetComponent<Image>();
        progressBar.fillAmount = 0;

        GameObject cameraObject = Make("Main Camera", null, typeof(Camera));
        // Tagged so lookups for the main camera find it.
        cameraObject.tag = "MainCamera";
        // Half-height 5 gives a view 10 units tall. The outer lane plus the car's 0.35 collider
        // reaches 4.642 + 0.35 = 4.992 from the centre, so the whole ring fits vertically.
        cameraObject.GetComponent<Camera>().orthographicSize = 5;
        // Placed at z -10 with no rotation, so it looks along +z at the scene, which sits at z 0.
        cameraObject.transform.position = new Vector3(0, 0, -10);
        SpriteRenderer bg = MakeSprite("Background", null);
        bg.gameObject.AddComponent<SpriteResizer>();
        Transform track = Make("Track", null).transform;
        SpriteRenderer roadOutline = MakeSprite("RoadOutline", track);
        SpriteRenderer road = MakeSprite("Road", track);
        SpriteRenderer roadDivider = MakeSprite("RoadDivider", track);
        SpriteRenderer innerCircle = MakeSprite("InnerCircle", track);
        // Adds the waypoint loop of the win path at the scene root.
        HeartWinPath();

        Transform canvas = MakeUI("Canvas", null).transform;
        GameObject coinIcon = MakeUI("CoinIcon", canvas, typeof(Image));
        // Coin and trophy icons mirror each other at x -2 and x 2 on the same row, y 4.3.
        coinIcon.transform.localPosition = new Vector3(-2, 4.3f, 0);
        GameObject trophyIcon = MakeUI("TrophyIcon", canvas, typeof(Image));
        trophyIcon.transform.localPosition = new Vector3(2, 4.3f, 0);
        Text percentageText = MakeText("PercentageText", canvas, "0%");
        UIManager ui = Make("UIManager", canvas, typeof(UIManager)).GetComponent<UIManager>();
        ui.coinsTxt = MakeText("CoinsTxt", coinIcon.transform, "0");
        ui.trophiesTxt = MakeText("TrophiesTxt", trophyIcon.transform, "0");
        // Only the coin and trophy indicators get a Value text; the four event indicators below
        // are built without one.
        ui.coinsChangeIndicator = MakeIndicator("CoinsChangeIndicator", coinIcon.transform, true);
        ui.trophiesChangeIndicator = MakeIndicator("TrophiesChangeIndicator", trophyIcon.transform, true);
        ui.perfectDriftIndicator = MakeIndicator("PerfectDriftIndicator", canvas, false);
        ui.closeDodgedIndicator = MakeIndicator("CloseDodgedIndicator", canvas, false);
        ui.speedBumpIndicator = MakeIndicator("SpeedBumpIndicator", canvas, false);
        ui.boostIndicator = MakeIndicator("BoostIndicator", canvas, false);
        // The notice starts at y -7, below the camera's bottom edge at -5. ObjectMover's end point
        // at y -3.5 lies inside the view.
        ui.unlockCarNotif = MakeUI("UnlockCarNotif", canvas, typeof(Image), typeof(ObjectMover));
        ui.unlockCarNotif.transform.localPosition = new Vector3(0, -7, 0);
        ui.unlockCarNotif.GetComponent<ObjectMover>().endPoint = MakeUI("UnlockCarNotifEnd", canvas).transform;
        ui.unlockCarNotif.GetComponent<ObjectMover>().endPoint.localPosition = new Vector3(0, -3.5f, 0);
        ui.unlockCarNotif.SetActive(false);
        ui.levelCompleteCoinsEffect = Make("LevelCompleteCoinsEffect", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        Make("InputManager", null, typeof(InputManager));
        Make("EventSystem", null, typeof(EventSystem));
        // The tracker reads the progress bar template and the shared percentage text, which
        // GameplayManager also holds.
        LevelProgressTracker tracker = MakeUI("ProgressRing", canvas, typeof(LevelProgressTracker)).GetComponent<LevelProgressTracker>();
        tracker.progressBarPrefab = progressBar;
        tracker.percentageText = percentageText;

        // GameplayManager's Start spawns the car, which the hurdles' Starts look up.
        GameplayManager gameplay = Make("GameplayManager", null, typeof(GameplayManager)).GetComponent<GameplayManager>();
        // These are the inactive prefab cars from the holder, not live cars.
        gameplay.playerCars = cars;
        // MakeColorScheme gives the road outline the same colour as the divider.
        gameplay.colorSchemes = new ColorScheme[]
        {
            MakeColorScheme(new Color(0.16f, 0.5f, 0.73f), new Color(0.2f, 0.2f, 0.25f), Color.white, new Color(0.95f, 0.77f, 0.06f)),
            MakeColorScheme(new Color(0.56f, 0.27f, 0.68f), new Color(0.17f, 0.24f, 0.31f), Color.yellow, new Color(0.9f, 0.3f, 0.24f))
        };
        gameplay.bg = bg;
        gameplay.road = road;
        gameplay.roadDivider = roadDivider;
        gameplay.roadOutline = roadOutline;
        gameplay.innerCircle = innerCircle;
        gameplay.percentageText = percentageText;

        HurdlesManager hurdles = Make("HurdlesManager", null, typeof(HurdlesManager)).GetComponent<HurdlesManager>();
        // Each hurdle hangs from a pivot at the origin, and the pivot's z rotation sets where it
        // sits on the ring. Here 180 degrees turns the child at (0, -r) to (0, r), the top of the
        // track.
        GameObject staticPivot = Make("StaticHurdle", hurdles.transform);
        staticPivot.transform.localRotation = Quaternion.Euler(0, 0, 180);
        // Placed on the outer lane, radius 4.642. Its collider is the one StaticHurdle is given.
        Hurdle staticHurdle = MakeHurdle(staticPivot.transform, OuterLane, HurdleType.Solid, explosion);
        StaticHurdle shuffler = staticPivot.AddComponent<StaticHurdle>();
        shuffler.hurdleCollider = staticHurdle.GetComponent<Collider2D>();
        GameObject movingPivot = Make("MovingHurdle", hurdles.transform);
        // At 270 degrees the child at (0, -3.642) turns to (-3.642, 0), the left side of the
        // track.
        movingPivot.transform.localRotation = Quaternion.Euler(0, 0, 270);
        MakeHurdle(movingPivot.transform, Lane, HurdleType.Solid, explosion);
        MovingHurdle moving = movingPivot.AddComponent<MovingHurdle>();
        moving.directionToMove = RotationalDirection.Left;
        GameObject spinningPivot = Make("SpinningHurdle", hurdles.transform);
        spinningPivot.transform.localRotation = Quaternion.Euler(0, 0, 180);
        MakeHurdle(spinningPivot.transform, Lane, HurdleType.Solid, explosion);
        // This hurdle gets HurdleMove with a speed of 10 instead of a MovingHurdle, and it appears
        // in neither HurdlesManager array.
        spinningPivot.AddComponent<HurdleMove>().curSpeed = 10;
        GameObject liquidPivot = Make("LiquidHurdle", hurdles.transform);
        // At 135 degrees the child lands at about (2.575, 2.575), upper right on the inner lane.
        liquidPivot.transform.localRotation = Quaternion.Euler(0, 0, 135);
        // Liquid gets no explosion prefab, and MakeHurdle adds no Rigidbody2D for a non-Solid
        // type.
        MakeHurdle(liquidPivot.transform, Lane, HurdleType.Liquid, null);
        // The manager holds only the one MovingHurdle and the one StaticHurdle; the spinning and
        // liquid hurdles are left out.
        hurdles.movingHurdles = new MovingHurdle[] { moving };
        hurdles.staticHurdles = new StaticHurdle[] { shuffler };

        CoinsPickup coins = Make("CoinsPickup", null, typeof(CoinsPickup)).GetComponent<CoinsPickup>();
        coins.activationDelay = 2;
        coins.disappearDelay = 8;
        for (int i = 0; i < 3; i++)
        {
            // Coins are spaced by angle 0, 12 and 24 degrees on the mid lane. Coin1 at 12 degrees
            // sits at about (0.861, -4.052).
            PickupItem coin = MakePickup("Coin" + i, coins.transform, 12 * i, typeof(AudioSource), typeof(PickupItem)).GetComponent<PickupItem>();
            coin.coinsToGive = 10;
            coin.pickEffect = coinEffect;
            coin.GetComponent<AudioSource>().clip = new AudioClip();
        }
        // The trophy hangs from its own root pivot rather than from the coins object.
        TrophiesPickup trophy = MakePickup("Trophy", Make("TrophyPivot", null).transform, 0, typeof(AudioSource), typeof(TrophiesPickup)).GetComponent<TrophiesPickup>();
        trophy.disappearDelay = 10;
        trophy.GetComponent<AudioSource>().clip = new AudioClip();
        // Both boosters sit unrotated on their own pivots, so Boost and Breaker start at the same
        // spot, (0, -4.142).
        MakeBooster("Boost", SpeedModifierType.Boost, 80, 40, 2);
        MakeBooster("Breaker", SpeedModifierType.Breaker, 15, 20, 4);

        GameObject reviveObject = MakeUI("ReviveOfferWall", canvas, typeof(ReviveOfferWall));
        ReviveOfferWall revive = reviveObject.GetComponent<ReviveOfferWall>();
        revive.levelProgressTracker = tracker;
        revive.EnabeOfferWall = true;
        revive.lifetimeOfOfferwall = 5;
        revive.SequenceID = 3;
        revive.btnClick = Sound(Make("ReviveBtnSfx", reviveObject.transform), false);
        revive.OfferWall = MakeUI("RevivePanel", reviveObject.transform, typeof(Image));
        revive.timerProgressBar = MakeUI("TimerBar", revive.OfferWall.transform, typeof(Image)).GetComponent<Image>();
        // The timer bar starts full. The TimerIcon's LoadingIndicatorVehicle is handed this same
        // Image as its fillBar.
        revive.timerProgressBar.fillAmount = 1;
        MakeUI("TimerIcon", revive.timerProgressBar.transform, typeof(Image), typeof(LoadingIndicatorVehicle)).GetComponent<LoadingIndicatorVehicle>().fillBar = revive.timerProgressBar;
        // The revive button gets only the rewarded-video listener and no press sound; btnClick is
        // held by the offerwall instead.
        MakeButton("ReviveBtn", revive.OfferWall.transform, revive.ShowRewardedVideo);
        // Hidden at start.
        revive.OfferWall.SetActive(false);
    }

    /// <summary>
    /// A car prefab: the root spins in place at the origin; its body sits Lane below it.
    /// </summary>
    static GameObject MakeCar(string name, Transform holder, GameObject win, GameObject skidmark, float maxSpeed)
    {
        // The root carries the PlayerCar logic and audio, while the physics and sprite live on the
        // Body child.
        GameObject car = Make(name, holder, typeof(AudioSource), typeof(PlayerCar));
        GameObject body = Make("Body", car.transform, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer));
        body.tag = "Player";
        // With the body hung Lane below a root at the origin, turning the root moves the body
        // around a circle of radius 3.642.
        body.transform.localPosition = new Vector3(0, -Lane, 0);
        // Kinematic, so physics forces do not move the body.
        body.GetComponent<Rigidbody2D>().isKinematic = true;
        body.GetComponent<CircleCollider2D>().radius = 0.35f;
        body.GetComponent<SpriteRenderer>().sprite = new Sprite();
        PlayerCar playerCar = car.GetComponent<PlayerCar>();
        playerCar.vehicleObject = body.GetComponent<Rigidbody2D>();
        playerCar.vehicleCompleteAnimationObjects = new GameObject[] { win };
        // Two skid drawers at x -0.15 and x 0.15, both 0.2 up on the body. Both share the one
        // skidmark prefab.
        playerCar.skidMarks = new SkidmarkDrawer[] { MakeSkid("SkidmarkLeft", body.transform, -0.15f, skidmark), MakeSkid("SkidmarkRight", body.transform, 0.15f, skidmark) };
        playerCar.driftSmokeLeft = Make("DriftSmokeLeft", body.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        playerCar.driftSmokeRight = Make("DriftSmokeRight", body.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        playerCar.boostFlameLeft = Make("BoostFlameLeft", body.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        playerCar.boostFlameRight = Make("BoostFlameRight", body.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        playerCar.driftSmokeColors = new Color[] { Color.white, new Color(0.8f, 0.8f, 0.8f), new Color(1f, 0.85f, 0.6f) };
        playerCar.engineSfx = new AudioClip();
        playerCar.driftSfx = new AudioClip();
        playerCar.startSpeed = 20;
        playerCar.maxSpeed = maxSpeed;
        playerCar.acceleration = 10;
        playerCar.driftSpeed = 10;
        playerCar.maxDriftAngle = 30;
        // Equals 1.0, the distance between the two lanes.
        playerCar.maxSlip = OuterLane - Lane;
        return car;
    }

    static SkidmarkDrawer MakeSkid(string name, Transform body, float x, GameObject skidmark)
    {
        SkidmarkDrawer skid = Make(name, body, typeof(SkidmarkDrawer)).GetComponent<SkidmarkDrawer>();
        // The x offset picks the side: MakeCar passes -0.15 for the left drawer and 0.15 for the
        // right.
        skid.transform.localPosition = new Vector3(x, 0.2f, 0);
        skid.skidmarkPrefab = skidmark;
        return skid;
    }

    /// <summary>
    /// A hurdle on its pivot at the origin: the Hurdle child at the given radius below it, and a
    /// larger close-dodge trigger at the same place.
    /// </summary>
    static Hurdle MakeHurdle(Transform pivot, float radius, HurdleType type, GameObject explosion)
    {
        // The body and the dodge trigger are siblings under the same pivot, so turning the pivot
        // carries both around the ring together.
        GameObject body = Make("Hurdle", pivot, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(AudioSource), typeof(Hurdle));
        body.transform.localPosition = new Vector3(0, -radius, 0);
        body.GetComponent<SpriteRenderer>().sprite = new Sprite();
        body.GetComponent<CircleCollider2D>().radius = 0.35f;
        body.GetComponent<AudioSource>().clip = new AudioClip();
        Hurdle hurdle = body.GetComponent<Hurdle>();
        hurdle.hurdleType = type;
        hurdle.explosionPrefab = explosion;
        // Only solid hurdles get a kinematic Rigidbody2D; liquid ones keep just the collider.
        if (type == HurdleType.Solid)
        {
            body.AddComponent<Rigidbody2D>().isKinematic = true;
        }
        GameObject dodge = Make("CloseDodgeTrigger", pivot, typeof(CircleCollider2D), typeof(CloseDodgeTrigger));
        // Copies the body's offset, so the 0.8 trigger circle is centred on the 0.35 hurdle circle
        // and extends 0.45 beyond it.
        dodge.transform.localPosition = body.transform.localPosition;
        dodge.GetComponent<CircleCollider2D>().isTrigger = true;
        dodge.GetComponent<CircleCollider2D>().radius = 0.8f;
        dodge.GetComponent<CloseDodgeTrigger>().attachedHurdle = hurdle;
        return hurdle;
    }

    static GameObject MakePickup(string name, Transform parent, float angle, params Type[] types)
    {
        GameObject pickup = Make(name, parent, typeof(SpriteRenderer), typeof(CircleCollider2D));
        pickup.GetComponent<SpriteRenderer>().sprite = new Sprite();
        pickup.GetComponent<CircleCollider2D>().isTrigger = true;
        pickup.GetComponent<CircleCollider2D>().radius = 0.3f;
        // Turns the point (0, -4.142) by angle degrees about the parent's origin: x = 4.142
        // sin(angle), y = -4.142 cos(angle). An angle of 0 puts the pickup straight below the
        // centre.
        pickup.transform.localPosition = Quaternion.Euler(0, 0, angle) * new Vector3(0, -MidLane, 0);
        // The extra components are added after the sprite and trigger collider already exist.
        foreach (Type type in types)
        {
            pickup.AddComponent(type);
        }
        return pickup;
    }

    static void MakeBooster(string name, SpeedModifierType type, float maxSpeed, float acceleration, float activationDelay)
    {
        // Each booster gets its own root pivot named after it, plus "Pivot".
        PlayerBooster booster = MakePickup(name, Make(name + "Pivot", null).transform, 0, typeof(PlayerBooster)).GetComponent<PlayerBooster>();
        booster.gameObject.layer = 3;
        booster.type = type;
        booster.maxSpeedDuringBoost = maxSpeed;
        booster.boostAcceleration = acceleration;
        // Every booster lasts 2, and disappearDelay is 8 for both; only speed, acceleration and
        // activation delay vary.
        booster.boostDurationInSeconds = 2;
        booster.activationDelay = activationDelay;
        booster.disappearDelay = 8;
    }

    static Animator MakeIndicator(string name, Transform parent, bool withValueText)
    {
        GameObject indicator = MakeUI(name, parent, typeof(Animator));
        if (withValueText)
        {
            // The Value text sits under an extra Child object, not directly under the indicator.
            MakeText("Value", MakeUI("Child", indicator.transform).transform, "");
        }
        // Indicators start switched off; the Animator is returned so the caller can store it.
        indicator.SetActive(false);
        return indicator.GetComponent<Animator>();
    }

    static void HeartWinPath()
    {
        Transform path = Make("HeartWin", null).transform;
        // Thirteen waypoints, i = 0 to 12, with t stepping by 30 degrees. Waypoint 12 lands on
        // waypoint 0, which closes the loop.
        for (int i = 0; i <= 12; i++)
        {
            float t = i * Mathf.PI * 2 / 12;
            float s = Mathf.Sin(t);
            float x = 16 * s * s * s;
            // A heart curve scaled by 0.15. At i = 0, t = 0 gives x 0 and y 13 - 5 - 2 - 1 = 5, so
            // 0.75. At i = 6, t = pi gives y -13 - 5 + 2 - 1 = -17, so -2.55. At i = 3, x = 16, so
            // 2.4, and y = 4, so 0.6.
            float y = 13 * Mathf.Cos(t) - 5 * Mathf.Cos(2 * t) - 2 * Mathf.Cos(3 * t) - Mathf.Cos(4 * t);
            Make("Waypoint" + i, path).transform.localPosition = new Vector3(x, y, 0) * 0.15f;
        }
    }

    static ColorScheme MakeColorScheme(Color bg, Color road, Color divider, Color progress)
    {
        return new ColorScheme { bgColor = bg, roadColor = road, roadDividerColor = divider, roadOutlineColor = divider, progressBarColor = progress };
    }

    static Challenge MakeChallenge(string title, int reward, ChallengesType type, float n)
    {
        // Every challenge starts locked; isCompleted and isClaimed keep their default false.
        return new Challenge { title = title, rewardCoins = reward, challengeType = type, n = n, isLocked = true };
    }

    static VehicleItem MakeVehicle(VehicleUnlockType type, float price, bool locked, int inAppProductId)
    {
        // Each item gets its own new sprites, so no two items share one.
        return new VehicleItem { vehicleImage = new Sprite(), unlockBtnIcon = new Sprite(), isLocked = locked, vehicleUnlockType = type, price = price, inAppProductId = inAppProductId };
    }

    /// <summary>
    /// The scene's prefabs sit under this inactive object: they never run, only their clones do.
    /// </summary>
    static Transform Holder()
    {
        GameObject holder = new GameObject("Prefabs");
        // Deactivated before anything is added, so children made under it never become active in
        // the hierarchy.
        holder.SetActive(false);
        return holder.transform;
    }

    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        // The GameObject constructor adds the listed components in order. Without a parent, the
        // object sits at the scene root.
        GameObject go = new GameObject(name, types);
        if (parent != null)
        {
            // Passing false keeps the local transform as made, so positions set afterwards through
            // localPosition are relative to the parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject MakeUI(string name, Transform parent, params Type[] types)
    {
        // Puts RectTransform first in the list, ahead of the caller's types, so every UI object is
        // built with one.
        Type[] all = new Type[types.Length + 1];
        all[0] = typeof(RectTransform);
        types.CopyTo(all, 1);
        return Make(name, parent, all);
    }

    static Text MakeText(string name, Transform parent, string text)
    {
        Text t = MakeUI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Button MakeButton(string name, Transform parent, params UnityAction[] onClick)
    {
        Button button = MakeUI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        foreach (UnityAction action in onClick)
        {
            // Listeners are added in argument order and run in that order on click, which is why
            // callers pass the sound first.
            button.onClick.AddListener(action);
        }
        return button;
    }

    static SpriteRenderer MakeSprite(string name, Transform parent)
    {
        SpriteRenderer sr = Make(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sr.sprite = new Sprite();
        return sr;
    }

    static AudioSource Sound(GameObject go, bool loop)
    {
        // Adds a new AudioSource each call; callers pass true for music, false for one-shot button
        // sounds.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip();
        source.loop = loop;
        return source;
    }
}

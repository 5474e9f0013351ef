using GameAnalyticsSDK;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Assigning an Animator to this object is required before the component can be added.
/// </summary>
[RequireComponent(typeof(Animator))]
public class GSF_MainMenu : MonoBehaviour
{
    //select the scene to which you want to change on click of play button
    [Header("Scene Selection")]
    public Scenes NextScene;

    [Header("UI Panels")]
    //panels which UI canvas contains
    public GameObject HelpScreen;
    public GameObject ExitDialogue;
    public GameObject vehicleSelection;

    [Header("Buttons Notification Exclamation Marks")]
    public GameObject vehiclesBtnExclamationMark;
    public GameObject challengesBtnExclamationMark;

    [Header("Sounds")]
    //sound assets which will be played upon a particular action
    public AudioSource bgMusic; //background music
    public AudioSource btnPress; //sound on pressing a button

    [Header("Ad Sequence ID")]
    public int SequenceID;

    /// <summary>
    /// Awake runs before Start, so the ad requests go out before save data is checked or loaded.
    /// </summary>
    void Awake()
    {
        //show ads
        ShowAds(SequenceID);

        // Preloads a rewarded video for sequence 4 so it can finish loading before an offer is
        // shown.
        ConsoliAds.Instance.LoadRewarded(4);
    }
    /// <summary>
    /// Resets time scale and audio pause in case the previous scene left the game paused.
    /// </summary>
    void Start()
    {
        //to prevent game from its pause state
        Time.timeScale = 1;
        AudioListener.pause = false;

        //initialize game data when game started for the first time
        if (!GameManager.Instance.Initialized)
        {
            InitializeGame();
        }

        //initialize user interface
        InitializeUI();

        // Started after save data exists, because the badge counts read SaveData.
        StartCoroutine(UpdateBtnsNotifationExclamationMarks());

        GameAnalytics.Initialize();

        GA_TestLogEvents.Instance.GameAnalyticeEventStart("Main Menu");
    }

    void Update()
    {
        //if player presses back button on android device
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey stays true while the key is held, so this runs every frame; re-activating an
            // active dialogue changes nothing.
            if (Input.GetKey(KeyCode.Escape))
            {
                ExitDialogue.SetActive(true); //show exit dialogue box
            }
        }

        // Checked every frame so a change to the music setting applies at once; Pause keeps the
        // position, so turning music back on resumes.
        if (SaveData.Instance.gameSettings.bgMusic)
        {
            if (!bgMusic.isPlaying)
                bgMusic.Play();
        }
        else
        {
            if (bgMusic.isPlaying)
                bgMusic.Pause();
        }
    }

    void InitializeGame()
    {
        // The Initialized flag is set only after the load has run.
        SaveData.Instance = new SaveData();
        GSF_SaveLoad.LoadProgress(); //load saved progress data for the game
        GameManager.Instance.Initialized = true;
    }

    void ShowAds(int id)
    {
        //show interstitial and banner
        GSF_AdsManager.ShowInterstitial(id, "Main Menu");
        GSF_AdsManager.ShowBanner(id, "Main Menu");
    }

    void InitializeUI()
    {
        //hide panels when game started
        HelpScreen.SetActive(false);
        ExitDialogue.SetActive(false);
        vehicleSelection.SetActive(false);
    }

    //play button event 
    public void PlayBtn()
    {
        //Load specified scene
        SceneManager.LoadScene(NextScene.ToString());
        // LoadScene switches scenes at the end of the frame, so this event is still sent.
        GA_TestLogEvents.Instance.GameAnalyticeEventEnd("Main Menu");
    }

    /// <summary>
	/// Removes the ads.
	/// </summary>
    public void RemoveAds()
    {
        GSF_InAppController.Instance.BuyInAppProduct(0, null);
    }

    /// <summary>
    /// Restores the purchases.
    /// </summary>
    public void RestorePurchases()
    {
        GSF_InAppController.Instance.RestorePurchases();
    }
    public void ShowRateUs()
    {
        NPBinding.Utility.RateMyApp.AskForReviewNow();
    }
    //exit button event
    public void Exit()
    {
        Application.Quit();
    }

    //reset save data event
    public void ResetSaveData()
    {
        //delete previously saved data and save new one
        SaveData.Instance = null;
        // Stored progress is deleted before the reload, so the load cannot bring back the old
        // data.
        GSF_SaveLoad.DeleteProgress();
        SaveData.Instance = new SaveData();
        GSF_SaveLoad.LoadProgress();
    }

    //open another apps
    public void MoreFunBtn()
    {
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    //open leaderboards
    public void ShowLeaderboard()
    {
        Leaderboard.Instance.ShowAllLeaderBoards();
    }

    //play sfx sound event
    public void PlayBtnPressSFX()
    {
        if (SaveData.Instance.gameSettings.sfxSounds)
            btnPress.Play();
    }

    /// <summary>
    /// Counts challenges completed but not yet claimed; an empty list gives 0.
    /// </summary>
    public int GetUnclaimedChallenges()
    {
        int amount = 0;
        foreach (var challenge in Challenges.Instance.challenges)
        {
            if (challenge.isCompleted && !challenge.isClaimed)
            {
                amount++;
            }
        }

        return amount;
    }

    public int GetLockedVehicles() 
    {
        int amount = 0;

        foreach (var vehicle in SaveData.Instance._vehiclesInfo)
        {
            if(vehicle.isLocked)
            {
                amount++;
            }
        }

        return amount;
    }

    /// <summary>
    /// Returns true on the first locked coin vehicle the player can afford, and coins equal to the
    /// price are enough. Vehicles unlocked any other way are skipped.
    /// </summary>
    public bool AreEnoughCoinsToUnlockNewVehicle() 
    {
        foreach (var vehicle in SaveData.Instance._vehiclesInfo)
        {
            if (vehicle.unlockType == VehicleUnlockType.Coins)
            {
                if (vehicle.isLocked && SaveData.Instance.Coins >= vehicle.price)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Polls every 2 seconds while the menu is active, so a badge can lag a change by up to 2
    /// seconds.
    /// </summary>
    IEnumerator UpdateBtnsNotifationExclamationMarks()
    {
        while (true)
        {
            if(GetLockedVehicles() > 0)
            {
                vehiclesBtnExclamationMark.SetActive(true);
            }
            else
            {
                vehiclesBtnExclamationMark.SetActive(false);
            }

            if (GetUnclaimedChallenges() > 0)
            {
                challengesBtnExclamationMark.SetActive(true);
            }
            else
            {
                challengesBtnExclamationMark.SetActive(false);
            }

            yield return new WaitForSeconds(2f);
        }
    }
}

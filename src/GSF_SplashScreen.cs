using GameAnalyticsSDK;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GSF_SplashScreen : MonoBehaviour
{
    [Header("Scene Selection")]
    public Scenes NextScene; //scene to switch on after some delay

    [Header("Scene Settings")]
    public float WaitTime; //time before switching scene

    [Header("Sounds")]
    public AudioSource bgMusic; //splash screen background music

    void Start()
    {
        //to prevent game from its pause state
        Time.timeScale = 1;
        // The frame cap and the screen sleep setting apply for the whole session, not just this
        // scene.
        Application.targetFrameRate = 300;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AudioListener.pause = false;

        //initialize game data when game started for the first time
        if (!GameManager.Instance.Initialized)
        {
            InitializeGame();
        }

        //switch scenes after some specified delay
        StartCoroutine(StartGame());

        //initialize music settings
        if (PlayerPrefs.GetInt("SETTINGS_SAVED") != 1)
        {
            bgMusic.Play();
        }
        else if (SaveData.Instance.gameSettings.bgMusic)
        {
            //play music
            bgMusic.Play();
        }
        else
        {
            bgMusic.Pause();
        }
    }

    void InitializeGame()
    {
        SaveData.Instance = new SaveData();

        GSF_SaveLoad.LoadProgress(); //load saved progress data for the game
        GameManager.Instance.Initialized = true;
    }

    IEnumerator StartGame()
    {
        // WaitForSeconds uses scaled time, which is why timeScale is reset to 1 in Start.
        yield return new WaitForSeconds(WaitTime);
        SceneManager.LoadScene(NextScene.ToString()); //load specified scene
    }
}

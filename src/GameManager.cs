using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent singleton from the splash scene. GameStatus is "Loose" or "Complete" while a level
/// end is pending, null otherwise.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public float levelEndDelay = 6;

    public bool Initialized { get; set; }
    public string GameStatus { get; set; }

    public int CurrentLevel
    {
        get
        {
            return SaveData.Instance.Level;
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Debug.Log("Already present a 'GameManager' object in the scene. Destroying the new one.");
            Destroy(gameObject);
        }
    }

    public void GameLoose(int reasonInd)
    {
        Debug.Log("Level " + CurrentLevel + " failed, reason: " + reasonInd);
        GameStatus = "Loose";
        StartCoroutine(LevelEndTimer());
    }

    public void TaskComplete()
    {
        SaveData.Instance.Level++;
        GSF_SaveLoad.SaveProgress();
        GameStatus = "Complete";

        FindObjectOfType<PlayerCar>().PlayCompleteAnimation();
        UIManager.Instance.ShowLevelCompleteCoinsEffect();
        GameplayManager.Instance.AreEnoughCoinsToUnlockNewVehicle();

        StartCoroutine(LevelEndTimer());
    }

    /// <summary>
    /// Called after a revive: the level plays on, so the pending level end is dropped.
    /// </summary>
    public void ResumeTimer()
    {
        StopAllCoroutines();
    }

    IEnumerator LevelEndTimer()
    {
        yield return new WaitForSeconds(levelEndDelay);
        GameStatus = null;
        SceneManager.LoadScene(Scenes.MainMenu.ToString());
    }
}

/*
 * Scene singleton holding the gameplay HUD: the coin and trophy counters and several animated
 * popups. The Update methods copy current totals from SaveData into the texts. The Show methods
 * activate a popup's object before playing a named animator state ("POP" or "SLIDE"), so the
 * Animator is active when Play is called. The change indicators also write a signed amount into a
 * child Text, tinted yellow for gains and red for losses.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    public Text coinsTxt;
    public Text trophiesTxt;

    public Animator coinsChangeIndicator;
    public Animator trophiesChangeIndicator;
    public Animator perfectDriftIndicator;
    public Animator closeDodgedIndicator;
    public Animator speedBumpIndicator;
    public Animator boostIndicator;

    public GameObject unlockCarNotif;
    public ParticleSystem levelCompleteCoinsEffect;

    void Awake()
    {
        // Only the first instance becomes Instance. A later one logs an error but remains in the
        // scene unassigned, and callers through Instance keep reaching the first.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("Another instance of UIManager is already present in the scene.");
        }
    }

    public void UpdateCoins()
    {
        // Concatenating with string.Empty turns the numeric total into its text form.
        coinsTxt.text = SaveData.Instance.Coins + string.Empty;

        //Just to force the object to update the UI
        coinsTxt.gameObject.SetActive(false);
        coinsTxt.gameObject.SetActive(true);
    }

    public void UpdateTrophies()
    {
        trophiesTxt.text = SaveData.Instance.Trophies + string.Empty;
        
        //Just to force the object to update the UI
        trophiesTxt.gameObject.SetActive(false);
        trophiesTxt.gameObject.SetActive(true);
    }

    public void UpdateCoinsAndTrophies()
    {
        coinsTxt.text = SaveData.Instance.Coins + string.Empty;
        //Just to force the object to update the UI
        coinsTxt.gameObject.SetActive(false);
        coinsTxt.gameObject.SetActive(true);

        trophiesTxt.text = SaveData.Instance.Trophies + string.Empty;
        //Just to force the object to update the UI
        trophiesTxt.gameObject.SetActive(false);
        trophiesTxt.gameObject.SetActive(true);
    }

    public void ShowPerfectDriftIndicator()
    {
        perfectDriftIndicator.gameObject.SetActive(true);
        perfectDriftIndicator.Play("POP");
    }

    public void ShowCloseDodgedIndicator()
    {
        closeDodgedIndicator.gameObject.SetActive(true);
        closeDodgedIndicator.Play("POP");
    }

    public void ShowSpeedBumpIndicator()
    {
        speedBumpIndicator.gameObject.SetActive(true);
        speedBumpIndicator.Play("POP");
    }

    public void ShowBoostIndicator()
    {
        boostIndicator.gameObject.SetActive(true);
        boostIndicator.Play("POP");
    }

    public void ShowCoinsChangeIndicator(int coinsChanged,bool added = true)
    {
        coinsChangeIndicator.gameObject.SetActive(true);
        coinsChangeIndicator.Play("SLIDE");

        // The label is the first Text under the child named "Child", so the indicator prefab must
        // keep that child.
        Text text = Helper.FindChild(coinsChangeIndicator.gameObject, "Child").GetComponentInChildren<Text>();

        if (added)
        {
            // The sign comes from added, not from the number, so a loss is passed as a positive
            // amount. For example, 50 with added false shows "-50" in red.
            text.text = "+" + coinsChanged;
            text.color = Color.yellow;
        }
        else
        {
            text.text = "-" + coinsChanged;
            text.color = Color.red;
        }
    }

    public void ShowTrophiesChangeIndicator(int trophiesChanged, bool added = true)
    {
        trophiesChangeIndicator.gameObject.SetActive(true);
        trophiesChangeIndicator.Play("SLIDE");

        Text text = Helper.FindChild(trophiesChangeIndicator.gameObject, "Child").GetComponentInChildren<Text>();

        if (added)
        {
            text.text = "+" + trophiesChanged;
            text.color = Color.yellow;
        }
        else
        {
            text.text = "-" + trophiesChanged;
            text.color = Color.red;
        }
    }

    public void ShowUnlockCarNotif()
    {
        // Only activates the notification. Hiding it again is left to the notification object
        // itself.
        unlockCarNotif.SetActive(true);
    }

    public void ShowLevelCompleteCoinsEffect()
    {
        // Stopping first makes Play restart the effect from the beginning even if a previous burst
        // is still running.
        levelCompleteCoinsEffect.Stop();
        levelCompleteCoinsEffect.Play();
    }

}

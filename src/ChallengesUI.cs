/*
 * Builds the challenges screen. On Start it finds the Challenges object, creates one row per
 * challenge under the container and fills each row from that challenge's state. Claiming a reward
 * through a row's button updates Challenges, then redraws every row and the coin total. Enabling
 * the screen hides the banner ad and starts an analytics event; disabling it shows the banner and
 * ends the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengesUI : MonoBehaviour
{
    public GameObject challengeUiItemPrefab;
    public GameObject challengeItemsContainer;
    public Text coinsTextUi;

    public Sprite lockedItemBg;
    public Sprite unlockedItemBg;
    public Sprite lockedIndexBg;
    public Sprite unlockedIndexBg;

    [Header("Sounds")]
    public AudioSource btnPressSfx;

    private Challenges _challenges;

    private List<GameObject> challengeUiItems = new List<GameObject>();

    private void OnEnable()
    {
        GSF_AdsManager.HideBanner();
        
        /* analytics */
        GA_TestLogEvents.Instance.GameAnalyticeEventStart("Challenges");
    }

    private void OnDisable()
    {
        GSF_AdsManager.ShowBanner(0, "Main Menu");

        /* analytics */
        GA_TestLogEvents.Instance.GameAnalyticeEventEnd("Challenges");
    }

    private void Start()
    {
        _challenges = FindObjectOfType<Challenges>();
        SpawnItems();
        UpdateUI();        
    }

    private void SpawnItems()
    {
        foreach(Challenge ch in _challenges.challenges)
        {
            // Rows are created once, so the row count is fixed at the number of challenges when
            // Start runs; UpdateUI pairs row i with challenge i.
            GameObject item = Instantiate(challengeUiItemPrefab);
            item.transform.SetParent(challengeItemsContainer.transform);
            // SetParent keeps the world transform by default, so position and scale are reset to
            // fit the container's local space.
            item.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            item.transform.localScale = Vector3.one;

            challengeUiItems.Add(item);
        }
    }

    private void UpdateUI()
    {
        for (int i = 0; i < challengeUiItems.Count; i++)
        {
            Transform bg = challengeUiItems[i].transform;
            // Parts are looked up by name, inactive ones included; a row missing any of these
            // names throws when .transform is read on the null result.
            Transform titleText = Helper.FindChild(challengeUiItems[i], "Title").transform;
            Transform rewardText = Helper.FindChild(challengeUiItems[i], "Reward").transform;
            Transform actionBtn = Helper.FindChild(challengeUiItems[i], "ActionBtn").transform;
            Transform indexBg = Helper.FindChild(challengeUiItems[i], "Index").transform;
            Transform claimedText = Helper.FindChild(challengeUiItems[i], "Claimed").transform;

            indexBg.GetComponentInChildren<Text>().text = (i+1).ToString();

            if (_challenges.challenges[i].isLocked)
            {
                bg.GetComponent<Image>().sprite = lockedItemBg;
                indexBg.GetComponent<Image>().sprite = lockedIndexBg;
                titleText.GetComponent<Text>().text = "???";
                rewardText.gameObject.SetActive(false);
                actionBtn.gameObject.SetActive(false);
                claimedText.gameObject.SetActive(false);
            }
            else
            {
                bg.GetComponent<Image>().sprite = unlockedItemBg;
                indexBg.GetComponent<Image>().sprite = unlockedIndexBg;
                indexBg.GetComponentInChildren<Text>().color = Color.white;

                titleText.GetComponent<Text>().text = _challenges.challenges[i].title;
                rewardText.GetComponentInChildren<Text>().text = "+" + _challenges.challenges[i].rewardCoins.ToString();
                rewardText.gameObject.SetActive(true);

                // Claimed wins over completed: claimed rows show the label with no button,
                // completed ones show a claim button, and the rest show neither.
                if(_challenges.challenges[i].isClaimed)
                {
                    claimedText.gameObject.SetActive(true);
                    actionBtn.gameObject.SetActive(false);
                }
                else if(_challenges.challenges[i].isCompleted)
                {
                    actionBtn.gameObject.SetActive(true);

                    // The lambda captures c_ind, a fresh copy per iteration; capturing i directly
                    // would make every button use the loop's final value.
                    int c_ind = i;

                    // UpdateUI runs again after each claim, so old listeners are removed first;
                    // otherwise one click would claim and redraw once per earlier call.
                    actionBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                    actionBtn.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        _challenges.ClaimReward(c_ind);
                        UpdateUI();
                        PlayBtnPressSFX();
                    });
                }
                else
                {
                    actionBtn.gameObject.SetActive(false);
                }
            }
        }

        coinsTextUi.text = SaveData.Instance.Coins.ToString();
    }

    public void PlayBtnPressSFX()
    {
        if (SaveData.Instance.gameSettings.sfxSounds)
        {
            btnPressSfx.Play();
        }
    }
}

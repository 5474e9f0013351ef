/*
 * Reacts to a failed level by offering a rewarded-video revive or by showing an interstitial ad.
 * Update checks the game status every frame. If progress is at least 50 percent and a video is
 * ready, it opens the offer wall with a countdown bar. Otherwise, past level 4, it shows an
 * interstitial. A completed video revives the player's car through OnRewardedVideoComplete and
 * closes the wall.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ReviveOfferWall : MonoBehaviour
{
    public LevelProgressTracker levelProgressTracker;
    public Image timerProgressBar;

    [Header("Offer Wall Settings")]
    [Space]
    public bool EnabeOfferWall;
    public float lifetimeOfOfferwall = 5f;

    [Header("UI Panels")]
    public GameObject OfferWall;

    [Header("Sounds")]
    public AudioSource btnClick;

    [Header("Ad Sequence ID")]
    public int SequenceID;

    /// <summary>
    /// This is set when the wall opens and cleared when a video completes, which lets Update make
    /// the offer again.
    /// </summary>
    private bool rewardedVideoShowed;
    /// <summary>
    /// Nothing in this class clears this flag, so after one low-progress interstitial Update stops
    /// acting.
    /// </summary>
    private bool interstitialAdShowed;

    public UnityEvent OnRewardedVideoComplete;

    /// <summary>
    /// When the countdown runs out, StartLifetimer deactivates this object. That runs OnDisable and
    /// stops completions from reaching this object until it is enabled again.
    /// </summary>
    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardedVideoCompleted;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardedVideoCompleted;
    }

    void Start()
    {
        ConsoliAds.Instance.LoadRewarded(SequenceID);
    }

    void StartLifetimer()
    {
        timerProgressBar.fillAmount = 1;

        // The bar drains from 1 to 0 over lifetimeOfOfferwall seconds, which is 5 by default.
        // ShowRewardedVideo kills this tween, so OnComplete runs only if the player lets the timer
        // expire.
        timerProgressBar.DOFillAmount(0, lifetimeOfOfferwall).OnComplete(() =>
        {
            gameObject.SetActive(false);

            if (!interstitialAdShowed && !rewardedVideoShowed)
            {
                if (SaveData.Instance.Level > 4)
                {
                    GSF_AdsManager.ShowInterstitial(2, "On Rewarded Video Skipped");
                }
            }
        });
    }

    void Update()
    {
        if (!rewardedVideoShowed && !interstitialAdShowed)
        {
            if (GameplayManager.Instance.currentGameStatus == GameStatus.LevelFailed)
            {
                // At 50 percent or more the player is offered a revive. Below that, only levels
                // above 4 get an ad: level 5 at 30 percent sees an interstitial, and level 3 sees
                // nothing.
                if (levelProgressTracker.ProgressPercentage >= 50)
                {
                    // While the level stays failed and no video is ready, this runs every frame
                    // and asks for another load each time.
                    CheckRewardedVideo();
                }
                else
                {
                    if (SaveData.Instance.Level > 4)
                    {
                        GSF_AdsManager.ShowInterstitial(2, "Level Failed on <50% progress");
                        interstitialAdShowed = true;
                    }
                }
            }
        }
    }

    public void ShowRewardedVideo()
    {
        // Stopping the countdown first keeps its OnComplete from hiding this object and showing an
        // interstitial.
        timerProgressBar.DOKill();

        if (SaveData.Instance.gameSettings.sfxSounds)
            btnClick.Play();

        GSF_AdsManager.ShowRewardedVideo(SequenceID, "Rewarded Video");

        ConsoliAds.Instance.LoadRewarded(SequenceID);
    }

    void RewardedVideoCompleted()
    {
        // Runs after every video, so the listener from an earlier revive is cleared first.
        OnRewardedVideoComplete.RemoveAllListeners();
        OnRewardedVideoComplete.AddListener(delegate
        {
            // FindObjectOfType looks up the car when the video completes, not when the listener is
            // added.
            FindObjectOfType<PlayerCar>().Revive();
        });

        OnRewardedVideoComplete.Invoke();

        GSF_AdsManager.HideBanner();
        OfferWall.SetActive(false);
        rewardedVideoShowed = false;

        ConsoliAds.Instance.LoadRewarded(SequenceID);
    }

    void CheckRewardedVideo()
    {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(SequenceID))
        {
            OfferWall.SetActive(true);
            rewardedVideoShowed = true;
            StartLifetimer();
        }
        else
        {
            Debug.Log("Rewarded Video Not Available !");
            ConsoliAds.Instance.LoadRewarded(SequenceID);
        }
    }

    IEnumerator CheckRewardedVideoCoroutine()
    {
        yield return new WaitForSeconds(2f);

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(SequenceID))
        {
            OfferWall.SetActive(true);
        }
        else
        {
            Debug.Log("Rewarded Video Not Available !");
        }
    }
}

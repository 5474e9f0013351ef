/*
 * Handles vehicle unlocking through rewarded videos. CheckRewardedVideo sets the button and info
 * text from ad availability and stores a completion callback. When the ad network reports a
 * finished video, the wall closes, the next video is requested and the stored callback runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class VehiclesOfferwall : MonoBehaviour
{
    [Header("Offer Wall Settings")]
    [Space]
    public bool EnabeOfferWall;

    //offer wall button and info text
    [Header("UI Eleents")]
    public GameObject OfferWall;
    public Button showVideoBtn;
    public Text infoTxt;

    [Header("Ad Sequence ID")]
    public int SequenceID;

    /// <summary>
    /// The callback is kept after it fires, so it runs again on any later completion. It changes
    /// only when CheckRewardedVideo is called again with a non-null argument.
    /// </summary>
    public System.Action onVideoCompleteEvent;

    void OnEnable()
    {
        // The event is static and ReviveOfferWall also subscribes to it, so each completed video
        // reaches every enabled subscriber.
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

    public void ShowRewardedVideo()
    {
        GSF_AdsManager.ShowRewardedVideo(SequenceID, "Rewarded Video");

        // The next video is requested right after this one is shown, so a video can be loading
        // before the player asks again.
        ConsoliAds.Instance.LoadRewarded(SequenceID);
    }

    void RewardedVideoCompleted()
    {
        GSF_AdsManager.HideBanner();
        ShowOfferWall(false);
        ConsoliAds.Instance.LoadRewarded(SequenceID);

        if (onVideoCompleteEvent != null)
        {
            onVideoCompleteEvent();
        }
    }

    public void CheckRewardedVideo(System.Action onVideoComplete = null)
    {

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(SequenceID))
        {
            showVideoBtn.interactable = true;
            infoTxt.text = "Watch Ad to unlock this vehicle";

            if (onVideoComplete != null)
            {
                onVideoCompleteEvent = onVideoComplete;
            }
        }
        else
        {
            // When no video is ready, the button is disabled and no load is requested here. The
            // player must wait for another check to enable it again.
            showVideoBtn.interactable = false;
            infoTxt.text = "No Video is available yet!";
            Debug.Log("Rewarded Video Not Available !");
        }
    }

    IEnumerator CheckRewardedVideoCoroutine()
    {
        yield return new WaitForSeconds(2f);

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(SequenceID))
        {
            showVideoBtn.interactable = true;
        }
        else
        {
            showVideoBtn.interactable = false;
            infoTxt.text = "No Video is available yet!";
            Debug.Log("Rewarded Video Not Available !");
        }
    }

    public void ShowOfferWall(bool check)
    {
        OfferWall.SetActive(check);
    }
}

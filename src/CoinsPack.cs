/*
 * Shows a free-coins button when a rewarded video is ready and grants coinsToGive when one
 * finishes; it also starts in-app coin purchases.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsPack : MonoBehaviour
{
    public GameObject freeCoinsBtn;
    public Text coinsUi;
    public int adSequenceID = 4;
    public int coinsToGive = 200;

    private void OnEnable()
    {
        // The completion handler is attached only while enabled; each enable requests a video and
        // checks for it two seconds later.
        ConsoliAds.onRewardedVideoAdCompletedEvent += RewardedVideoCompleted;
        ConsoliAds.Instance.LoadRewarded(adSequenceID);
        StartCoroutine(CheckRewardedVideo());
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= RewardedVideoCompleted;
    }

    public void ShowRewardedVideo()
    {
        GSF_AdsManager.ShowRewardedVideo(adSequenceID, "Rewarded Video");        
    }

    /// <summary>
    /// Hides the button, adds and saves the coins, then requests the next video and checks again,
    /// so the button reappears once another is ready.
    /// </summary>
    void RewardedVideoCompleted()
    {
        GSF_AdsManager.HideBanner();
        freeCoinsBtn.SetActive(false);        
        SaveData.Instance.Coins += coinsToGive;
        GSF_SaveLoad.SaveProgress();
        coinsUi.text = SaveData.Instance.Coins + "";
        ConsoliAds.Instance.LoadRewarded(adSequenceID);
        StartCoroutine(CheckRewardedVideo());
    }

    IEnumerator CheckRewardedVideo()
    {
        Debug.Log("Checking...");
        yield return new WaitForSeconds(2.0f);
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(adSequenceID))
        {
            freeCoinsBtn.SetActive(true);
        }
        else
        {
            Debug.Log("Rewarded Video Not Available !");
        }
    }

    public void BuyItem(int productIdIndex)
    {
        // The callback only refreshes the shown balance once the purchase flow reports back.
        GSF_InAppController.Instance.BuyInAppProduct(productIdIndex, () => {
            coinsUi.text = SaveData.Instance.Coins + "";
        });
    }
}

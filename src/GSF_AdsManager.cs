/*
 * Forwards ad requests to ConsoliAds.Instance and logs the placement first. The PlayerPrefs flag
 * is read again on every call, so ads removed by a purchase take effect on the next request.
 */
using UnityEngine;

/// <summary>
/// Interstitials and banners are skipped once PlayerPrefs "REMOVE_ADS" is 1.
/// </summary>
public static class GSF_AdsManager
{
    private static bool AdsRemoved()
    {
        return PlayerPrefs.GetInt("REMOVE_ADS") == 1;
    }

    public static void ShowInterstitial(int sequenceId, string placement)
    {
        if (!AdsRemoved())
        {
            Debug.Log("Interstitial requested at: " + placement);
            ConsoliAds.Instance.ShowInterstitial(sequenceId);
        }
    }

    public static void ShowBanner(int sequenceId, string placement)
    {
        if (!AdsRemoved())
        {
            Debug.Log("Banner requested at: " + placement);
            ConsoliAds.Instance.ShowBanner(sequenceId);
        }
    }

    public static void HideBanner()
    {
        ConsoliAds.Instance.HideBanner();
    }

    /// <summary>
    /// There is no REMOVE_ADS check here, so rewarded videos still play after ads are removed.
    /// </summary>
    public static void ShowRewardedVideo(int sequenceId, string placement)
    {
        Debug.Log("Rewarded video requested at: " + placement);
        ConsoliAds.Instance.ShowRewardedVideo(sequenceId);
    }
}

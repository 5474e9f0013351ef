// Stand-in for the ConsoliAds ad network SDK: rewarded videos, interstitials and banners, logged instead of shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    /// <summary>The developer's page in the store, as set in the SDK's settings.</summary>
    public static string moreFunURL = "https://play.google.com/store/search?q=games&c=apps";

    /// <summary>Raised when a viewer has watched a rewarded video to the end.</summary>
    public static event Action onRewardedVideoAdCompletedEvent;

    /// <summary>Made on first use.</summary>
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    private readonly HashSet<int> loadedRewarded = new HashSet<int>();

    public void LoadRewarded(int sequenceId)
    {
        loadedRewarded.Add(sequenceId);
    }

    public bool IsRewardedVideoAvailable(int sequenceId)
    {
        return loadedRewarded.Contains(sequenceId);
    }

    public void ShowRewardedVideo(int sequenceId)
    {
        if (!loadedRewarded.Remove(sequenceId))
        {
            Debug.Log("ConsoliAds: no rewarded video loaded for sequence " + sequenceId);
            return;
        }
        Debug.Log("ConsoliAds: rewarded video shown for sequence " + sequenceId + ", watched to the end");
        if (onRewardedVideoAdCompletedEvent != null)
        {
            onRewardedVideoAdCompletedEvent();
        }
    }

    public void ShowInterstitial(int sequenceId)
    {
        Debug.Log("ConsoliAds: interstitial shown for sequence " + sequenceId);
    }

    public void ShowBanner(int sequenceId)
    {
        Debug.Log("ConsoliAds: banner shown for sequence " + sequenceId);
    }

    public void HideBanner()
    {
        Debug.Log("ConsoliAds: banner hidden");
    }

    public string MoreFunURL()
    {
        return moreFunURL;
    }
}

using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads videos. The caller's callback hears whether the video was finished, skipped or
/// failed, and rewards only a finished one.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public static string rewardedZone = "rewardedVideo";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowAd(Action<ShowResult> callback, string zone)
    {
        ShowOptions options = new ShowOptions { resultCallback = callback };
        Advertisement.Show(zone, options);
    }
}

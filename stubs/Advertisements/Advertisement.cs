// Stand-in for Unity Ads (UnityEngine.Advertisements, the ad service): no ad is fetched or shown.
// Show reports at once that the ad ran to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement stand-in: ad '" + placementId + "' finished");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

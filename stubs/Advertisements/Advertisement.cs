// Stand-in for Unity Ads (UnityEngine.Advertisements, the ad service): no ad is fetched or shown.
// Once initialized every placement is ready, and Show reports at once that the ad ran to the end
// (ShowResult.Finished); before Initialize, Show reports ShowResult.Failed.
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
        static bool isInitialized;

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Debug.Log("Advertisement stand-in: initialized (game id " + gameId + ", test mode " + testMode + ")");
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement stand-in: ad '" + placementId + "' " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}

// Stand-in for the video ads plug-in (UnityEngine.Advertisements): an ad shows at once and reports that it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
            Debug.Log("Video ads stand-in: initialized for game " + gameId);
        }

        /// <summary>Ads are ready once initialized.</summary>
        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Video ads stand-in: ad " + placementId + " shown: " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}

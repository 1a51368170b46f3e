// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No real ad is shown: a placement
// is ready once the service is initialized, and a shown video prints a line and finishes, its
// result arriving on the next frame as the service's answer would come later.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        /// <summary>Before Initialize the show fails.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("Advertisement: video " + placementId + " " + result);
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (callback != null) Engine.NextFrame(() => callback(result));
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public enum ShowResult { Failed, Skipped, Finished }
}

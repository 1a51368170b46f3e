// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No real ad is shown: a placement
// is ready once the service is initialized, and a shown video prints a line and finishes (or ends
// as a test sets), its result arriving on the next frame as the service's answer would come later.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        /// <summary>How a shown video ends: the host's setting for tests (not a Unity API).</summary>
        public static ShowResult Outcome = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized; }

        /// <summary>Before Initialize the show fails.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = initialized ? Outcome : ShowResult.Failed;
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

// Stand-in for the AdColony ad service's AdColony class. No real ad is shown: a V4VC (rewarded)
// zone is available once configured, and a shown video prints a line and finishes, reporting
// the finish and the reward on the next frame as the service's answer would come later.
using System;
using UnityEngine;

public static class AdColony
{
    static bool configured;

    /// <summary>Called when a video closes: whether it was shown.</summary>
    public static Action<bool> OnVideoFinished;

    /// <summary>Called after a V4VC video: success, reward name, reward amount.</summary>
    public static Action<bool, string, int> OnV4VCResult;

    public static void Configure(string appVersion, string appId, params string[] zoneIds) { configured = true; }

    public static bool IsV4VCAvailable(string zoneId) { return configured; }

    /// <summary>Before Configure the show fails.</summary>
    public static void ShowV4VC(bool popupResult, string zoneId)
    {
        bool shown = configured;
        Debug.Log("AdColony: video " + zoneId + (shown ? " finished" : " failed"));
        Engine.NextFrame(() =>
        {
            OnVideoFinished?.Invoke(shown);
            OnV4VCResult?.Invoke(shown, "reward", shown ? 1 : 0);
        });
    }
}

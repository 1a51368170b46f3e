/*
 * Ad network contract: initialize, check availability, then show an interstitial or rewarded
 * video, with results reported through boolean callbacks.
 */
using System;
using UnityEngine.Advertisements;

namespace MixyCreeps.AdMediation
{
    public interface IAdProvider
    {
        bool IsInterstitialAvailable { get; }
        bool IsRewardedVideoAvailable { get; }
        void Init();
        void ShowInterstitial(Action<bool> finishVideo);
        void ShowRewarded(Action<bool> finishVideo, Action<bool> rewardResult);
    }
}

/*
 * Picks which ad network plays an ad. AdsManager keeps a static list of providers in the order
 * they were added, and every availability check or show call scans that list. The first provider
 * that reports itself ready gets the request. AdProvider is a base for providers: its Show methods
 * only store the caller's callbacks, so a derived class can use them after playback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Altator.MessageSystem;
using UnityEngine.Advertisements;
using DG.Tweening;
using System.Diagnostics;
using UnityEngine.Analytics;
using Debug = UnityEngine.Debug;

namespace MixyCreeps.AdMediation
{
    public abstract class AdProvider : IAdProvider
    {
        /// <summary>
        /// Written by the Show methods below; each new request overwrites the callback held, so
        /// only the latest request's callback is kept.
        /// </summary>
        protected Action<bool> OnVideoFinished;
        protected Action<bool> OnReward;

        /// <summary>
        /// Both flags default to false, so a derived provider that doesn't override them is never
        /// chosen by AdsManager.
        /// </summary>
        public virtual bool IsInterstitialAvailable { get { return false; } }
        public virtual bool IsRewardedVideoAvailable { get { return false; } }

        public abstract void Init();

        /// <summary>
        /// Records the callback and displays nothing itself; the ad playback lives in derived
        /// overrides.
        /// </summary>
        public virtual void ShowInterstitial(Action<bool> finishVideo) { OnVideoFinished = finishVideo; }
        public virtual void ShowRewarded(Action<bool> finishVideo, Action<bool> rewardResult) { OnVideoFinished = finishVideo; OnReward = rewardResult; }
    }
    public static class AdsManager
    {
        /// <summary>
        /// Static and shared for the app's lifetime; list order is priority order, because each
        /// lookup returns the earliest ready provider.
        /// </summary>
        private static List<IAdProvider> providers = new List<IAdProvider>();

        public static void AddProvider(IAdProvider provider)
        {
            // Contains stops the same provider from being added twice, so a provider's Init is not
            // run a second time.
            if (providers.Contains(provider)) return;
            // Init runs before the add, so a provider whose Init throws is never stored.
            provider.Init();
            providers.Add(provider);
        }

        public static bool InterstitialAvailable()
        {
            for (int i = 0; i < providers.Count; i++)
            {
                if (providers[i].IsInterstitialAvailable) return true;
            }
            return false;
        }
        public static bool RewardedAvailable()
        {
            for (int i = 0; i < providers.Count; i++)
            {
                if (providers[i].IsRewardedVideoAvailable) return true;
            }
            return false;
        }

        private static IAdProvider GetAvailableProviderInterstitial()
        {
            for (int i = 0; i < providers.Count; i++)
            {
                if (providers[i].IsInterstitialAvailable) return providers[i];
            }
            return null;
        }
        private static IAdProvider GetAvailableProviderRewarded()
        {
            for (int i = 0; i < providers.Count; i++)
            {
                if (providers[i].IsRewardedVideoAvailable) return providers[i];
            }
            return null;
        }

        /// <summary>
        /// Returns true once the request is handed to a provider; when it returns false,
        /// videoFinish is never invoked, so the caller must handle false itself.
        /// </summary>
        public static bool ShowInterstitial(Action<bool> videoFinish)
        {
            IAdProvider provider = GetAvailableProviderInterstitial();
            if (provider != null)
            {
                provider.ShowInterstitial(videoFinish);
                return true;
            }
            else
            {
                Debug.LogWarning("No interstitials to show");
                return false;
            }
        }
        /// <summary>
        /// Same first-ready scan as interstitials, but over rewarded availability; rewardResult is
        /// passed through to the chosen provider.
        /// </summary>
        public static bool ShowRewarded(Action<bool> videoFinish, Action<bool> rewardResult)
        {
            IAdProvider provider = GetAvailableProviderRewarded();
            if (provider != null)
            {
                provider.ShowRewarded(videoFinish, rewardResult);
                return true;
            }
            else
            {
                Debug.LogWarning("No interstitials to show");
                return false;
            }
        }
    }
}

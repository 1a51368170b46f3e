/*
 * Serves rewarded videos through Unity Ads from one fixed placement. It turns the ShowResult of a
 * show into the two boolean callbacks held by the AdProvider base: whether the video finished, and
 * whether the reward is granted. Only Finished counts as true; Failed, Skipped and any other
 * result report false.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace MixyCreeps.AdMediation
{
    public class UnityAdsProvider : AdProvider
    {
        private const string REWARD_ZONE = "rewardedVideoZone";
        private const string APP_ID = "YOUR_UNITY_ADS_GAME_ID";

        public override bool IsRewardedVideoAvailable => Advertisement.IsReady(REWARD_ZONE);

        public override void Init()
        {
            // The second argument is Unity Ads' test mode flag, so debug builds request test ads.
            Advertisement.Initialize(APP_ID, Debug.isDebugBuild);
        }

        public override void ShowRewarded(Action<bool> videoFinished, Action<bool> rewardResult)
        {
            base.ShowRewarded(videoFinished, rewardResult);

            ShowOptions opts = new ShowOptions();
            // OnRewardResult is the only result callback registered, so a single ShowResult drives
            // both the finished and the reward callbacks.
            opts.resultCallback = OnRewardResult;
            Advertisement.Show(REWARD_ZONE, opts);
        }

        /// <summary>
        /// Maps a ShowResult onto the finished flag alone, with true only for Finished.
        /// </summary>
        private void OnFinish(ShowResult adShow)
        {
            if (OnVideoFinished != null)
            {
                switch (adShow)
                {
                    case ShowResult.Failed:
                        OnVideoFinished(false);
                        break;
                    case ShowResult.Skipped:
                        OnVideoFinished(false);
                        break;
                    case ShowResult.Finished:
                        OnVideoFinished(true);
                        break;
                    default:
                        OnVideoFinished(false);
                        break;
                }
            }
        }

        private void OnRewardResult(ShowResult adShow)
        {
            // Each callback is null-checked separately, so either one may be unset without
            // stopping the other from firing.
            switch (adShow)
            {
                case ShowResult.Failed:
                    if (OnVideoFinished != null)
                        OnVideoFinished(false);

                    if (OnReward != null)
                        OnReward(false);
                    break;
                case ShowResult.Skipped:
                    if (OnVideoFinished != null)
                        OnVideoFinished(false);

                    if (OnReward != null)
                        OnReward(false);
                    break;
                case ShowResult.Finished:
                    if (OnVideoFinished != null)
                        OnVideoFinished(true);

                    if (OnReward != null)
                        OnReward(true);
                    break;
                default:
                    if (OnVideoFinished != null)
                        OnVideoFinished(false);

                    if (OnReward != null)
                        OnReward(false);
                    break;
            }
        }
    }
}

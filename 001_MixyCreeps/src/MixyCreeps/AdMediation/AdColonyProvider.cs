/*
 * Serves rewarded videos through an AdColony V4VC zone, choosing the debug zone in debug builds.
 * It forwards AdColony's finish and reward callbacks to the callbacks held by the AdProvider base.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace MixyCreeps.AdMediation
{
    public class AdColonyProvider : AdProvider
    {
        private const string APP_ID = "YOUR_ADCOLONY_APP_ID";
        public const string REWARD_ZONE = "YOUR_ADCOLONY_REWARD_ZONE_ID";
        public const string DEBUG_REWARD_ZONE = "YOUR_ADCOLONY_DEBUG_REWARD_ZONE_ID";

        public override bool IsRewardedVideoAvailable => AdColony.IsV4VCAvailable(RewardedZoneID);
        private string RewardedZoneID => Debug.isDebugBuild ? DEBUG_REWARD_ZONE : REWARD_ZONE;

        public override void Init()
        {
            var zoneID = RewardedZoneID;
            var options = $"version:{Application.version},store:google";
            // AdColony's handlers are static fields, so each assignment replaces the previous
            // handler. ShowRewarded assigns them again before every show.
            AdColony.OnVideoFinished = OnFinish;
            AdColony.Configure(options, APP_ID, zoneID);
        }

        public override void ShowRewarded(Action<bool> videoFinished, Action<bool> rewardResult)
        {
            base.ShowRewarded(videoFinished, rewardResult);

            AdColony.OnVideoFinished = OnFinish;
            AdColony.OnV4VCResult = OnRewardResult;
            AdColony.ShowV4VC(false, RewardedZoneID);
        }

        private void OnFinish(bool adShow)
        {
            // Invoked without a null check, so a finish report arriving while OnVideoFinished is
            // unset throws.
            OnVideoFinished.Invoke(adShow);
        }

        /// <summary>
        /// The reward name and amount are discarded; only the success flag is passed on.
        /// </summary>
        private void OnRewardResult(bool success, string name, int amount)
        {
            OnReward.Invoke(success);
        }
    }
}

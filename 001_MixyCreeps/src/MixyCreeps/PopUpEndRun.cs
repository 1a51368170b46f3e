/*
 * End-of-run popup: counts the coin label up from the previous total to the stored total, pops in
 * the star score, shows the creature, and offers retry, mix or child-selection navigation plus a
 * rewarded video. OnOpenPopup reads previous coins, stars and CreatureData from Params[1..3]. A
 * successful video adds Global.VideoCoinReward to the stored total and shows a reward panel;
 * closing that panel replays the count-up so the label catches up by the reward.
 */
using Altator.MessageSystem;
using MixyCreeps.AdMediation;
using MixyCreeps.Analytics;

using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace MixyCreeps
{
    public class PopUpEndRun : PopupManager
    {
        const string format = "{0}";
        [SerializeField]
        private Text coinGainedLabel;
        [SerializeField]
        private StarDisplay starDisplay;
        [SerializeField]
        private Image creatureThumbnail;
        [SerializeField]
        private Text creatureName;
        [SerializeField]
        private float minDuration = 1f;
        [SerializeField]
        private float maxDuration = 2f;
        [SerializeField]
        private float minDelta = 10f;
        [SerializeField]
        private float maxDelta = 100f;
        [SerializeField]
        [Header("Ads")]
        private Image adButtonImage;
        [SerializeField]
        private DialogAnimation dialogAnimation;
        [SerializeField]
        private Button goToMixButton;
        [SerializeField]
        private Button goToChildSelectionButton;

        protected override void OnOpenPopup(object Sender, object[] Params)
        {
            DisplayCoinGained((int)Params[1]);
            starDisplay.SetStarScore((int)Params[2]);

            CreatureData creature = (CreatureData) Params[3];
            creatureThumbnail.sprite = creature.Thumbnail.Asset;
            creatureName.text = creature.Name;
            SetRewardType((int)Params[2]);
            dialogAnimation.gameObject.SetActive(false);

            // Offers the mix screen only when the current total can pay the shop's buying price;
            // otherwise the child-selection button takes its place.
            if (DataCenter.LocalData.TotalCoins >= DataCenter.ShopData.BuyingPrice)
            {
                goToChildSelectionButton.gameObject.SetActive(false);
                goToMixButton.gameObject.SetActive(true);
            }
            else
            {
                goToChildSelectionButton.gameObject.SetActive(true);
                goToMixButton.gameObject.SetActive(false);
            }
        }

        private void DisplayCoinGained(int previousTotalCoins)
        {
            StartCoroutine(DisplayCoinGainedCoroutine(previousTotalCoins));
        }

        /// <summary>
        /// The duration grows with the size of the gain: with the default fields a gain of 55 gives
        /// InverseLerp 0.5 and 1.5 s, gains up to 10 take 1 s, and gains of 100 or more take 2 s.
        /// </summary>
        private IEnumerator DisplayCoinGainedCoroutine(int previousTotalCoins)
        {
            float prevCoins = previousTotalCoins;
            float curCoins = DataCenter.LocalData.TotalCoins;

            float delta = curCoins - prevCoins;
            float duration = Mathf.Lerp(minDuration, maxDuration, Mathf.Clamp01(Mathf.InverseLerp(minDelta, maxDelta, delta)));
            // step is progress per second, so p reaches 1 after duration seconds of scaled frame
            // time.
            float step = 1f / duration;

            float p = 0;
            while (p < 1f)
            {
                // Capping p at 1 makes the last frame show exactly the current total; the int cast
                // truncates the values in between.
                p = Math.Min(1f, p + step * Time.deltaTime);
                coinGainedLabel.text = string.Format(format, (int)Mathf.Lerp(prevCoins, curCoins, p)  );

                yield return null;
            }
        }

        public void Retry()
        {
            EventManager.Instance.PostNotification("GOTO", this, SceneGroup.run);
        }

        public void GotoMix()
        {
           // Both navigation buttons load the same scene group and differ only in the panel stored
           // in Global.Goto for it to open.
           Global.Goto = Global.Panel.Mix;
           EventManager.Instance.PostNotification("GOTO", this, SceneGroup.mix_select);
        }

        public void GotoChildSelection()
        {
            Global.Goto = Global.Panel.ChildSelection;
            EventManager.Instance.PostNotification("GOTO", this, SceneGroup.mix_select);
        }

        public void ShowVideo()
        {
            // hasVideo holds what ShowRewarded returned until either callback resets it to false.
            adButtonImage.gameObject.SetActive(false);
            AnalyticsManager.hasVideo = AdsManager.ShowRewarded(OnFinish, OnReward);
        }

        private void OnReward(bool success)
        {
            if(success)
            {
                // Only a successful reward adds coins and shows the panel, labelled with the
                // reward amount.
                GiveReward();
                dialogAnimation.gameObject.SetActive(true);
                dialogAnimation.GetComponentInChildren<Text>().text = "+" + Global.VideoCoinReward;
                dialogAnimation.ShowPanel();
            } 
            AnalyticsManager.hasVideo = false;
        }

        void SetRewardType(int stars)
        {
           
             
                // Hides the video button when no rewarded ad is available; otherwise announces
                // AVAILABLE_VIDEO to listeners.
                if (!AdsManager.RewardedAvailable())
                {
                    adButtonImage.gameObject.SetActive(false);
                }
                else
                {
                  
                    EventManager.Instance.PostNotification("AVAILABLE_VIDEO", this);
                }
           
        }
        void GiveReward()
        {
            DataCenter.LocalData.TotalCoins += Global.VideoCoinReward;
        }

        private void OnFinish(bool adShown)
        {
            EventManager.Instance.PostNotification("END_VIDEO", this, adShown);
            AnalyticsManager.hasVideo = false;
        }

        public void CloseRewardPanel()
        {
            dialogAnimation.ClosePannel(() => { Debug.Log("Close reward"); });
            // The reward is already in the stored total here, so starting from total minus reward
            // counts up by exactly the reward.
            DisplayCoinGained(DataCenter.LocalData.TotalCoins - Global.VideoCoinReward); 
        }
    }
}

/*
 * Shows the buy button only while the player has at least the shop's buying price in coins and
 * owns fewer than four essences, scaling it in or out with DOTween sequences. Awake sets the price
 * label and reads the starting state from the scale, and the buy, sell and end-of-mix events
 * re-run the same check. isHidden records the state last animated toward, so a sequence starts
 * only on a change, and a still-running opposite sequence is completed and killed first so two
 * sequences don't drive the scale together.
 */
using Altator.MessageSystem;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MixyCreeps
{
    public class BuyButton : CardSlot
    {
        [SerializeField]
        private Text price;
        private Sequence displayingTween;
        private Sequence hidingTween;
        private Button button;
        private bool isHidden;

        protected override void Awake()
        {
            base.Awake();

            button = GetComponent<Button>();

            // A zero scale in the scene means the button starts hidden, so the first check only
            // animates when that differs from what the player can afford.
            isHidden = transform.localScale == Vector3.zero;

            int cost = DataCenter.ShopData.BuyingPrice;
            price.text = cost.ToString();
            UpdateButtonState();
        }

        void OnEnable()
        {
            EventManager.Instance.AddListener("BUY_ESSENCE", this, UpdateButtonState);
            EventManager.Instance.AddListener("SELL_ESSENCE", this, UpdateButtonState);
            EventManager.Instance.AddListener("END_MIX_SEQUENCE", this, UpdateButtonState);
        }

        void OnDisable()
        {
            EventManager.Instance.RemoveListener("BUY_ESSENCE", this);
            EventManager.Instance.RemoveListener("SELL_ESSENCE", this);
            EventManager.Instance.RemoveListener("END_MIX_SEQUENCE", this);
        }

        void UpdateButtonState(object Sender, params object[] Params)
        {
            UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            bool canBuy = CanBuy();
            button.interactable = canBuy;

            if (canBuy)
            {
                // Acting only on a change leaves an already-running pulse untouched when the same
                // events repeat.
                if (isHidden)
                {
                    if (IsHiding())
                    {
                        CancelHiding();
                    }
                    StartDisplaying();
                    isHidden = false;
                }
            }
            else
            {
                if (!isHidden)
                {
                    if (IsDisplaying())
                    {
                        CancelShowing();
                    }
                    StartHiding();
                    isHidden = true;
                }
            }
        }

        private void StartDisplaying()
        {
            displayingTween = DOTween.Sequence();
            displayingTween.Append(transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack));
            // The second step pulses between 1 and 1.1 with endless yoyo loops, so this sequence
            // keeps playing until CancelShowing kills it.
            displayingTween.Append(transform.DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine));
        }

        private void StartHiding()
        {
            hidingTween = DOTween.Sequence();
            hidingTween.Append(transform.DOScale(0f, 0.5f).SetEase(Ease.InBack));
            hidingTween.OnComplete(() => { displayingTween = null; });
        }

        private bool IsDisplaying()
        {
            return (displayingTween != null && displayingTween.IsPlaying());
        }

        private bool IsHiding()
        {
            return (hidingTween != null && hidingTween.IsPlaying());
        }

        private void CancelShowing()
        {
            DestroyTween(displayingTween);
            displayingTween = null;
        }

        private void CancelHiding()
        {
            DestroyTween(hidingTween);
            hidingTween = null;
        }

        private bool CanBuy()
        {
            return (DataCenter.ShopData.BuyingPrice <= DataCenter.LocalData.TotalCoins) && (DataCenter.LocalData.OwnedEssenceCount < 4);
        }

        /// <summary>
        /// Complete is called before Kill so a finite sequence jumps to its end values instead of
        /// freezing mid-way.
        /// </summary>
        private void DestroyTween(Tween tween)
        {
            tween.Complete();
            tween.Kill();
        }
    }
}

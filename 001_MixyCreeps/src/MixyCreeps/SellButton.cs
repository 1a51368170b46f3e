/*
 * Sell slot that slides in while a parent card is dragged and at least one child is unlocked, and
 * turns each SELL_ESSENCE event into a coin animation. On a sale the card shrinks away, then up to
 * Global.MaxSpawnCoinPerEssence coins spawn 0.1 s apart, each flying to the coin counter and
 * adding its share to the TotalCoinDisplay. The shares sum to the sold quantity, and when the last
 * coin's sequence completes the display is synchronized with the stored total. The slide
 * animations are held while selling.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Altator.MessageSystem;
using System.Collections;
using System;

namespace MixyCreeps
{
    public class SellButton: CardSlot
    {
        private Image image;
        private Vector3 initialPosition;
        private RectTransform rectTransform;

        [SerializeField]
        private Sprite normalImage;

        [SerializeField]
        private Sprite sellingImage;

        [SerializeField]
        private Text sellPrice;

        [SerializeField]
        private Transform coinCounter;
        private TotalCoinDisplay totalCoinDisplay;

        [SerializeField]
        private GameObject coinPrefab;

        [SerializeField]
        private Transform spawningPoint;

        /// <summary>
        /// One spawned coin, the part of the sale it adds to the display, and whether its
        /// completion triggers the final synchronization.
        /// </summary>
        private struct CoinWithValue
        {
            public Transform Coin;
            public int Value;
            public bool IsLast;
        }

        private bool showing = false;
        private bool isSelling = false;

        protected override void Awake()
        {
            base.Awake();
            image = GetComponent<Image>();
            rectTransform = GetComponent<RectTransform>();
            initialPosition = rectTransform.anchoredPosition;
            // Starts hidden by shifting the slot right by its own width; Update slides it back to
            // the stored initial x when valid.
            rectTransform.anchoredPosition = new Vector3(rectTransform.rect.width, initialPosition.y, initialPosition.z);
            sellPrice.text = DataCenter.ShopData.SellingPrice.ToString();
            totalCoinDisplay = coinCounter.GetComponent<TotalCoinDisplay>();
        }

        private void OnEnable()
        {
            EventManager.Instance.AddListener("SELL_ESSENCE", this, OnSellEssence);
        }

        private void OnDisable()
        {
            EventManager.Instance.RemoveListener("SELL_ESSENCE", this);
        }

        public override bool IsValid()
        {
            return ParentCard.Dragged != null && DataCenter.LocalData.UnlockedChildrenCount > 0;
        }

        private void Update()
        {
            // showing makes each slide tween start once per change of validity instead of every
            // frame; isSelling postpones both directions until the coins have spawned.
            if (IsValid() && !showing && !isSelling)
            {
                rectTransform.DOAnchorPosX(initialPosition.x, 0.5f).SetEase(Ease.OutExpo);
                showing = true;
            }
            else if (!IsValid() && showing && !isSelling)
            {
                showing = false;
                rectTransform.DOAnchorPosX(rectTransform.rect.width, 0.5f).SetEase(Ease.OutExpo);
            }

            // The selling sprite marks that the dragged card is currently over this slot.
            if (ParentCard.Dragged != null && ParentCard.Dragged.TouchingSlot == this)
            {
                image.sprite = sellingImage;
            }
            else
            {
                image.sprite = normalImage;
            }
        }

        private void OnSellEssence(object sender, params object[] args)
        {
            isSelling = true;

            // args[0] is the sold card and args[1] the coin quantity, which ShopManager posts as
            // the selling price.
            ParentCard parentCard = (ParentCard)args[0];
            parentCard.transform.DOScale(0, 0.25f).SetEase(Ease.InExpo).OnComplete(() =>
            {
                StartCoroutine(SpawnCoins((int)args[1]));
                // The card is destroyed only after its shrink tween finishes, in the same callback
                // that starts the coins.
                Destroy(parentCard.gameObject);
            });
        }

        private void StartTween(CoinWithValue cwv)
        {
            Vector3 originalScale = cwv.Coin.localScale;
            cwv.Coin.localScale = Vector3.zero;

            Sequence s = DOTween.Sequence();

            // The move and the shrink below are joined to this scale-in, so they run alongside it
            // rather than after it.
            s.Append
            (
                cwv.Coin.DOScale(originalScale, 0.25f)
                .SetEase(Ease.OutBack)
            );

            s.Join
            (
                cwv.Coin.DOMove(coinCounter.position, 0.5f)
                .SetEase(Ease.InExpo)
            );

            s.Join
            (
                cwv.Coin.DOScale(0, 0.05f)
                .SetDelay(0.45f)
                .SetEase(Ease.InExpo)
            );

            // The display is bumped by this coin's value only after its flight; the counter's
            // running tweens are then completed and killed and its scale reset to 1, so
            // overlapping coins restart the punch from a clean scale instead of stacking.
            s.AppendCallback(() =>
            {
                totalCoinDisplay.IncrementDisplayedValue(cwv.Value);
            });

            s.AppendCallback(() =>
            {
                coinCounter.transform.DOComplete(false);
            });

            s.AppendCallback(() =>
            {
                coinCounter.transform.DOKill(false);
            });

            s.AppendCallback(() =>
            {
                coinCounter.transform.localScale = Vector3.one;
            });

            s.Append(coinCounter.transform.DOPunchScale(Vector3.one * 0.25f, 0.125f, 10, 1.0f).SetRelative(false));
            s.Append(coinCounter.transform.DOScale(1.0f, 0.125f));

            s.OnComplete(() =>
            {
                Destroy(cwv.Coin.gameObject);

                // Only the last coin resyncs the display with the stored total, after the per-coin
                // increments.
                if (cwv.IsLast)
                {
                    totalCoinDisplay.SynchronizeValue();
                }
            });

            s.Play();
        }
        private IEnumerator SpawnCoins(int quantity)
        {
            // Example with a limit of 10: a quantity of 25 spawns 10 coins with base 2 and
            // overflow 5, so five coins carry 3 and five carry 2; a quantity of 4 spawns 4 coins
            // with base 0 and overflow 4, each carrying 1.
            int limit = Global.MaxSpawnCoinPerEssence;
            int coinsToSpawn = Math.Min(quantity, limit);
            int baseValuePerCoins = quantity / limit;
            int overflowCount = quantity % limit;

            for (int i = 0; i < coinsToSpawn; i++)
            {
                GameObject instantiatedCoin = Instantiate(coinPrefab, spawningPoint.position + (Vector3) UnityEngine.Random.insideUnitCircle / 2f, Quaternion.identity);
                CoinWithValue cwv = new CoinWithValue() { Coin = instantiatedCoin.transform, Value = baseValuePerCoins, IsLast = i == coinsToSpawn - 1 };
                cwv.Value += i < overflowCount ? 1 : 0;
                StartTween(cwv);
                yield return new WaitForSeconds(0.1f);
            }

            // Cleared once all coins have spawned, before the last flights finish, which lets the
            // slot slide again.
            isSelling = false;
        }
    }

}

/*
 * A coin of the level, or one a chest pays out. It is picked up once: its value is added to
 * RunData.Coins and posted as PICK_COIN for the HUD counter, the pick-up effect plays (for the
 * coins of a chest, once for all of them), and the coin goes back to its pool. This is the only
 * place a run's coins are counted.
 */
using Altator.MessageSystem;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
    public class Coin : Item, Pickable
    {
        private bool picked;

        /// <summary>
        /// Coins the pick-up is worth: 1 for a coin of the level, a share of the chest's value for a
        /// coin a chest pays. Set back to 1 each time the coin leaves the pool.
        /// </summary>
        public int Value { get; set; }

        public class Pool : Pool<Coin>
        {
            public Pool(int capacity) : base(capacity)
            {
            }

            protected override Coin NewObject()
            {
                return Instantiate(ItemDatabase.Instance.CoinPrefab);
            }
        }

        public override void Destroy()
        {
            theme.Free(this);
        }

        protected override void ApplyTheme()
        {
            GetComponentInChildren<SpriteRenderer>().sprite = theme.Coin;
        }

        public override void OnObtain()
        {
            base.OnObtain();
            picked = false;
            Value = 1;
        }

        public override void TriggerBehaviour()
        {
            PickUp();
        }

        public void PickUp()
        {
            PickUp(true);
        }

        /// <summary>
        /// effect false: the caller plays the pick-up effect once for the many coins it picks up.
        /// </summary>
        public void PickUp(bool effect)
        {
            // Two hit boxes of the creature may touch the coin in the same step.
            if (picked)
            {
                return;
            }

            picked = true;
            RunData.Coins += Value;
            EventManager.Instance.PostNotification(EventNames.PICK_COIN, this, Value);
            if (effect)
            {
                EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.COIN_PICKUP);
            }

            Destroy();
        }
    }
}

/*
 * A chest of the level. Touched while the creature holds a key, it uses the key (as a door does)
 * and pays Global.ChestValue, then goes back to its pool; without a key it stays shut. Paying
 * spawns at most a given number of coins through CoinSpawner, shares the value between them and
 * picks each up at once, so the coins' own pick-up is what counts them; the pick-up effect plays
 * once for the payment.
 */
using System;
using Altator.MessageSystem;
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
    public class Chest : Item
    {
        private bool opened;

        /// <summary>Gives a coin of the level at a world position; set on each chest the level spawns.</summary>
        public Func<Vector2, Coin> CoinSpawner { get; set; }

        public class Pool : Pool<Chest>
        {
            public Pool(int capacity) : base(capacity)
            {
            }

            protected override Chest NewObject()
            {
                return Instantiate(ItemDatabase.Instance.ChestPrefab);
            }
        }

        public override void Destroy()
        {
            theme.Free(this);
        }

        protected override void ApplyTheme()
        {
            GetComponentInChildren<SpriteRenderer>().sprite = theme.Chest;
        }

        public override void OnObtain()
        {
            base.OnObtain();
            opened = false;
        }

        public override void TriggerBehaviour()
        {
            if (opened || RunData.Keys <= 0)
            {
                return;
            }

            RunData.Keys--;
            EventManager.Instance.PostNotification(EventNames.USE_KEY, this);
            PayCoins(Global.ChestValue, Global.MaxSpawnCoinPerChest);
            Destroy();
        }

        /// <summary>
        /// Pays once per chest. The value is shared as evenly as whole coins allow: 25 over at most
        /// 10 coins gives five coins of 3 and five of 2.
        /// </summary>
        protected void PayCoins(int value, int maxCoins)
        {
            if (opened)
            {
                return;
            }

            opened = true;
            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.UNLOCK_CHEST);

            int count = Mathf.Min(value, maxCoins);
            for (int i = 0; i < count; i++)
            {
                Coin coin = CoinSpawner(transform.position);
                coin.Value = value / count + (i < value % count ? 1 : 0);
                coin.PickUp(false);
            }

            EventManager.Instance.PostNotification(EventNames.TRIGGER_FX, this, FX_CLIP.COIN_PICKUP);
        }
    }
}

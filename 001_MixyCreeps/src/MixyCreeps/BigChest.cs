/*
 * The chest at the end of the level. Touching it does nothing: the win sequence flies its Stars
 * from the creature into it and then calls Open, which pays Global.BigChestValue as a chest pays
 * (at most Global.MaxSpawnCoinPerBigChest coins), so the HUD coin counter counts the coins up and
 * reports when it is done, which ends the won run.
 */
using Pooling;
using UnityEngine;

namespace MixyCreeps
{
    public class BigChest : Chest
    {
        public Transform[] Stars;

        public new class Pool : Pool<BigChest>
        {
            public Pool(int capacity) : base(capacity)
            {
            }

            protected override BigChest NewObject()
            {
                return Instantiate(ItemDatabase.Instance.BigChestPrefab);
            }
        }

        public override void Destroy()
        {
            theme.Free(this);
        }

        protected override void ApplyTheme()
        {
            GetComponentInChildren<SpriteRenderer>().sprite = theme.BigChest;
        }

        public override void TriggerBehaviour()
        {
        }

        public void Open()
        {
            PayCoins(Global.BigChestValue, Global.MaxSpawnCoinPerBigChest);
        }
    }
}

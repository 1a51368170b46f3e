/*
 * The shop's prices (Global.EssenceBuyPrice and EssenceSellPrice) and the draw of a bought
 * essence. Nothing of the shop changes, so nothing is saved: DataPath is not set, and Load has
 * nothing to wait for.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MixyCreeps
{
    public class ShopDataAdapter : IShopDataAdapter
    {
        public string DataPath { get; set; }

        public int BuyingPrice => Global.EssenceBuyPrice;

        public int SellingPrice => Global.EssenceSellPrice;

        public bool IsLoaded => true;

        /// <summary>
        /// A new copy of a random essence; the caller charges for it and keeps it.
        /// </summary>
        public EssenceOwned BuyEssence()
        {
            return new EssenceOwned(new List<ParentData>(CreatureDatabase.ForeachParentData()).Random());
        }

        public IEnumerator Load(Action callback)
        {
            callback?.Invoke();
            yield break;
        }

        /// <summary>Nothing calls this: there is no earlier version to copy from.</summary>
        public void SetFromPreviousVersion<T>(T adapter) where T : IDataAdapter
        {
        }
    }
}

/*
 * Shop data: buying and selling prices, a loaded flag, BuyEssence returning an owned essence, and
 * an IEnumerator Load that takes a callback.
 */
using System;
using System.Collections;

namespace MixyCreeps
{
    /// <summary>
    /// Generic interface of the shop data adapter
    /// </summary>
    public interface IShopDataAdapter : IDataAdapter
    {
        int BuyingPrice { get; }
        bool IsLoaded { get; }
        int SellingPrice { get; }


        EssenceOwned BuyEssence();

        IEnumerator Load(Action callback);
    }
}

/*
 * Buys and sells parent essences against the stored coin total, keeping LocalData and the
 * MixingManager on the same object in step and announcing each trade. Buying needs fewer than 4
 * owned essences and enough coins; selling needs the essence to be owned and at least one unlocked
 * child. The posted BUY_ESSENCE and SELL_ESSENCE events drive TotalCoinDisplay and SellButton.
 */
using Altator.MessageSystem;

using UnityEngine;

namespace MixyCreeps
{
    public class ShopManager : MonoBehaviour
    {

        private MixingManager mixingManager;

        private void Awake()
        {
            mixingManager = GetComponent<MixingManager>();
        }

        public void BuyRandomEssence()
        {
            if (DataCenter.LocalData.OwnedEssenceCount < 4 && DataCenter.LocalData.TotalCoins >= DataCenter.ShopData.BuyingPrice)
            {
                // Coins are deducted before the essence is added, and the price is posted so
                // listeners see the amount paid.
                DataCenter.LocalData.TotalCoins -= DataCenter.ShopData.BuyingPrice;
                EssenceOwned buyEssence = DataCenter.ShopData.BuyEssence();
                DataCenter.LocalData.AddEssence(buyEssence);
                mixingManager.AddEssence(buyEssence);

                EventManager.Instance.PostNotification("BUY_ESSENCE", this, buyEssence.ParentData.Name, DataCenter.ShopData.BuyingPrice);
            }
        }

        /// <summary>
        /// Same purchase without the coin check, the deduction or the event.
        /// </summary>
        public void HackBuyRandomEssence()
        {
            if (DataCenter.LocalData.OwnedEssenceCount < 4)
            {
                EssenceOwned buyEssence = DataCenter.ShopData.BuyEssence();
                DataCenter.LocalData.AddEssence(buyEssence);
                mixingManager.AddEssence(buyEssence);
            }
        }

        public void Sell(ParentCard parentCard)
        {
            if (IsAbleToSell(parentCard))
            {
                DataCenter.LocalData.RemoveParent(parentCard.EssenceOwned);
                DataCenter.LocalData.TotalCoins += DataCenter.ShopData.SellingPrice;
                parentCard.Slot.Clear();
                mixingManager.CheckMixing();

                // SellButton animates coins for the posted price and destroys the posted card.
                EventManager.Instance.PostNotification("SELL_ESSENCE", this, parentCard, DataCenter.ShopData.SellingPrice);
            }
        }

        private bool IsAbleToSell(ParentCard card)
        {
            return DataCenter.LocalData.OwnEssence(card.EssenceOwned.ParentData) && DataCenter.LocalData.UnlockedChildrenCount > 0;
        }
    }
}

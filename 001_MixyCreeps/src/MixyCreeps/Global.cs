/*
 * Static game settings: the panel to open on the next GOTO, the starting essences, world heights,
 * zoom values and coin rewards and prices.
 */
using UnityEngine;

namespace MixyCreeps
{
    public static class Global
    {
        public enum Panel
        {
            Default,
            Mix,
            ChildSelection
        }
        /// <summary>
        /// Mutable shared state; FadeInOut resets it to Default right before posting GOTO.
        /// </summary>
        public static Panel Goto = Panel.Default;
        public const int StartingEssenceCount = 3;
        public static readonly string[] StartingEssences = new string[] { "Bird", "Rubber", "Fantasy", "Legend" };

        public const float GroundY = 0f;
        public const float CeilY = 36f;

        public const int MaxEssenceCount = 4;

        public const float zoomOut = 0.5f;
        public const float durationZoomOut = 0.5f;

        //Reward per chest type
        public const int MaxSpawnCoinPerEssence = 10;
        public const int MaxSpawnCoinPerChest = 10;
        /// <summary>
        /// Together with the two caps above, these limit how many coin pickups a reward spawns.
        /// </summary>
        public const int MaxSpawnCoinPerBigChest = 20;

        //Coins reward
        public const int StartCoins = 199;
        public const int ChestValue = 25;
        public const int BigChestValue = 100;
        /// <summary>
        /// With a buy price of 200 and a sell price of 50, buying then selling an essence costs 150
        /// coins.
        /// </summary>
        public const int EssenceBuyPrice = 200;
        public const int EssenceSellPrice = 50;
        public const int VideoCoinReward = 50;
    }
}

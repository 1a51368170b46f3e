/*
 * Saved player progress: the coin total, owned parent essences, unlocked children, the selected
 * child, and each child's records for coins, distance and stars.
 */
using System.Collections.Generic;

namespace MixyCreeps
{
    /// <summary>
    /// Generic interface of the local data adapter
    /// </summary>
    public interface ILocalDataAdapter : IDataAdapter
    {
        /// <summary>
        /// Both counts have no setter, so the interface changes these collections only through its
        /// add, remove and unlock methods.
        /// </summary>
        int OwnedEssenceCount { get; }
        CreatureData SelectedChild { get; set; }
        int TotalCoins { get; set; }
        int UnlockedChildrenCount { get; }


        void AddEssence(EssenceOwned essenceOwned);
        IEnumerable<EssenceOwned> ForeachEssenceOwned();
        IEnumerable<CreatureData> ForeachUnlockedChild();

        /// <summary>
        /// Return the number of coins this child got
        /// </summary>
        /// <returns></returns>
        int GetChildCoinsRecord(CreatureData creatureData);

        /// <summary>
        /// Return the max distance reached by this child
        /// </summary>
        /// <returns></returns>
        int GetChildDistanceRecord(CreatureData creatureData);

        /// <summary>
        /// Return the number of stars this child got
        /// </summary>
        /// <returns></returns>
        int GetChildStarsRecord(CreatureData creatureData);
        int GetTotalStars();
        bool IsUnlocked(CreatureData creature);
        /// <summary>
        /// Ownership is tested by ParentData, while AddEssence and the removal methods take
        /// EssenceOwned values.
        /// </summary>
        bool OwnEssence(ParentData parent);
        void RemoveParent(EssenceOwned essenceOwned);

        void RemoveParents(EssenceOwned essenceOwned1, EssenceOwned essenceOwned2);

        /// <summary>
        /// Each setter pairs with the getter of the same record above, for one CreatureData.
        /// </summary>
        void SetChildCoinsRecord(CreatureData creatureData, int coins);

        void SetChildDistanceRecord(CreatureData creatureData, int distance);

        void SetChildStarsRecord(CreatureData creatureData, int stars);
        void UnlockNewChild(CreatureData newChild);
    }
}

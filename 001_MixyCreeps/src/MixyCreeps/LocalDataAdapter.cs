/*
 * The player's progress, saved in local.json after each change: coins, owned essences, unlocked
 * creatures (in unlock order), the selected creature and each creature's best coins, distance and
 * stars. The file keeps ids; the adapter hands out the CreatureDatabase objects for them and keeps
 * the EssenceOwned copies it hands out, so the callers can compare and remove them. A new player
 * starts with Global.StartCoins and StartingEssenceCount essences drawn from StartingEssences.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MixyCreeps
{
    public class LocalDataAdapter : SavedDataAdapter, ILocalDataAdapter
    {
        [Serializable]
        private class Saved
        {
            public int coins;
            public List<string> essences = new List<string>();
            public List<string> unlocked = new List<string>();
            public string selected;
            public List<Record> records = new List<Record>();
        }

        [Serializable]
        private class Record
        {
            public string id;
            public int coins;
            public int distance;
            public int stars;
        }

        private readonly Saved saved;
        private readonly List<EssenceOwned> owned = new List<EssenceOwned>();
        private readonly List<CreatureData> unlocked = new List<CreatureData>();
        private CreatureData selected;

        public LocalDataAdapter() : base("local.json")
        {
            saved = Read<Saved>();
            bool newPlayer = saved == null;
            if (newPlayer)
            {
                List<string> essences = new List<string>(Global.StartingEssences);
                essences.Shuffle();
                saved = new Saved { coins = Global.StartCoins, essences = essences.GetRange(0, Global.StartingEssenceCount) };
            }

            owned.AddRange(saved.essences.Select(id => new EssenceOwned(CreatureDatabase.GetParentDataFromName(id))));
            unlocked.AddRange(saved.unlocked.Select(CreatureDatabase.GetCreatureDataFromName));
            if (!string.IsNullOrEmpty(saved.selected))
                selected = CreatureDatabase.GetCreatureDataFromName(saved.selected);

            // The drawn essences are kept at once, so they stay the same after a restart.
            if (newPlayer)
                Save();
        }

        public int OwnedEssenceCount => owned.Count;

        public int UnlockedChildrenCount => unlocked.Count;

        public CreatureData SelectedChild
        {
            get { return selected; }
            set { selected = value; Save(); }
        }

        public int TotalCoins
        {
            get { return saved.coins; }
            set { saved.coins = value; Save(); }
        }

        public void AddEssence(EssenceOwned essenceOwned)
        {
            owned.Add(essenceOwned);
            Save();
        }

        public void RemoveParent(EssenceOwned essenceOwned)
        {
            owned.Remove(essenceOwned);
            Save();
        }

        public void RemoveParents(EssenceOwned essenceOwned1, EssenceOwned essenceOwned2)
        {
            owned.Remove(essenceOwned1);
            owned.Remove(essenceOwned2);
            Save();
        }

        public bool OwnEssence(ParentData parent)
        {
            return owned.Any(essence => essence.ParentData == parent);
        }

        /// <summary>
        /// Copies, so a caller may add or remove while it walks them.
        /// </summary>
        public IEnumerable<EssenceOwned> ForeachEssenceOwned()
        {
            return owned.ToArray();
        }

        public IEnumerable<CreatureData> ForeachUnlockedChild()
        {
            return unlocked.ToArray();
        }

        public bool IsUnlocked(CreatureData creature)
        {
            return creature != null && unlocked.Contains(creature);
        }

        public void UnlockNewChild(CreatureData newChild)
        {
            if (!unlocked.Contains(newChild))
            {
                unlocked.Add(newChild);
                Save();
            }
        }

        public int GetChildCoinsRecord(CreatureData creatureData) => Find(creatureData)?.coins ?? 0;

        public int GetChildDistanceRecord(CreatureData creatureData) => Find(creatureData)?.distance ?? 0;

        public int GetChildStarsRecord(CreatureData creatureData) => Find(creatureData)?.stars ?? 0;

        public int GetTotalStars() => saved.records.Sum(record => record.stars);

        /// <summary>
        /// A record keeps the best value it was ever given.
        /// </summary>
        public void SetChildCoinsRecord(CreatureData creatureData, int coins)
        {
            Record record = RecordOf(creatureData);
            record.coins = Math.Max(record.coins, coins);
            Save();
        }

        public void SetChildDistanceRecord(CreatureData creatureData, int distance)
        {
            Record record = RecordOf(creatureData);
            record.distance = Math.Max(record.distance, distance);
            Save();
        }

        public void SetChildStarsRecord(CreatureData creatureData, int stars)
        {
            Record record = RecordOf(creatureData);
            record.stars = Math.Max(record.stars, stars);
            Save();
        }

        /// <summary>
        /// The creature's record, or null before a setter first gives it one.
        /// </summary>
        private Record Find(CreatureData creatureData)
        {
            return saved.records.Find(r => r.id == creatureData.Id);
        }

        private Record RecordOf(CreatureData creatureData)
        {
            Record record = Find(creatureData);
            if (record == null)
            {
                record = new Record { id = creatureData.Id };
                saved.records.Add(record);
            }

            return record;
        }

        private void Save()
        {
            saved.essences = owned.Select(essence => essence.ParentData.Id).ToList();
            saved.unlocked = unlocked.Select(creature => creature.Id).ToList();
            saved.selected = selected?.Id;
            Write(saved);
        }
    }
}

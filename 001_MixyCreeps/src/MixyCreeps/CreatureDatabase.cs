/*
 * A static catalogue of creatures and essences, built once on first use from the mixing rules JSON
 * in CreatureSettings. Creatures and essences are looked up by id. The genealogy maps each sorted
 * pair of essence ids to the creature it produces and back, so mixing, validity checks and parent
 * lookup each take one query. Each essence also has an integer Coord, which lets a grid cell (x,
 * y) resolve to the creature bred from the essences at those coords. The bulk load helpers start a
 * load for every entry and call back once the last one completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public static class CreatureDatabase
    {
        private static Dictionary<string, CreatureData> creatures;
        private static Dictionary<string, ParentData> essences;
        private static BiDictionaryOneToOne<Couple, CreatureData> genealogy;

        /// <summary>
        /// Runs on first access to any member. If it throws, .NET reports a
        /// TypeInitializationException on that access and on every later one.
        /// </summary>
        static CreatureDatabase()
        {
            MixingRulesLoader.Result result = MixingRulesLoader.LoadMixingRules(CreatureSettings.Instance.MixingRules);
            creatures = result.creatures;
            essences = result.essences;
            genealogy = result.genealogy;
        }

        public static int CreatureCount => creatures.Count;

        public static bool IsValidCouple(ParentData essence1, ParentData essence2)
        {
            // Couple sorts the ids, so the order of the two essences does not matter.
            return genealogy.ContainsFirst(new Couple(essence1.Id, essence2.Id));
        }

        public static Couple GetParents(CreatureData creature)
        {
            return genealogy.GetBySecond(creature);
        }

        public static CreatureData FindChild(ParentData essence1, ParentData essence2)
        {
            return genealogy.GetByFirst(new Couple(essence1.Id, essence2.Id));
        }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unknown id.
        /// </summary>
        public static ParentData GetParentDataFromName(string essenceId)
        {
            return essences[essenceId];
        }

        /// <summary>
        /// Linear scan that returns the first essence with this coord, or null if none has it.
        /// </summary>
        public static ParentData GetParentDataFromCoord(int coord)
        {
            foreach (var parentData in essences)
            {
                if (parentData.Value.Coord == coord)
                    return parentData.Value;
            }

            return null;
        }

        public static CreatureData GetCreatureDataFromName(string creatureId)
        {
            return creatures[creatureId];
        }

        /// <summary>
        /// Symmetric: (x, y) and (y, x) give the same creature, because Couple sorts the two ids.
        /// </summary>
        public static CreatureData GetCreatureDataFromCoord(int x, int y)
        {
            ParentData parentData1 = GetParentDataFromCoord(x);
            ParentData parentData2 = GetParentDataFromCoord(y);

            return FindChild(parentData1, parentData2);
        }

        /// <summary>
        /// Three stars per creature, so 20 creatures give 60.
        /// </summary>
        public static int GetMaxStars()
        {
            return creatures.Count * 3;
        }


        public static IEnumerable<CreatureData> ForeachCreatureData()
        {
            foreach (var entry in creatures)
            {
                yield return entry.Value;
            }
        }

        public static IEnumerable<ParentData> ForeachParentData()
        {
            foreach (var entry in essences)
            {
                yield return entry.Value;
            }
        }

        public static IEnumerable<int> ForeachParentDataAsCoord()
        {
            foreach (var entry in essences)
            {
                yield return entry.Value.Coord;
            }
        }

        /// <summary>
        /// counter is shared by every completion callback through the closure. Each completion
        /// reports counter divided by the total, so 4 essences report 0.25, 0.5, 0.75 and 1, then
        /// onLoaded runs. With no essences, neither callback fires.
        /// </summary>
        public static void LoadAllEssenceDraggableAsync(Action onLoaded, Action<float> onProgress)
        {
            int counter = 0;
            Action onDraggableLoaded = () =>
            {
                counter++;
                onProgress(counter / (float)essences.Count);
                if (counter == essences.Count)
                {
                    onLoaded.Invoke();
                }
            };

            foreach (var entry in essences)
            {
                entry.Value.Draggable.LoadAsync((go) => onDraggableLoaded(), null);
            }
        }

        public static void LoadAllEssenceIconAsync(Action onLoaded, Action<float> onProgress)
        {
            int counter = 0;
            Action onIconLoaded = () =>
            {
                counter++;
                onProgress(counter / (float)essences.Count);
                if (counter == essences.Count)
                {
                    onLoaded.Invoke();
                }
            };

            foreach (var entry in essences)
            {
                entry.Value.Icon.LoadAsync((go) => onIconLoaded(), null);
            }
        }

        /// <summary>
        /// Same counting as the essence loaders, but over creatures: 5 creatures report 0.2 up to 1
        /// before onLoaded.
        /// </summary>
        public static void LoadAllCreatureThumbnailAsync(Action onLoaded, Action<float> onProgress)
        {
            int counter = 0;
            Action onThumbnailLoaded = () =>
            {
                counter++;
                onProgress(counter / (float)creatures.Count);
                if (counter == creatures.Count)
                {
                    onLoaded.Invoke();
                }
            };

            foreach (var entry in creatures)
            {
                entry.Value.Thumbnail.LoadAsync((go) => onThumbnailLoaded(), null);
            }
        }

        internal static void LoadAllCreatureTutorialAsync(Action onLoaded, Action<float> onProgress)
        {
            int counter = 0;
            Action onTutorialLoaded = () =>
            {
                counter++;
                onProgress(counter / (float)creatures.Count);
                if (counter == creatures.Count)
                {
                    onLoaded.Invoke();
                }
            };

            foreach (var entry in creatures)
            {
                entry.Value.Tutorial.LoadAsync((go) => onTutorialLoaded(), null);
            }
        }

        public static void UnLoadAllEssenceDraggable()
        {
            foreach (var entry in essences)
            {
                entry.Value.Draggable.Unload();
            }
        }

        public static void UnLoadAllEssenceIcon()
        {
            foreach (var entry in essences)
            {
                entry.Value.Icon.Unload();
            }
        }

        /// <summary>
        /// The excepted creature, compared by reference, keeps its thumbnail loaded; passing null
        /// unloads every thumbnail.
        /// </summary>
        public static void UnLoadAllCreatureThumbnail(CreatureData exception)
        {
            foreach (var entry in creatures)
            {
                if (entry.Value != exception)
                {
                    entry.Value.Thumbnail.Unload();
                }
            }
        }
    }
}

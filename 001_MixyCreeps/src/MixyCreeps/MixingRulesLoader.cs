/*
 * Reads the mixing rules data file (JSON) into the creature and essence catalogues and the
 * genealogy: each creature's two parent essence ids, as a sorted Couple, map to the creature.
 * Format: { "essences": [ { "id", "name", "coord" } ], "creatures": [ { "id", "name", "title",
 * "parents": [ id, id ] } ] }.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MixyCreeps
{
    public static class MixingRulesLoader
    {
        public class Result
        {
            public Dictionary<string, CreatureData> creatures = new Dictionary<string, CreatureData>();
            public Dictionary<string, ParentData> essences = new Dictionary<string, ParentData>();
            public BiDictionaryOneToOne<Couple, CreatureData> genealogy = new BiDictionaryOneToOne<Couple, CreatureData>();
        }

        [Serializable]
        private class Rules
        {
            public EssenceRule[] essences;
            public CreatureRule[] creatures;
        }

        [Serializable]
        private class EssenceRule
        {
            public string id;
            public string name;
            public int coord;
        }

        [Serializable]
        private class CreatureRule
        {
            public string id;
            public string name;
            public string title;
            public string[] parents;
        }

        public static Result LoadMixingRules(TextAsset json)
        {
            Rules rules = JsonUtility.FromJson<Rules>(json.text);
            Result result = new Result();

            foreach (EssenceRule essence in rules.essences)
            {
                result.essences.Add(essence.id, new ParentData(essence.id, essence.name, essence.coord));
            }

            foreach (CreatureRule creature in rules.creatures)
            {
                CreatureData data = new CreatureData(creature.id, creature.name, creature.title);
                result.creatures.Add(creature.id, data);
                // The Couple constructor sorts the ids, so a recipe is found in either order.
                result.genealogy.Add(new Couple(creature.parents[0], creature.parents[1]), data);
            }

            return result;
        }
    }
}

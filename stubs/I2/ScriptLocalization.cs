// Stand-in for I2 Localization's ScriptLocalization: the text of a term, read from the game's terms
// table, the TextAsset "Terms" (Resources/Terms.txt shipped with the game): one term a line,
// "Term<TAB>Text", UTF-8; empty lines and lines starting with '#' are skipped. One language.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        static TextAsset loaded;
        static Dictionary<string, string> terms;

        /// <summary>The term's text, or null when the table lacks it.</summary>
        public static string Get(string term)
        {
            TextAsset asset = Resources.Load<TextAsset>("Terms");
            if (asset == null)
            {
                Debug.LogError("ScriptLocalization: no terms table (Resources/Terms.txt)");
                return null;
            }
            if (asset != loaded)
            {
                loaded = asset;
                terms = Parse(asset.text);
            }
            return term != null && terms.TryGetValue(term, out string text) ? text : null;
        }

        static Dictionary<string, string> Parse(string table)
        {
            var result = new Dictionary<string, string>();
            foreach (string raw in table.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int tab = line.IndexOf('\t');
                if (line.StartsWith("#") || tab < 0) continue;
                result[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            return result;
        }
    }
}

/*
 * Localization types: translation flag bits, a translation request record, spreadsheet update
 * modes and the kinds of asset a term holds.
 */
using System;

namespace I2.Loc
{
    /// <summary>
    /// All is 0xff, with every bit set, so it covers both Normal and Touch.
    /// </summary>
    public enum TranslationFlag : byte { AutoTranslated_Normal=1, AutoTranslated_Touch=2, AutoTranslated_All=0xff };

    public struct TranslationRequest
    {
        public string     Term, Text;
        public string     LanguageCode;
        public string[]   TargetLanguagesCode;
        public string[]   Results;
    }
    
    public enum eSpreadsheetUpdateMode { None=0, Replace, Merge, AddNewTerms };


    public enum eTermType
    {
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Material,
        Object
    };
}

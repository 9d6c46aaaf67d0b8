/*
 * Declares localization types: a serializable translation request that holds one source text with
 * target-code and result arrays, spreadsheet update modes, term kinds and byte flags for
 * auto-translation.
 */
using I2.Loc.SimpleJSON;
using System;
using UnityEngine;

namespace I2.Loc
{
    [Serializable]
    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }

    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms };

    public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object };

    [Flags]
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 0x01,
        AutoTranslated_Touch  = 0x02,
        /// <summary>
        /// All sets every bit of the byte, so it also contains the Normal and Touch bits.
        /// </summary>
        AutoTranslated_All    = 0xFF
    }
}

// Stand-in for the I2 Localization asset: SetLanguage picks the current language and Localize writes a
// term's translation into the Text on its object. Translations come from the game's terms resource
// (Resources/I2Languages.csv: one row a term, one column a language code).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class SetLanguage : MonoBehaviour
    {
        internal static string current;
        public string _Language;

        /// <summary>Makes _Language the current language.</summary>
        public void ApplyLanguage()
        {
            current = _Language;
        }
    }

    public class Localize : MonoBehaviour
    {
        /// <summary>Writes the term's translation in the current language, the term itself where there is none.</summary>
        public void SetTerm(string term)
        {
            var asset = Resources.Load<TextAsset>("I2Languages");
            var rows = asset == null ? new List<string[]>() : asset.text.Split('\n').Select(l => l.TrimEnd('\r').Split(',')).ToList();
            int column = rows.Count > 0 ? Array.IndexOf(rows[0], SetLanguage.current) : -1;
            var row = rows.Skip(1).FirstOrDefault(r => r[0] == term);
            string text = column > 0 && row != null && column < row.Length && row[column].Length > 0 ? row[column] : term;
            GetComponent<Text>().text = text;
        }
    }
}

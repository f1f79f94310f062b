// Stand-in for I2 Localization (I2.Loc), from its callers: LocalizationManager.GetTermTranslation(term) gives a
// term's text in the current language from Resources/I2Languages.csv (Term,Chinese,English), or the term itself
// when the sheet lacks it; setting a Localize's Term puts that text into the Text on its object.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage = "Chinese";
        static List<string[]> rows;

        public static string GetTermTranslation(string term)
        {
            if (rows == null) rows = ReadCsv(File.ReadAllText(Application.dataPath + "/Resources/I2Languages.csv"));
            int column = System.Array.IndexOf(rows[0], CurrentLanguage);
            foreach (var row in rows)
                if (row[0] == term)
                    return column > 0 && column < row.Length && row[column] != "" ? row[column] : term;
            return term;
        }

        // CSV with quoted fields ("" is a quote inside them; commas and line breaks may sit inside them too)
        static List<string[]> ReadCsv(string text)
        {
            var result = new List<string[]>();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',' || c == '\n')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                    if (c == '\n') { result.Add(row.ToArray()); row.Clear(); }
                }
                else if (c != '\r') cell.Append(c);
            }
            if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); result.Add(row.ToArray()); }
            return result;
        }
    }

    public class Localize : MonoBehaviour
    {
        [SerializeField]
        private string mTerm;

        public string Term
        {
            get => mTerm;
            set
            {
                mTerm = value;
                GetComponent<Text>().text = LocalizationManager.GetTermTranslation(value);
            }
        }
    }
}

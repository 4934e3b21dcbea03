// Stand-in for I2 Localization's LocalizationManager: the current language and the translation of a
// term, read from the game's term table Resources/I2Languages.csv (Key, then one column a language).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string[] _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;

        /// <summary>The first language of the table until one is set.</summary>
        public static string CurrentLanguage
        {
            get => _currentLanguage ?? Languages()[1];
            set => _currentLanguage = value;
        }

        /// <summary>Null when the term or the current language is not in the table.</summary>
        public static string GetTranslation(string term)
        {
            int column = Array.IndexOf(Languages(), CurrentLanguage);
            return column > 0 && _terms.TryGetValue(term, out string[] row) && column < row.Length ? row[column] : null;
        }

        private static string[] Languages()
        {
            if (_languages != null) { return _languages; }
            List<string[]> rows = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"))
                .Where(line => line.Length > 0).Select(SplitCsvLine).ToList();
            _terms = rows.Skip(1).ToDictionary(row => row[0]);
            return _languages = rows[0];
        }

        private static string[] SplitCsvLine(string line)
        {
            List<string> fields = new();
            string field = "";
            bool is_quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char character = line[i];
                if (character == '"' && is_quoted && i + 1 < line.Length && line[i + 1] == '"') { field += '"'; i++; }
                else if (character == '"') { is_quoted = !is_quoted; }
                else if (character == ',' && !is_quoted) { fields.Add(field); field = ""; }
                else { field += character; }
            }
            fields.Add(field);
            return fields.ToArray();
        }
    }
}

// Stand-in for I2 Localization's LanguageSourceData (I2.Loc): the languages (name and code) and the
// terms with one translation per language, read from the game's language CSV file.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
    public class LanguageSourceData
    {
        internal readonly List<string> LanguageNames = new List<string>();
        internal readonly List<string> LanguageCodes = new List<string>();
        internal readonly Dictionary<string, List<string>> Terms = new Dictionary<string, List<string>>();

        // Header row: "Term,English [en],Chinese [zh-CN]"; then one row per term.
        internal static LanguageSourceData LoadCsv(string path)
        {
            var source = new LanguageSourceData();
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            var header = SplitCsvLine(lines[0]);
            for (var i = 1; i < header.Count; i++)
            {
                var column = header[i].Trim();
                var open = column.LastIndexOf('[');
                var close = column.LastIndexOf(']');
                if (open >= 0 && close > open)
                {
                    source.LanguageNames.Add(column.Substring(0, open).Trim());
                    source.LanguageCodes.Add(column.Substring(open + 1, close - open - 1).Trim());
                }
                else
                {
                    source.LanguageNames.Add(column);
                    source.LanguageCodes.Add(string.Empty);
                }
            }
            for (var i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                var fields = SplitCsvLine(lines[i]);
                var term = fields[0];
                fields.RemoveAt(0);
                source.Terms[term] = fields;
            }
            return source;
        }

        internal int GetLanguageIndex(string name)
        {
            // Exact, case-sensitive match on the whole name only; I2's GetLanguageIndex by default
            // can also match a name whose region part differs.
            return LanguageNames.IndexOf(name);
        }

        internal int GetLanguageIndexFromCode(string code)
        {
            // Exact match only, whereas I2's version takes an exactMatch flag that can match on
            // the language part of the code alone.
            return LanguageCodes.IndexOf(code);
        }

        // Null when the term is missing or has no text in that language.
        internal string GetTranslation(string term, int languageIndex)
        {
            List<string> texts;
            if (languageIndex < 0 || !Terms.TryGetValue(term, out texts) || languageIndex >= texts.Count
                || texts[languageIndex].Length == 0)
            {
                return null;
            }
            return texts[languageIndex];
        }

        // Fields may be quoted; a doubled quote inside quotes is one quote.
        static List<string> SplitCsvLine(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}

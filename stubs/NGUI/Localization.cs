// Stand-in for NGUI's Localization (the NGUI UI asset is not available here): key lookup in the "Localization" CSV text resource, in the current language's column.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static Dictionary<string, string[]> _values;
    private static string[] _languages;
    private static string _language;
    private static int _column = -1;

    /// <summary>
    /// The language columns of the file's first line, in order.
    /// </summary>
    public static string[] knownLanguages
    {
        get
        {
            Load();
            return _languages;
        }
    }

    /// <summary>
    /// The current language; the file's first language until set. A language the file has no
    /// column for makes Get return the keys.
    /// </summary>
    public static string language
    {
        get
        {
            Load();
            return _language;
        }
        set
        {
            Load();
            _language = value;
            _column = value == null ? -1 : System.Array.IndexOf(_languages, value);
            if (_column < 0)
            {
                Debug.LogWarning("Localization: no column for language " + value);
            }
        }
    }

    /// <summary>
    /// The text of the key in the current language; the key itself when the file has no text
    /// for it.
    /// </summary>
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }

        Load();
        string[] texts;
        if (_column >= 0 && _values.TryGetValue(key, out texts) && _column < texts.Length && !string.IsNullOrEmpty(texts[_column]))
        {
            return texts[_column];
        }

        return key;
    }

    private static void Load()
    {
        if (_values != null)
        {
            return;
        }

        _values = new Dictionary<string, string[]>();
        _languages = new string[0];

        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogWarning("Localization: resource \"Localization\" not found");
            return;
        }

        List<List<string>> rows = ParseCsv(asset.text);
        if (rows.Count == 0)
        {
            return;
        }

        List<string> header = rows[0];
        _languages = header.GetRange(1, header.Count - 1).ToArray();

        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (string.IsNullOrEmpty(row[0]))
            {
                continue;
            }

            _values[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }

        if (_language == null && _languages.Length > 0)
        {
            _language = _languages[0];
            _column = 0;
        }
    }

    /// <summary>
    /// Rows of comma-separated fields. A field in double quotes may hold commas and line
    /// breaks, and "" inside it stands for one quote. Blank lines are skipped.
    /// </summary>
    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;

        int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        for (int i = start; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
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
                row.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }

                row.Add(field.ToString());
                field.Clear();
                AddRow(rows, row);
                row = new List<string>();
            }
            else
            {
                field.Append(c);
            }
        }

        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            AddRow(rows, row);
        }

        return rows;
    }

    private static void AddRow(List<List<string>> rows, List<string> row)
    {
        if (row.Count == 1 && row[0].Length == 0)
        {
            return;
        }

        rows.Add(row);
    }
}

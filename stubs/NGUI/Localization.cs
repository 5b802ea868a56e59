// Stand-in for NGUI's Localization: texts by key from the Resources text asset "Localization", a CSV with
// a header "KEY,<language>,<language>..." and one column a language; an unknown key is returned as is.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static bool mLoaded;
    private static string[] mLanguages = new string[0];
    private static readonly Dictionary<string, string[]> mTexts = new Dictionary<string, string[]>();
    private static int mLanguageIndex = -1;

    public static string[] knownLanguages
    {
        get
        {
            Load();
            return mLanguages;
        }
    }

    /// <summary>
    /// The current language, the first column by default; a name not in knownLanguages keeps the current one.
    /// </summary>
    public static string language
    {
        get
        {
            Load();
            return mLanguageIndex >= 0 ? mLanguages[mLanguageIndex] : string.Empty;
        }
        set
        {
            Load();
            int index = System.Array.IndexOf(mLanguages, value);
            if (index >= 0)
                mLanguageIndex = index;
        }
    }

    /// <summary>
    /// The text of key in the current language (the first language's if that cell is empty), or key itself.
    /// </summary>
    public static string Get(string key)
    {
        Load();
        string[] values;
        if (key == null || mLanguageIndex < 0 || !mTexts.TryGetValue(key, out values))
            return key;
        string text = mLanguageIndex < values.Length ? values[mLanguageIndex] : null;
        if (string.IsNullOrEmpty(text))
            text = values.Length > 0 ? values[0] : null;
        return string.IsNullOrEmpty(text) ? key : text;
    }

    /// <summary>
    /// stand-in only: forgets the texts, so the next call reads the "Localization" asset again (a new launch).
    /// </summary>
    internal static void Unload()
    {
        mLoaded = false;
        mLanguages = new string[0];
        mTexts.Clear();
        mLanguageIndex = -1;
    }

    private static void Load()
    {
        if (mLoaded)
            return;
        mLoaded = true;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
            return;
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0)
            return;
        List<string> header = rows[0];
        mLanguages = header.GetRange(1, header.Count - 1).ToArray();
        mLanguageIndex = mLanguages.Length > 0 ? 0 : -1;
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count < 2 || string.IsNullOrEmpty(row[0]))
                continue;
            string[] values = new string[mLanguages.Length];
            for (int i = 0; i < values.Length && i + 1 < row.Count; i++)
                values[i] = row[i + 1].Replace("\\n", "\n");
            mTexts[row[0]] = values;
        }
    }

    /// <summary>
    /// Rows of fields; a quoted field may hold commas, newlines and "" for a quote.
    /// </summary>
    private static List<List<string>> ReadCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        for (int i = start; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"')
                    field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                    quoted = false;
            }
            else if (c == '"')
                quoted = true;
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    i++;
                row.Add(field.ToString());
                field.Length = 0;
                if (row.Count > 1 || row[0].Length > 0)
                    rows.Add(row);
                row = new List<string>();
            }
            else
                field.Append(c);
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}

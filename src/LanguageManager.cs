/*
 * Lazy singleton that maps numeric ids to UI text. It loads TxtFiles/Language on the first
 * GetInstance call and answers Get lookups from a dictionary after that.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 语言表：TxtFiles/Language 每行 id 与文本用Tab分开
/// </summary>
public class LanguageManager
{
    private static LanguageManager m_instance;
    private Dictionary<int, string> m_texts = new Dictionary<int, string>();

    public static LanguageManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new LanguageManager();
            m_instance.Load(TxtHelper.ReadTxtFileToString("TxtFiles/Language"));
        }
        return m_instance;
    }

    private void Load(string table)
    {
        // Example: the line "12\tHello\\nWorld\r" is stored under 12 as "Hello" + newline +
        // "World". The trailing \r from CRLF files is trimmed, and a literal backslash-n becomes a
        // real newline.
        foreach (string line in table.Split('\n'))
        {
            int tab = line.IndexOf('\t');
            int id;
            // tab > 0 needs a non-empty id before the tab. Lines with no tab or a non-numeric id
            // are skipped, and a repeated id keeps the later line.
            if (tab > 0 && int.TryParse(line.Substring(0, tab), out id))
                m_texts[id] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
    }

    public string Get(int id)
    {
        string text;
        if (m_texts.TryGetValue(id, out text))
            return text;
        // A missing id is logged and gives an empty string, so callers never receive null.
        Debug.LogError("no language text " + id);
        return string.Empty;
    }
}

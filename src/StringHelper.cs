using System.Collections.Generic;
using System.Text;

/// <summary>
/// Small string routines for the language file scan and for wrapping texts to a line length.
/// </summary>
public static class StringHelper
{
    /// <summary>
    /// Breaks text into lines of at most maxCharacters characters at spaces; a longer word gets a
    /// line of its own and line breaks already in the text stay. rightToLeft is for text already
    /// reshaped for right-to-left display (RTL.GetText), which holds its first words at the end:
    /// the lines are then filled from the end, so the line to read first is on top.
    /// Example: "aa bb cc" with 5 gives "aa bb\ncc", and with rightToLeft "bb cc\naa".
    /// </summary>
    public static string StringBreaker(this string text, int maxCharacters, bool rightToLeft)
    {
        if (string.IsNullOrEmpty(text) || maxCharacters < 1)
            return text;

        StringBuilder result = new StringBuilder();
        string[] paragraphs = text.Split('\n');

        for (int p = 0; p < paragraphs.Length; p++)
        {
            if (p > 0)
                result.Append('\n');

            string[] words = paragraphs[p].Split(' ');
            List<string> lines = new List<string>();
            string line = null;

            for (int i = 0; i < words.Length; i++)
            {
                string word = words[rightToLeft ? words.Length - 1 - i : i];
                if (line == null)
                {
                    line = word;
                }
                else if (line.Length + 1 + word.Length <= maxCharacters)
                {
                    line = rightToLeft ? word + " " + line : line + " " + word;
                }
                else
                {
                    lines.Add(line);
                    line = word;
                }
            }
            lines.Add(line);

            result.Append(string.Join("\n", lines.ToArray()));
        }

        return result.ToString();
    }

    /// <summary>
    /// Index of the first c met walking from start by step (1 forward, -1 backward); -1 when the
    /// walk leaves the string without meeting it.
    /// </summary>
    public static int findIndexChar(string s, char c, int start, int step)
    {
        for (int i = start; i >= 0 && i < s.Length; i += step)
        {
            if (s[i] == c)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Index where the first occurrence of sub starts, walking from start by step; -1 if none.
    /// </summary>
    public static int findIndexSubString(string s, string sub, int start, int step)
    {
        for (int i = start; i >= 0 && i < s.Length; i += step)
        {
            if (i + sub.Length <= s.Length && string.CompareOrdinal(s, i, sub, 0, sub.Length) == 0)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// The whole number written in s (surrounding spaces allowed); 0 when s holds none.
    /// </summary>
    public static int StringToInt(string s)
    {
        int value;
        if (int.TryParse(s.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value))
            return value;
        return 0;
    }
}

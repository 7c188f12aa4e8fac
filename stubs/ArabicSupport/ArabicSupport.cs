// Stands in for the Arabic text support libraries (UnityArabicSupport.ArabicFixer and RTL): a plain
// stand-in that does no letter shaping and only puts right-to-left text in display order, each line
// reversed with its runs of digits kept left to right. ArabicFixer can also write the digits as
// Arabic-Indic (Hindu) digits.
using System.Text;

namespace UnityArabicSupport
{
	public static class ArabicFixer
	{
		static bool hinduNumbers;

		/// <summary>Later Fix calls keep the digits 0-9.</summary>
		public static void UseDefaultNumbers() { hinduNumbers = false; }

		/// <summary>Later Fix calls write the digits as Arabic-Indic digits.</summary>
		public static void UseHinduNumbers() { hinduNumbers = true; }

		public static string Fix(string text)
		{
			if (string.IsNullOrEmpty(text)) return text;
			if (hinduNumbers)
			{
				StringBuilder sb = new StringBuilder(text);
				for (int i = 0; i < sb.Length; i++)
					if (sb[i] >= '0' && sb[i] <= '9') sb[i] = (char)('\u0660' + (sb[i] - '0'));
				text = sb.ToString();
			}
			return RTL.DisplayOrder(text);
		}
	}
}

public static class RTL
{
	/// <summary>The text in display order when rightToLeft is set, else as it is.</summary>
	public static string GetText(string text, bool rightToLeft)
	{
		return rightToLeft && !string.IsNullOrEmpty(text) ? DisplayOrder(text) : text;
	}

	internal static string DisplayOrder(string text)
	{
		string[] lines = text.Split('\n');
		for (int l = 0; l < lines.Length; l++)
		{
			char[] c = lines[l].ToCharArray();
			System.Array.Reverse(c);
			// Puts each run of digits back left to right.
			for (int i = 0; i < c.Length; i++)
			{
				if (!char.IsDigit(c[i])) continue;
				int j = i;
				while (j + 1 < c.Length && char.IsDigit(c[j + 1])) j++;
				System.Array.Reverse(c, i, j - i + 1);
				i = j;
			}
			lines[l] = new string(c);
		}
		return string.Join("\n", lines);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;

public static class ExtensionMethods
{
	static readonly System.Random random = new System.Random();

	/// <summary>
	/// h[key] when the key is present, even when its value is null; otherwise defaultValue.
	/// </summary>
	public static object getObject(this Hashtable h, object key, object defaultValue)
	{
		if (h == null || key == null || !h.ContainsKey(key)) return defaultValue;
		return h[key];
	}

	/// <summary>
	/// The value converted to T (a number read as a string gives its text, "12" read as int gives 12).
	/// A missing or null value, or one that does not convert, gives defaultValue; this never throws.
	/// </summary>
	public static T get<T>(this IDictionary d, object key, T defaultValue)
	{
		if (d == null || key == null || !d.Contains(key)) return defaultValue;
		object value = d[key];
		if (value is T) return (T)value;
		if (value == null) return defaultValue;
		Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		try
		{
			if (type.IsEnum) return (T)Enum.Parse(type, value.ToString(), true);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		catch (Exception)
		{
		}
		return defaultValue;
	}

	/// <summary>
	/// Shuffles in place (Fisher-Yates).
	/// </summary>
	public static void ShuffleArray<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	/// <summary>
	/// The DescriptionAttribute text of the member, or its name when it has none.
	/// </summary>
	public static string Attribute(this Enum e)
	{
		FieldInfo field = e.GetType().GetField(e.ToString(), BindingFlags.Public | BindingFlags.Static);
		object[] attrs = field == null ? null : field.GetCustomAttributes(typeof(DescriptionAttribute), false);
		return attrs != null && attrs.Length > 0 ? ((DescriptionAttribute)attrs[0]).Description : e.ToString();
	}

	public static string Name(this Enum e)
	{
		return Enum.GetName(e.GetType(), e) ?? e.ToString();
	}

	// Arabic letters U+0621..U+063A and U+0641..U+064A take, in that order, consecutive slots of
	// Presentation Forms-B from U+FE80 in the order isolated, final, initial, medial: 1 slot = no
	// joining (hamza), 2 = joins the previous letter only, 4 = joins both sides. (Alef maksura is
	// dual-joining in Unicode but has only two forms there; it is word-final in practice.)
	const string ArabicSlots = "12222424244444222244444444" + "4444444224";
	static readonly int[] arabicFirstForm = BuildArabicForms();

	static int[] BuildArabicForms()
	{
		int[] first = new int[ArabicSlots.Length];
		for (int i = 0, slot = 0xFE80; i < first.Length; slot += ArabicSlots[i] - '0', i++) first[i] = slot;
		return first;
	}

	static int ArabicIndex(char c)
	{
		if (c >= '\u0621' && c <= '\u063A') return c - 0x0621;
		if (c >= '\u0641' && c <= '\u064A') return c - 0x0641 + 26;
		return -1;
	}

	static bool IsArabicMark(char c)
	{
		return (c >= '\u064B' && c <= '\u065F') || c == '\u0670' || (c >= '\u06D6' && c <= '\u06ED');
	}

	// 'D' joins both sides, 'R' joins the previous letter only, 'U' joins nothing.
	static char JoiningType(char c)
	{
		if (c == '\u0640' || c == '\u200D') return 'D';
		int i = ArabicIndex(c);
		return i < 0 || ArabicSlots[i] == '1' ? 'U' : ArabicSlots[i] == '4' ? 'D' : 'R';
	}

	static int LamAlef(char alef)
	{
		switch (alef)
		{
			case '\u0622': return 0xFEF5;
			case '\u0623': return 0xFEF7;
			case '\u0625': return 0xFEF9;
			case '\u0627': return 0xFEFB;
			default: return 0;
		}
	}

	// The nearest letter before (step -1) or after (step 1) position i, skipping marks; '\0' at the end.
	static char Neighbour(string s, int i, int step)
	{
		for (i += step; i >= 0 && i < s.Length; i += step)
			if (!IsArabicMark(s[i])) return s[i];
		return '\0';
	}

	/// <summary>
	/// Shapes Arabic letters into their contextual presentation forms (with lam-alef ligatures) and
	/// puts each line in visual order for a left-to-right renderer: the line reads right to left, while
	/// runs of other letters and digits keep their own order. Brackets are not mirrored. Text with
	/// no Arabic letter comes back unchanged.
	/// </summary>
	public static string ConvertToArabic(this string s)
	{
		if (string.IsNullOrEmpty(s)) return s;
		bool arabic = false;
		foreach (char c in s) if (c >= '\u0600' && c <= '\u06FF') { arabic = true; break; }
		if (!arabic) return s;

		StringBuilder shaped = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			int index = ArabicIndex(c);
			if (index < 0) { shaped.Append(c); continue; }
			bool joinsPrev = JoiningType(c) != 'U' && JoiningType(Neighbour(s, i, -1)) == 'D';
			char next = Neighbour(s, i, 1);
			if (c == '\u0644' && LamAlef(next) != 0)
			{
				shaped.Append((char)(LamAlef(next) + (joinsPrev ? 1 : 0)));
				int alef = s.IndexOf(next, i + 1);
				shaped.Append(s, i + 1, alef - i - 1);
				i = alef;
				continue;
			}
			bool joinsNext = JoiningType(c) == 'D' && JoiningType(next) != 'U';
			int form = joinsPrev && joinsNext ? 3 : joinsNext ? 2 : joinsPrev ? 1 : 0;
			shaped.Append((char)(arabicFirstForm[index] + form));
		}

		string[] lines = shaped.ToString().Split('\n');
		for (int i = 0; i < lines.Length; i++) lines[i] = VisualLine(lines[i]);
		return string.Join("\n", lines);
	}

	static string VisualLine(string line)
	{
		string end = line.EndsWith("\r") ? "\r" : string.Empty;
		if (end.Length > 0) line = line.Substring(0, line.Length - 1);

		// Units are a character with its marks (or a surrogate pair); each reads 'L' (left to right),
		// 'R' or 'N' (neutral).
		List<string> units = new List<string>();
		List<char> dirs = new List<char>();
		foreach (char c in line)
		{
			if (units.Count > 0 && (IsArabicMark(c) || char.IsLowSurrogate(c))) { units[units.Count - 1] += c; continue; }
			units.Add(c.ToString());
			bool rtl = (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
			bool digit = (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9');
			dirs.Add(digit ? 'L' : rtl ? 'R' : char.IsLetterOrDigit(c) || char.IsHighSurrogate(c) ? 'L' : 'N');
		}
		// Neutrals between two left-to-right units join them; the others (and the line's ends) read right to left.
		for (int i = 0; i < dirs.Count; )
		{
			if (dirs[i] != 'N') { i++; continue; }
			int j = i;
			while (j < dirs.Count && dirs[j] == 'N') j++;
			char dir = i > 0 && j < dirs.Count && dirs[i - 1] == 'L' && dirs[j] == 'L' ? 'L' : 'R';
			for (; i < j; i++) dirs[i] = dir;
		}
		units.Reverse();
		dirs.Reverse();
		StringBuilder sb = new StringBuilder(line.Length + 1);
		for (int i = 0; i < units.Count; )
		{
			if (dirs[i] != 'L') { sb.Append(units[i++]); continue; }
			int j = i;
			while (j < units.Count && dirs[j] == 'L') j++;
			for (int k = j - 1; k >= i; k--) sb.Append(units[k]);
			i = j;
		}
		return sb.Append(end).ToString();
	}
}

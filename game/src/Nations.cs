using System.Collections;

/// <summary>
/// One row per value of Language, in its order. Columns: [0] index (unused), [1] language name as
/// Language and Localization name it, [2] unused, [3] base language code, [4] "1" when selectable,
/// [5] "1" when the display name needs ConvertToArabic, [6] country code (a checkbox name; no "_"),
/// [7] display name in the language itself.
/// </summary>
public static class Nations
{
	public static ArrayList ArrNationLanguageList()
	{
		ArrayList list = new ArrayList();
		list.Add(new string[] { "0", "Korean", "", "ko", "1", "0", "KR", "한국어" });
		list.Add(new string[] { "1", "English", "", "en", "1", "0", "US", "English" });
		list.Add(new string[] { "2", "Thai", "", "th", "1", "0", "TH", "ไทย" });
		list.Add(new string[] { "3", "Chinese", "", "zh", "1", "0", "CN", "中文" });
		list.Add(new string[] { "4", "Arabic", "", "ar", "1", "1", "SA", "العربية" });
		list.Add(new string[] { "5", "Japanese", "", "ja", "1", "0", "JP", "日本語" });
		list.Add(new string[] { "6", "Vietnamese", "", "vi", "1", "0", "VN", "Tiếng Việt" });
		return list;
	}
}

/*
 * Supported languages, each with a Description identical to its member name.
 */
using System.ComponentModel;

public enum Language
{
	[DescriptionAttribute("Korean")] Korean,
	[DescriptionAttribute("English")] English,
	[DescriptionAttribute("Thai")] Thai,
	[DescriptionAttribute("Chinese")] Chinese,
	[DescriptionAttribute("Arabic")] Arabic,
	[DescriptionAttribute("Japanese")] Japanese,
	[DescriptionAttribute("Vietnamese")] Vietnamese
}

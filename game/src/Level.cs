/*
 * Nineteen levels, grouped in threes that share a Description image theme, with LEVEL_00 declared
 * last.
 */
using UnityEngine;
using System.ComponentModel;

public enum Level
{
	[DescriptionAttribute("img_sharp_fire01")]			LEVEL_01,
	[DescriptionAttribute("img_sharp_fire02")] 			LEVEL_02,
	[DescriptionAttribute("img_sharp_fire03")]			LEVEL_03,
	
	[DescriptionAttribute("img_sharp_water01")]			LEVEL_04,
	[DescriptionAttribute("img_sharp_water02")] 		LEVEL_05,
	[DescriptionAttribute("img_sharp_water03")]			LEVEL_06,
	
	[DescriptionAttribute("img_sharp_stone01")]			LEVEL_07,
	[DescriptionAttribute("img_sharp_stone02")] 		LEVEL_08,
	[DescriptionAttribute("img_sharp_stone03")]			LEVEL_09,
	
	[DescriptionAttribute("img_sharp_leaf01")]			LEVEL_10,
	[DescriptionAttribute("img_sharp_leaf02")] 			LEVEL_11,
	[DescriptionAttribute("img_sharp_leaf03")]			LEVEL_12,
	
	[DescriptionAttribute("img_sharp_light01")]			LEVEL_13,
	[DescriptionAttribute("img_sharp_light02")] 		LEVEL_14,
	[DescriptionAttribute("img_sharp_light03")]			LEVEL_15,
	
	[DescriptionAttribute("img_sharp_wind01")]			LEVEL_16,
	[DescriptionAttribute("img_sharp_wind02")] 			LEVEL_17,
	[DescriptionAttribute("img_sharp_wind03")]			LEVEL_18,
	
	/// <summary>
	/// Because it is declared last, LEVEL_00 has underlying value 18, not 0, while LEVEL_01 through
	/// LEVEL_18 run from 0 to 17 (LEVEL_n equals n-1).
	/// </summary>
	[DescriptionAttribute("img_sharp_questionmark")] 	LEVEL_00
}

/*
 * Resolution tiers, each with a numeric string as its Description.
 */
using UnityEngine;

using System.ComponentModel;


public enum ResolutionType 
{
	[DescriptionAttribute("2048")] HD,
	[DescriptionAttribute("1680")] SD,
	[DescriptionAttribute("800")] LD
}

/*
 * Items carry code strings in their Description attribute, and IItemUseable declares the
 * earthquake and black-ink effects and a call that stops them.
 */
using System.ComponentModel;

public interface IItemUseable
{
	void EarthQuake();
	void BlackInk();
	void StopItemEffect();
}

public enum Item
{
	[DescriptionAttribute("ITM001")] ITEM_LIFE_PLUS_ONE,
	[DescriptionAttribute("ITM002")] ITEM_TIME_HOLD,
	[DescriptionAttribute("ITM004")] ITEM_BLACK_INK,
	[DescriptionAttribute("ITM006")] ITEM_EARTHQUAKE,
	/// <summary>
	/// These values have an empty Description string, unlike the coded items.
	/// </summary>
	[DescriptionAttribute("")] ITEM_ITEM_INVALID,
	[DescriptionAttribute("")] ITEM_ITEM_REFLECT,
	[DescriptionAttribute("")] ITEM_ITEM_SUBSTITUTE,
	[DescriptionAttribute("")] ITEM_PLAY_AGAIN,
	[DescriptionAttribute("ITM010")] ITEM_ONE_ANSWER
}

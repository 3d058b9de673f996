using UnityEngine;

/// <summary>The controller of the ShopDetail scene (object "ShopDetail"). Its lists come with the shop's jobs.</summary>
public class ShopDetailController : MonoBehaviour
{
	/// <summary>The member's level, 1 to 18: it picks the card art and locks the items of a higher level.</summary>
	public static int member_level = 1;
}

using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The shop gateway: the card shop and item shop choices, and the close button back to Main.</summary>
		static partial void ShopGateway()
		{
			Engine.Scenes["ShopGateway"] = () =>
			{
				GameObject gate = Obj("ShopGateway", null, typeof(ShopGatewayController));
				foreach (string key in new[] { "CARD_BTN", "ITEM_BTN", "CLOSE_BTN" })
					Child(gate, key, typeof(UIButton), typeof(BoxCollider), typeof(ShopGatewayClickEventReceiver)).GetComponent<ShopGatewayClickEventReceiver>().targetName = key;
				Obj("Perform", null, typeof(Perform));
			};
		}
	}
}

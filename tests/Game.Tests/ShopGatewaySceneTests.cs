using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop gateway from the Main menu: the two shops, no server job.</summary>
	public class ShopGatewaySceneTests : GameTest
	{
		[Fact]
		public void TheGatewayOffersBothShopsWithoutAskingTheServer()
		{
			OpenFromMain("ShopBtn", "ShopGateway");
			Assert.NotNull(Find("CARD_BTN"));
			Assert.NotNull(Find("ITEM_BTN"));
			int asked = Jobs().Length;
			Engine.Run(1f);
			Assert.Equal(asked, Jobs().Length);
			Click("CLOSE_BTN");
			RunUntilScene("Main");
		}
	}
}

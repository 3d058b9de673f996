using Xunit;

namespace Game.Tests
{
	/// <summary>The shop gateway from the Main menu: the two shops, no server job.</summary>
	public class ShopGatewaySceneTests : GameTest
	{
		[Fact]
		public void TheGatewayOffersBothShopsWithoutAskingTheServer()
		{
			StartAtLogin();
			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			int asked = Jobs().Length;
			Click("ShopBtn");
			RunUntilScene("ShopGateway");
			Assert.NotNull(Find("CARD_BTN"));
			Assert.NotNull(Find("ITEM_BTN"));
			Assert.Equal(asked, Jobs().Length);
			Click("CLOSE_BTN");
			RunUntilScene("Main");
		}
	}
}

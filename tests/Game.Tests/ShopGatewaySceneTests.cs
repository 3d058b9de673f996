/*
 * Checks the shop gateway reached from Main. Both shop buttons are offered with no server request,
 * each opens ShopDetail on its own tab, and a free login meets a payment prompt for items, both at
 * the gateway and inside the shop. The free-login test replaces Engine.OpenedUrl so it can capture
 * the address the prompt opens.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop gateway from the Main menu: the two shops, each opening the shop on its tab; the item shop is for normal logins.</summary>
	public class ShopGatewaySceneTests : GameTest
	{
		[Fact]
		public void TheGatewayOffersBothShopsWithoutAskingTheServer()
		{
			OpenFromMain("ShopBtn", "ShopGateway");
			Assert.NotNull(Find("CARD_BTN"));
			Assert.NotNull(Find("ITEM_BTN"));
			// The job count is taken once the gateway shows and compared a second later, so any
			// request the gateway makes on its own shows up as a difference.
			int asked = Jobs().Length;
			Engine.Run(1f);
			Assert.Equal(asked, Jobs().Length);
			Click("CLOSE_BTN");
			RunUntilScene("Main");
		}

		[Fact]
		public void EachShopButtonOpensTheShopOnItsTab()
		{
			OpenFromMain("ShopBtn", "ShopGateway");
			Click("ITEM_BTN");
			RunUntilScene("ShopDetail");
			RunUntil(() => Find("ItemGrid/0") != null, "the items");
			Assert.Null(Find("CardWindow"));
			Click("CLOSE_BTN");
			RunUntilScene("Main");
			Click("ShopBtn");
			RunUntilScene("ShopGateway");
			Click("CARD_BTN");
			RunUntilScene("ShopDetail");
			RunUntil(() => Find("CardGrid/0") != null, "the cards");
			Assert.Null(Find("ItemWindow"));
		}

		[Fact]
		public void AFreeLoginGetsThePaymentPromptForItemsAtTheGatewayAndInTheShop()
		{
			var opened = new List<string>();
			// Collects each URL the game asks to open, so the prompt's OK can be judged by what it
			// opened.
			Engine.OpenedUrl = opened.Add;
			StartAtLogin();
			LogIn("free1@example.com", "pass1234");
			RunUntilScene("Main");
			Click("ShopBtn");
			RunUntilScene("ShopGateway");
			Click("ITEM_BTN");
			Assert.Equal("This is for paid members. Do you want to buy a pass?", Label("SelectMsgLabel"));
			Click("OK");
			Assert.Equal(new[] { "http://www.learning-site.example/daily" }, opened);
			Engine.Run(1f);
			// Accepting the prompt opens the page but leaves the gateway loaded.
			Assert.Equal("ShopGateway", Application.loadedLevelName);

			Click("CARD_BTN");
			RunUntilScene("ShopDetail");
			RunUntil(() => Find("CardGrid/0") != null, "the cards");
			// Inside the shop, the item tab shows the same prompt; no tp1110 request goes out, and
			// the card window stays.
			Click("ITEM_TOP_BTN");
			Assert.NotNull(Find("SelectMsgLabel"));
			Engine.Run(1f);
			Assert.DoesNotContain("tp1110", Jobs());
			Assert.NotNull(Find("CardWindow"));
		}
	}
}

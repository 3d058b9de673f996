/*
 * Drives the shop detail scene through the UI as a logged-in member would, and checks what it
 * shows and which server jobs it sends. OpenShop logs in and reaches Main, then ShopFromMain goes
 * through the gateway to a tab and waits for that tab's first grid row. Buy counts the requests
 * already received for a job so it can wait for one more, which lets a test buy several times with
 * the same job. Sent reads the shared list of received requests under a lock while the game keeps
 * running. The restart test stops and starts the player again, with no new login, to check that
 * the level and points are kept.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop: the word of the member's level and the cards held, buying cards and items with points, the items by kind, the shortcuts in.</summary>
	public class ShopDetailSceneTests : GameTest
	{
		/// <summary>
		/// Every test here starts from the login screen. The tab argument is the gateway button's
		/// name, CARD_BTN or ITEM_BTN.
		/// </summary>
		void OpenShop(string email, string password, string tab)
		{
			StartAtLogin();
			LogIn(email, password);
			RunUntilScene("Main");
			ShopFromMain(tab);
		}

		void ShopFromMain(string tab)
		{
			Click("ShopBtn");
			RunUntilScene("ShopGateway");
			Click(tab);
			RunUntilScene("ShopDetail");
			// The scene loads before its grid is filled, so waiting on row 0 keeps the first
			// assertions off an empty grid. Any tab other than ITEM_BTN waits on the card grid.
			RunUntil(() => Find(tab == "ITEM_BTN" ? "ItemGrid/0" : "CardGrid/0") != null, "the shop's rows");
		}

		/// <summary>
		/// Returns the parameters of every request with this job key, in the order they were
		/// received. Locking the list keeps it from changing during the query while the game goes
		/// on sending.
		/// </summary>
		static Hashtable[] Sent(string job)
		{
			lock (GamePlayer.Servers.Job.Received)
				return GamePlayer.Servers.Job.Received.Where(r => r.Key == job).Select(r => r.Value).ToArray();
		}

		/// <summary>Clicks a buy button, says OK and waits for the answer of that job.</summary>
		void Buy(string button, string job)
		{
			// Counting before the click makes the wait independent of earlier purchases: with two
			// tp1081 requests already received, it waits for a third.
			int sent = Sent(job).Length;
			Click(button);
			Click("OK");
			// Both must hold: the new request reached the server, and the confirmation window has
			// closed.
			RunUntil(() => Sent(job).Length > sent && Find("SelectWindowController(Clone)") == null, "the purchase");
			// One more second lets the screen take in the server's answer before the caller
			// asserts on it.
			Engine.Run(1f);
		}

		/// <summary>
		/// Find returning null makes this throw, so it is only used on objects that must exist.
		/// </summary>
		static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }

		[Fact]
		public void TheCardTabShowsTheWordOfTheLevelTheCardsHeldAndTheCollection()
		{
			OpenShop("student1@example.com", "pass1234", "CARD_BTN");
			Assert.Equal("BIRD", Label("Label01"));
			Assert.Equal("1500", Label("PointLabel"));
			Assert.Equal("shop_card_i", Sprite("CardGrid/8/8/Alphabet"));
			Assert.Equal("2", Label("CardGrid/8/8/Count/CountBG/Label"));
			Assert.Null(Find("CardGrid/17/17/Count/CountBG"));

			Click("MY_CARD_BTN");
			RunUntil(() => Find("MyCardGrid/3") != null, "my cards");
			Assert.Null(Find("CardShop"));
			Assert.Equal(new[] { "shop_card_b", "shop_card_i", "shop_card_r", "shop_card_d" }, new[] { 0, 1, 2, 3 }.Select(i => Sprite("MyCardGrid/" + i + "/Button/Alphabet")));
			Assert.Equal("2", Label("MyCardGrid/1/Button/Count/CountBG/Label"));
			Assert.Null(Find("MyCardGrid/3/Button/Count/CountBG"));

			Click("COLLECTION_BTN");
			Assert.NotNull(Find("ShopCollection"));
		}

		[Fact]
		public void TheWordsLastLetterRaisesTheLevelAndTheShopIsTheSameAfterARestart()
		{
			OpenShop("student1@example.com", "pass1234", "CARD_BTN");
			// Each card costs 100 points, so this purchase takes 1500 to 1400. One letter short of
			// the word, it brings no level-up window.
			Buy("CardGrid/17/17", "tp1081");
			Assert.Equal("1400", Label("PointLabel"));
			Assert.Null(Find("LevelupWindow(Clone)"));
			Buy("CardGrid/3/3", "tp1081");
			Assert.Equal(new object[] { "R", "D" }, Sent("tp1081").Select(q => q["card_char"]).ToArray());
			Assert.Equal("BIRD", Label("WordLabel"));
			Assert.Equal("levelup_num_4", Sprite("LevelupNumber(Clone)"));
			Assert.Equal("FISH", Label("Label01"));
			Assert.Equal("1300", Label("PointLabel"));
			Assert.Equal("1", Label("CardGrid/8/8/Count/CountBG/Label"));
			Click("OK_BTN");
			Engine.Run(1f);
			Assert.Null(Find("LevelupWindow(Clone)"));

			// The restart reaches Main without a login, so FISH and 1300 can only come from what
			// was kept across it.
			GamePlayer.Stop();
			Start();
			RunUntilScene("Main");
			ShopFromMain("CARD_BTN");
			Assert.Equal("FISH", Label("Label01"));
			Assert.Equal("1300", Label("PointLabel"));
		}

		[Fact]
		public void AnItemBoughtWithPointsIsCountedAndIsInTheStudyTray()
		{
			OpenShop("student1@example.com", "pass1234", "ITEM_BTN");
			Assert.Equal("Time Stop", Label("ItemGrid/1/Descript/Label"));
			Assert.Equal("150", Label("ItemGrid/1/Point"));
			// Item 3 is shown locked; item 1, bought below, is not.
			Assert.True(Find("ItemGrid/3/Lock").activeSelf);
			Click("ItemGrid/1/1");
			RunUntil(() => Find("DetailGrid/0") != null, "the item's details");
			Assert.Equal("Time Stop", Label("ItemName"));
			// No count badge before the purchase; after it, CountLabel reads 1.
			Assert.Null(Find("CountBG"));

			Buy("ITEM_BUY_BTN", "tp1112");
			// The request names item_seq 2, which is the seq of grid entry 1 (Time Stop). Its
			// price of 150 takes the points from 1500 to 1350.
			Assert.Equal("2", Sent("tp1112").Single()["item_seq"]);
			Assert.Equal("1", Label("CountLabel"));
			// The label catches up with the answer over time, so it is polled, and the stored
			// member points must then agree with it.
			RunUntil(() => Label("PointLabel") == "1350", "the points");
			Assert.Equal("1350", ValueManager.getInstance.memberPointValues);

			// Asks the server directly for the VO item list, so the check covers what the server
			// kept rather than the shop's label.
			WWW www = WWWFactory.create("tp1111", new Hashtable { { "item_type", "1" }, { "chap_serv_type", "VO" } });
			RunUntil(() => www.isDone, "the item tray's list");
			// Single fails if item_seq 2 appears zero times or more than once. ToString makes the
			// comparison work whatever type the JSON parser gave the value.
			Hashtable tray = (Hashtable)((ArrayList)JSonUtils.JSONStringToHashtable(www.text)["list"]).Cast<Hashtable>().Single(i => i["item_seq"].ToString() == "2");
			Assert.Equal("1", tray["item_count"].ToString());
			Assert.Equal("ITM002", tray["item_effect"]);
		}

		[Fact]
		public void TheShortcutsOpenTheCardTabWhateverTheGatewayChoseBefore()
		{
			// The shop is left on the item tab, so both shortcuts below must pick the card tab
			// themselves.
			OpenShop("student1@example.com", "pass1234", "ITEM_BTN");
			Click("CLOSE_BTN");
			RunUntilScene("Main");
			// The battle button is clicked only once the battle socket reports its channel open.
			RunUntil(() => BattleSocketManager.IsChannelOpened, "the battle channel");
			Click("BattleBtn");
			RunUntilScene("BattleLobby");
			Click("SHOP_BTN");
			RunUntilScene("ShopDetail");
			RunUntil(() => Find("CardGrid/0") != null, "the cards");
			// No ItemWindow means the lobby's shop button opened the card tab.
			Assert.Null(Find("ItemWindow"));

			Click("CLOSE_BTN");
			RunUntilScene("Main");
			Click("OptionBtn");
			RunUntilScene("MyOptionSetting");
			// The option scene's card action is triggered by a message, not by a click.
			Find("MyOptionSetting").SendMessage("CardProc");
			RunUntilScene("ShopDetail");
			RunUntil(() => Find("CardGrid/0") != null, "the cards");
		}

		[Fact]
		public void TooFewPointsAreRefusedByTheGameOrByTheServer()
		{
			// 50 points: a card (100) is refused here; an item passes the game's check (points not 0) and the server refuses it.
			OpenShop("student2@example.com", "pass1234", "CARD_BTN");
			// With 50 points, card 0 is refused at once, with no confirmation and no request.
			Click("CardGrid/0/0");
			Assert.Equal("You do not have enough points.", Label("AlertMsgLabel"));
			Click("OK");
			Click("ITEM_TOP_BTN");
			RunUntil(() => Find("ItemGrid/0") != null, "the items");
			Click("ItemGrid/0/0");
			// The item passes the game's own check and is sent. The server's refusal then shows as
			// an alert, with no count badge and the points still at 50.
			Buy("ITEM_BUY_BTN", "tp1112");
			RunUntil(() => Find("AlertMsgLabel") != null, "the server's refusal");
			Assert.Null(Find("CountBG"));
			Assert.DoesNotContain("tp1081", Jobs());
			Assert.Equal("50", Label("PointLabel"));
		}

		[Fact]
		public void NoPointsAtAllStopAnItemPurchaseBeforeTheServer()
		{
			// This login has no points, so the game refuses the item itself: the alert appears and
			// no confirmation question follows.
			OpenShop("teacher1@example.com", "teach1234", "ITEM_BTN");
			Click("ItemGrid/0/0");
			RunUntil(() => Find("DetailGrid/0") != null, "the item's details");
			Click("ITEM_BUY_BTN");
			Assert.Equal("You do not have enough points.", Label("AlertMsgLabel"));
			Assert.Null(Find("SelectMsgLabel"));
			// One second gives a stray request time to go out before the test checks that none
			// did.
			Engine.Run(1f);
			Assert.DoesNotContain("tp1112", Jobs());
		}

		[Fact]
		public void TheKindMenuCountsEachKindAndShowsOnlyItsItems()
		{
			OpenShop("student1@example.com", "pass1234", "ITEM_BTN");
			Click("ITEM_SELECT_BTN");
			// The kind menu counts four VO items, one SP and two V2.
			Assert.Equal(new[] { "4", "1", "2" }, new[] { Label("Check_VO/Count"), Label("Check_SP/Count"), Label("Check_V2/Count") });
			// Choosing a kind closes the menu at once, but the grid is rebuilt only on the next
			// frame. Hence the single step before checking that there is no third entry.
			Click("Check_DIC");
			Assert.Null(Find("ItemMenu"));
			Engine.Step();
			Assert.Null(Find("ItemGrid/2"));
			Click("ItemGrid/1/1");
			RunUntil(() => Find("DetailGrid/0") != null, "the item's details");
			Assert.Equal("Time Stop", Label("ItemName"));
			Click("ITEM_CLOSE_BTN");
			Click("ITEM_SELECT_BTN");
			// Check_ALL brings back the full list, fourth entry included.
			Click("Check_ALL");
			Assert.NotNull(Find("ItemGrid/3"));
		}
	}
}

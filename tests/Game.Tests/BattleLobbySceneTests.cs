/*
 * Drives the battle lobby from the Main menu through GameTest's helpers. Each test logs in, waits
 * for the battle channel, opens the lobby and runs frames until rows or the book label appear. It
 * then checks labels and active objects, and counts the job codes the job server received to know
 * when a click's request has arrived.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle lobby from the Main menu: the ranking and the selected book from tp4102.</summary>
	public class BattleLobbySceneTests : GameTest
	{
		[Fact]
		public void TheLobbyShowsTheBattleRankingAndTheSelectedBook()
		{
			OpenFromMain("BattleBtn", "BattleLobby");
			RunUntil(() => Find("00") != null, "the ranking rows");
			Assert.Equal("Junho Lee", Label("00/nameLabel"));
			Assert.Equal("(75%)", Label("00/percentage"));
			Assert.Equal("Minji Kim", Label("01/nameLabel"));
			Assert.Equal("Everyday English 1", Label("Goods_Name"));
			Assert.True(Find("voca/btn_education/SelectedRound").activeSelf);
			Click("btn_close_screen");
			RunUntilScene("Main");
		}

		[Fact]
		public void AQuickMatchWithoutAServiceOfTheBookPointsTheFingerAtTheServices()
		{
			OpenFromMain("BattleBtn", "BattleLobby");
			RunUntil(() => Find("Goods_Name") != null && Label("Goods_Name") == "Everyday English 1", "the selected book");
			Click("gram/btn_education");
			// Jobs lists every received job code in order, so a second tp4102 marks the request
			// that follows the service click.
			RunUntil(() => Jobs().Count(j => j == "tp4102") == 2, "the sentence service chosen");
			// First Words has no sentence service.
			Click("SelectedBook");
			Click("BattleBook(Clone)#2");
			// Picking the second book in the list sends a third tp4102.
			RunUntil(() => Jobs().Count(j => j == "tp4102") == 3, "the book chosen");
			Engine.Run(0.5f);
			Click("QUICK_MATCH_BTN");
			GameObject finger = Find("QuickMatch/GuideFinger(Clone)");
			// The guide finger sits 215 to the right of the service list's local x; picking a
			// service removes it one frame later.
			Assert.Equal(Find("QuickMatch/BookEduList").transform.localPosition.x + 215, finger.transform.localPosition.x);
			Click("voca/btn_education");
			Engine.Step();
			Assert.Null(Find("GuideFinger(Clone)"));
		}
	}
}

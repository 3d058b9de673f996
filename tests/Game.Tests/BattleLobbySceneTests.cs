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
	}
}

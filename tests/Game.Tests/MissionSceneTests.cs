using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The weekly mission screen, from the Main menu.</summary>
	public class MissionSceneTests : GameTest
	{
		[Fact]
		public void TheWeekShowsTheMembersMissionDaysAndRankThenExitReturnsToMain()
		{
			OpenFromMain("MissionBtn", "Mission");
			RunUntil(() => Jobs().Contains("tp1200"), "the week's missions");
			MissionWeekDayButtonSetting wednesday = Find("Day3").GetComponent<MissionWeekDayButtonSetting>();
			RunUntil(() => wednesday.End.transform.Find("TotalLabel").GetComponent<UILabel>().text == "3", "the day's chapters");
			Assert.Equal("1", wednesday.End.transform.Find("CompleteLabel").GetComponent<UILabel>().text);
			Assert.EndsWith("(Wed)", wednesday.DayLabel.text);
			GameObject rank = Find("MissionMain").GetComponent<MissionMainDaySetting>().RankNumber;
			Assert.Equal(new[] { "2" }, rank.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray());

			Click("btn_Exit");
			RunUntilScene("Main");
		}
	}
}

using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The weekly ranking screen, from the Main menu.</summary>
	public class RankingSceneTests : GameTest
	{
		[Fact]
		public void TheWorldRankingListsTheMembersRowFirstThenCloseReturnsToMain()
		{
			OpenFromMain("RankingBtn", "Ranking");
			RunUntil(() => Find("Grid/0") != null, "the ranking rows");
			var request = GamePlayer.Servers.Job.Received.Last(r => r.Key == "tp2130").Value;
			Assert.Equal(("A", "TS"), (request["list_type"].ToString(), request["chap_serv_type"].ToString()));
			// The member's own row, then the three members ranked by their total.
			Assert.Equal(new[] { "0", "1", "2", "3" }, Find("Grid").transform.Cast<Transform>().Select(t => t.name).Where(n => char.IsDigit(n[0])).ToArray());
			Assert.Null(Find("NODATA"));

			Click("CLOSE_BTN");
			RunUntilScene("Main");
		}
	}
}

/*
 * Logs in as a member whose academy options hide parts of the screens. It checks that Main has no
 * message button, that Ranking has no world button, and that the friend list has no messengers.
 * Its recommended tab shows NODATA with no friend items.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>An academy's options that hide parts of the screens (the login's company_option).</summary>
	public class CompanyOptionTests : GameTest
	{
		[Fact]
		public void AnAcademyWithoutMessagesWorldRankingAndWorldFriendsHidesThem()
		{
			StartAtLogin();
			LogIn("hana@example.com", "pass1234");
			RunUntilScene("Main");
			// One frame passes after each scene loads before checking what it hides.
			Engine.Step();
			Assert.Null(Find("MessageBtn"));

			Click("RankingBtn");
			RunUntilScene("Ranking");
			Engine.Step();
			Assert.Null(Find("WorldBtn"));
			Assert.NotNull(Find("CampusBtn"));
			Click("CLOSE_BTN");
			RunUntilScene("Main");

			Click("FriendBtn");
			RunUntilScene("MyFriendList");
			Engine.Step();
			Assert.Null(Find("Messengers"));
			Click("RecommendBtn");
			RunUntil(() => Jobs().Contains("tp2072"), "the recommended members");
			Engine.Run(1f);
			Assert.NotNull(Find("NODATA"));
			Assert.Empty(GameObject.FindGameObjectsWithTag("FriendItem"));
		}
	}
}

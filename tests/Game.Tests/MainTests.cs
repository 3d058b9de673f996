/*
 * Logs a member into the Main scene and checks the popups that follow, then what a guest is
 * stopped from opening. The first test dismisses each popup in turn: the event window, two notices
 * closed with different buttons, the today's message entry and last week's ranking. It then starts
 * again with the kept login and checks that only the notice closed with btn_close comes back. It
 * also checks the requests recorded in GamePlayer.Servers.Job.Received. The guest test collects
 * the URLs passed to Engine.OpenedUrl to tell the shop's way out of the game from the sign-up
 * shown inside Main.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Main after a login: its popups in turn, and what a guest may not open.</summary>
	public class MainTests : GameTest
	{
		/// <summary>
		/// Goes from the login screen to Main, then runs the engine one more second before the
		/// caller looks for popups.
		/// </summary>
		void LogInToMain(string email, string password)
		{
			StartAtLogin();
			LogIn(email, password);
			RunUntilScene("Main");
			Engine.Run(1f);
		}

		/// <summary>
		/// Keeps the three names in this fixed order, not the order the popups appeared, and drops
		/// those Find cannot see; with none open it returns an empty array.
		/// </summary>
		static string[] Popups() { return new[] { "NoticeWindowController", "TodayMessage(Clone)", "LastWeekRanking" }.Where(n => Find(n) != null).ToArray(); }

		[Fact]
		public void NoticesMissionsTodaysMessageAndLastWeeksRankingComeInTurnAndStayAwayOnceDismissed()
		{
			LogInToMain("student1@example.com", "pass1234");
			// Assert.Single needs exactly one live EventWindowController, so a duplicate window
			// would also fail here.
			Assert.Single(Engine.LiveObjects(), g => g.name == "EventWindowController");
			Assert.Equal("Welcome to the new term", Label("titleLabel"));
			// This notice is refused with btn_reject, while the next one is only closed with
			// btn_close; after the second start only the closed one shows again.
			Click("btn_reject");
			Engine.Run(0.5f);
			Assert.Equal("서버 점검 안내", Label("titleLabel"));
			Click("btn_close");
			Engine.Run(0.5f);
			Assert.Equal("Weekly word mission", Label("titleLabel"));
			Assert.Equal(new[] { "Admin", "admin@example.com" }, new[] { Label("nameLabel"), Label("emailLabel") });
			Click("btn_close");
			Engine.Run(0.5f);
			Assert.Equal(new[] { "TodayMessage(Clone)" }, Popups());

			// The text is set straight on the UIInput, and MSG_OK_BTN sends it; the end of the
			// test reads it back as today_message in the last tp1060 request.
			Find("MsgInput").GetComponent<UIInput>().text = "Hello, friends!";
			Click("MSG_OK_BTN");
			RunUntil(() => Find("AlertMsgLabel") != null, "the thanks");
			Click("OK");
			RunUntil(() => Find("Grid/0") != null, "last week's ranking");
			Assert.Equal(new[] { "LastWeekRanking" }, Popups());
			Assert.Equal(new[] { "(student1@example.com)", "2,100", "result_icon_medal_01" },
				new[] { Label("Grid/0/EmailLabel"), Label("Grid/0/ScoreLabel"), Find("Grid/0/RankMedal").GetComponent<UISprite>().spriteName });
			// The battle list is filled after the click, so the wait also requires row 1's name,
			// not just the row.
			Click("BATTLE_BTN");
			RunUntil(() => Find("Grid/1/NameLabel") != null && Label("Grid/1/NameLabel") == "Junho Lee", "the battle ranking");
			Click("CLOSE_BTN");
			Engine.Run(0.5f);
			Assert.Empty(Popups());
			// Closing the ranking leaves a non-empty IS_LAST_WEEK_RANKING preference, and the
			// second start expects no ranking popup.
			Assert.NotEmpty(PlayerPrefs.GetString("IS_LAST_WEEK_RANKING"));

			// The next login (kept): the notice refused and the mission seen stay away, and so do the message and the ranking.
			Start();
			RunUntilScene("Main");
			Engine.Run(1f);
			Assert.Equal("서버 점검 안내", Label("titleLabel"));
			Click("btn_close");
			Engine.Run(0.5f);
			Assert.Empty(Popups());
			Assert.Equal("Hello, friends!", GamePlayer.Servers.Job.Received.Last(r => r.Key == "tp1060").Value["today_message"]);
			// Received holds both starts, so exactly two tp2120 requests, A then B, means the
			// second start asked for no ranking.
			Assert.Equal(new[] { "A", "B" }, GamePlayer.Servers.Job.Received.Where(r => r.Key == "tp2120").Select(r => r.Value["list_type"].ToString()).ToArray());
		}

		[Fact]
		public void AGuestIsAskedToJoinForTheMembersScreensAndToPayForTheShop()
		{
			var opened = new List<string>();
			// Replaces the engine's URL opener with the list's Add, so an opened link is recorded
			// instead of leaving the game.
			Engine.OpenedUrl = opened.Add;
			StartAtLogin();
			Click("btn_guest");
			RunUntilScene("Main");
			Engine.Run(1f);
			Click("ShopBtn");
			Assert.Equal("This is for paid members. Do you want to buy a pass?", Label("SelectMsgLabel"));
			Click("OK");
			Assert.Equal(new[] { "http://www.learning-site.example/daily" }, opened);
			Engine.Run(1f);

			Click("FriendBtn");
			Assert.Equal("This is for members. Do you want to sign up?", Label("SelectMsgLabel"));
			Click("OK");
			RunUntil(() => Find("registStep01") != null, "the sign-up");
			// The sign-up step opens over Main; the loaded level stays Main.
			Assert.Equal("Main", Application.loadedLevelName);
		}
	}
}

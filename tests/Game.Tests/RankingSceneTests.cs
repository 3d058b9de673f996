/*
 * Checks the weekly ranking screen through its UI. Open goes from Main to the screen and waits for
 * the first row. The tests then read rows back from Grid, whose children are named by index and
 * followed by a MoreButton when there is paging. Asked and LastAsked count and describe the tp2130
 * requests the test server received, as list_type plus chap_serv_type. That lets a test tell which
 * ranking was fetched and confirm that paging fetched nothing new. Row renders each row as its
 * name followed by a medal sprite name or its rank digits.
 */
using System;
using System.Globalization;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The weekly ranking screen, from the Main menu.</summary>
	public class RankingSceneTests : GameTest
	{
		/// <summary>
		/// Counts every tp2130 request received so far.
		/// </summary>
		static int Asked() { return Jobs().Count(j => j == "tp2130"); }

		static string LastAsked()
		{
			// The lock guards Received while the server may add to it. Last throws if no tp2130
			// has arrived, which Open's wait for rows rules out.
			lock (GamePlayer.Servers.Job.Received)
			{
				var request = GamePlayer.Servers.Job.Received.Last(r => r.Key == "tp2130").Value;
				return request["list_type"] + " " + request["chap_serv_type"];
			}
		}

		/// <summary>
		/// Grid's child names in sibling order, such as "0" to "19" and then "MoreButton".
		/// </summary>
		static string[] Rows() { return Find("Grid").transform.Cast<Transform>().Select(t => t.name).ToArray(); }

		/// <summary>A row as shown: its name, then its medal or its rank digits (drawn from the last digit).</summary>
		static string Row(string row)
		{
			Transform t = Find("Grid/" + row).transform;
			string medal = t.Find("RankMedal").GetComponent<UISprite>().spriteName;
			// Rank digit sprites are stored last digit first, so reversing them reads the number:
			// ranking_num_2 then ranking_num_1 give "12".
			string digits = string.Concat(t.Find("RankNumber").GetComponentsInChildren<UISprite>().Reverse().Select(s => s.spriteName.Replace("ranking_num_", "")));
			// An empty medal sprite name means no medal, and the digits are shown instead.
			return t.Find("MainObject/NameLabel").GetComponent<UILabel>().text + " " + (medal != string.Empty ? medal : digits);
		}

		void Open()
		{
			OpenFromMain("RankingBtn", "Ranking");
			RunUntil(() => Find("Grid/0") != null, "the ranking rows");
		}

		[Fact]
		public void TheWorldRankingPagesItsRowsAfterTheMembersOwnAndClosesToMain()
		{
			Open();
			// The screen opens on the world list, type A with TS; campus is C and battle is B in
			// the requests checked below.
			Assert.Equal("A TS", LastAsked());
			// The first page holds rows 0 to 19 and then MoreButton, out of two pages.
			Assert.Equal(Enumerable.Range(0, 20).Select(i => i.ToString()).Append("MoreButton"), Rows());
			Assert.Equal("2", Label("MoreButton/TotalPage"));
			Assert.Null(Find("NODATA"));
			Click("NextBtn");
			Assert.Equal(new[] { "20", "21", "22", "23", "MoreButton" }, Rows());
			Assert.Equal("Areum Nam 23", Row("23"));
			// Next on the last page leaves it where it is, so row 20 still comes first.
			Click("NextBtn");
			Assert.Equal("20", Rows()[0]);
			Click("PrevBtn");
			Assert.Equal("Minji Kim 6", Row("0"));
			// Paging back and forth asked for no new ranking: one request in all.
			Assert.Equal(Asked(), 1);

			Click("CLOSE_BTN");
			RunUntilScene("Main");
		}

		[Fact]
		public void EachTabAndSubjectAsksForItsRanking()
		{
			Open();
			string[] subjects = { "ALL", "VO", "WR", "SP", "LI", "DI", "V2" };
			foreach (string tab in new[] { "CampusBtn", "WorldBtn" })
			{
				Click(tab);
				foreach (string subject in subjects)
				{
					Click("MenuBtn");
					// Each subject pick sends a request, and so does each tab click.
					Click("Checkbox_" + subject);
				}
			}
			Click("BattleBtn");
			foreach (string subject in new[] { "VO", "WR2" })
			{
				Click("MenuBtn");
				// Checkbox names such as Checkbox_VO also exist in the other menus, so the battle
				// menu's box is reached by its full path.
				Click("WeekRankingController/MenuWindow/Menu_Battle/RadioRoot/Checkbox_" + subject);
			}
			// Twenty requests: 1 on open, 8 per campus or world tab (the tab plus 7 subjects), and
			// 3 for battle (the tab plus 2 subjects).
			RunUntil(() => Asked() == 20, "the rankings");
			string[] asked;
			lock (GamePlayer.Servers.Job.Received)
				asked = GamePlayer.Servers.Job.Received.Where(r => r.Key == "tp2130").Select(r => r.Value["list_type"] + " " + r.Value["chap_serv_type"]).ToArray();
			string[] types = { "TS", "VO", "WR", "SP", "LI", "DI", "SVO" };
			// The ALL subject is sent as TS and V2 as SVO. Clicking the world tab asks for A TS
			// again even though it is already showing.
			Assert.Equal(new[] { "A TS", "C TS" }.Concat(types.Select(t => "C " + t)).Append("A TS").Concat(types.Select(t => "A " + t)).Concat(new[] { "B TS", "B VO", "B WR2" }), asked);
			Assert.Equal("ranking_title_battle", Find("MainTitle").GetComponent<UISprite>().spriteName);
			Assert.Equal("menu_battle_on", Find("BattleBtn/Background").GetComponent<UISprite>().spriteName);
		}

		[Fact]
		public void TheMembersOwnRowComesFirstAndTheFirstThreeRanksGetMedals()
		{
			Open();
			Assert.Equal("ranking_list_box_my_bg", Find("Grid/0/BG").GetComponent<UISprite>().spriteName);
			Assert.Equal("ranking_list_box_bg", Find("Grid/1/BG").GetComponent<UISprite>().spriteName);
			// Tied ranks share a medal: two rows get medal 1 and the next gets medal 3, while
			// ranks from 4 on show digits. The member's own row is on top and appears again at its
			// place, rank 6.
			Assert.Equal(new[] { "Minji Kim 6", "Junho Lee result_icon_medal_01", "Seojun Han result_icon_medal_01", "Daniel Cho result_icon_medal_03",
				"Yerin Shin 4", "Ethan Yoon 5", "Minji Kim 6", "Haeun Lim 7" }, Rows().Take(8).Select(Row));
			Assert.Equal("Chloe Baek 10", Row("10"));

			Click("CampusBtn");
			RunUntil(() => Asked() == 2, "the campus ranking");
			Engine.Run(1f);
			// In the campus list the member's own row on top carries that member's medal 3.
			Assert.Equal(new[] { "Minji Kim result_icon_medal_03", "Junho Lee result_icon_medal_01", "Seojun Han result_icon_medal_01",
				"Minji Kim result_icon_medal_03", "Jiwoo Kang 4", "Soyeon Bae 5" }, Rows().Select(Row));
		}

		[Fact]
		public void ABattleRowShowsTheMembersShareOfBattlesWon()
		{
			Open();
			Click("BattleBtn");
			RunUntil(() => Find("Grid/1/WinPercent") != null, "the battle rows");
			// Battle rows add the share of battles won next to the name.
			Assert.Equal(new[] { "Minji Kim (60%)", "Minji Kim (60%)", "Junho Lee (75%)" },
				Rows().Select(r => Label("Grid/" + r + "/MainObject/NameLabel") + " " + Label("Grid/" + r + "/WinPercent")));
		}

		[Fact]
		public void TheCountdownRunsToTheEndOfSunday()
		{
			Open();
			// The end of this week's Sunday at 23:59:59 lies (7 - day of week) % 7 days ahead:
			// Sunday gives 0, Wednesday (3) gives 4.
			DateTime now = DateTime.Now, end = now.Date.AddDays((7 - (int)now.DayOfWeek) % 7).AddHours(23).AddMinutes(59).AddSeconds(59);
			string shown = Label("DdayBtn/Label");
			string[] parts = shown.Replace("D-", string.Empty).Split(' ');
			// The label reads "D-n hh:mm:ss" or just "hh:mm:ss"; with two parts, n whole days are
			// added to the time.
			TimeSpan left = TimeSpan.ParseExact(parts.Last(), @"hh\:mm\:ss", CultureInfo.InvariantCulture) + TimeSpan.FromDays(parts.Length == 2 ? int.Parse(parts[0]) : 0);
			Assert.Equal(parts.Length == 2, shown.StartsWith("D-"));
			// Three seconds of slack cover the time between reading the clock and reading the
			// label.
			Assert.InRange((end - now - left).TotalSeconds, -3, 3);
		}
	}
}

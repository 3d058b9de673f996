/*
 * Drives the mission screens in order: the week (Mission), a day's list (MissionList), a chapter's
 * sentences (MissionChapterList), and on into the study scenes. Helpers reach the week's parts
 * through the MissionMultiscreen component. DayButton(date) searches the seven day buttons with
 * isSameDate, passing a Hashtable that holds only a yyyyMMdd mission_date. ShowWeekOf and OpenDay
 * cope with the week and tab that open first, which depend on the weekday and on whether last
 * week's result popup shows. Expected dates come from DateTime.Today, so what is asserted depends
 * on the day the tests run, most of all on Sundays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The weekly missions from the Main menu, a day's missions and a mission chapter. The sample members'
	/// mission days are dated from the day the server first runs (student1: today in progress, yesterday
	/// cleared, two days ago one sentence failed; student2: today cleared).
	/// </summary>
	public class MissionSceneTests : GameTest
	{
		/// <summary>
		/// yyyyMMdd is the format used for mission_date, the tp4014 mission_seq prefix and the
		/// all-clear preference keys.
		/// </summary>
		static readonly string Today = DateTime.Today.ToString("yyyyMMdd");

		/// <summary>
		/// The week is ready once day button 0 has a non-empty day label.
		/// </summary>
		void OpenMission(string email)
		{
			StartAtLogin();
			LogIn(email, "pass1234");
			RunUntilScene("Main");
			Click("MissionBtn");
			RunUntilScene("Mission");
			RunUntil(() => DayButton(0).DayLabel.text != "", "the week's days");
		}

		static MissionMultiscreen Screen() { return Find("MissionMultiscreen").GetComponent<MissionMultiscreen>(); }

		static MissionWeekDayButtonSetting DayButton(int i)
		{
			return Screen().MissionMain.GetComponent<MissionMainDaySetting>().DayButtons[i].GetComponent<MissionWeekDayButtonSetting>();
		}

		static MissionWeekDayButtonSetting DayButton(DateTime date)
		{
			var day = new Hashtable { { "mission_date", date.ToString("yyyyMMdd") } };
			// Returns null when no button of the shown week matches; callers use that to tell
			// whether the week is shown.
			return Enumerable.Range(0, 7).Select(DayButton).FirstOrDefault(b => b.isSameDate(day));
		}

		static Hashtable LastSent(string job)
		{
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Last(r => r.Key == job).Value;
		}

		static string Text(GameObject parent, string child) { return parent.transform.Find(child).GetComponent<UILabel>().text; }

		/// <summary>Shows the week of a day not after today: the one shown, or the one before (on a Sunday the screen opens on the next week).</summary>
		void ShowWeekOf(DateTime date)
		{
			// Steps back at most one week, so the date must be in the shown week or the one before
			// it.
			if (DayButton(date) != null)
				return;
			Click("DayLeft");
			RunUntil(() => DayButton(date) != null, "the week before");
		}

		/// <summary>Opens a day's missions from the day tab (after last week's result the ranking tab shows).</summary>
		void OpenDay(DateTime date)
		{
			// When the result popup has put the ranking tab in front, MissionMain is inactive, and
			// MissionButton brings the day tab back first.
			if (!Screen().MissionMain.activeSelf)
				Click("MissionButton");
			ShowWeekOf(date);
			// Clicks the day button by its GameObject name.
			Click(DayButton(date).name);
			RunUntilScene("MissionList");
			RunUntil(() => Find("chapterItem0") != null, "the day's missions");
		}

		[Fact]
		public void TheWeekShowsTheDaysMissionsTheRankingAndTheMedalsThenExitReturnsToMain()
		{
			OpenMission("student1@example.com");
			ShowWeekOf(DateTime.Today);
			MissionWeekDayButtonSetting today = DayButton(DateTime.Today);
			// Today is in progress: the Ing part shows 1 of 3 done on the today background.
			Assert.True(today.Ing.activeSelf);
			Assert.Equal("1", Text(today.Ing, "CompleteLabel"));
			Assert.Equal("3", Text(today.Ing, "TotalLabel"));
			Assert.Equal("img_weekly_todaybg", today.BG.spriteName);
			GameObject rank = Find("MissionMain").GetComponent<MissionMainDaySetting>().RankNumber;
			// The rank is drawn with sprites; here a single sprite named 2.
			Assert.Equal(new[] { "2" }, rank.GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray());
			// This member gets no weekly result popup on opening.
			Assert.False(Screen().MissionWeeklyRankingResultPopup.activeSelf);

			Click("MissionRankingButton");
			Assert.Equal(new[] { "Minji Kim", "Junho Lee", "Minji Kim", "Sora Park" },
				Find("MissionRanking").GetComponentsInChildren<MessageSettingText>().Select(l => l.GetComponent<UILabel>().text).ToArray());
			Click("MissionMedalButton");
			Assert.Equal("12", Find("MissionMedal").GetComponent<MissionMedalSetting>().MedalCount.text);

			Click("btn_Exit");
			RunUntilScene("Main");
		}

		[Fact]
		public void TheDayArrowsAskForTheWeekBeforeAndAfterWithTheirMedal()
		{
			OpenMission("student1@example.com");
			DateTime today = DateTime.Today;
			// Sunday counts as the start of the next week.
			DateTime monday = today.DayOfWeek == DayOfWeek.Sunday ? today.AddDays(1) : today.AddDays(1 - (int)today.DayOfWeek);
			UISprite medal = Find("MissionMain").GetComponent<MissionMainDaySetting>().WeeklyMedal.GetComponent<MissionWeekDayMedalSetting>().MedalImage;
			// The first tp1200 request asks for the week starting on the computed Monday.
			Assert.Equal(monday.ToString("yyyyMMdd"), LastSent("tp1200")["start_date"]);
			Assert.Equal("img_weeklymedal", medal.spriteName);

			// Last week shows the member's week_medal; this week and the next the plain medal.
			foreach (var step in new[] { Tuple.Create("DayLeft", -7, "weeklymedal_small03"), Tuple.Create("DayRight", 0, "img_weeklymedal"),
				Tuple.Create("DayRight", 7, "img_weeklymedal") })
			{
				// Counting tp1200 before each click makes the wait need a new request, not one
				// already recorded. The offsets are from the first Monday: left goes to -7, the
				// next right back to 0, and a second right to +7.
				int asked = Jobs().Count(j => j == "tp1200");
				Click(step.Item1);
				RunUntil(() => Jobs().Count(j => j == "tp1200") > asked && DayButton(monday.AddDays(step.Item2)) != null, "the week after " + step.Item1);
				Assert.Equal(monday.AddDays(step.Item2).ToString("yyyyMMdd"), LastSent("tp1200")["start_date"]);
				// The label is the Monday as yyyy.MM.dd, then " ~ ", then the Sunday six days
				// later as MM.dd.
				Assert.Equal(monday.AddDays(step.Item2).ToString("yyyy.MM.dd") + " ~ " + monday.AddDays(step.Item2 + 6).ToString("MM.dd"), Label("Daylabel"));
				Assert.Equal(step.Item3, medal.spriteName);
			}
		}

		[Fact]
		public void LastWeeksResultShowsOverTheRankingOnceAWeek()
		{
			OpenMission("student2@example.com");
			GameObject popup = Screen().MissionWeeklyRankingResultPopup;
			// For this member the result popup is shown on opening, over the ranking tab, with
			// rank 1 and 5 medals.
			Assert.True(popup.activeSelf);
			Assert.Equal("1", popup.GetComponent<MissionWeeklyRankingResultPopup>().rankLabel.text);
			Assert.Equal("5", popup.GetComponent<MissionWeeklyRankingResultPopup>().medalLabel.text);
			Assert.True(Find("MissionRanking").activeSelf);
			Click("WeeklyExit");
			Assert.False(popup.activeSelf);

			Click("btn_Exit");
			RunUntilScene("Main");
			Click("MissionBtn");
			RunUntilScene("Mission");
			// The second opening is the second tp1200 request; the popup stays shut unless today
			// is Sunday.
			RunUntil(() => Jobs().Count(j => j == "tp1200") == 2 && DayButton(0).DayLabel.text != "", "the week again");
			// On a Sunday the week's Monday is tomorrow, so today's mark does not hold the popup back.
			Assert.Equal(DateTime.Today.DayOfWeek == DayOfWeek.Sunday, Screen().MissionWeeklyRankingResultPopup.activeSelf);

			// A new week: the mark is from before its Monday.
			PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_DATE", DateTime.Today.AddDays(-7).ToString("yyyyMMdd"));
			Click("btn_Exit");
			RunUntilScene("Main");
			Click("MissionBtn");
			RunUntilScene("Mission");
			// GameObject.Find only returns active objects, so this waits for the popup to be shown
			// again, not merely to exist.
			RunUntil(() => Jobs().Count(j => j == "tp1200") == 3 && GameObject.Find("MissionWeeklyRankingResultPopup") != null, "the result again");
		}

		[Fact]
		public void ADayListsItsMissionsAndChaptersWithTheirPassStatesAndExitReturnsToTheWeek()
		{
			OpenMission("student1@example.com");
			ShowWeekOf(DateTime.Today);
			// Keeps the week label so the exit can be checked to return to the same week.
			string week = Label("Daylabel");
			OpenDay(DateTime.Today);
			// The day list is requested with tp1210 for today's mission_date.
			Assert.Equal(Today, LastSent("tp1210")["mission_date"]);

			MissionListMissionItem[] missions = Find("Grid").GetComponentsInChildren<MissionListMissionItem>();
			Assert.Equal(new[] { "Words of the day", "Speak up" }, missions.Select(m => Text(m.gameObject, "MissionName")).ToArray());
			// The first mission shows three pass stars, two of them on, and no clear mark.
			Assert.Equal(new[] { "ico_passmark_star_on", "ico_passmark_star_on", "ico_passmark_star_off" },
				missions[0].transform.Find("PassMark").GetComponentsInChildren<UISprite>().Select(s => s.spriteName).ToArray());
			Assert.False(missions[0].transform.Find("MissionClear").gameObject.activeSelf);
			// A cleared mission shows MissionClear and hides its pass stars.
			Assert.True(missions[1].transform.Find("MissionClear").gameObject.activeSelf);
			Assert.False(missions[1].transform.Find("PassMark").gameObject.activeSelf);

			MissionListChapterItem[] chapters = Find("Grid").GetComponentsInChildren<MissionListChapterItem>();
			Assert.Equal(new[] { "Food", "Likes", "On the Street" }, chapters.Select(c => c.ChapterName.text).ToArray());
			// Counts read passed/total; only the full 2/2 chapter shows its PassMark.
			Assert.Equal(new[] { "1/3", "0/3", "2/2" }, chapters.Select(c => c.SentenceCount.text).ToArray());
			Assert.Equal(new[] { false, false, true }, chapters.Select(c => c.PassMark.activeSelf).ToArray());
			// Every chapter of today is clickable, unlike a past day's locked chapters.
			Assert.All(chapters, c => Assert.True(c.GetComponent<BoxCollider>().enabled));
			Engine.Run(1f);
			// Today is not all cleared for this member, so no all-clear popup appears after a
			// second.
			Assert.Null(Find("MissionClear(Clone)"));

			Click("btn_Exit");
			RunUntilScene("Mission");
			RunUntil(() => DayButton(DateTime.Today) != null, "the same week");
			Assert.Equal(week, Label("Daylabel"));
		}

		[Fact]
		public void ADaysAllClearMedalShowsOnceOnThatDayOnly()
		{
			OpenMission("student2@example.com");
			// WeeklyExit closes this member's result popup first; OpenDay then switches back from
			// the ranking tab.
			Click("WeeklyExit");
			OpenDay(DateTime.Today);
			RunUntil(() => Find("MissionClear(Clone)") != null, "the all-clear popup");
			Assert.Equal("dailymedal_small02", Find("MissionClear(Clone)").GetComponent<MissionReward>().medal.spriteName);
			// Showing the popup stores Y under a key that ends with the date; the second opening
			// finds it and shows no popup.
			Assert.Equal("Y", PlayerPrefs.GetString("missionAllClear_2_1002_" + Today));
			Click("btn_ok");
			Engine.Step();
			Assert.Null(Find("MissionClear(Clone)"));

			Click("btn_Exit");
			RunUntilScene("Mission");
			RunUntil(() => DayButton(DateTime.Today) != null, "the week");
			OpenDay(DateTime.Today);
			Engine.Run(1f);
			Assert.Null(Find("MissionClear(Clone)"));
		}

		[Fact]
		public void APastDaysChaptersAreLockedAndItsAllClearShowsNoPopup()
		{
			OpenMission("student1@example.com");
			// Yesterday is fully passed (3/3), yet its chapter is locked with its collider off.
			// Its all-clear neither shows a popup nor writes the preference key.
			OpenDay(DateTime.Today.AddDays(-1));
			MissionListChapterItem chapter = Find("chapterItem0").GetComponent<MissionListChapterItem>();
			Assert.Equal("3/3", chapter.SentenceCount.text);
			Assert.True(chapter.Lock.activeSelf);
			Assert.False(chapter.GetComponent<BoxCollider>().enabled);
			Engine.Run(1f);
			Assert.Null(Find("MissionClear(Clone)"));
			Assert.False(PlayerPrefs.HasKey("missionAllClear_3_1001_" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd")));
		}

		[Fact]
		public void AMissionChapterListsItsSentencesItsListButtonReturnsAndASentenceStartsTheMissionsStudy()
		{
			OpenMission("student1@example.com");
			OpenDay(DateTime.Today);
			Click("chapterItem0");
			RunUntilScene("MissionChapterList");
			RunUntil(() => Find("S27178803") != null, "the chapter's sentences");
			// tp4014 carries the day's mission_seq, which is Today followed by 01, and the
			// chapter's codes.
			Hashtable sent = LastSent("tp4014");
			Assert.Equal(new object[] { Today + "01", "P000001320", "C000271788", "VO" },
				new[] { "mission_seq", "goods_code", "chapter_code", "chap_serv_type" }.Select(k => sent[k]).ToArray());
			Assert.Equal("Food", Label("txt_Study_Title"));
			Assert.Equal("1/3", Label("txt_chapterpass"));
			// Only the first sentence shows its pass sprite and only the third its lock, which
			// fits the 1/3 pass count.
			Assert.Equal(new[] { true, false, false }, new[] { "S27178801", "S27178802", "S27178803" }
				.Select(s => Find(s).transform.Find("chaptermain/chapter_mission_pass").GetComponent<UISprite>().enabled).ToArray());
			Assert.Equal(new[] { false, false, true }, new[] { "S27178801", "S27178802", "S27178803" }
				.Select(s => Find(s).transform.Find("chapter_lock").GetComponent<UISprite>().enabled).ToArray());

			// Closing returns to the day list, and the same chapter opens again.
			Click("btn_close_mission_chapter");
			RunUntilScene("MissionList");
			RunUntil(() => Find("chapterItem0") != null, "the day's missions");
			Click("chapterItem0");
			RunUntilScene("MissionChapterList");
			RunUntil(() => Find("S27178802") != null, "the chapter's sentences");

			Click("S27178802/chaptermain");
			// Clicking a sentence stores the chosen mission, chapter, sentence and voca study kind
			// in ValueManager's hashValue. The StudyManager scene then loads, followed by
			// VocaMission.
			Hashtable values = ValueManager.getInstance.hashValue;
			Assert.Equal(new object[] { Today + "01", "P000001320", "C000271788", "S27178802", "voca" },
				new[] { "mission_seq", "goods_code", "chapter_code", "sentence_code", "study_kind" }.Select(k => values[k]).ToArray());
			RunUntilScene("StudyManager");
			RunUntilScene("VocaMission");
		}
	}
}

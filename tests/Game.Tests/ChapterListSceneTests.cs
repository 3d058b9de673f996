/*
 * Opens a book's chapter list from the library and reads what it shows: rows tagged
 * TP406_SentenceMainGrid, their lock sprites, star sprites and labels. OpenChapters can start from
 * the library or from a chapter list, going back through the book detail first, so one test can
 * open several books. Tests switch study kinds with Tab and compare the sorted chapter states, the
 * job codes received and the values left in ValueManager or PlayerPrefs after a click.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A book's chapter list, from its book detail: the study kinds' chapters, the videos, and starting a study.</summary>
	public class ChapterListSceneTests : GameTest
	{
		/// <summary>
		/// A guest clicks btn_guest instead of entering credentials; both paths wait for Main and
		/// then Library.
		/// </summary>
		void LogInToLibrary(bool guest = false)
		{
			StartAtLogin();
			if (guest) Click("btn_guest");
			else LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			Click("LibraryBtn");
			RunUntilScene("Library");
		}

		/// <summary>From the library (or back from a chapter list through its book detail), a book's chapters.</summary>
		static void OpenChapters(string goodsCode, string title)
		{
			// From a chapter list, it first closes it and the book detail, waiting up to 5 seconds
			// of game time for each. OpenChapters is static and GameTest.RunUntil is not, so it
			// calls Engine.RunUntil with its own messages.
			if (Application.loadedLevelName == "ChapterList")
			{
				Click("TP_Common_btn_close_screen");
				Assert.True(Engine.RunUntil(() => Find("btn_detail_close") != null, 5f), "the book detail");
				Click("btn_detail_close");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Library", 5f), "the library");
			}
			Click("btn_category");
			Assert.True(Engine.RunUntil(() => Find("BookGrid/" + goodsCode) != null, 10f), "the book " + goodsCode);
			Click("BookGrid/" + goodsCode);
			// The detail counts as open only once its title label shows the expected title, not
			// just when the label exists.
			Assert.True(Engine.RunUntil(() => Find("txt_goods_name") != null && Find("txt_goods_name").GetComponent<UILabel>().text == title, 10f), "the book detail");
			Click("btn_book_list");
			Assert.True(Engine.RunUntil(() => Find("txt_Study_Title") != null && Find("txt_Study_Title").GetComponent<UILabel>().text == title, 10f), "the chapter list");
		}

		static void Tab(string kind)
		{
			// For example, "gram" clicks TP406_TabButton_gram.
			Click("TP406_TabButton_" + kind);
		}

		/// <summary>The chapters shown (word chapters, or sentence chapters of the pooled list), each with whether it is locked.</summary>
		static Dictionary<string, bool> Chapters()
		{
			var rows = new Dictionary<string, bool>();
			foreach (GameObject row in GameObject.FindGameObjectsWithTag("TP406_SentenceMainGrid"))
			{
				// Rows under TP406_ScrollPanel_Chapter_Grid are keyed by their component's
				// Chapter_code, other rows by object name. The value is whether the
				// chapter_lock_main sprite is enabled. A repeated key overwrites the earlier row.
				bool pooled = row.transform.parent.name == "TP406_ScrollPanel_Chapter_Grid";
				rows[pooled ? row.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code : row.name] = row.transform.Find("TP406_ChapterMain/chapter_lock_main").GetComponent<UISprite>().enabled;
			}
			return rows;
		}

		static void ShowsChapters(params string[] lockedOrOpen)
		{
			string want = string.Join(" ", lockedOrOpen);
			// Only the shown side is sorted, so callers must pass the chapters in sorted order.
			// For example, C000271790 open and C000271791 locked give "C000271790:open
			// C000271791:locked". The failure message lists the shown rows unsorted.
			Assert.True(Engine.RunUntil(() => string.Join(" ", Chapters().OrderBy(c => c.Key).Select(c => c.Key + (c.Value ? ":locked" : ":open"))) == want, 10f),
				"the chapters " + want + " (shown: " + string.Join(" ", Chapters().Select(c => c.Key + (c.Value ? ":locked" : ":open"))) + ")");
		}

		static string[] Stars(Transform button)
		{
			// Star sprites star1 to star3 lose their "chapter_star_" prefix, so "chapter_star_on"
			// reads as "on".
			return Enumerable.Range(1, 3).Select(i => button.Find("TP406_StarCount/star" + i).GetComponent<UISprite>().spriteName.Replace("chapter_star_", "")).ToArray();
		}

		[Fact]
		public void EachStudyKindsTabListsItsChaptersSentencesStarsAndLocks()
		{
			LogInToLibrary();
			OpenChapters("P000001320", "Everyday English 1");
			// The word tab is shown first, with no Tab call.
			ShowsChapters("C000271788:open", "C000271789:open");
			Assert.Equal(new[] { "on", "on", "on" }, Stars(Find("C000271788/TP406_ChapterMain/chaptermain").transform));
			Assert.Equal("2/2", Label("txt_TotalCount"));

			Tab("gram");
			ShowsChapters("C000271790:open", "C000271791:locked");
			// Sentence chapters are pooled rows, so this one is found by its Chapter_code rather
			// than by its object name.
			Transform sentences = GameObject.FindGameObjectsWithTag("TP406_SentenceMainGrid").First(r => r.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code == "C000271790").transform.Find("TP406_SubGrid");
			Assert.Equal(new[] { "S27179001", "S27179002", "S27179003" }, sentences.GetComponentsInChildren<TP406_ChapterSubDataSetting>().Select(s => s.Chap_sent_cd));
			Assert.Equal(new[] { "on", "on", "off" }, Stars(sentences.Find("TP406_ChapterSub_2/chaptermain")));
			Assert.False(sentences.Find("TP406_ChapterSub_3/chapter_lock").GetComponent<UISprite>().enabled);
			Assert.Equal("2/6", Label("txt_TotalCount"));

			string[] kinds = { "speak", "lc", "dic", "svoca" };
			for (int i = 0; i < kinds.Length; i++)
			{
				Tab(kinds[i]);
				// For i = 0 (speak), this expects C000271792 open and C000271793 locked. For i = 3
				// (svoca), it expects C000271798 and C000271799.
				ShowsChapters("C0002717" + (92 + 2 * i) + ":open", "C0002717" + (93 + 2 * i) + ":locked");
			}
			// Six tabs were shown and six tp40 codes arrived, so this fixes both how many requests
			// were sent and in what order.
			Assert.Equal(new[] { "tp4003", "tp4009", "tp4000", "tp4015", "tp4006", "tp4017" }, Jobs().Where(j => j.StartsWith("tp40")).ToArray());
		}

		[Fact]
		public void TheVideoTabPlaysAChaptersVideoAndRemembersIt()
		{
			var opened = new List<string>();
			// Each URL the game hands to the engine is collected here, so the clicked video's
			// address can be checked.
			Engine.OpenedUrl = opened.Add;
			LogInToLibrary();
			OpenChapters("P000001320", "Everyday English 1");
			Tab("mov");
			RunUntil(() => Find("C000271801") != null, "the videos");
			Assert.Equal("Breakfast words", Label("C000271800/TP406_ChapterMain/btn_vimeo/txt_chapter_mov_title"));
			RunUntil(() => Find("C000271800/TP406_ChapterMain/btn_vimeo/Background").GetComponent<UITexture>().mainTexture.name == "mov1", "the video's picture");
			Assert.NotNull(Find("C000271800/Border"));
			Click("C000271801/TP406_ChapterMain/btn_vimeo");
			Assert.Equal(new[] { "http://media.learning-service.example/upload/mov/P000001320_2.mp4" }, opened);
			// The book's last video number is kept in PlayerPrefs. After leaving the tab and
			// coming back, the Border moves from the first video to the second.
			Assert.Contains("\"P000001320\":\"2\"", PlayerPrefs.GetString("SAVE_LAST_VIDEO_CHAPTER"));

			Tab("voca");
			ShowsChapters("C000271788:open", "C000271789:open");
			Tab("mov");
			RunUntil(() => Find("C000271801/Border") != null, "the last video marked");
			Assert.Null(Find("C000271800/Border"));

			Click("btn_addfriend");
			RunUntilScene("MyFriendList");
		}

		[Fact]
		public void AChapterOrASentenceStartsItsStudyThroughStudyManager()
		{
			LogInToLibrary();
			foreach (string study in new[] { "Vocabulary", "SentenceMakingBasic" })
				if (!Engine.Scenes.ContainsKey(study)) Engine.Scenes[study] = () => { };
			OpenChapters("P000001320", "Everyday English 1");
			ShowsChapters("C000271788:open", "C000271789:open");
			Click("C000271789/TP406_ChapterMain/chaptermain");
			RunUntilScene("StudyManager");
			RunUntilScene("Vocabulary");
			Assert.Equal("C000271789", ValueManager.getInstance.hashValue["chapter_code"]);
			// A chapter click leaves sentence_code empty and mission_seq at "0". A sentence click
			// sets sentence_code, as checked further down.
			Assert.Equal(string.Empty, ValueManager.getInstance.hashValue["sentence_code"]);
			Assert.Equal("0", ValueManager.getInstance.hashValue["mission_seq"]);

			// This returns from the study to the chapter list.
			new CommonFunction().ChapterListGo();
			RunUntilScene("ChapterList");
			Tab("gram");
			ShowsChapters("C000271790:open", "C000271791:locked");
			// The lock in front of a locked chapter's sentence takes the click.
			GamePlayer.Click(GameObject.FindGameObjectsWithTag("TP406_SentenceMainGrid").First(r => r.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code == "C000271791")
				.transform.Find("TP406_SubGrid/TP406_ChapterSub_1/chaptermain").gameObject);
			// After a second of game time the scene must still be ChapterList, showing that the
			// locked sentence started nothing.
			Engine.Run(1f);
			Assert.Equal("ChapterList", Application.loadedLevelName);
			Click("TP406_ChapterSub_3/chaptermain");
			RunUntilScene("SentenceMakingBasic");
			Assert.Equal("C000271790", ValueManager.getInstance.hashValue["chapter_code"]);
			Assert.Equal("S27179003", ValueManager.getInstance.hashValue["sentence_code"]);
		}

		[Fact]
		public void TheServersOpenChaptersAreUnlockedWhateverCameBefore()
		{
			LogInToLibrary();
			OpenChapters("P000000606", "First Words");
			// First Words has an open chapter after a locked one, so chapters the server marks
			// open stay open whatever precedes them.
			ShowsChapters("C000060601:open", "C000060607:locked", "C000060608:open");
			OpenChapters("P000000039", "Speaking Starter");
			Tab("lc");
			ShowsChapters("C000003847:open", "C000003849:open");
		}

		[Fact]
		public void AGuestSeesOnlyTheCurrentChapterAndNoVideos()
		{
			LogInToLibrary(guest: true);
			OpenChapters("P000001320", "Everyday English 1");
			ShowsChapters("C000271788:open", "C000271789:locked");
			Click("C000271789/TP406_ChapterMain/chaptermain");
			Engine.Run(1f);
			Assert.Equal("ChapterList", Application.loadedLevelName);
			Tab("mov");
			RunUntil(() => Jobs().Contains("tp4013"), "the videos' request");
			Engine.Run(2f);
			// Guests still send the videos request, but after 2 seconds the video grid has no
			// children.
			Assert.Equal(0, Find("TP406_ScrollPanel_Chapter_Mov_Grid_Other").transform.childCount);
		}
	}
}

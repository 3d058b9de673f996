using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A played chapter's result (ChapterClear), the book's (ServiceClear), and the rules the results rest on.</summary>
	public class StudyResultTests : StudyTest
	{
		/// <summary>Plays the School chapter (the root "teach", then "teacher", "teaching", "taught" and "teachable"), spelling each word on the keyboard.</summary>
		void PlaySchool(params string[] typed)
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271789", "Vocabulary");
			string[] meanings = { "선생님", "가르침", "가르쳤다", "가르칠 수 있는" };
			for (int i = 0; i < meanings.Length; i++)
			{
				Assert.True(Engine.RunUntil(() => Find("05Study/Label") != null && Label("05Study/Label") == meanings[i] && Find("KeyboardIcon") != null, 60f), "the spelling of " + meanings[i]);
				Type(typed[i]);
			}
			RunUntil(() => Sent("tp4021").Length > 0, "the chapter's result", 90f);
		}

		static string Digits(string number)
		{
			return string.Concat(Find(number).GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Replace("num_", "")));
		}

		[Fact]
		public void ComboAndFeverAreCountedFromQuickLettersAndTheServerScoresTheChapter()
		{
			Microphone(speaking: true);
			// Seven quick letters start a fever, counting from the fourth: "teacher" (combo 4, fever 1), then "teachin" (combo 4,
			// fever 2) whose chain a wrong letter breaks before its last letter, "taught" (combo 3), "teachable" (combo 6, fever 3).
			PlaySchool("teacher", "teachinxg", "taught", "teachable");
			Hashtable result = Sent("tp4021")[0];
			Assert.Equal("17", result["combo"].ToString());
			Assert.Equal("3", result["fever"].ToString());
			Assert.Equal("31", result["s5click_count"].ToString());
			Assert.Equal("30", result["s5spell_count"].ToString());
			Assert.Equal("100", result["s6_score"]);
			Assert.Equal("S27178901,S27178902,S27178903,S27178904,S27178905", result["chap_sent_cd_list"]);
			// 0.5 × s4_score + 0.3 × (30 of 31 letters) + 0.2 × 100
			double s4 = double.Parse(result["s4_score"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			string score = System.Math.Round(0.5 * s4 + 0.3 * 100.0 * 30 / 31 + 20).ToString();
			RunUntilScene("ChapterClear");
			RunUntil(() => Find("TotalScore/numberToImage(Clone)") != null, "the result");
			Assert.Equal(score, Digits("TotalScore"));
			Assert.Equal((int.Parse(score) / 10).ToString(), Digits("MemberPointScore"));
			Assert.Equal("17", Digits("MemberPlusScore"));
		}

		[Fact]
		public void ASilentRecordingIsTakenAgainOnceAndAChapterScoredBelowThePassShowsTryAgain()
		{
			Microphone(speaking: false);
			// Six wrong letters each cost four seconds: two of the three lives go before the word is spelled.
			PlaySchool("xxxxxxteacher", "xxxxxxteaching", "xxxxxxtaught", "xxxxxxteachable");
			// Each word: the first silent recording (N) is taken again, the second is shown as it is.
			Assert.Equal(8, Sent("tp4025").Length);
			Assert.Equal("S27178902", Sent("tp4025")[0]["chap_sent_cd"]);
			Assert.Equal("S27178902", Sent("tp4025")[1]["chap_sent_cd"]);
			Assert.Equal("0", Sent("tp4021")[0]["s6_score"]);
			Assert.Equal("Y", Sent("tp4021")[0]["complete_yn"]);
			// About a third of the time left (0.5 × 33), 30 of 54 letters right (0.3 × 56) and silence: below 50.
			RunUntil(() => Find("Study_TryAgain(Clone)/Point") != null, "the try-again of a failed chapter");
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			Assert.Equal("Vocabulary", Application.loadedLevelName);
		}

		static void RunUntilFound(string name)
		{
			Assert.True(Engine.RunUntil(() => Find(name) != null, 30f), "timed out waiting for " + name);
		}

		void ChapterResultAgain()
		{
			new CommonFunction().ChapterClearGo();
			RunUntilScene("ChapterClear");
			RunUntilFound("TP300_btn_voca/txt_count");
			Engine.Run(1f);
		}

		[Fact]
		public void TheChapterResultShowsPointsTheRankingChangeAndStarsAndLeadsOnToTheBookAndItsStudies()
		{
			Microphone(speaking: true);
			PlaySchool("teacher", "teaching", "taught", "teachable");
			RunUntilScene("ChapterClear");
			// The score passed Junho Lee's 70 on this chapter: the ranking change shows first, then the stars.
			RunUntilFound("RankingChangeController(Clone)/Ranking_02/Name");
			Assert.Equal("Minji Kim", Label("Ranking_01/Name"));
			Assert.Equal("Junho Lee", Label("Ranking_02/Name"));
			Assert.Equal(new[] { "level_num_3", "level_num_1" }, new[] { "Ranking_01", "Ranking_02" }.Select(r => Find(r + "/Level").GetComponentInChildren<UISprite>().spriteName));
			Assert.Equal("Minji Kim", Label("RankingList/UIGrid/00/nameLabel"));
			Assert.Equal("Junho Lee", Label("RankingList/UIGrid/01/nameLabel"));
			Assert.Equal(0, Find("TP407_StarCount").transform.childCount);
			Click("OKBtn");
			RunUntilFound("HighScore");
			RunUntil(() => Find("TP407_StarCount").transform.childCount == 3, "the three stars");
			Assert.Equal("2/2", Label("TP300_btn_voca/txt_count"));
			Assert.True(Find("TP300_btn_voca/btn_edu_kind/education_clear").GetComponent<UISprite>().enabled);
			Assert.Equal("0/2", Label("TP300_btn_gram/txt_count"));
			Assert.False(Find("TP300_btn_gram/btn_edu_kind/education_clear").GetComponent<UISprite>().enabled);

			// School is the last word chapter: next shows the book's vocabulary result.
			Click("btn_next");
			RunUntilScene("ServiceClear");
			RunUntil(() => Label("txt_goods_name") == "Everyday English 1", "the book's result");
			Assert.Equal("Vocabulary", Label("txt_title"));
			Assert.Equal("library_list_book_label_finish", Find("BookBadge").GetComponent<UISprite>().spriteName);
			// Ranked by the sum of the book's word chapters: Junho Lee's 85 and 70 before this one chapter.
			Assert.Equal("Junho Lee", Label("RankingList/UIGrid/00/nameLabel"));
			Assert.Equal("Minji Kim", Label("RankingList/UIGrid/01/nameLabel"));
			RunUntil(() => Find("TP407_StarCount").transform.childCount == 3, "the book's stars");
			Assert.Equal("C000271789", Sent("tp4070").Last()["chapter_code"]);
			Assert.Equal("VO", Sent("tp4080").Last()["chap_serv_type"]);
			Click("btn_close");
			RunUntil(() => Find("btn_book_list") != null, "the book");

			ChapterResultAgain();
			Click("btn_list");
			RunUntilScene("ChapterList");
			ChapterResultAgain();
			Click("btn_prev");
			RunUntilScene("Vocabulary");
			Assert.Equal("C000271788", ValueManager.getInstance.hashValue["chapter_code"]);
			ChapterResultAgain();
			if (!Engine.Scenes.ContainsKey("SentenceMakingBasic")) Engine.Scenes["SentenceMakingBasic"] = () => { };
			Click("TP300_btn_gram/btn_edu_kind");
			RunUntilScene("SentenceMakingBasic");
			Assert.Equal("gram", ValueManager.getInstance.hashValue["study_kind"]);
			Assert.Equal("C000271790", ValueManager.getInstance.hashValue["chapter_code"]);
		}

		[Fact]
		public void AGuestsNextChapterAsksForAMembership()
		{
			StartAtLogin();
			Click("btn_guest");
			RunUntilScene("Main");
			ValueManager.getInstance.hashValue["goods_code"] = "P000001320";
			ValueManager.getInstance.hashValue["chapter_code"] = "C000271788";
			ValueManager.getInstance.hashValue["study_kind"] = "voca";
			ChapterResultAgain();
			Click("btn_next");
			RunUntilFound("SelectMsgLabel");
			Assert.Equal("This is for members. Do you want to sign up?", Label("SelectMsgLabel"));
			Engine.Run(2f);
			Assert.Equal("ChapterClear", Application.loadedLevelName);
		}
	}
}

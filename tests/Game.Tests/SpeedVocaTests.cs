/*
 * Plays the SpeedVoca chapter C000271798 through the test player. Each word shows on top with four
 * choice buttons, and a choice is found by the SpeedVocaSelectEvent flag that marks it right or
 * wrong. NextWord waits until all four choices are enabled, so every step from one word to the
 * next goes through it, and Choose builds on it. Tests then read the job requests the game sent:
 * tp4028 for the chapter result, tp4019 for a saved game, tp4031 for the resume check and tp1053
 * for the tutorial flags.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>SpeedVoca: a chapter's rounds against the bombs, its result, leaving and resuming it, its tutorial.</summary>
	public class SpeedVocaTests : StudyTest
	{
		/// <summary>
		/// The chapter's four words with their meanings; each right button's label is checked
		/// against this table.
		/// </summary>
		static readonly Dictionary<string, string> Meanings = new Dictionary<string, string> { { "happy", "행복한" }, { "tired", "피곤한" }, { "hungry", "배고픈" }, { "angry", "화난" } };

		void OpenFeelings(string email = "student1@example.com")
		{
			OpenChapter(email, "P000001320", "svoca", "C000271798", "SpeedVoca");
		}

		static GameObject[] Choices()
		{
			// A button counts only while its BoxCollider is enabled, so buttons between words, or
			// ones not yet made, are left out.
			return Enumerable.Range(1, 4).Select(n => Find("SelectButton" + n)).Where(b => b != null && b.GetComponent<BoxCollider>().enabled).ToArray();
		}

		/// <summary>Waits for the choices of the next word, and returns the word on top.</summary>
		string NextWord()
		{
			RunUntil(() => Choices().Length == 4, "the choices", 20f);
			return Label("TopLabel");
		}

		/// <summary>Chooses the meaning of the next word (or a wrong one) and returns the word.</summary>
		string Choose(bool right)
		{
			string word = NextWord();
			// With four enabled choices one is right, so First finds a button for either value of
			// right.
			GameObject choice = Choices().First(b => b.GetComponent<SpeedVocaSelectEvent>().IsCorrect == right);
			Click(choice.name);
			return word;
		}

		[Fact]
		public void TwoRoundsOfRightChoicesSendAFullGaugeAndTheChapterEnds()
		{
			OpenFeelings();
			var played = new List<string>();
			// Eight words make two rounds of four: RoundNumber shows num1 for i 0 to 3 and num2
			// for 4 to 7.
			for (int i = 0; i < 8; i++)
			{
				string word = NextWord();
				Assert.Equal(Meanings[word], Choices().Single(b => b.GetComponent<SpeedVocaSelectEvent>().IsCorrect).transform.Find("Label").GetComponent<UILabel>().text);
				Assert.Equal("icon_mission_num" + (i < 4 ? 1 : 2), Find("RoundNumber").GetComponent<UISprite>().spriteName);
				played.Add(Choose(true));
			}
			Assert.Equal(new[] { "happy", "tired", "hungry", "angry", "happy", "tired", "hungry", "angry" }, played);
			RunUntilScene("ChapterClear");
			var sent = Sent("tp4028").Single();
			// A clean run sends a gauge of 100, complete "Y", four words and the four sentence
			// codes in order.
			Assert.Equal(new object[] { "100", "Y", "4", "S27179801,S27179802,S27179803,S27179804" }, new[] { sent["gauge"], sent["complete_yn"], sent["word_count"], sent["chap_sent_cd_list"] });
		}

		[Fact]
		public void ABombGoesOffAfterItsFuseAndAWordMissedThreeTimesPlaysAThirdRound()
		{
			PlayerPrefs.SetString("EFFECT_SOUND", "N");
			PlayerPrefs.SetString("BG_SOUND", "N");
			OpenFeelings();
			NextWord();
			float shown = Time.time;
			RunUntil(() => Find("BombParticle") != null, "the blast", 10f);
			// The blast comes about five seconds after the choices show; the range leaves room for
			// frame timing.
			Assert.InRange(Time.time - shown, 4.8f, 5.4f);
			foreach (string word in new[] { "tired", "hungry", "angry" }) Assert.Equal(word, Choose(true));
			// Both sounds were switched off, so the bombs, the answers and the music play silent.
			Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), a => Assert.Equal(0f, a.volume));
			// The missed word "happy" comes back each time with a higher bomb, Bomb2 then Bomb3,
			// and its third miss has cost the first heart.
			foreach (string bomb in new[] { "Bomb2", "Bomb3" })
			{
				Assert.Equal("happy", NextWord());
				Assert.NotNull(Find(bomb));
				Choose(false);
			}
			Assert.Equal("icon_heart_off", Find("Life01").GetComponent<UISprite>().spriteName);
			Assert.Equal("happy", NextWord());
			Assert.NotNull(Find("Bomb4"));
			Choose(true);
			for (int i = 0; i < 4; i++) Choose(true);
			// After round two's four words a third round asks one more word, shown as "?", and the
			// gauge sent then starts with 66.6 instead of 100.
			Assert.Equal("?", NextWord());
			Assert.Equal("icon_mission_num3", Find("RoundNumber").GetComponent<UISprite>().spriteName);
			Choose(true);
			RunUntilScene("ChapterClear");
			Assert.StartsWith("66.6", (string)Sent("tp4028").Single()["gauge"]);
		}

		[Fact]
		public void LosingEveryLifeSendsAnUnfinishedGameAndOffersToTryAgain()
		{
			OpenFeelings();
			RunUntil(() =>
			{
				// Clicks a wrong choice whenever four are shown, until tp4028 is sent with gauge
				// "0" and complete "N".
				if (Choices().Length == 4) Click(Choices().First(b => !b.GetComponent<SpeedVocaSelectEvent>().IsCorrect).name);
				return Sent("tp4028").Length > 0;
			}, "the result", 60f);
			Assert.Equal(new object[] { "0", "N" }, new[] { Sent("tp4028")[0]["gauge"], Sent("tp4028")[0]["complete_yn"] });
			RunUntil(() => Find("Study_TryAgain(Clone)") != null, "try again");
			Assert.Equal("-10", Find("Study_TryAgain(Clone)").GetComponent<Study_TryAgain_Manager>().label.text);
		}

		[Fact]
		public void LeavingInTheMiddleSavesTheGameAndTheNextStartResumesIt()
		{
			OpenFeelings();
			Choose(true);
			Choose(true);
			NextWord();
			Click("btn_Pause");
			Click("btn_Home");
			RunUntilScene("Main");
			RunUntil(() => Sent("tp4019").Length == 1 && Find("SpeedVocaSaveDataConnect(Clone)") == null, "the saved game");
			// Two words answered out of four leaves RemainWordCount 2 in the saved game's JSON.
			Assert.Contains("\"RemainWordCount\":2", (string)Sent("tp4019")[0]["json_data"]);

			// Stopping and starting the player acts as a fresh launch, and the chapter is then
			// reached through Library, the book and its chapter list.
			GamePlayer.Stop();
			Start();
			RunUntilScene("Main");
			Click("LibraryBtn");
			RunUntilScene("Library");
			Click("btn_category");
			RunUntil(() => Find("BookGrid/P000001320") != null, "the book");
			Click("BookGrid/P000001320");
			RunUntil(() => Find("btn_book_list") != null && Label("txt_goods_name") != string.Empty, "the book detail");
			Click("btn_book_list");
			RunUntilScene("ChapterList");
			Click("TP406_TabButton_svoca");
			RunUntil(() => Find("C000271798/TP406_ChapterMain/chaptermain") != null, "the chapter");
			Click("C000271798/TP406_ChapterMain/chaptermain");
			RunUntilScene("SpeedVoca");
			RunUntil(() => Find("SelectMsgLabel") != null && Sent("tp4031").Length == 1, "the resume prompt");
			Assert.Equal("C000271798", Sent("tp4031").Single()["chapter_code"]);
			// OK on the resume prompt picks up at the third word, "hungry", with the combo digit
			// at 2 from the two right answers.
			Click("OK");
			Assert.Equal("hungry", NextWord());
			Assert.Equal("icon_educombo_num2", Find("Num1").GetComponent<UISprite>().spriteName);
		}

		[Fact]
		public void TheTutorialTeachesTwoRoundsThenTheStudyStarts()
		{
			OpenChapter("student2@example.com", "P000001320", "svoca", "C000271798", "SpeedVocaTutorial");
			RunUntil(() => Sent("tp1053").Length == 1, "the tutorial's flag");
			Assert.Equal(new object[] { "Y", "Y" }, new[] { Sent("tp1053")[0]["tutorial_svo_basic_yn"], Sent("tp1053")[0]["tutorial_svo_expert_yn"] });
			int answered = 0;
			// Each frame clicks Next while it is enabled, else the right choice; eight answers
			// mean the tutorial's two rounds of four before the SpeedVoca scene loads.
			RunUntil(() =>
			{
				GameObject next = Find("Btn_Next"), choice = Enumerable.Range(1, 4).Select(n => Find("SelectButton" + n))
					.FirstOrDefault(b => b != null && b.GetComponent<BoxCollider>().enabled && b.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect);
				if (next != null && next.GetComponent<BoxCollider>().enabled) next.SendMessage("OnClick");
				else if (choice != null) { choice.SendMessage("OnClick"); answered++; }
				return Application.loadedLevelName == "SpeedVoca";
			}, "the study", 120f);
			Assert.Equal(8, answered);
		}
	}
}

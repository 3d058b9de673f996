/*
 * Plays sentence making through its screens, building on StudyTest's OpenChapter and Sent. Word
 * and Die find the active word button or die that shows a given word. ClickWords and TapDice play
 * a sentence through them one word at a time. PauseAndConfirm opens the pause menu, presses one of
 * its buttons and answers OK. Tests check what each mode sends (tp4023 for basic, tp4024 for
 * expert, tp1053 for saved settings) and which scene or popup follows.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Sentence making from the chapter list: basic (word buttons), expert (dice), the mode switch, both tutorials, the mission form.</summary>
	public class SentenceMakingTests : StudyTest
	{
		/// <summary>The word button of that word, while it is on screen.</summary>
		static GameObject Word(string word)
		{
			// Only active button clones whose label text matches count, and the first match is
			// taken.
			return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == "Sentence_NM_MK_Button(Clone)" && g.transform.Find("Label").GetComponent<UILabel>().text == word);
		}

		static void ClickWords(string sentence)
		{
			// Words are split on single spaces, so punctuation stays on its word, as in "bus.".
			foreach (string word in sentence.Split(' '))
			{
				// One frame before each lookup gives the last click time to update the buttons.
				Engine.Step();
				Assert.True(Word(word) != null, "no word button " + word);
				Word(word).SendMessage("OnClick");
			}
		}

		/// <summary>The die that shows that word on top, while it is in play.</summary>
		static GameObject Die(string word)
		{
			// A die counts only if it is active, is not a placeholder, has its render layer shown
			// and shows the word on its top face.
			return Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name.StartsWith("dice_") && !Engine.IsPlaceholder(g)
				&& g.GetComponent<Dice>().diceRenderLayer.activeSelf && g.GetComponent<Dice>().DiceTopFaceLabel() == word);
		}

		/// <summary>Taps each die in turn, each tap held apart from the next so that none makes a double tap.</summary>
		static void TapDice(string sentence)
		{
			foreach (string word in sentence.Split(' '))
			{
				Assert.True(Die(word) != null, "no die " + word);
				// The tap is raised on the recognizer directly, at the screen point 640, 360.
				Find("DiceController").GetComponent<TapRecognizer>().Raise(Die(word), new Vector2(640, 360));
				// The 0.4 seconds between taps keep two taps from counting as a double tap.
				Engine.Run(0.4f);
			}
		}

		static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }

		static string Key(string name) { return Find(name).GetComponent<UILocalize>().key; }

		static void RunUntilFound(string name, float seconds = 30f)
		{
			// Fails with the missing object's name if it has not appeared within the given
			// seconds.
			Assert.True(Engine.RunUntil(() => Find(name) != null, seconds), "timed out waiting for " + name);
		}

		/// <summary>A pause menu button, then OK to its question.</summary>
		static void PauseAndConfirm(string button)
		{
			Click("btn_Pause");
			// The Replay button marks the pause menu as open before the chosen button is clicked.
			RunUntilFound("PauseMenu/btn_Replay");
			Click(button);
			RunUntilFound("SelectWindow/OK");
			Click("SelectWindow/OK");
		}

		[Fact]
		public void BasicSentenceMakingBuildsTheSentenceFromItsWordsInOrderAndSendsItsScore()
		{
			OpenChapter("student1@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasic");
			RunUntil(() => Word("We") != null, "the word buttons", 30f);
			Assert.Equal("우리는 버스로 학교에 간다.", Label("LabelCorrectSentence"));
			Assert.NotNull(Word("goes"));
			// A word out of order is not taken and costs time: the fifth empties the gauge and a life goes.
			for (int i = 0; i < 5; i++) ClickWords("bus.");
			// The wait ends when the first heart turns off; the empty answer shows no wrong word
			// was taken.
			RunUntil(() => Sprite("Life01") == "icon_heart_off", "a life lost");
			Assert.Equal(string.Empty, Label("LabelAnswer"));
			// An item (here the life back) counts as a hint.
			Click("btnItem");
			Click("MakeItemButton(Clone)/MakeItemButton");
			// iUseItemAmount reaching 1 marks the item as used, and the heart comes back on.
			RunUntil(() => ItemManager.iUseItemAmount == 1, "the item used");
			Assert.Equal("icon_heart_on", Sprite("Life01"));
			ClickWords("We go to school by bus.");
			// The answer label starts with a space before the first word.
			Assert.Equal(" We go to school by bus.", Label("LabelAnswer"));

			RunUntil(() => Sent("tp4023").Length > 0, "the score", 10f);
			Hashtable score = Sent("tp4023")[0];
			Assert.Equal("C000271790", score["chapter_code"]);
			Assert.Equal("S27179003", score["chap_sent_cd"]);
			// Eleven clicks: five wrong plus six right.
			Assert.Equal("11", score["click_count"]);
			Assert.Equal("1", score["hint_view"].ToString());
			// Three lives remain because the item gave back the lost one; hint_view counts that
			// item as 1.
			Assert.Equal("3", score["remain_life"]);
			Assert.Equal("0", score["try_again_count"]);
			RunUntilFound("StepClear(Clone)/Score");
			// The step clear popup fills in two stars.
			RunUntil(() => Find("StepClear(Clone)/Stars").transform.childCount == 2, "two stars");
			// The chapter's last sentence: its result.
			RunUntilScene("ChapterClear");
		}

		[Fact]
		public void ExpertSentenceMakingPicksTheDiceOfTheSentenceInOrderAndSendsItsScoreAfterTheSound()
		{
			OpenChapter("student1@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasic");
			RunUntil(() => Word("We") != null, "the word buttons", 30f);
			PauseAndConfirm("btn_Mode");
			RunUntilScene("SentenceMakingExpert");
			RunUntil(() => Die("We") != null, "the dice", 30f);
			Assert.Equal("우리는 버스로 학교에 간다.", Label("SentenceQ"));
			// Seven dice: the sentence's six words plus the fake one.
			Assert.Equal(7, Engine.LiveObjects().Count(g => g.name.StartsWith("dice_")));

			// The fake word's die is a wrong pick: it stays, and costs time.
			float before = Study_TimeGauage_Manager.fNowTime;
			TapDice("goes");
			// Gauge time rises by at least the wrong-answer penalty on a wrong tap, and the fake
			// die stays in play.
			Assert.True(Study_TimeGauage_Manager.fNowTime >= before + SM_Life_Time.worngAnswer(), "a wrong die costs time");
			Assert.NotNull(Die("goes"));
			TapDice("We go to school by bus.");
			Assert.Equal(" We go to school by bus.", Label("SentenceA"));

			RunUntil(() => Sent("tp4024").Length > 0, "the score", 10f);
			Hashtable score = Sent("tp4024")[0];
			Assert.Equal("S27179003", score["chap_sent_cd"]);
			// Seven clicks, the fake plus six words, yet fake_count stays 0.
			Assert.Equal("7", score["click_count"]);
			Assert.Equal("0", score["hint_view"]);
			Assert.Equal("0", score["fake_count"].ToString());
			Assert.Equal(ComboManager.getInstance.comboCount.ToString(), score["combo"]);
			// Combo and remaining lives are compared with the live game values.
			Assert.Equal(Study_TimeGauage_Manager.iLifeCount.ToString(), score["remain_life"]);
			RunUntilFound("StepClear(Clone)/Score");
			RunUntilScene("ChapterClear");
		}

		[Fact]
		public void ThePauseMenusModeSwitchesBetweenBasicAndExpertOnTheSameSentence()
		{
			OpenChapter("student1@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasic");
			RunUntil(() => Word("We") != null, "the word buttons", 30f);
			PauseAndConfirm("btn_Mode");
			RunUntil(() => Sent("tp1053").Any(q => "EXPERT".Equals(q["wr_game_type"])), "the mode saved");
			RunUntilScene("StudyManager");
			RunUntilScene("SentenceMakingExpert");
			// The mode is saved to the server through tp1053, the game passes through
			// StudyManager, and PlayerPrefs keeps EXPERT.
			Assert.Equal("EXPERT", PlayerPrefs.GetString("SENTENCE_MODE"));
			RunUntil(() => Die("We") != null, "the dice", 30f);

			Click("btn_Pause");
			RunUntilFound("PauseMenu/Mode/btn_Mode");
			// The toggle's sprite shows the current mode.
			Assert.Equal("toggle_btn_expert", Sprite("btn_Mode"));
			Click("btn_Mode");
			RunUntilFound("SelectWindow/OK");
			Click("SelectWindow/OK");
			RunUntilScene("SentenceMakingBasic");
			Assert.True(Sent("tp1053").Any(q => "BASIC".Equals(q["wr_game_type"])), "the mode saved back");
			RunUntil(() => Word("We") != null, "the same sentence's words", 30f);
			Assert.Equal("BASIC", PlayerPrefs.GetString("SENTENCE_MODE"));
		}

		[Fact]
		public void TheBasicTutorialOpensOnTheFirstPlayAndFromTheQuestionButtonAndRunsToTheGame()
		{
			OpenChapter("student2@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasicTutorial");
			RunUntil(() => Sent("tp1053").Any(q => "Y".Equals(q["tutorial_wr_basic_yn"])), "the tutorial flag saved");
			// On this member's first play the basic tutorial opens and saves its flag both on the
			// server and in PlayerPrefs.
			Assert.Equal("Y", PlayerPrefs.GetString("SENTENCE_BASIC_TUTORIAL_PLAYED"));
			Assert.Equal("TUTO_SENT_BASIC_1", Key("MentLabel"));
			Click("MentBtnNext");
			Assert.Equal("TUTO_SENT_BASIC_2", Key("MainMentLabel"));
			Click("MainMentBtnNext");
			Assert.Equal("TUTO_SENT_BASIC_3", Key("NonCharMentLabel"));
			Click("NoncharMentBtnNext");
			// The tutorial's steps alternate between three label and button pairs, with words
			// clicked between steps.
			ClickWords("you.");
			Assert.Equal("TUTO_SENT_BASIC_4", Key("MainMentLabel"));
			Click("MainMentBtnNext");
			ClickWords("I");
			Assert.Equal("TUTO_SENT_BASIC_5", Key("MainMentLabel"));
			Click("MainMentBtnNext");
			Assert.Equal("TUTO_SENT_BASIC_6", Key("NonCharMentLabel"));
			Click("NoncharMentBtnNext");
			ClickWords("like you.");
			Assert.Equal(" I like you.", Label("LabelAnswer"));
			// The last step's button appears within five seconds of the finished sentence.
			RunUntilFound("MainMentBtnNext", 5f);
			Click("MainMentBtnNext");
			RunUntilScene("SentenceMakingBasic");
			RunUntil(() => Word("I") != null, "the chapter's first sentence", 30f);

			// The pause menu's question button opens the tutorial again, and skipping it returns
			// to the game.
			PauseAndConfirm("BtnQuestion");
			RunUntilScene("SentenceMakingBasicTutorial");
			Click("MentBtnSkip");
			RunUntilScene("SentenceMakingBasic");
		}

		[Fact]
		public void TheExpertTutorialOpensOnTheFirstExpertPlayAndFromTheQuestionButtonAndRunsItsStepsToTheGame()
		{
			OpenChapter("student2@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasicTutorial");
			Click("MentBtnSkip");
			RunUntilScene("SentenceMakingBasic");
			RunUntil(() => Word("I") != null, "the words", 30f);
			PauseAndConfirm("btn_Mode");
			RunUntilScene("SentenceMakingTutorial");
			RunUntil(() => Sent("tp1053").Any(q => "Y".Equals(q["tutorial_wr_expert_yn"])), "the tutorial flag saved");
			// The first switch to expert opens the expert tutorial, which saves its own flag.
			Assert.Equal("Y", PlayerPrefs.GetString("SENTENCE_TUTORIAL_PLAYED"));

			for (int i = 1; i <= 3; i++)
			{
				RunUntilFound("SM_Tutorial" + i);
				Click("Btn_next");
			}
			// The swipe step: the die that should read "love" on top does.
			Find("DiceController").GetComponent<SwipeRecognizer>().Raise(Die("love"), new Vector2(640, 360), new Vector2(640, 560), 0.1f);
			RunUntilFound("SM_Tutorial7");
			Click("Btn_next");
			RunUntilFound("SM_Tutorial8");
			Click("Btn_next");
			TapDice("love");
			RunUntilFound("SM_Tutorial9");
			Click("Btn_next");
			TapDice("I love you");
			Assert.Equal(" I love you", Label("SentenceA"));
			RunUntilFound("SM_Tutorial10");
			Click("Btn_next");
			RunUntilScene("SentenceMakingExpert");

			RunUntil(() => Die("I") != null, "the dice", 30f);
			PauseAndConfirm("BtnQuestion");
			RunUntilScene("SentenceMakingTutorial");
			Click("Btn_skip");
			RunUntilScene("SentenceMakingExpert");
		}

		[Fact]
		public void TheMissionFormShowsTheMissionsPassAndListGoesBackToTheMissionChapters()
		{
			OpenChapter("student1@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasic");
			// What MissionChapterList leaves for today's first mission, which holds this chapter.
			string mission = System.DateTime.Today.ToString("yyyyMMdd") + "01";
			ValueManager.getInstance.hashValue["mission_seq"] = mission;
			ValueManager.getInstance.hashValue["sentence_code"] = "S27179001";
			// With these two values set, SentenceSelectClick opens the sentence as a mission
			// through StudyManager.
			CommonFunction.SentenceSelectClick();
			RunUntilScene("StudyManager");
			RunUntilScene("SentenceMakingBasic");
			RunUntil(() => Word("I") != null, "the mission's sentence", 30f);
			Assert.Equal(mission, Sent("tp4010").Last()["mission_seq"]);
			// Missions offer no item button.
			Assert.Null(Find("btnItem"));
			ClickWords("I like apples.");
			RunUntilFound("StepClear(Clone)/Buttons/btnList");
			Assert.Equal(mission, Sent("tp4023").Last()["mission_seq"]);
			// The score carries the mission sequence and the popup shows the pass icon.
			Assert.Equal("result_mission_pass", Sprite("IconFailPass"));
			Click("StepClear(Clone)/Buttons/btnList");
			RunUntilScene("MissionChapterList");
			RunUntil(() => Find("S27179001") != null, "the mission chapter's sentences");
			// Back in the mission chapters, the played sentence shows its pass mark.
			Assert.True(Find("S27179001").transform.Find("chaptermain/chapter_mission_pass").GetComponent<UISprite>().enabled, "the sentence passed");
		}

		[Fact]
		public void TheTimeRunningOutSendsALostScoreAndTryAgainReplaysTheSentenceWithLongerTime()
		{
			OpenChapter("student1@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasic");
			RunUntil(() => Word("We") != null, "the word buttons", 30f);
			float time = Study_TimeGauage_Manager.fTotalTime;
			// Without any clicks the time runs out, so the wait allows up to 60 seconds.
			RunUntilFound("Study_TryAgain(Clone)/Point", 60f);
			Hashtable lost = Sent("tp4023").Last();
			Assert.Equal("0", lost["remain_life"]);
			Assert.Equal("0", lost["remain_time"]);
			Assert.Equal("0", lost["gauge"]);
			// The lost score sends zero life, time and gauge, and the try-again popup shows -10.
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			RunUntilFound("Study_TryAgain(Clone)/btn_Replay");
			Click("Study_TryAgain(Clone)/btn_Replay");
			RunUntil(() => Word("We") != null, "the same sentence again");
			// The replay allows 1.5 times the time, checked to three decimals: a 30 second total
			// becomes 45.
			Assert.Equal(time * 1.5f, Study_TimeGauage_Manager.fTotalTime, 3);
			ClickWords("We go to school by bus.");
			RunUntil(() => Sent("tp4023").Length == 2, "the score");
			// The second score counts one try again.
			Assert.Equal("1", Sent("tp4023")[1]["try_again_count"]);
			RunUntilFound("StepClear(Clone)/Score");
		}

		[Fact]
		public void ExpertTimeRunningOutSendsNoLifeTimeOrGaugeAndShowsTryAgain()
		{
			OpenChapter("student1@example.com", "P000001320", "gram", "C000271790", "SentenceMakingBasic");
			RunUntil(() => Word("We") != null, "the word buttons", 30f);
			PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");
			// With SENTENCE_MODE set to EXPERT, SentenceSelectClick opens the sentence in expert
			// mode.
			CommonFunction.SentenceSelectClick();
			RunUntilScene("SentenceMakingExpert");
			RunUntilFound("Study_TryAgain(Clone)/Point", 60f);
			Hashtable lost = Sent("tp4024").Last();
			Assert.Equal("0", lost["remain_life"]);
			Assert.Equal("0", lost["remain_time"]);
			Assert.Equal("0", lost["gauge"]);
			Assert.Equal("1", lost["fever"]);
			Assert.Equal("0", lost["click_count"]);
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			// The lost expert score sends fever 1 and no clicks, and the dice are gone.
			Assert.Null(Die("We"));
		}

		[Fact]
		public void AChapterWithNoSentencesShowsTheContentsErrorAndGoesToTheLibraryInEitherMode()
		{
			// This chapter has no sentences, so basic mode shows the contents error.
			OpenChapter("student1@example.com", "P000000039", "gram", "C000003850", "SentenceMakingBasic");
			RunUntilFound("AlertWindow/OK");
			Assert.Equal(Localization.Get("COM_MSG_CONTENTS_ERROR"), Label("AlertMsgLabel"));
			PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");
			CommonFunction.SentenceSelectClick();
			RunUntilScene("SentenceMakingExpert");
			RunUntilFound("AlertWindow/OK");
			Assert.Equal(Localization.Get("COM_MSG_CONTENTS_ERROR"), Label("AlertMsgLabel"));
			Click("AlertWindow/OK");
			// Expert mode shows the same error, and OK leads to the Library.
			RunUntilScene("Library");
		}
	}
}

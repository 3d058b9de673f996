/*
 * Drives the vocabulary scene through the shared StudyTest helpers: every test opens a chapter
 * from the library, steps the engine until named objects or scenes appear, acts by clicking and
 * typing, and checks labels, sprites and the requests that Sent reports per job name. Small
 * helpers such as Spell, Drill, TryAgain, Next and Pause pair a wait on a UI path with the action
 * that follows, and each wait fails the test through Assert.True when its time runs out. Mission
 * tests leave the chapter for Main through NetworkFailMainGo, then walk from the week view to one
 * of today's mission words with TodayInTheWeek and OpenTodaysMissionWord. Some tests start the
 * player again to check what outlasts a restart: the tutorial flag, a passed mission and a reward
 * popup that shows only once. Static game state such as Study_TimeGauage_Manager's fields and
 * Time.timeScale is read right after the steps that change it.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Vocabulary: a word chapter from the chapter list to its result, its tutorial, its mission drill and the missions it passes.</summary>
	public class VocabularyTests : StudyTest
	{
		/// <summary>Waits for the spelling step of a word (its meaning shown) and spells it on the keyboard.</summary>
		static void Spell(string word, string meaning)
		{
			// The label is matched against the meaning, not the word, because the spelling step
			// shows the meaning; the keyboard icon marks the step as ready to take letters. Called
			// with an empty word, Spell types nothing and only waits for the step, which the tests
			// use to let the gauge run or to reach the item button.
			Assert.True(Engine.RunUntil(() => Find("05Study/Label") != null && Label("05Study/Label") == meaning && Find("KeyboardIcon") != null, 60f), "the spelling of " + word);
			Type(word);
		}

		/// <summary>Spells and speaks each word of the Food chapter.</summary>
		static void PlayFoodChapter()
		{
			// Each pair is a word and the meaning its spelling step shows, in play order; that
			// order is what the chapter result's list of five sentence codes is compared with.
			string[][] words = { new[] { "apple", "사과" }, new[] { "bread", "빵" }, new[] { "water", "물" }, new[] { "milk", "우유" }, new[] { "egg", "달걀" } };
			foreach (string[] w in words)
			{
				Spell(w[0], w[1]);
				// The speaking result appears only with a microphone WAV set, so callers set
				// Microphone(speaking: true) before opening the chapter.
				Assert.True(Engine.RunUntil(() => Find("06Study/Hidden/ResultTitle") != null, 60f), "the speaking result of " + w[0]);
				Assert.Equal("result_title_01", Find("06Study/Hidden/ResultTitle").GetComponent<UISprite>().spriteName);
			}
		}

		[Fact]
		public void AWordChapterPlaysEachWordsStepsAndSendsItsResult()
		{
			// Set before OpenChapter so the speaking steps hear the tone WAV from the start.
			Microphone(speaking: true);
			// With kind "voca" OpenChapter clicks no tab, and the chapter is found straight on the
			// chapter list.
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			RunUntil(() => Find("ReadyGo(Clone)/ChapterNameLabel") != null, "Ready-Go");
			Assert.Equal("Food", Label("ReadyGo(Clone)/ChapterNameLabel"));
			Assert.Equal("1", Label("ReadyGo(Clone)/ChapterLabel"));
			RunUntil(() => Find("02Study") != null, "the first word's example", 30f);
			Assert.Equal("I eat an apple.", Label("02Study/EngDescription"));
			PlayFoodChapter();
			// tp4021 carries the chapter result; waiting on its first request avoids reading the
			// fields before they are sent.
			RunUntil(() => Sent("tp4021").Length > 0, "the chapter's result", 30f);
			Hashtable result = Sent("tp4021")[0];
			Assert.Equal("Y", result["complete_yn"]);
			Assert.Equal("S27178801,S27178802,S27178803,S27178804,S27178805", result["chap_sent_cd_list"]);
			Assert.Equal("100", result["s6_score"]);
			// One tp4025 request per spoken word: five words give five.
			Assert.Equal(5, Sent("tp4025").Length);
			RunUntilScene("ChapterClear");
		}

		/// <summary>
		/// Reads the sprite name of a named object's UISprite; the object must already exist, so
		/// callers wait for it first when it may still be loading.
		/// </summary>
		static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }

		/// <summary>Waits for the try-again panel's buttons and clicks one.</summary>
		static void TryAgain(string button)
		{
			// Sixty seconds, since the try-again panel appears only once the time gauge runs out.
			RunUntilFound("Study_TryAgain(Clone)/" + button, 60f);
			Click("Study_TryAgain(Clone)/" + button);
		}

		static void RunUntilFound(string name, float seconds = 30f)
		{
			Assert.True(Engine.RunUntil(() => Find(name) != null, seconds), "timed out waiting for " + name);
		}

		[Fact]
		public void AWrongLetterCostsTimeUntilALifeGoesAndTheGaugeRunningOutShowsTryAgain()
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			// Types only the correct first letter of apple, leaving the rest of the word
			// unanswered.
			Spell("a", "사과");
			float before = Study_TimeGauage_Manager.fNowTime;
			Type("x");
			// Type steps a single frame per letter, so a jump of at least 4 in fNowTime can only
			// come from the wrong letter.
			Assert.True(Study_TimeGauage_Manager.fNowTime >= before + 4f, "a wrong letter costs 4 seconds");
			Assert.Equal("icon_heart_on", Sprite("Life01"));
			// A second wrong letter costs a life: Life01 turns off and three lives become two.
			Type("x");
			RunUntil(() => Sprite("Life01") == "icon_heart_off", "a life lost");
			Assert.Equal(2, Study_TimeGauage_Manager.iLifeCount);
			// Wrong letters are not kept: the answer still holds only the correct letter.
			Assert.Equal("a", Label("05Study/AnswerLabel"));

			// Nothing more typed: the last two lives run out.
			RunUntilFound("Study_TryAgain(Clone)/Point", 40f);
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			// Last() takes the newest result, the failed try, in case earlier tp4021 requests were
			// recorded.
			Hashtable failed = Sent("tp4021").Last();
			Assert.Equal("N", failed["complete_yn"]);
			// Compared through ToString because the value stored in the Hashtable need not be a
			// string.
			Assert.Equal("0", failed["remain_life"].ToString());
			// While the panel is up, the last heart already shows full again.
			Assert.Equal("icon_heart_on", Sprite("Life03"));
			TryAgain("btn_Replay");
			// Replay clears the answer, and the whole word then passes to the next word's example.
			Assert.Equal(string.Empty, Label("05Study/AnswerLabel"));
			Type("apple");
			RunUntil(() => Find("02Study") != null && Label("02Study/Label") == "bread", "the next word", 60f);

			// Nothing is typed, so the gauge runs out and the panel returns; btn_Next skips bread
			// for water.
			Spell("", "빵");
			TryAgain("btn_Next");
			RunUntil(() => Find("02Study") != null && Label("02Study/Label") == "water", "the word after the skipped one", 60f);
			Spell("", "물");
			TryAgain("btn_List");
			RunUntilScene("ChapterList");
		}

		/// <summary>Waits for a tutorial bubble and clicks its next button.</summary>
		static void Next(string bubble, float seconds = 20f)
		{
			// Every tutorial bubble holds its next button under ParentNext, so only the bubble's
			// name changes.
			RunUntilFound(bubble + "/ParentNext/NextButton", seconds);
			Click(bubble + "/ParentNext/NextButton");
		}

		[Fact]
		public void TheFirstPlayOpensTheTutorialWithItsSpeakingStepAndNotAgainOncePlayed()
		{
			OpenChapter("student2@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			RunUntilFound("VocaTutorial/TutorialPanel/0Tutorial");
			Assert.Equal("BASIC Mode", Label("ModeLabel"));
			// The flag is set locally as soon as the tutorial opens, before any bubble is clicked.
			Assert.Equal("Y", PlayerPrefs.GetString("VOCA_BASIC_TUTORIAL_PLAYED"));
			// "Y".Equals(...) stays false rather than throwing when a request has no such field.
			RunUntil(() => Sent("tp1053").Any(q => "Y".Equals(q["tutorial_vo_basic_yn"])), "the tutorial flag saved");
			// Bubbles 0 to 4 inclusive: five clicks.
			for (int i = 0; i <= 4; i++) Next(i + "Tutorial");
			Assert.Equal("Dog", Label("VocaTutorialCube/0Cube/Label"));
			Next("5Tutorial");
			Next("6Tutorial");
			Assert.Equal("개", Label("_Study05/Label"));
			Click("_Study05/AnswerBtn02");
			Next("100Tutorial");
			Click("_Study05/AnswerBtn01");
			Assert.Equal("do", Label("_Study05/AnswerLabel"));
			Click("_Study05/AnswerBtn02");
			Next("8Tutorial");
			// The microphone hears silence: the first recording is to be done again, the second ends the step.
			Next("101Tutorial");
			Next("10Tutorial", 30f);
			// The tutorial's recordings are sent under its own goods and chapter codes, not those
			// of the opened book.
			Hashtable spoken = Sent("tp4025")[0];
			Assert.Equal("P000000606", spoken["goods_code"]);
			Assert.Equal("C000129231", spoken["chapter_code"]);
			Assert.Equal("C000129232", spoken["chap_sent_cd"]);
			// Two recordings: the first was to be done again, the second ended the step.
			Assert.Equal(2, Sent("tp4025").Length);
			RunUntil(() => Find("VocaTutorial") == null && Find("02Study") != null, "the chapter after the tutorial", 30f);

			// Started again, the kept login reaches Main with the member's options from the server.
			PlayerPrefs.DeleteKey("VOCA_BASIC_TUTORIAL_PLAYED");
			Start();
			RunUntilScene("Main");
			// The chapter is entered from Main through SentenceSelectClick with the study kind and
			// mission sequence placed in ValueManager's shared table, rather than through the
			// library.
			ValueManager.getInstance.hashValue["study_kind"] = "voca";
			ValueManager.getInstance.hashValue["mission_seq"] = "0";
			CommonFunction.SentenceSelectClick();
			RunUntilScene("Vocabulary");
			RunUntil(() => Find("02Study") != null, "the chapter without the tutorial", 30f);
			Assert.Null(Find("VocaTutorial"));
		}

		/// <summary>Answers the mission drill's current check right (or leaves it), until the step result shows.</summary>
		static void Drill(string word, string meaning)
		{
			// Waits until no step result is showing and the drill shows this word's meaning, so a
			// previous word's result is not mistaken for this one's.
			Assert.True(Engine.RunUntil(() => Find("StepClear(Clone)") == null && Find("05Study/MeanLabel") != null && Label("05Study/MeanLabel") == meaning, 30f), "the drill of " + word);
			// At most 60 passes of 0.6 seconds, about 36 seconds of play, ending early once the
			// step result shows.
			for (int i = 0; i < 60 && Find("StepClear(Clone)") == null; i++)
			{
				Engine.Run(0.6f);
				if (Find("05Study") == null || Find("StepClear(Clone)") != null) continue;
				// A keyboard means a spelling check; otherwise O and X buttons mean a pairing
				// check, answered O only when the shown text is this word or its meaning.
				if (Find("KeyboardIcon") != null) Type(word);
				else if (Label("AnswerBtn01/Label") == "O")
				{
					string shown = Label("05Study/AnswerLabel");
					Click(shown == word || shown == meaning ? "AnswerBtn01" : "AnswerBtn02");
				}
			}
			RunUntilFound("StepClear(Clone)");
		}

		/// <summary>From Main, the week with today's button (on a Sunday the screen opens on the next week).</summary>
		MissionWeekDayButtonSetting TodayInTheWeek()
		{
			Click("MissionBtn");
			RunUntilScene("Mission");
			MissionMultiscreen screen = Find("MissionMultiscreen").GetComponent<MissionMultiscreen>();
			// The mission screen may open on another panel; the button brings up the main one with
			// the day buttons.
			if (!screen.MissionMain.activeSelf) Click("MissionButton");
			GameObject[] days = screen.MissionMain.GetComponent<MissionMainDaySetting>().DayButtons;
			// isSameDate is given a Hashtable shaped like a mission record, with today in the
			// yyyyMMdd form.
			var today = new Hashtable { { "mission_date", System.DateTime.Today.ToString("yyyyMMdd") } };
			// A function rather than a value, because the day buttons are filled again after
			// DayLeft and must be searched again.
			System.Func<GameObject> day = () => days.FirstOrDefault(d => d.GetComponent<MissionWeekDayButtonSetting>().isSameDate(today));
			// An empty label on the first button means the week is not filled yet.
			RunUntil(() => days[0].GetComponent<MissionWeekDayButtonSetting>().DayLabel.text != "", "the week's days");
			// Today missing from the shown week: one step back to the previous week.
			if (day() == null) Click("DayLeft");
			RunUntil(() => day() != null, "today");
			return day().GetComponent<MissionWeekDayButtonSetting>();
		}

		/// <summary>From Main, today's missions, their first chapter and one of its words.</summary>
		void OpenTodaysMissionWord(string word)
		{
			// Day buttons are clicked by their GameObject name.
			Click(TodayInTheWeek().name);
			RunUntilScene("MissionList");
			RunUntilFound("chapterItem0");
			Click("chapterItem0");
			RunUntilScene("MissionChapterList");
			// The word's sentence code is the name of its item on the mission chapter list.
			RunUntilFound(word + "/chaptermain");
			Click(word + "/chaptermain");
			RunUntilScene("VocaMission");
		}

		[Fact]
		public void AMissionDrillsEachWordToItsStepResultAndATimeoutFailsIt()
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			new CommonFunction().NetworkFailMainGo();
			RunUntilScene("Main");
			// Today's first mission: the Food chapter, whose apple is passed already.
			OpenTodaysMissionWord("S27178802");
			// Today's date with "01" appended, the sequence of the day's first mission, which
			// tp4004 requests the words of.
			string seq = System.DateTime.Today.ToString("yyyyMMdd") + "01";
			RunUntil(() => Sent("tp4004").Any(q => seq.Equals(q["mission_seq"])), "the mission's words");
			RunUntil(() => Find("05Study") != null, "the word's spelling", 30f);
			Assert.Equal("빵", Label("05Study/MeanLabel"));
			// The mission drill offers no item button.
			Assert.Null(Find("btnItem"));
			Drill("bread", "빵");
			Hashtable saved = Sent("tp4026").Last();
			Assert.Equal("S27178802", saved["chap_sent_cd"]);
			// A passed word saves five stars; the timed-out one below saves zero.
			Assert.Equal("5", saved["starcount"].ToString());
			Assert.Equal("result_mission_pass", Sprite("IconFailPass"));
			Assert.Null(Find("btn_mission_retry"));
			Click("btnOK");

			// The next word's time runs out: its result fails and offers a retry.
			RunUntil(() => Find("05Study") != null && Label("05Study/MeanLabel") == "물", "the next word", 30f);
			// Up to two minutes, as the word fails only when its time runs out with nothing
			// answered.
			RunUntil(() => Sent("tp4026").Length == 2, "the failed word's result", 120f);
			Assert.Equal("0", Sent("tp4026")[1]["starcount"].ToString());
			RunUntilFound("btn_mission_retry");
			Assert.Equal("result_mission_fail", Sprite("IconFailPass"));
			Click("btn_mission_retry");
			Drill("water", "물");
			// The chapter's last word passes it (not yet the mission, whose sentence chapter is left): its result, then the list.
			RunUntilFound("MissionChapterClear(Clone)/Buttons/btnList");
			// Only btnList here: the mission has a sentence chapter left, so no OK leads to its
			// reward.
			Assert.Null(Find("MissionChapterClear(Clone)/Buttons/btnOK"));
			Click("MissionChapterClear(Clone)/Buttons/btnList");
			RunUntilScene("MissionList");
			RunUntilFound("chapterItem0");
			// All three mission words of the chapter are counted done: apple from before, bread
			// and water here.
			Assert.Equal("3/3", Find("chapterItem0").GetComponent<MissionListChapterItem>().SentenceCount.text);
		}

		[Fact]
		public void AJapaneseMembersMissionDrillShowsTheMeaningInItsLabelGroups()
		{
			OpenChapter("aoi@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			new CommonFunction().NetworkFailMainGo();
			RunUntilScene("Main");
			OpenTodaysMissionWord("S27178803");
			// Spelled, the word is checked against a meaning (its own or another word's) or its meaning against a word: the
			// meaning then shows as label groups.
			for (int i = 0; i < 60 && Find("hanja_label") == null; i++)
			{
				Engine.Run(0.6f);
				if (Find("hanja_label") == null && Find("KeyboardIcon") != null) Type("water");
			}
			// Either reading may be asked, so the kanji and hiragana labels, joined by a bar, must
			// match one of the five meanings; one has no hiragana.
			Assert.Contains(Label("CalbezoLabelParent/CalbezoLabelGroup(Clone)/hanja_label") + "|" + Label("CalbezoLabelParent/CalbezoLabelGroup(Clone)/hiragana_label"),
				new[] { "林檎|りんご", "パン|", "水|みず", "牛乳|ぎゅうにゅう", "卵|たまご" });
		}

		[Fact]
		public void AMissionsLastWordPassesItItsRewardShowsOnTheListAndItStaysPassedAfterARestart()
		{
			OpenChapter("seojun@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			new CommonFunction().NetworkFailMainGo();
			RunUntilScene("Main");
			// Seojun's one mission today: the Food chapter, whose water is left.
			OpenTodaysMissionWord("S27178803");
			Drill("water", "물");
			// Here the last word passes the whole mission, so only OK shows, leading to its
			// reward.
			RunUntilFound("MissionChapterClear(Clone)/Buttons/btnOK");
			Assert.Null(Find("MissionChapterClear(Clone)/Buttons/btnList"));
			Click("MissionChapterClear(Clone)/Buttons/btnOK");
			RunUntilScene("MissionList");
			RunUntilFound("chapterItem0");
			// The mission's reward, then the day's all-clear medal (the fewest stars of its words).
			MissionReward reward = Find("MissionClear(Clone)#1").GetComponent<MissionReward>();
			Assert.Equal("Food words", reward.missionName.text);
			Assert.Equal("30", reward.rewardPoint.text);
			// The mission's own reward shows no medal; the medal belongs to the day's all-clear
			// popup.
			Assert.False(reward.medal.gameObject.activeSelf);
			Assert.Equal("dailymedal_small02", Find("MissionClear(Clone)#2").GetComponent<MissionReward>().medal.spriteName);
			Click("btn_ok");
			Click("btn_ok");
			// One frame lets the closed popups be destroyed, since Unity removes destroyed objects
			// only at the end of a frame.
			Engine.Step();
			Assert.Null(Find("MissionClear(Clone)"));
			Assert.True(Find("Grid").GetComponentInChildren<MissionListMissionItem>().transform.Find("MissionClear").gameObject.activeSelf);
			Assert.Equal("3/3", Find("chapterItem0").GetComponent<MissionListChapterItem>().SentenceCount.text);
			// The reward shows once.
			Click("chapterItem0");
			RunUntilScene("MissionChapterList");
			RunUntilFound("btn_close_mission_chapter");
			Click("btn_close_mission_chapter");
			RunUntilScene("MissionList");
			RunUntilFound("chapterItem0");
			// One second gives a popup time to appear before asserting that none did.
			Engine.Run(1f);
			Assert.Null(Find("MissionClear(Clone)"));

			// Started again, the kept login reaches Main.
			GamePlayer.Stop();
			Start();
			RunUntilScene("Main");
			MissionWeekDayButtonSetting today = TodayInTheWeek();
			Assert.True(today.End.activeSelf);
			// The day's button shows it ended, with 1 in its complete label.
			Assert.Equal("1", today.End.transform.Find("CompleteLabel").GetComponent<UILabel>().text);
			Click(today.name);
			RunUntilScene("MissionList");
			RunUntilFound("chapterItem0");
			Assert.True(Find("Grid").GetComponentInChildren<MissionListMissionItem>().transform.Find("MissionClear").gameObject.activeSelf);
			Engine.Run(1f);
			Assert.Null(Find("MissionClear(Clone)"));
		}

		[Fact]
		public void AMissionsChapterPassedOutsideTheMissionPassesItWithItsRewardBeforeTheChapterResult()
		{
			Microphone(speaking: true);
			OpenChapter("seojun@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			PlayFoodChapter();
			// Playing the chapter outside the mission passes the mission's last word, so its
			// reward shows before the chapter result.
			RunUntilFound("MissionClear(Clone)", 60f);
			Assert.Equal("Food words", Find("MissionClear(Clone)").GetComponent<MissionReward>().missionName.text);
			Click("btn_ok");
			RunUntilScene("ChapterClear");
		}

		static void Pause()
		{
			Click("btn_Pause");
			// The replay button marks the pause menu as open.
			RunUntilFound("PauseMenu/btn_Replay");
		}

		[Fact]
		public void ThePauseMenusButtonsReplayChangeModeOpenTheTutorialListAndGoHome()
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			RunUntil(() => Find("02Study") != null, "the first word", 30f);
			Pause();
			// Pausing stops the game clock; closing the menu sets it back to 1.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal("Vocabulary", Label("LabelGameName"));
			Assert.Equal("1 / 2", Label("LabelChapterNumber"));
			Assert.Equal("Everyday English 1", Label("LabelChapterName"));
			Assert.Equal("toggle_btn_basic", Sprite("btn_Mode"));
			Click("btn_Exit");
			RunUntil(() => Find("PauseMenu") == null, "the menu closed");
			Assert.Equal(1f, Time.timeScale);

			// Replay loads the chapter again without its Ready-Go.
			Pause();
			Click("btn_Replay");
			// A second tp4004 request shows the chapter's words were fetched again after the first
			// from opening it.
			RunUntil(() => Sent("tp4004").Length == 2, "the chapter again", 10f);
			RunUntil(() => Find("02Study") != null, "the first word again", 30f);
			Assert.Null(Find("ReadyGo(Clone)"));

			// Mode: asked first, then saved, and the chapter plays in the other mode (the meaning quiz first).
			Pause();
			Click("btn_Mode");
			RunUntilFound("SelectWindow/OK");
			Click("SelectWindow/OK");
			// The mode is saved both to the server, through tp1053, and locally under VOCA_MODE.
			RunUntil(() => Sent("tp1053").Any(q => "EXPERT".Equals(q["vo_game_type"])), "the mode saved");
			Assert.Equal("EXPERT", PlayerPrefs.GetString("VOCA_MODE"));
			RunUntil(() => Find("04Study") != null, "the meaning quiz", 30f);
			Assert.Equal("apple", Label("04Study/Label"));
			// The right meaning may sit on any of the four answer buttons.
			Assert.Contains("사과", new[] { 1, 2, 3, 4 }.Select(i => Label("04Study/_ButtonArea/Group0" + i + "/Button/Label")));

			// Question: the tutorial on its own; skipping it returns to the chapter.
			Pause();
			Click("BtnQuestion");
			RunUntilFound("SelectWindow/OK");
			Click("SelectWindow/OK");
			RunUntilScene("VocabularyTutorial");
			RunUntilFound("Ex1Tutorial");
			Click("SkipButton");
			RunUntilScene("Vocabulary");

			// After the tutorial the chapter is still in expert mode, starting with its meaning
			// quiz.
			RunUntil(() => Find("04Study") != null, "the chapter", 30f);
			Pause();
			Click("btn_List");
			RunUntilScene("ChapterList");
			RunUntilFound("C000271788/TP406_ChapterMain/chaptermain");
			Click("C000271788/TP406_ChapterMain/chaptermain");
			RunUntilScene("Vocabulary");
			RunUntil(() => Find("04Study") != null, "the chapter", 30f);
			Pause();
			Click("btn_Home");
			RunUntilScene("Main");
		}

		static void CloseAlert()
		{
			Click("AlertWindow/OK");
			// Five seconds for the alert's controller to be gone, so the next click doesn't land
			// on it.
			Assert.True(Engine.RunUntil(() => Find("AlertWindowController(Clone)") == null, 5f), "the alert closed");
		}

		[Fact]
		public void TheErrorReportAsksForACategoryAndATextThenSendsThemAndCloses()
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			RunUntil(() => Find("02Study") != null, "the first word", 30f);
			Pause();
			Click("btn_Report");
			RunUntilFound("ErrorReport/TextInput");
			Click("btn_ErrReportOK");
			RunUntilFound("AlertMsgLabel");
			Assert.Equal("Please choose what is wrong.", Label("AlertMsgLabel"));
			CloseAlert();
			Click("ErrPopUpList");
			Click("4. Wrong picture");
			Assert.Equal("4. Wrong picture", Label("ErrPopUpList/Label"));
			Click("btn_ErrReportOK");
			RunUntilFound("AlertMsgLabel");
			Assert.Equal("Please describe the problem.", Label("AlertMsgLabel"));
			CloseAlert();
			// No report is sent while the category or the text is missing.
			Assert.Empty(Sent("tp4030"));

			// The text is set on the UIInput directly, not typed.
			Find("ErrorReport/TextInput").GetComponent<UIInput>().text = "The picture shows a pear.";
			Click("btn_ErrReportOK");
			RunUntil(() => Find("ErrorReport") == null && Find("PauseMenu") == null, "the report and the menu closed");
			// Assert.Single also fails if the report was sent more than once.
			Hashtable report = Assert.Single(Sent("tp4030"));
			Assert.Equal("P000001320", report["goods_code"]);
			Assert.Equal("C000271788", report["chapter_code"]);
			Assert.Equal("VO", report["chap_serv_type"]);
			// A report from the menu has division G; the one the game sends itself below has S.
			Assert.Equal("G", report["division"]);
			Assert.Equal("The picture shows a pear.", report["report_content"]);
			// Sending closes the pause menu as well, so the clock runs again.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void AMissingWordSoundSendsTheReportItselfAndReturnsToTheLibrary()
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271789", "Vocabulary");
			// The sound file is deleted after the chapter opened, so the error comes while it
			// plays.
			System.IO.File.Delete(Consts.contentsRootPath + "P000001320/S27178902.mp3");
			RunUntil(() => Find("AlertMsgLabel") != null && Label("AlertMsgLabel") == "The sound file could not be played.", "the sound error", 30f);
			Click("AlertWindow/OK");
			RunUntilScene("Library");
			Hashtable report = Assert.Single(Sent("tp4030"));
			Assert.Equal("S", report["division"]);
			Assert.Equal("MP3 Not found.", report["report_content"]);
			Assert.Equal("C000271789", report["chapter_code"]);
		}

		[Fact]
		public void AnItemFromTheTrayTakesEffectAndIsCountedDownUntilNoneIsLeft()
		{
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			// The item button appears with the tray, once the chapter has loaded its items.
			RunUntilFound("MakeItemButton(Clone)/MakeItemButton/ItemCount");
			Assert.Equal("ITM001", Find("ItemEffect").GetComponent<UILabel>().text);
			Assert.Equal("2", Label("ItemCount"));
			Assert.Equal("ico_sharp_heart_off", Sprite("ItemImage"));
			Assert.Equal("VO", Sent("tp1111").Last()["chap_serv_type"]);
			// Waits for the spelling step without answering, so the item is used during it.
			Spell("", "사과");

			Click("btnItem");
			Assert.Equal("btn_item_on", Sprite("btnItem/Background"));
			// The tray's background folds it, and the button then lifts it again.
			Click("ItemBG");
			Assert.Equal("btn_item_off", Sprite("btnItem/Background"));
			Click("btnItem");
			Assert.Equal("btn_item_on", Sprite("btnItem/Background"));
			Click("MakeItemButton(Clone)/MakeItemButton");
			RunUntil(() => Label("ItemCount") == "1", "the count lowered");
			// The item adds a life above the three, shown as one extra on the OverLife number.
			Assert.Equal(4, Study_TimeGauage_Manager.iLifeCount);
			Assert.Equal("icon_educombo_num1", Sprite("OverLife/Sprite_Num"));
			Assert.Equal("1", Sent("tp1113").Last()["item_seq"]);

			// Two clicks before the answer: the last item is used, and the second finds none left.
			GameObject button = Find("MakeItemButton(Clone)/MakeItemButton");
			// Two clicks with no frame between them: both are sent before the count reaches zero.
			GamePlayer.Click(button);
			GamePlayer.Click(button);
			RunUntil(() => Find("AlertMsgLabel") != null, "the server's refusal");
			Assert.Equal("A system error occurred. Please try again later.", Label("AlertMsgLabel"));
			Assert.Null(Find("ItemCount"));
			// Only the first of the two took effect: one more life, and the count is gone.
			Assert.Equal(5, Study_TimeGauage_Manager.iLifeCount);
		}
	}
}

using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Dictation: a chapter's sentences through its three steps to their results, the pause menu's mode and tutorial, its tutorial.</summary>
	public class DictationTests : StudyTest
	{
		/// <summary>A tap on the object, as the player's tap command raises it on the scene's one-tap recognizers.</summary>
		static void Tap(string name, int taps = 1)
		{
			GameObject target = Find(name);
			foreach (TapRecognizer r in Engine.LiveObjects().SelectMany(g => g.GetComponents<TapRecognizer>()).Where(r => r.RequiredTaps == taps).ToArray()) r.Raise(target, Vector2.zero);
		}

		/// <summary>The words shown under an object (a translation of the first step, the sentence of the second or third).</summary>
		static string Words(string parent)
		{
			return string.Join(" ", Find(parent).GetComponentsInChildren<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.name == "Dict_Make_Label(Clone)").Select(l => l.text));
		}

		/// <summary>Waits for the first step's translations and taps the right one.</summary>
		static void Choose()
		{
			Assert.True(Engine.RunUntil(() => Find("Dictation_Sequence1/Example03/Dict_Make_Label(Clone)") != null, 30f), "timed out waiting for the translations");
			Tap("Example0" + PlayerPrefs.GetInt("DICT_CORRECT_NUMBER"));
			Engine.Run(0.5f);
		}

		/// <summary>Waits for the second step's word buttons and clicks these words.</summary>
		static void Build(params string[] words)
		{
			Assert.True(Engine.RunUntil(() => Buttons().Length > 0, 30f), "timed out waiting for the word buttons");
			foreach (string word in words)
			{
				GameObject button = Engine.LiveObjects().First(g => g.activeInHierarchy && g.name == "Dict_Make_Button(Clone)" && g.transform.Find("Label").GetComponent<UILabel>().text == word);
				Engine.Step();
				GamePlayer.Click(button);
			}
		}

		static string[] Buttons()
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name == "Dict_Make_Button(Clone)").Select(g => g.transform.Find("Label").GetComponent<UILabel>().text).ToArray();
		}

		static void StepResult()
		{
			Assert.True(Engine.RunUntil(() => Find("StepClear(Clone)/Buttons/btnOK") != null, 30f), "timed out waiting for the step result");
		}

		[Fact]
		public void ADictationChapterTakesEachSentenceThroughItsStepsToItsResult()
		{
			OpenChapter("student1@example.com", "P000001320", "dic", "C000271796", "Dictation");
			Choose();
			Assert.Equal("나는 책을 읽는다.", Words("Example0" + PlayerPrefs.GetInt("DICT_CORRECT_NUMBER")));
			Assert.Equal("S27179601", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
			Build("I", "read", "a", "book.");
			Assert.Equal("I read a book.", Words("Dictation_Sequence2/Sentence"));
			StepResult();
			Hashtable first = Sent("tp4022")[0];
			Assert.Equal("S27179601", first["chap_sent_cd"]);
			Assert.Equal("N", first["expert_yn"]);
			Assert.Equal("0", first["s3spell_count"]);
			Assert.Equal("1", first["click_count"]);
			Click("StepClear(Clone)/Buttons/btnOK");

			// Two of the second step's lives run out: the words not yet found are typed in the third step.
			Choose();
			Build("The");
			Assert.True(Engine.RunUntil(() => Find("Dictation_Sequence3") != null, 20f), "timed out waiting for the third step");
			Assert.Equal("The", Words("Dictation_Sequence3/Sentence"));
			Assert.Equal(10, PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT"));
			// The sentence can be heard again: its button is off while it plays.
			Click("Mp3PlayButton");
			RunUntil(() => !Find("Mp3PlayButton").GetComponent<Collider>().enabled, "the sentence playing");
			RunUntil(() => Find("Mp3PlayButton").GetComponent<Collider>().enabled, "the sentence played", 5f);
			Type("sky");
			Assert.Equal("The sky", Words("Dictation_Sequence3/Sentence"));
			Type("iz");
			Assert.Equal("i", Label("InputBox/Label"));
			Type("sblue");
			StepResult();
			Hashtable second = Sent("tp4022")[1];
			Assert.Equal("S27179602", second["chap_sent_cd"]);
			Assert.Equal("10", second["s3spell_count"]);
			Assert.Equal("10", second["s3click_count"]);
			Click("StepClear(Clone)/Buttons/btnOK");

			Choose();
			Build("We", "eat", "lunch", "at", "noon.");
			StepResult();
			Assert.Equal(new[] { "S27179601", "S27179602", "S27179603" }, Sent("tp4022").Select(q => q["chap_sent_cd"]).ToArray());
			Click("StepClear(Clone)/Buttons/btnOK");
			RunUntilScene("ChapterClear");
			RunUntil(() => Sent("tp4070").Length > 0, "the chapter's result");
			Assert.Equal("DI", Sent("tp4070")[0]["chap_serv_type"]);
		}

		[Fact]
		public void TheFirstStepsLivesOrderTheStepsAndTheTimeRunningOutIsToBeTriedAgain()
		{
			OpenChapter("student1@example.com", "P000001320", "dic", "C000271796", "Dictation");
			Assert.True(Engine.RunUntil(() => Find("Dictation_Sequence1/Example03/Dict_Make_Label(Clone)") != null, 30f), "the translations");
			int right = PlayerPrefs.GetInt("DICT_CORRECT_NUMBER"), wrong = right % 3 + 1;
			// A double tap chooses nothing; a wrong tap counts, costs time and shows every translation.
			Tap("Example0" + right);
			Tap("Example0" + right);
			Tap("Example0" + right, 2);
			Engine.Run(0.5f);
			Assert.Equal(0, PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT"));
			float before = Study_TimeGauage_Manager.fNowTime;
			Tap("Example0" + wrong);
			Engine.Run(0.4f);
			Assert.Equal(1, PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT"));
			Assert.True(Study_TimeGauage_Manager.fNowTime >= before + 0.6f, "a wrong tap costs 0.6 seconds");
			Assert.Equal("btn_redh106_bg", Find("Example0" + wrong + "/BG").GetComponent<UISprite>().spriteName);
			Assert.All(Find("Dictation_Sequence1").GetComponentsInChildren<UILabel>(true).Where(l => l.name == "Dict_Make_Label(Clone)"), l => Assert.True(l.gameObject.activeSelf));

			// Down to the last life in the first step, the sentence goes straight to typing every word.
			Assert.True(Engine.RunUntil(() => Find("Dictation_Sequence3") != null, 20f), "the third step");
			Assert.Equal(1, Study_TimeGauage_Manager.iLifeCount);
			Assert.Null(Find("Dictation_Sequence2"));
			Assert.Equal(string.Empty, Words("Dictation_Sequence3/Sentence"));
			Assert.Equal(11, PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT"));
			Type("Iread");
			Assert.Equal("I read", Words("Dictation_Sequence3/Sentence"));
			// Its time runs out: the result says so, and the sentence is to be tried again.
			RunUntil(() => Sent("tp4022").Length == 1, "the result of the time run out", 20f);
			Assert.Equal("0", Sent("tp4022")[0]["remain_time"]);
			Assert.Equal("0", Sent("tp4022")[0]["remain_life"]);
			RunUntil(() => Find("Study_TryAgain(Clone)/btn_Replay") != null, "the try-again panel");
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			Assert.Equal("N", PlayerPrefs.GetString("DICT_TIMEOVER_TRYAGAIN"));
			Click("Study_TryAgain(Clone)/btn_Replay");
			Choose();
			Assert.Equal("S27179601", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
			Assert.Equal(3, Study_TimeGauage_Manager.iLifeCount);
		}

		[Fact]
		public void ASentenceChosenInTheListStartsThereAndASlowClearIsToBeTriedAgain()
		{
			OpenChapter("student1@example.com", "P000001320", "dic", "C000271796", "Dictation");
			Assert.True(Engine.RunUntil(() => Find("Dictation_Sequence1/Example03/Dict_Make_Label(Clone)") != null, 30f), "the first step");
			Click("btn_Pause");
			RunUntil(() => Find("btn_List") != null, "the pause menu");
			Click("btn_List");
			RunUntilScene("ChapterList");
			RunUntil(() => Find("TP406_ChapterSub_3/chaptermain") != null, "the chapter's sentences");
			// The third waits for the first two: its lock takes the click.
			Click("TP406_ChapterSub_3/chaptermain");
			Engine.Run(1f);
			Assert.Equal("ChapterList", Application.loadedLevelName);
			Click("TP406_ChapterSub_1/chaptermain");
			RunUntilScene("Dictation");
			RunUntil(() => Find("ReadyGo(Clone)") != null, "the chapter's start");
			Assert.Equal("S27179601", ValueManager.getInstance.hashValue["sentence_code"]);
			Assert.Equal(0, PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER"));
			Assert.Equal(2, PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT"));
			Assert.True(Engine.RunUntil(() => Find("Dictation_Sequence1/Example03/Dict_Make_Label(Clone)") != null, 30f), "the translations");
			// Both steps answered just before their time runs out.
			RunUntil(() => Study_TimeGauage_Manager.fNowTime > Study_TimeGauage_Manager.fTotalTime - 0.4f, "the first step's time nearly gone");
			Choose();
			Assert.True(Engine.RunUntil(() => Buttons().Length > 0, 30f), "the word buttons");
			RunUntil(() => Study_TimeGauage_Manager.fNowTime > Study_TimeGauage_Manager.fTotalTime - 0.4f, "the second step's time nearly gone");
			Build("I", "read", "a", "book.");
			RunUntil(() => Find("Study_TryAgain(Clone)/btn_Next") != null, "the try-again panel");
			Assert.NotEqual("0", Sent("tp4022")[0]["remain_time"]);
			Assert.Equal("S27179601", Sent("tp4022")[0]["chap_sent_cd"]);
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			Click("Study_TryAgain(Clone)/btn_Next");
			RunUntil(() => PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == 1, "the next sentence");
		}

		/// <summary>Opens the pause menu, clicks one of its buttons and confirms.</summary>
		static void Pause(string button)
		{
			Click("btn_Pause");
			Assert.True(Engine.RunUntil(() => Find(button) != null, 5f), "timed out waiting for " + button);
			Click(button);
			Click("SelectWindowController(Clone)/SelectWindow/OK");
		}

		[Fact]
		public void ThePauseMenuChangesTheModeAndOpensTheTutorialWhichComesBackToTheSentence()
		{
			OpenChapter("student1@example.com", "P000001320", "dic", "C000271796", "Dictation");
			Choose();
			Build("I");
			Pause("btn_Mode");
			RunUntil(() => Sent("tp1053").Any(q => "EXPERT".Equals(q["di_game_type"])), "the mode saved");
			Assert.Equal("EXPERT", PlayerPrefs.GetString("DICTATION_MODE"));
			// The sentence starts again from its first step, with the expert mode's shorter time.
			Choose();
			Assert.Equal(2.4f, Study_TimeGauage_Manager.fTotalTime, 3);
			Build("I", "read", "a", "book.");
			StepResult();
			Assert.Equal("Y", Sent("tp4022")[0]["expert_yn"]);
			Assert.Equal("S27179601", Sent("tp4022")[0]["chap_sent_cd"]);
			Click("StepClear(Clone)/Buttons/btnOK");

			Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE") == "S27179602" && Find("Dictation_Sequence1/Example03") != null, 20f), "the next sentence");
			Pause("BtnQuestion");
			RunUntilScene("Dictation_tutorial");
			Assert.True(Sent("tp1053").Any(q => "Y".Equals(q["tutorial_di_basic_yn"]) && "Y".Equals(q["tutorial_di_expert_yn"])), "the tutorial's flags saved");
			Assert.Equal("Y", PlayerPrefs.GetString("DICT_TUTO_STATE"));
			Click("MentBtnSkip");
			RunUntilScene("Dictation");
			Choose();
			Assert.Equal("S27179602", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
			Assert.Equal(1, PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER"));
			Assert.Equal("N", PlayerPrefs.GetString("DICT_TUTO_STATE"));
		}

		/// <summary>Waits for a speech box and clicks its next button; returns the message it showed.</summary>
		static string Next(string box)
		{
			Assert.True(Engine.RunUntil(() => Find(box + "BtnNext") != null, 10f), "timed out waiting for " + box);
			string key = Find(box + "Label").GetComponent<UILocalize>().key;
			Click(box + "BtnNext");
			return key;
		}

		static void Press(string button)
		{
			GameObject b = Engine.LiveObjects().First(g => g.activeInHierarchy && g.name.StartsWith("Dict_Make_") && g.GetComponent<UIButton>() != null && g.transform.Find("Label").GetComponent<UILabel>().text == button);
			Engine.Step();
			GamePlayer.Click(b);
		}

		[Fact]
		public void TheFirstPlayOpensTheTutorialWhichRunsToTheEndAndGoesOnToTheStudy()
		{
			OpenChapter("student2@example.com", "P000001320", "dic", "C000271796", "Dictation_tutorial");
			Next("Ment");
			RunUntil(() => Sent("tp1053").Any(q => "Y".Equals(q["tutorial_di_basic_yn"]) && "Y".Equals(q["tutorial_di_expert_yn"])), "the tutorial's flags");
			Assert.Equal("TUTO_DIC_MSG_2", Next("MainMent"));
			Assert.Equal("TUTO_DIC_MSG_3", Next("NonCharMent"));
			// The sentence plays, then the first step: a wrong translation is told and the step starts again.
			Assert.Equal("TUTO_DIC_MSG_4", Next("MainMent"));
			Assert.Equal("TUTO_DIC_MSG_5", Next("NonCharMent"));
			Assert.True(Engine.RunUntil(() => Find("Example03/Dict_Make_Label(Clone)") != null, 10f), "the translations");
			Tap("Example02");
			Assert.Equal("TUTO_DIC_MSG_6", Next("MainMent"));
			Tap("Example01");
			Assert.Equal("TUTO_DIC_MSG_7", Next("MainMent"));
			// The second step: a word not in the sentence is told, then the sentence is built.
			Assert.Equal("TUTO_DIC_MSG_8", Next("NonCharMent"));
			Press("you");
			Assert.Equal("TUTO_DIC_MSG_11", Next("MainMent"));
			foreach (string word in new[] { "I", "am", "a", "student." }) Press(word);
			Assert.Equal("I am a student.", Words("Dictation_Sequence2/Sentence"));
			Assert.Equal("TUTO_DIC_MSG_9", Next("MainMent"));
			Assert.Equal("TUTO_DIC_MSG_10", Next("MainMent"));
			// The third step spells the hidden word with its letters' buttons, in order.
			Assert.Equal("TUTO_DIC_MSG_12", Next("NonCharMent"));
			Assert.Equal("I a student", Words("Dictation_Sequence3/Sentence"));
			Press("m");
			Assert.Equal("TUTO_DIC_MSG_13", Next("MainMent"));
			Press("a");
			Assert.Equal("a", Find("InputBox").GetComponent<UIInput>().text);
			Press("m");
			Assert.Equal("I am a student", Words("Dictation_Sequence3/Sentence"));
			Assert.Equal("TUTO_DIC_MSG_14", Next("MainMent"));
			RunUntilScene("Dictation");
			Assert.Equal("Y", PlayerPrefs.GetString("DICTATION_BASIC_TUTORIAL_PLAYED"));
			Choose();
			Assert.Equal("S27179601", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE"));
		}
	}
}

using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Listening: a chapter's sentences heard and their blanks filled, the wrong answers and timeouts, its tutorial.</summary>
	public class ListeningTests : StudyTest
	{
		/// <summary>The sentence's words in order.</summary>
		protected static ListeningBlankLabelManager[] Words()
		{
			if (Find("LISTENING_BLANK_PARENT") == null) return new ListeningBlankLabelManager[0];
			Transform parent = Find("LISTENING_BLANK_PARENT").transform;
			return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<ListeningBlankLabelManager>()).Where(w => w != null).ToArray();
		}

		/// <summary>The blank asked now: the first one still to fill.</summary>
		protected static ListeningBlankLabelManager Asked()
		{
			return Words().FirstOrDefault(w => w.BlankType == ListeningBlankType.SIMILAR || w.BlankType == ListeningBlankType.LINKING);
		}

		protected static string[] Choices()
		{
			return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name == "ListeningChoiceButton(Clone)").Select(g => g.transform.Find("Label").GetComponent<UILabel>().text).ToArray();
		}

		/// <summary>Waits until the blank asked takes an answer: its choices, or its keyboard icon for typing.</summary>
		protected static ListeningBlankLabelManager WaitForBlank(float seconds = 40f)
		{
			Assert.True(Engine.RunUntil(() => Find("LISTENING_BLANK_PARENT") != null && Asked() != null &&
				(Asked().BlankType == ListeningBlankType.SIMILAR ? Choices().Length > 0 : Asked().Keyboard.activeSelf), seconds), "timed out waiting for a blank: " +
				string.Join(" ", Words().Select(w => w.BlankType + ":" + w.CorrectWord + ":" + w.Keyboard.activeSelf)) + " choices " + string.Join(",", Choices()) + " " + Application.loadedLevelName + " " + string.Join(",", Sent("tp4027").Select(q => q["chap_sent_cd"] + "/" + q["star_count"])));
			return Asked();
		}

		/// <summary>Answers the blank asked: clicks the choice of that text, or types it and presses Enter.</summary>
		protected static void Answer(ListeningBlankLabelManager blank, string text)
		{
			if (blank.BlankType == ListeningBlankType.SIMILAR)
				Click(Engine.LiveObjects().First(g => g.activeInHierarchy && g.name == "ListeningChoiceButton(Clone)" && g.transform.Find("Label").GetComponent<UILabel>().text == text));
			else
			{
				Type(text);
				Input.Press(KeyCode.Return);
				Engine.Step();
			}
		}

		protected static void Click(GameObject g)
		{
			Engine.Step();
			GamePlayer.Click(g);
		}

		/// <summary>Fills every blank of the sentence right, until its step result shows.</summary>
		protected static void AnswerAll(bool passes = true)
		{
			do
			{
				ListeningBlankLabelManager blank = WaitForBlank();
				Answer(blank, blank.CorrectWord);
			} while (Asked() != null);
			if (passes) Assert.True(Engine.RunUntil(() => Find("StepClear(Clone)") != null, 20f), "timed out waiting for the sentence's result");
		}

		static string Digits(string number)
		{
			return string.Concat(Find(number).GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Replace("num_", "")));
		}

		protected static string Sprite(string name) { return Find(name).GetComponent<UISprite>().spriteName; }

		protected static string[] Stars() { return Enumerable.Range(1, 5).Select(i => Sprite("STAR" + i).Replace("ico_star_", "")).ToArray(); }

		[Fact]
		public void AListeningChapterPlaysEachSentenceFillsItsBlanksAndSendsItsResults()
		{
			OpenChapter("student1@example.com", "P000001320", "lc", "C000271794", "Listening");
			// The sentence is heard first, three times faster to slower, and twice over, before its blanks are asked.
			var speeds = new System.Collections.Generic.List<string>();
			RunUntil(() =>
			{
				if (Find("SpeedIcon") != null && (speeds.Count == 0 || speeds.Last() != Sprite("SpeedIcon"))) speeds.Add(Sprite("SpeedIcon"));
				return Choices().Length > 0;
			}, "the first blank's choices", 40f);
			Assert.Equal(new[] { "li_2_0", "li_1_5", "li_1_2", "li_2_0", "li_1_5", "li_1_2", "li_1_0" }, speeds.Skip(speeds.IndexOf("li_2_0")).ToArray());
			Assert.Equal(new[] { "The", "cat", "is on", "the", "table." }, Words().Select(w => w.CorrectWord).ToArray());
			Assert.Equal("cat", Asked().CorrectWord);
			Assert.Equal(new[] { "cap", "cat", "cut" }, Choices().OrderBy(c => c).ToArray());
			Assert.Equal("1", Asked().LabelNumber.GetComponent<UILabel>().text);
			AnswerAll();
			Hashtable sent = Sent("tp4027")[0];
			Assert.Equal("S27179401", sent["chap_sent_cd"]);
			Assert.Equal("5", sent["star_count"]);
			Assert.Equal("C000271794", sent["chapter_code"]);
			Assert.All(Words(), w => Assert.Equal(ListeningBlankType.LABEL, w.BlankType));
			Assert.Equal("is on", Words()[2].Label.GetComponent<UILabel>().text);
			Assert.NotNull(Find("CalbezoExplain"));
			// Its first score beats the best before it (none): a new record.
			Engine.Run(1f);
			Assert.NotNull(Find("StepClear(Clone)/NewRecord"));
			Click("StepClear(Clone)/Buttons/btnOK");

			AnswerAll();
			Click("StepClear(Clone)/Buttons/btnOK");
			AnswerAll();
			Assert.Equal(new[] { "S27179401", "S27179402", "S27179403" }, Sent("tp4027").Select(q => q["chap_sent_cd"]).ToArray());
			Click("StepClear(Clone)/Buttons/btnOK");
			RunUntilScene("ChapterClear");
			RunUntil(() => Find("TotalScore/numberToImage(Clone)") != null, "the chapter's result");
			Assert.Equal("LI", Sent("tp4070")[0]["chap_serv_type"]);
			// Five stars score each sentence 100, and 10 points.
			Assert.Equal("100", Digits("TotalScore"));
			Assert.Equal("30", Digits("MemberPointScore"));
		}

		[Fact]
		public void AWrongAnswerCostsTimeAndEachTimeoutAStarUntilTheSentenceIsToBeTriedAgain()
		{
			PlayerPrefs.SetString("BG_SOUND", "N");
			OpenChapter("student1@example.com", "P000001320", "lc", "C000271794", "Listening");
			ListeningBlankLabelManager cat = WaitForBlank();
			Assert.All(SoundManager.Instance.GetComponents<AudioSource>().Where(a => a.loop), a => Assert.Equal(0f, a.volume));
			float before = Study_TimeGauage_Manager.fNowTime;
			Answer(cat, "cut");
			Assert.True(Study_TimeGauage_Manager.fNowTime >= before + 0.5f, "a wrong choice costs half a second");
			Assert.Equal("ico_sx", cat.OX.GetComponent<UISprite>().spriteName);
			Assert.Equal(ListeningBlankType.SIMILAR, Asked().BlankType);
			Answer(cat, "cat");
			ListeningBlankLabelManager linking = WaitForBlank();
			Assert.Equal("is on", linking.CorrectWord);
			Type("is in");
			Assert.Equal("is in", linking.Label.GetComponent<UILabel>().text);
			Type("x");
			Assert.Equal("is in", linking.Label.GetComponent<UILabel>().text);
			// The blank is full: the enter icon shows, and a click on it answers as Enter does.
			Click("PcModeEnterIcon");
			Assert.Equal("ico_sx", linking.OX.GetComponent<UISprite>().spriteName);
			Assert.Same(linking, Asked());

			// The gauge's three lives run out: a star goes and the next step shows a word of the dotted ones.
			int shown = Words().Count(w => w.BlankType == ListeningBlankType.LABEL);
			RunUntil(() => Stars()[0] == "off", "a star lost", 10f);
			Assert.Equal(new[] { "off", "on", "on", "on", "on" }, Stars());
			Assert.Equal(shown + 1, Words().Count(w => w.BlankType == ListeningBlankType.LABEL));
			RunUntil(() => Sent("tp4027").Length > 0, "the sentence's result once no star is left", 30f);
			Assert.Equal("0", Sent("tp4027")[0]["star_count"]);
			RunUntil(() => Find("Study_TryAgain(Clone)/btn_Replay") != null, "the try-again panel");
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));

			// Tried again, the sentence is asked at once, without its listening steps.
			Click("Study_TryAgain(Clone)/btn_Replay");
			Assert.Null(Find("Mp3PlayIcon"));
			RunUntil(() => Find("ThreeTwoOneCount") != null, "the count");
			Assert.Equal(new[] { "on", "on", "on", "on", "on" }, Stars());
			AnswerAll();
			Assert.Equal("5", Sent("tp4027")[1]["star_count"]);
			Assert.Equal("S27179401", Sent("tp4027")[1]["chap_sent_cd"]);
		}

		/// <summary>Lays a sentence out as the game does for each sentence it plays; returns each word with its kind.</summary>
		static string[] Blanks(string sentence)
		{
			ArrayList words = Find("Listening").GetComponent<ListeningWordMakeManager>().OnSearchLinkingAndSimilarAndEtcWord(new Hashtable { { "eng_sentence", sentence } });
			return words.Cast<GameObject>().Select(g => g.GetComponent<ListeningBlankLabelManager>())
				.Select(w => w.CorrectWord + ":" + w.BlankType + (w.LabelNumber.activeSelf ? ":" + w.LabelNumber.GetComponent<UILabel>().text : "")).ToArray();
		}

		[Fact]
		public void SimilarWordsAndLinkedPairsBecomeBlanksByTheSentencesLengthAndOthersFillTheCount()
		{
			OpenChapter("student1@example.com", "P000001320", "lc", "C000271794", "Listening");
			WaitForBlank();
			// Six words: a similar word, a word ending in a consonant before one that starts with a vowel (joined), and a shown neighbour.
			string[] six = Blanks("The cat is on the table.");
			Assert.Equal(new[] { "cat:SIMILAR:1", "is on:LINKING:2" }, six.Where(w => w.Contains("SIMILAR") || w.Contains("LINKING")).ToArray());
			Assert.Equal(1, six.Count(w => w.EndsWith(":LABEL")));
			// Eleven words: two similar words (the first found, whatever their case) and one pair.
			string[] eleven = Blanks("My brother and I See a big dog at the park");
			Assert.Equal(new[] { "brother and:LINKING:1", "See:SIMILAR:2", "big:SIMILAR:3" }, eleven.Where(w => w.Contains("SIMILAR") || w.Contains("LINKING")).ToArray());
			Assert.Equal(2, eleven.Count(w => w.EndsWith(":LABEL")));
			// With no pair, another word is made a blank: never a capitalised one, one with a digit or a short one.
			for (int i = 0; i < 10; i++)
			{
				string[] filled = Blanks("Tom has 3 big dogs now").Select(w => w.Substring(0, w.LastIndexOf(':') > w.IndexOf(':') ? w.LastIndexOf(':') : w.Length)).ToArray();
				Assert.Equal(new[] { "big:SIMILAR" }, filled.Where(w => w.EndsWith("SIMILAR")).ToArray());
				Assert.Contains(filled.Single(w => w.EndsWith("LINKING")), new[] { "has:LINKING", "dogs:LINKING", "now:LINKING" });
			}
		}

		[Fact]
		public void TheStarsLeftAreSentAndFromThreeTheSentencePasses()
		{
			OpenChapter("student1@example.com", "P000001320", "lc", "C000271794", "Listening");
			WaitForBlank();
			RunUntil(() => Stars()[1] == "off", "two stars lost", 20f);
			AnswerAll();
			Assert.Equal("3", Sent("tp4027")[0]["star_count"]);
			Click("StepClear(Clone)/Buttons/btnOK");
			WaitForBlank();
			RunUntil(() => Stars()[2] == "off", "three stars lost", 20f);
			AnswerAll(false);
			RunUntil(() => Sent("tp4027").Length == 2, "the second sentence's result");
			Assert.Equal("2", Sent("tp4027")[1]["star_count"]);
			RunUntil(() => Find("Study_TryAgain(Clone)/btn_Next") != null, "the try-again panel");
			Assert.Equal("-10", Label("Study_TryAgain(Clone)/Point"));
			Click("Study_TryAgain(Clone)/btn_Next");
			WaitForBlank();
			AnswerAll();
			Assert.Equal("S27179403", Sent("tp4027")[2]["chap_sent_cd"]);
		}

		[Fact]
		public void TheCompanyCanLeaveOutTheListeningStepsAndTheSkippedTutorialCountsAsPlayed()
		{
			OpenChapter("teacher1@example.com", "P000001320", "lc", "C000271794", "ListeningTutorial", "teach1234");
			Click("Step0/Ment/Skip/Btn_Skip");
			RunUntilScene("Listening");
			Assert.Equal("Y", PlayerPrefs.GetString("LISTENING_BASIC_TUTORIAL_PLAYED"));
			RunUntil(() => Find("ThreeTwoOneCount") != null, "the count");
			Assert.Null(Find("Mp3PlayIcon"));
			Assert.Equal(string.Empty, Sprite("SpeedIcon"));
			WaitForBlank(5f);
			Assert.Equal("li_1_0", Sprite("SpeedIcon"));
		}

		/// <summary>Waits for a tutorial step and clicks its next button.</summary>
		static void Next(string step, float seconds = 20f)
		{
			Assert.True(Engine.RunUntil(() => Find(step + "/Ment/Next/Btn_Next") != null, seconds), "timed out waiting for " + step);
			Click(step + "/Ment/Next/Btn_Next");
		}

		[Fact]
		public void TheFirstPlayOpensTheTutorialWhichRunsToTheEndAndGoesOnToTheStudy()
		{
			OpenChapter("student2@example.com", "P000001320", "lc", "C000271794", "ListeningTutorial");
			RunUntil(() => Sent("tp1053").Any(q => "Y".Equals(q["tutorial_li_basic_yn"]) && "Y".Equals(q["tutorial_li_expert_yn"])), "the tutorial's flag");
			Assert.Null(Find("SkipButton"));
			for (int i = 0; i <= 4; i++) Next("Step" + i);
			Assert.NotNull(Find("SkipButton"));
			// Step 4 plays the sentence at three speeds, then step 5 asks for its linking blank.
			Assert.Null(Find("Step5"));
			Next("Step5", 15f);
			Assert.Equal("velocity_img05", Sprite("SpeedIcon"));
			Next("Step6");
			Assert.Equal("Think abou", Label("LinkingWord/Label"));
			Next("Step7");
			Type("x");
			Input.Press(KeyCode.Return);
			Engine.Step();
			Next("StepInCorrect");
			Input.Press(KeyCode.Backspace);
			Engine.Step();
			Type("t");
			Input.Press(KeyCode.Return);
			Next("Step8");
			Assert.Equal("Think about", Label("LinkingWord/Label"));
			Click("Choice_eat/Button");
			Next("StepInCorrect");
			Click("Choice_it/Button");
			Assert.Null(Find("Choice_it"));
			Assert.Equal("it", Label("SimilarWord/Label"));
			Next("Step9");
			RunUntilScene("Listening");
			Assert.NotNull(WaitForBlank());
		}
	}
}

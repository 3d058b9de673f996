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
				button.SendMessage("OnClick");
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
	}
}

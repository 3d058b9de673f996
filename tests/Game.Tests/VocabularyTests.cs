using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Vocabulary: a word chapter from the chapter list to its result, its tutorial, its mission drill.</summary>
	public class VocabularyTests : StudyTest
	{
		/// <summary>Waits for the spelling step of a word (its meaning shown) and spells it on the keyboard.</summary>
		static void Spell(string word, string meaning)
		{
			Assert.True(Engine.RunUntil(() => Find("05Study/Label") != null && Label("05Study/Label") == meaning && Find("KeyboardIcon") != null, 60f), "the spelling of " + word);
			Type(word);
		}

		[Fact]
		public void AWordChapterPlaysEachWordsStepsAndSendsItsResult()
		{
			Microphone(speaking: true);
			OpenChapter("student1@example.com", "P000001320", "voca", "C000271788", "Vocabulary");
			RunUntil(() => Find("02Study") != null, "the first word's example", 30f);
			Assert.Equal("I eat an apple.", Label("02Study/EngDescription"));
			string[][] words = { new[] { "apple", "사과" }, new[] { "bread", "빵" }, new[] { "water", "물" }, new[] { "milk", "우유" }, new[] { "egg", "달걀" } };
			foreach (string[] w in words)
			{
				Spell(w[0], w[1]);
				RunUntil(() => Find("06Study/Hidden/ResultTitle") != null, "the speaking result of " + w[0], 60f);
				Assert.Equal("result_title_01", Find("06Study/Hidden/ResultTitle").GetComponent<UISprite>().spriteName);
			}
			RunUntil(() => Sent("tp4021").Length > 0, "the chapter's result", 30f);
			Hashtable result = Sent("tp4021")[0];
			Assert.Equal("Y", result["complete_yn"]);
			Assert.Equal("S27178801,S27178802,S27178803,S27178804,S27178805", result["chap_sent_cd_list"]);
			Assert.Equal("100", result["s6_score"]);
			Assert.Equal(5, Sent("tp4025").Length);
			RunUntilScene("ChapterClear");
		}
	}
}

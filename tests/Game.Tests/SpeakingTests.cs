/*
 * Runs speaking chapters with a simulated microphone and checks the recordings uploaded as tp4020
 * requests and what the result screens show. OpenGreetings and Ready reach the first sentence of
 * one chapter. Result waits for the next button that follows a scored sentence, and Digits reads a
 * number drawn as digit sprites. Microphone(speaking: true or false) decides whether the recorded
 * sound holds speech, which steers the tests into the scoring, silence and retry paths.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Speaking: a chapter from the chapter list, its recordings and results, the conversation mode, the tutorial and no microphone.</summary>
	public class SpeakingTests : StudyTest
	{
		/// <summary>Opens the Greetings chapter (three sentences to repeat) and plays the first sentence's sound.</summary>
		void OpenGreetings()
		{
			OpenChapter("student1@example.com", "P000001320", "speak", "C000271792", "Speaking");
			Ready();
			Click("btn_play");
		}

		/// <summary>Waits for the first sentence: its translation laid out word by word.</summary>
		void Ready()
		{
			// The translation's words are added as children of this panel, so any child means the
			// sentence is laid out.
			RunUntil(() => Find("SpeakingWordPanelTop/Words").transform.childCount > 0, "the first sentence");
		}

		void Result(string sentence)
		{
			// A sentence is played, recorded and scored before btn_next appears, so the limit is
			// raised to 30 seconds.
			RunUntil(() => Find("btn_next") != null, "the result of " + sentence, 30f);
		}

		static string Digits(string name)
		{
			// Joins the digit sprite names with num_ stripped: sprites num_8 and num_8 give 88.
			return string.Concat(Find(name).GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Replace("num_", string.Empty)));
		}

		[Fact]
		public void EachSentenceIsHeardRecordedScoredAndTheChapterEnds()
		{
			Microphone(speaking: true);
			OpenGreetings();
			string[] sentences = { "S27179201", "S27179202", "S27179203" };
			for (int i = 0; i < sentences.Length; i++)
			{
				Result(sentences[i]);
				// Uploads come one per sentence, in order, so the i-th tp4020 request belongs to
				// sentence i.
				Hashtable sent = Sent("tp4020")[i];
				Assert.Equal(sentences[i], sent["chap_sent_cd"]);
				string wav = Consts.contentsRootPath + "record" + Path.DirectorySeparatorChar + sent["filename"];
				// The uploaded bytes must equal the WAV file in the record folder under the file
				// name sent with them.
				Assert.Equal(File.ReadAllBytes(wav), (byte[])((Hashtable)sent["file"])["data"]);
				if (i == 0)
				{
					string words = string.Join(" ", Find("ResultSpeakingWordPanel").GetComponentsInChildren<Calbezo_Explain_Word>().Select(w => w.Result_Word_Text.text + "_" + w.Result_Score_Text.text));
					Assert.Equal("Hello,_10 how_10 are_10 you?_10", words);
					Assert.Equal("88", Digits("TotalScore"));
					Assert.Equal("53", Digits("ScoreKind_4"));
					Engine.Run(1f);
					// The stars follow a short animation, hence the one-second run. The score of
					// 88 lights two of them.
					Assert.Equal(2, Find("ResultWindow/Stars").GetComponentsInChildren<UISprite>().Count(s => s.spriteName == "result_clear_icon_star_on"));
				}
				Click("btn_next");
			}
			RunUntilScene("ChapterClear");
			// The record folder is gone once the chapter is cleared.
			Assert.False(Directory.Exists(Consts.contentsRootPath + "record"));
		}

		[Fact]
		public void InAConversationOnlyTheLearnersRoleIsRecorded()
		{
			Microphone(speaking: true);
			OpenChapter("student1@example.com", "P000000606", "speak", "C000060603", "Speaking");
			RunUntil(() => Find("btn_conversation_B") != null, "the choice of a role");
			Click("btn_conversation_B");
			Click("btn_play");
			RunUntil(() => Sent("tp4020").Length == 1, "the learner's line", 30f);
			RunUntilScene("ChapterClear");
			// Only the line of role B reached the server, although the conversation played to its
			// end.
			Assert.Equal(new[] { "S06060302" }, Sent("tp4020").Select(s => s["chap_sent_cd"]));
		}

		[Fact]
		public void SilenceCostsALifeAndTheSentenceIsRecordedAgainWithTheHintsKept()
		{
			Microphone(speaking: false);
			OpenChapter("student1@example.com", "P000001320", "speak", "C000271792", "Speaking");
			Ready();
			Click("btn_play");
			// Turning on the reading hint is stored at once as read_show 1, while sentence_show
			// stays 0.
			Click("btn_read_show");
			Assert.Equal("1", PlayerPrefs.GetString("read_show"));
			Assert.Equal("0", PlayerPrefs.GetString("sentence_show"));
			// Silence gets the same sentence recorded twice. The first heart goes off, the first
			// upload reports the hint as shown (explain_yn y), and both hint buttons keep their
			// states.
			RunUntil(() => Sent("tp4020").Length == 2, "the second recording", 40f);
			Assert.Equal("icon_heart_off", Find("Life01").GetComponent<UISprite>().spriteName);
			Assert.Equal(new[] { "S27179201", "S27179201" }, Sent("tp4020").Select(s => s["chap_sent_cd"]));
			Assert.Equal("y", Sent("tp4020")[0]["explain_yn"]);
			Assert.Equal("btn_read_show_on", Find("btn_read_show/Background").GetComponent<UISprite>().spriteName);
			Assert.Equal("btn_sentence_show_off", Find("btn_sentence_show/Background").GetComponent<UISprite>().spriteName);
			RunUntil(() => Find("Study_TryAgain(Clone)") != null, "try again", 40f);
			// The try-again window shows -10.
			Assert.Equal("-10", Find("Study_TryAgain(Clone)").GetComponent<Study_TryAgain_Manager>().label.text);
		}

		[Fact]
		public void AnUploadTheServerRefusesIsSentTwiceMoreThenTheChapterListOpens()
		{
			Microphone(speaking: true);
			OpenGreetings();
			// The replaced token makes the server refuse the upload. The game sends it three times
			// in all, then shows the system-failure alert, and OK leads back to the chapter list.
			PlayerPrefs.SetString("SECURE_TOKEN", "expired");
			RunUntil(() => Find("AlertMsgLabel") != null, "the failure", 40f);
			Assert.Equal(3, Sent("tp4020").Length);
			Assert.Equal("MAIN_EXCEP_MSG_SYSTEM_FAILURE", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
			Click("OK");
			RunUntilScene("ChapterList");
		}

		[Fact]
		public void WithNoMicrophoneTheStudyDoesNotStart()
		{
			// With no microphone, the alert comes before the study's tp4001 request is ever sent,
			// and OK leads to Library.
			System.Environment.SetEnvironmentVariable("PLAYER_MICROPHONE_WAV", "none");
			OpenChapter("student1@example.com", "P000001320", "speak", "C000271792", "Speaking");
			RunUntil(() => Find("AlertMsgLabel") != null, "the message");
			Assert.Equal("STUDY_ERROR_DEF_NOMIC", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
			Assert.Empty(Sent("tp4001"));
			Click("OK");
			RunUntilScene("Library");
		}

		[Fact]
		public void TheTutorialRecordsItsOwnSentenceThenTheStudyStarts()
		{
			Microphone(speaking: true);
			OpenChapter("student2@example.com", "P000001320", "speak", "C000271792", "Speaking");
			// The tutorial's opening lines appear one after another, so each next button is waited
			// for before it is clicked.
			foreach (string next in new[] { "Ment_Next", "MainMent_Next", "MainMent_Next", "NonCharMent_Next" })
			{
				RunUntil(() => Find(next) != null, next);
				Click(next);
			}
			RunUntil(() => Find("MainMent_Next") != null, "the recording's turn", 10f);
			Click("MainMent_Next");

			// Waits for both the tutorial's single upload and the button that follows its result.
			RunUntil(() => Sent("tp4020").Length == 1 && Find("MainMent_Next") != null, "the tutorial's result", 30f);
			Hashtable sent = Sent("tp4020")[0];
			Assert.Equal(new[] { "P000000039", "C000003844", "C000003848" }, new[] { sent["goods_code"], sent["chapter_code"], sent["chap_sent_cd"] });
			// The tutorial's sentence is no chapter's: it pays no points.
			Assert.Equal("0", Digits("SentenceAddPoint"));
			Click("MainMent_Next");
			Click("MainMent_Next");
			// After the tutorial the study proper starts with tp4001. The server is told the
			// tutorial was played, and the flag is also kept in PlayerPrefs.
			RunUntil(() => Sent("tp4001").Length == 1, "the study");
			Assert.Equal("Y", Sent("tp1053")[0]["tutorial_sp_basic_yn"]);
			Assert.Equal("Y", PlayerPrefs.GetString("SPEAKING_BASIC_TUTORIAL_PLAYED"));
		}
	}
}

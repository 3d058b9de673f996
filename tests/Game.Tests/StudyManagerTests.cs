/*
 * Checks which study scene the StudyManager dispatcher loads for each combination of study kind,
 * mode, tutorial flags and mission. Each Routes entry is written into PlayerPrefs and the shared
 * hashValue, CommonFunction.SentenceSelectClick starts the chapter, and the test waits for
 * StudyManager and then for the scene it moves on to. Every other scene is first replaced by an
 * empty loader, so the chosen scene runs none of its own logic and the next route can begin at
 * once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The StudyManager dispatcher: which study scene a chapter start reaches.</summary>
	public class StudyManagerTests : GameTest
	{
		// study_kind, its *_MODE, the mode's basic and expert *_TUTORIAL_PLAYED flags, mission_seq, the scene loaded.
		static readonly string[] Routes = {
			"voca BASIC NY 0 Vocabulary", "voca EXPERT YN 0 Vocabulary", "voca BASIC YN 3 VocaMission",
			"gram BASIC YN 0 SentenceMakingBasic", "gram BASIC NY 0 SentenceMakingBasicTutorial",
			"gram EXPERT NY 0 SentenceMakingExpert", "gram EXPERT YN 0 SentenceMakingTutorial",
			"gram EXPERT YN 3 SentenceMakingBasic", "gram EXPERT NY 3 SentenceMakingBasicTutorial",
			"speak BASIC NY 0 Speaking", "speak EXPERT YN 0 Speaking",
			"lc BASIC YN 0 Listening", "lc BASIC NY 0 ListeningTutorial", "lc EXPERT YN 0 Listening", "lc EXPERT NY 0 ListeningTutorial",
			"dic BASIC YN 0 Dictation", "dic BASIC NY 0 Dictation_tutorial", "dic EXPERT NY 0 Dictation", "dic EXPERT YN 0 Dictation_tutorial",
			"svoca BASIC YN 0 SpeedVoca", "svoca BASIC NY 0 SpeedVocaTutorial", "svoca EXPERT NY 0 SpeedVoca", "svoca EXPERT YN 3 SpeedVocaTutorial",
		};

		/// <summary>
		/// Maps each study_kind to the prefix of its PlayerPrefs keys.
		/// </summary>
		static readonly Dictionary<string, string> Prefs = new Dictionary<string, string> {
			{ "voca", "VOCA" }, { "gram", "SENTENCE" }, { "speak", "SPEAKING" }, { "lc", "LISTENING" }, { "dic", "DICTATION" }, { "svoca", "SPEEDVOCA" } };

		[Fact]
		public void AChapterStartLoadsTheStudySceneOfItsKindModeAndTutorialFlags()
		{
			StartAtLogin();
			// Every other scene loads empty here, so that the scene the dispatcher chose is the one loaded.
			foreach (Scene s in Enum.GetValues(typeof(Scene))) if (s != Scene.SC_STU_MAN) Engine.Scenes[s.Attribute()] = () => { };
			foreach (string route in Routes)
			{
				// Fields are kind, mode, two flag letters, mission_seq and the expected scene. For
				// example, "gram EXPERT YN 3 SentenceMakingBasic" sets SENTENCE_MODE to EXPERT,
				// SENTENCE_BASIC_TUTORIAL_PLAYED to Y, SENTENCE_TUTORIAL_PLAYED to N and
				// mission_seq to 3, and expects the basic scene even in expert mode.
				string[] f = route.Split(' ');
				string prefs = Prefs[f[0]];
				PlayerPrefs.SetString(prefs + "_MODE", f[1]);
				PlayerPrefs.SetString(prefs + "_BASIC_TUTORIAL_PLAYED", f[2].Substring(0, 1));
				PlayerPrefs.SetString(prefs + "_TUTORIAL_PLAYED", f[2].Substring(1));
				ValueManager.getInstance.hashValue["study_kind"] = f[0];
				ValueManager.getInstance.hashValue["mission_seq"] = f[3];
				CommonFunction.SentenceSelectClick();
				RunUntilScene("StudyManager");
				// The wait is on leaving StudyManager, because the target scene differs from route
				// to route.
				RunUntil(() => Application.loadedLevelName != "StudyManager", "the study scene of " + route);
				// The message names the route and the scene actually loaded, so a failure says
				// which route went wrong.
				Assert.True(f[4] == Application.loadedLevelName, route + " loaded " + Application.loadedLevelName);
			}
		}
	}
}

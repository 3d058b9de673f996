using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The interface texts: every key the game's code (or a scene's label) hands to the localization has a text.</summary>
	public class LocalizationTests : GameTest
	{
		const string Key = "[A-Z][A-Z0-9]*(?:_[A-Z0-9]+)+";

		// How a key reaches the localization in the game's files: Localize or Get, a UILocalize key (or a
		// variable that becomes one), the label of an alert or popup, a menu's comma-separated labels.
		static readonly Regex[] Passes =
		{
			new Regex("Locali[sz]ation\\.(?:Localize|Get)\\s*\\(\\s*\"(" + Key + ")\""),
			new Regex("(?i:[a-z_.]*(?:alert|popup|messagebox))\\s*\\(\\s*\"(" + Key + ")\""),
			new Regex("\\b(?:key|strLocalKey|local_key|transWord)\\s*=\\s*\"(" + Key + ")\""),
			new Regex("\"Set_Label\"\\s*,\\s*\"(" + Key + ")\""),
			new Regex("(?:Label|label)\\s*=\\s*\"((?:" + Key + ",\\s*)+" + Key + ")\""),
		};

		static IEnumerable<string> KeysInCode()
		{
			string root = System.AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Game.sln"))) root = Path.GetDirectoryName(root);
			return new[] { "game/src", "player" }
				.SelectMany(dir => Directory.GetFiles(Path.Combine(root, dir), "*.cs"))
				.SelectMany(file => Passes.SelectMany(p => p.Matches(File.ReadAllText(file)).Cast<Match>()))
				.SelectMany(m => Regex.Split(m.Groups[1].Value, ",\\s*"))
				.Distinct();
		}

		[Theory]
		[InlineData("English")]
		[InlineData("Korean")]
		public void EveryKeyTheCodePassesHasATextInTheChosenLanguage(string language)
		{
			PlayerPrefs.SetString("Language", language);
			PlayerPrefs.SetString("STUDY_LANGUAGE", language);
			Start();
			RunUntilScene("Login");
			Assert.Equal(language, Localization.instance.currentLanguage);

			string[] keys = KeysInCode().ToArray();
			Assert.True(keys.Length > 100, "keys found: " + keys.Length);
			Assert.Equal(new string[0], keys.Where(k => Localization.Localize(k) == k).ToArray());
		}
	}
}

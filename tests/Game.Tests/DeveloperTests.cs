/*
 * Starts the game at the scene named by PLAYER_START_SCENE and works the developer screens. OnGUI
 * buttons are pressed by setting GUI.Click and running a GUI pass. Results are checked through
 * labels, PlayerPrefs, live objects and files. The content tester's downloads and the zip test's
 * output are read back from Consts.contentsRootPath and the data folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The developer's screens, from the scene the start setting names: Inspection and Return, the debug scene, the testers.</summary>
	public class DeveloperTests : GameTest
	{
		void StartAt(string scene)
		{
			// The variable is set before Start reads it; GameTest's constructor clears it for the
			// next test.
			Environment.SetEnvironmentVariable("PLAYER_START_SCENE", scene);
			Start();
			Engine.Step();
		}

		/// <summary>Clicks an OnGUI menu button by its text (or the start of it), as the player does.</summary>
		static void Gui(string text)
		{
			GUI.Click = text;
			Engine.RunGUI();
			// The GUI pass clears GUI.Click when a button matching the text is pressed. If it is
			// still set, no button matched and the test fails.
			Assert.True(GUI.Click == null, "no button " + text);
			Engine.Step();
		}

		static bool Drawn(string text)
		{
			Engine.RunGUI();
			// This reports whether an entry such as "button: Inspection" was drawn in a fresh GUI
			// pass.
			return GUI.Drawn.Contains(text);
		}

		[Fact]
		public void InspectionSwitchesTheLanguageAndLoadsAScene_ReturnLeadsBack()
		{
			StartAt("Inspection");
			Assert.Equal("Inspection", Application.loadedLevelName);
			Assert.False(Drawn("button: Inspection"));
			Gui("Korean");
			Assert.Equal("Korean", PlayerPrefs.GetString("Language"));

			Gui("TodoCheck");
			RunUntil(() => Find("Checkbox1_English") != null, "the nation choice");
			Gui("Inspection");
			Engine.Step();
			Assert.Equal("Inspection", Application.loadedLevelName);
			// Exactly one live object carries Return after the trip back to Inspection.
			Assert.Single(Engine.LiveObjects(), g => g.GetComponent<Return>() != null);
			Gui("English");
			Assert.Equal("English", PlayerPrefs.GetString("Language"));
		}

		[Fact]
		public void TheDebugSceneShowsTheIndicatorsTheProgressBarAndTheSampleProfile()
		{
			StartAt("Inspection");
			Gui("Debug");
			Gui("Simple Indicator Window");
			Gui("Anim Indicator Window");
			Assert.NotNull(Find("LoadingIndicatorController"));
			Assert.NotNull(GameObject.FindWithTag("LoadingIndicatorAnimController"));
			// Six seconds of game time must remove both indicators.
			Engine.Run(6f);
			Assert.Null(Find("LoadingIndicatorController"));
			Assert.Null(GameObject.FindWithTag("LoadingIndicatorAnimController"));

			Gui("Progressbar Window");
			Assert.Equal("Progressbar Window", Label("txt_book_name"));
			// The wait allows 60 seconds of game time instead of RunUntil's default of 20.
			RunUntil(() => Label("Percent") == "50%", "half the bar", 60f);

			Gui("Profile Window");
			Assert.Equal("HongGilDong", Label("nameLabel"));
			Assert.Equal("Duckso Highest", Label("academyLabel"));
			Click("ProfileWindow_Cancle_Button");
			Engine.Step();
			Assert.Null(Find("nameLabel"));
		}

		[Fact]
		public void TheContentsTesterDownloadsItsProductsFromTheServer()
		{
			StartAt("ContentsHelperTester");
			string root = Consts.contentsRootPath;
			RunUntil(() => File.Exists(Path.Combine(root, "id_0003", "version")), "the downloads");
			// The file names are sorted before comparing, so the order Directory.GetFiles returns
			// does not matter.
			Assert.Equal(new[] { "1.mp3", "2.mp3", "3.mp3", "9.mp3", "version" }, Directory.GetFiles(Path.Combine(root, "id_0001")).Select(Path.GetFileName).OrderBy(f => f));
			Assert.Equal("xxx", File.ReadAllText(Path.Combine(root, "id_0003", "version")));
			Assert.Equal("RIFF", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(root, "id_0002", "8.mp3")), 0, 4));
		}

		[Fact]
		public void ZipTestGzipsItsWavInTheDataFolder()
		{
			// This builds 1600 bytes: the 16-character text repeated 100 times.
			byte[] wav = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("RIFF....WAVEdata", 100)));
			Directory.CreateDirectory(DataDir);
			File.WriteAllBytes(Path.Combine(DataDir, "C000072653_20130828194306_3.wav"), wav);
			StartAt("ZipTest");
			Engine.Step();
			var unzipped = new MemoryStream();
			// The .gz file with the wav's base name must decompress to exactly the bytes written.
			using (var gz = new GZipStream(File.OpenRead(Path.Combine(DataDir, "C000072653_20130828194306_3.gz")), CompressionMode.Decompress))
				gz.CopyTo(unzipped);
			Assert.Equal(wav, unzipped.ToArray());
		}
	}
}

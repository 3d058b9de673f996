/*
 * Follows the program from its start to the Login scene. It covers the language choice on a first
 * run, skipping that choice on a later start with the same saved preferences, and the network
 * alert when PLAYER_SERVERS turns the servers off. Jobs() shows that nothing reaches the server
 * before the choice is made and only tp1000 after it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>From the program's start to the Login screen.</summary>
	public class StartTests : GameTest
	{
		[Fact]
		public void FirstRunAsksForTheLanguageThenChecksTheVersionAndReachesLogin()
		{
			Start();
			RunUntil(() => Find("Checkbox0_Korean") != null, "the nation choice");
			// Nothing has reached the server while the choice is shown.
			Assert.Empty(Jobs());

			Click("Checkbox1_English");
			RunUntilScene("Login");

			Assert.Equal(new[] { "tp1000" }, Jobs());
			Assert.Equal("English", PlayerPrefs.GetString("Language"));
			// The choice sets both the interface language and the study language.
			Assert.Equal("English", PlayerPrefs.GetString("STUDY_LANGUAGE"));
			Assert.NotNull(Find("LoginButton"));
		}

		[Fact]
		public void SecondStartOnTheSameDataSkipsTheChoice()
		{
			Start();
			RunUntil(() => Find("Checkbox0_Korean") != null, "the nation choice");
			Click("Checkbox0_Korean");
			RunUntilScene("Login");

			Start();
			bool asked = false;
			// asked stays true once the popup has been seen on any frame, so even a popup shown
			// briefly before Login fails the test.
			RunUntil(() => { asked |= Find("NationPopup") != null; return Application.loadedLevelName == "Login"; }, "scene Login");
			Assert.False(asked);
			Assert.Equal("Korean", PlayerPrefs.GetString("Language"));
		}

		[Fact]
		public void WithoutTheServerTheGameShowsItsNetworkAlertAndStays()
		{
			// Set before Start, so the game runs with no server.
			Environment.SetEnvironmentVariable("PLAYER_SERVERS", "none");
			Start();
			RunUntil(() => Find("Checkbox0_Korean") != null, "the nation choice");
			Click("Checkbox1_English");

			RunUntil(() => Find("AlertMsgLabel") != null, "the alert");
			Assert.Equal(Localization.Localize("COM_NET_NOT_CONNECT"), Label("AlertMsgLabel"));
			Assert.StartsWith("Cannot connect", Label("AlertMsgLabel"));
			Engine.Run(3f);
			Assert.Equal("TodoCheck", Application.loadedLevelName);
		}
	}
}

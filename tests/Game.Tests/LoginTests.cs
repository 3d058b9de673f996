/*
 * Drives the Login scene through the game's UI, the player's launcher arguments and its script
 * input, from a fresh start. Each test signs in as a member or a guest and checks the jobs sent,
 * the scene reached, the alerts and the PlayerPrefs left behind. Some tests stop the player and
 * start it again, which shows what the saved token and login type carry over to the next start.
 * RunPlayer tests check the player's text output rather than the objects in the scene.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Login screen's jobs, from the program's start.</summary>
	public class LoginTests : GameTest
	{
		/// <summary>
		/// A red channel of 1 on the button's sprite is taken as the sign that the battle button is
		/// enabled.
		/// </summary>
		static UISprite BattleSprite() { return Find("BattleBtn").GetComponentInChildren<UISprite>(); }

		[Fact]
		public void AMemberLogsInToTheMainMenuWithTheBattleChannelOpen()
		{
			StartAtLogin();
			LogIn("student2@example.com", "pass1234");
			RunUntilScene("Main");
			// tp1010 is the email and password login request.
			Assert.Contains("tp1010", Jobs());
			RunUntil(() => BattleSprite().color.r == 1f, "the battle button");
			Assert.True(BattleSocketManager.IsChannelOpened);
			Assert.Equal("1002", ValueManager.getInstance.MemberNo);
			// Keep-login starts on, so its flag is saved as Y and a token is kept.
			Assert.Equal("Y", PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK"));
			Assert.NotEqual(string.Empty, PlayerPrefs.GetString("LOGIN_TOKEN"));
		}

		[Fact]
		public void AWrongPasswordShowsTheServersMessage()
		{
			StartAtLogin();
			LogIn("student2@example.com", "wrong-password");
			RunUntil(() => Find("AlertMsgLabel") != null, "the alert");
			// The alert shows the text the server sent back, which mentions the password.
			Assert.Contains("password", Label("AlertMsgLabel"));
			Assert.Equal("Login", Application.loadedLevelName);
			Click("OK");
			Engine.Run(1f);
			// Enter in the password field leaves a newline, which is not part of the password.
			LogIn("student2@example.com", "pass1234\n");
			RunUntilScene("Main");
		}

		[Fact]
		public void AnEmptyEmailOrPasswordIsRefusedWithoutARequest()
		{
			StartAtLogin();
			// An email made only of a space counts as empty, and the alert shows at once, without
			// a request.
			LogIn(" ", "pass1234");
			Assert.Equal("Please enter your email.", Label("AlertMsgLabel"));
			Click("OK");
			Engine.Run(1f);
			LogIn("student2@example.com", "");
			Assert.Equal("Please enter your password.", Label("AlertMsgLabel"));
			Engine.Run(1f);
			Assert.DoesNotContain("tp1010", Jobs());
		}

		[Fact]
		public void WithoutKeepLoginNoTokenIsKept()
		{
			StartAtLogin();
			// KeepLogin starts checked, so this click turns it off.
			Click("KeepLogin");
			LogIn("student2@example.com", "pass1234");
			RunUntilScene("Main");
			Assert.Equal("N", PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK"));
			Assert.Equal(string.Empty, PlayerPrefs.GetString("LOGIN_TOKEN"));
		}

		[Fact]
		public void AKeptLoginSignsInAgainOnTheNextStart()
		{
			StartAtLogin();
			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");

			GamePlayer.Stop();
			Start();
			bool sawLogin = false;
			// Every scene seen is recorded, so the test can show that Login never appeared on the
			// way to Main.
			RunUntil(() => { sawLogin |= Application.loadedLevelName == "Login"; return Application.loadedLevelName == "Main"; }, "scene Main");
			Assert.False(sawLogin);
			// The latest tp101x request is tp1011, the token sign-in, not tp1010.
			Assert.Equal("tp1011", Jobs().Last(j => j.StartsWith("tp101")));
		}

		[Fact]
		public void TheLauncherArgumentSignsInWithItsToken()
		{
			// The launcher argument carries an email and a token. The script then picks Korean,
			// waits, and prints the scene.
			string output = RunPlayer("telnovan:launch?email=student1%40example.com&access_token=keep-student1", "click Checkbox0_Korean\nwait 4\nscene\n");
			Assert.Contains("[scene] Main", output);
		}

		[Fact]
		public void EscapeAsksAndOkEndsTheProgram()
		{
			string output = RunPlayer(string.Empty, "click Checkbox1_English\nwait 3\nkey Escape\nshow\nclick OK\nscene\n");
			Assert.Contains("Do you want to quit the program?", output);
			// No scene loads after Login, so OK quits the program instead of moving on.
			Assert.DoesNotContain("[scene] Login\n[scene]", output.Replace("\r", ""));
			Assert.EndsWith("Do you want to quit the program?\"\n    OK\n    Cancel\n", output.Replace("\r", ""));
		}

		[Fact]
		public void AGuestSignsUpOnceAndSignsInAgainWithItsToken()
		{
			StartAtLogin();
			Click("btn_guest");
			RunUntilScene("Main");
			Assert.Equal("guest", PlayerPrefs.GetString("LOGIN_TYPE"));
			Assert.False(BattleSocketManager.IsChannelOpened);

			GamePlayer.Stop();
			StartAtLogin();
			Click("btn_guest");
			RunUntilScene("Main");
			// On the second start the saved guest signs in with tp1011 only, without signing up
			// again.
			Assert.Equal(new[] { "tp1011" }, Jobs().Where(j => j.StartsWith("tp101")).ToArray());
		}

		void GuestOf(string member)
		{
			// Saves a guest's email and tokens as though an earlier guest sign-in had stored them.
			PlayerPrefs.SetString("GUEST_LOGIN_EMAIL", member + "@example.com");
			PlayerPrefs.SetString("GUEST_LOGIN_TOKEN", "keep-" + member);
			PlayerPrefs.SetString("GUEST_SECURE_TOKEN", "old");
		}

		[Fact]
		public void AnExpiredGuestIsSentToSignUp()
		{
			GuestOf("guest9001");
			StartAtLogin();
			Click("btn_guest");
			RunUntil(() => Find("AlertMsgLabel") != null, "the alert");
			Assert.Contains("guest period is over", Label("AlertMsgLabel"));
			Click("OK");
			RunUntil(() => Find("registStep01") != null, "the sign-up");
		}

		[Fact]
		public void AGuestWhoBecameAMemberIsAskedToSignUp()
		{
			GuestOf("guest9002");
			StartAtLogin();
			Click("btn_guest");
			RunUntil(() => Find("SelectMsgLabel") != null, "the question");
			Assert.Equal("This guest has become a member.\nWould you like to sign up or log in as a member?", Label("SelectMsgLabel"));
			Click("OK");
			RunUntil(() => Find("registStep01") != null, "the sign-up");
			Assert.Equal("Login", Application.loadedLevelName);
		}

		[Fact]
		public void CapsLockIsShownAndReadAgainByTheNextLoginScreen()
		{
			StartAtLogin();
			Assert.Equal(string.Empty, Label("CapsLockLabel"));
			GamePlayer.Press(KeyCode.CapsLock);
			Engine.Step();
			Assert.Equal("CapsLock", Label("CapsLockLabel"));

			StartAtLogin();
			Assert.Equal("CapsLock", Label("CapsLockLabel"));
			// Pressing again turns Caps Lock back off, since its state carries over to the next
			// Login screen.
			GamePlayer.Press(KeyCode.CapsLock);
		}
	}
}

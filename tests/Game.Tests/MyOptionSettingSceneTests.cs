/*
 * Drives the option screen reached from the Main menu the way a player would. Each test starts the
 * game or logs in, clicks objects by name, and runs the engine until a scene or label turns up. It
 * then checks labels, sprite names, PlayerPrefs and the job requests the test server recorded.
 * Digits reads numbers drawn as sprites, Last reads the latest request of a job code, and
 * OpenMyTab is the shared path into the MY tab. Some tests log out and go on as another member in
 * the same run, so the order of their steps matters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>My page and options from the Main menu (and the options of the first-run choice): the MY tab, the card collection, the switches, logout.</summary>
	public class MyOptionSettingSceneTests : GameTest
	{
		/// <summary>
		/// Concatenates the sprite names of every UISprite under the object, in hierarchy order,
		/// with the digit prefix removed: sprites my_num_1, my_num_5, my_num_0, my_num_0 read as
		/// "1500". A sprite without the prefix is kept whole.
		/// </summary>
		static string Digits(string name) { return string.Concat(Find(name).GetComponentsInChildren<UISprite>().Select(s => s.spriteName.Replace("my_num_", ""))); }

		/// <summary>
		/// The lock guards Received while it is read, since the server adds to it. Last throws when
		/// no request of that code exists, so callers first wait until the code shows up in Jobs().
		/// </summary>
		static Hashtable Last(string code) { lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Last(r => r.Key == code).Value; }

		/// <summary>Logs in (from a fresh start, or from the Login screen shown) and opens the MY tab.</summary>
		void OpenMyTab(string email = "student1@example.com", bool start = true)
		{
			// Passing start as false skips StartAtLogin, for callers already on the Login screen,
			// as after a logout.
			if (start) StartAtLogin();
			LogIn(email, "pass1234");
			RunUntilScene("Main");
			Click("OptionBtn");
			RunUntilScene("MyOptionSetting");
			Click("MY_BTN");
			// The tab fills its labels from a server answer, so reading them straight after the
			// click could find them blank; the wait ends once the name label has text.
			RunUntil(() => Label("LabelName") != string.Empty, "the profile");
		}

		[Fact]
		public void TheOptionsTabShowsTheCompanyPhoneAndTheBattleInvitationChoice()
		{
			OpenFromMain("OptionBtn", "MyOptionSetting");
			// One frame lets the scene set its labels and switch backgrounds before they are read.
			Engine.Step();
			Assert.Equal("02-000-0000", Label("CompanyPhone"));
			Assert.Equal("English", Label("ProgramLabel"));
			// A switch marks its chosen side by having a Background child, so On with one and Off
			// without means invitations start on for this member.
			Assert.NotNull(Find("BattleInvationBtnOn/Background"));
			Assert.Null(Find("BattleInvationBtnOff/Background"));
			Click("btn_exit");
			RunUntilScene("Main");
		}

		[Fact]
		public void TheMyTabShowsTheProfileEditsTodaysMessageAndLeadsOn()
		{
			var opened = new List<string>();
			// Each URL the game asks the engine to open is added to this list, for the homepage
			// check below.
			Engine.OpenedUrl = opened.Add;
			OpenMyTab();
			Assert.Equal(new[] { "Minji Kim", "student1@example.com", "Maple English Academy", "60%" },
				new[] { "LabelName", "LabelEmail", "CompanyName", "BattlePercent" }.Select(Label));
			Assert.StartsWith("D-", Label("CompanyExpireDay"));
			// Each counter is drawn in digit sprites, so Digits turns it back into text.
			Assert.Equal(new[] { "1500", "3", "2", "2", "2", "12" }, new[] { "pointvalue", "levelValue", "cardValue", "mybookValue", "friendValue", "battleValue" }.Select(Digits));
			Assert.Equal(0.5f, Find("LevelGauge").GetComponent<UISprite>().fillAmount);

			Click("btnTodayMessage");
			Find("MsgInput").GetComponent<UIInput>().text = "Words every day";
			Click("MSG_OK_BTN");
			// The message is sent by OK, and the wait ends once the button's label shows the new
			// text; the popup clone must be gone by then.
			RunUntil(() => Label("btnTodayMessage/Label") == "Words every day", "the refreshed message");
			Assert.Null(Find("TodayMessage(Clone)"));
			Assert.Equal("2", Digits("friendValue"));

			Click("btn_homepage");
			Assert.Equal(new[] { "http://maple.example.com" }, opened);
			Click("btn_friendcount");
			RunUntilScene("MyFriendList");
		}

		[Fact]
		public void TheCardCollectionShowsTheMembersCardsAndIsRefusedBelowLevelTwo()
		{
			OpenMyTab();
			Click("btn_mycard");
			// Cards are named by index under CGrid, so a second card (index 1) with no third means
			// this member holds exactly two.
			RunUntil(() => Find("CGrid/1") != null, "the cards");
			Assert.Null(Find("CGrid/2"));
			Assert.Equal("CAT", Label("CardWordLabel"));
			Click("CGrid/1");
			Assert.Equal("DOG", Label("CardWordLabel"));
			Click("COLLECTION_CLOSE_BTN");
			// The collection closes over time, so half a second of engine time passes before it is
			// expected to be gone.
			Engine.Run(0.5f);
			Assert.Null(Find("ShopCollection"));

			Click("btn_logout");
			RunUntilScene("Login");
			Engine.Run(0.5f);
			// After the logout the Login screen is up, so the game is not started again; this
			// second member is below level two.
			OpenMyTab("student2@example.com", false);
			Click("btn_mycard");
			// The refusal is an alert with this localization key, and no collection opens.
			Assert.Equal("SHOP_POPUP_DEF_LEVELUP_USE", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
			Assert.Null(Find("ShopCollection"));
		}

		[Fact]
		public void TheSwitchesAreKeptAndHeardAndTheBattleInvitationReachesTheServer()
		{
			OpenFromMain("OptionBtn", "MyOptionSetting");
			Assert.Equal(new[] { true, false }, new[] { "PUSH_ON_BTN", "PUSH_OFF_BTN" }.Select(b => Find(b + "/Background") != null));
			Click("EFFECT_SOUND_OFF_BTN");
			Click("BG_SOUND_OFF_BTN");
			Click("PUSH_OFF_BTN");
			Click("BattleInvationBtnOff");
			// The invitation switch sends job tp1053, so the test waits until the server has it
			// before reading its latest fields.
			RunUntil(() => Jobs().Contains("tp1053"), "the invitation choice");
			Assert.Equal("N", Last("tp1053")["battle_invite_yn"]);
			// After the off clicks the sound switches are kept as N strings and push as the int 2.
			Assert.Equal(("N", "N", 2), (PlayerPrefs.GetString("EFFECT_SOUND"), PlayerPrefs.GetString("BG_SOUND"), PlayerPrefs.GetInt("ISPUSH")));
			Click("PROGRAM_LAN_BTN");
			// With both sounds off, every AudioSource on the sound manager sits at zero volume.
			Assert.All(SoundManager.Instance.GetComponents<AudioSource>(), a => Assert.Equal(0f, a.volume));
			Click("EFFECT_SOUND_ON_BTN");
			// Turning effects back on lets a click play a one-shot, non-looping sound above zero
			// volume.
			Assert.Contains(SoundManager.Instance.GetComponents<AudioSource>(), a => !a.loop && a.isPlaying && a.volume > 0f);

			Click("MOVIE_BTN");
			Assert.NotNull(Find("MovieTexture"));
			Engine.Run(1f);
			// The movie overlay appears at once and is gone again within one second of engine
			// time.
			Assert.Null(Find("MovieTexture"));

			// The language menu: another language is another server, so the member is logged out.
			Click("PROGRAM_LAN_BTN");
			Click("Checkbox0_Korean");
			// The language list is a radio group: once Korean is picked it is the only checked
			// box.
			Assert.Equal(new[] { "Checkbox0_Korean" }, Find("RadioRoot").GetComponentsInChildren<UICheckbox>().Where(c => c.isChecked).Select(c => c.name));
			RunUntilScene("Login");
			Assert.Equal("Korean", PlayerPrefs.GetString("Language"));
			// Changing language keeps the choice in PlayerPrefs and sends the logout job tp1052 on
			// the way back to Login.
			Assert.Contains("tp1052", Jobs());

			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			Click("OptionBtn");
			RunUntilScene("MyOptionSetting");
			Engine.Step();
			Assert.Null(Find("BattleInvationBtnOn/Background"));
			// After logging back in, the invitation switch shows off, so the choice outlasted the
			// logout.
			Assert.NotNull(Find("BattleInvationBtnOff/Background"));
		}

		[Fact]
		public void LogoutClosesTheBattleChannelAndTheNextStartDoesNotSignIn()
		{
			OpenFromMain("OptionBtn", "MyOptionSetting");
			// The channel must be open first, so the test can see the logout close it.
			RunUntil(() => BattleSocketManager.IsChannelOpened, "the battle channel");
			string token = PlayerPrefs.GetString("LOGIN_TOKEN");
			Click("btn_logout");
			RunUntilScene("Login");
			// The logout job carries the login token that PlayerPrefs held before the click.
			Assert.Equal(token, Last("tp1052")["login_token"]);
			RunUntil(() => !BattleSocketManager.IsChannelOpened, "the channel to close");

			// Nor does an older kept token (the sample's, which the login's new one replaced).
			PlayerPrefs.SetString("LOGIN_TOKEN", "keep-student1");
			PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
			Start();
			RunUntilScene("Login");
			Engine.Run(2f);
			// Even with a kept token and the save flag at Y, the game is still on Login two
			// seconds after Start, with its login button shown.
			Assert.Equal("Login", Application.loadedLevelName);
			Assert.NotNull(Find("LoginButton"));
		}

		[Fact]
		public void AGuestHasOnlyLogoutAndNoInvitationsAndAFreeMemberHasTheMyTab()
		{
			StartAtLogin();
			Click("btn_guest");
			RunUntilScene("Main");
			Click("OptionBtn");
			RunUntilScene("MyOptionSetting");
			Engine.Step();
			// A guest gets no MY tab and no invitation on side, and the off switch's collider is
			// disabled so it cannot be pressed.
			Assert.Null(Find("MY_BTN"));
			Assert.Null(Find("BattleInvationBtnOn/Background"));
			Assert.False(Find("BattleInvationBtnOff").GetComponent<BoxCollider>().enabled);
			Click("btn_logout");
			RunUntilScene("Login");
			// A guest's logout sends no tp1052.
			Assert.DoesNotContain("tp1052", Jobs());
			Engine.Run(0.5f);

			LogIn("free1@example.com", "pass1234");
			RunUntilScene("Main");
			Click("OptionBtn");
			RunUntilScene("MyOptionSetting");
			Click("MY_BTN");
			// The free member's profile label fills in, so that kind of member can open the MY
			// tab.
			RunUntil(() => Label("LabelName") == "Alex Kim", "the free member's profile");
		}

		[Fact]
		public void BeforeLoginTheFirstRunChoiceShowsTheBattleInvitationsOff()
		{
			Start();
			// Start without a login shows the first-run choice; its language checkbox marks that
			// it has arrived.
			RunUntil(() => Find("Checkbox1_English") != null, "the first-run choice");
			Assert.Null(Find("BattleInvationBtnOn/Background"));
			Assert.NotNull(Find("BattleInvationBtnOff/Background"));
			Click("BG_SOUND_OFF_BTN");
			Click("EFFECT_SOUND_OFF_BTN");
			Assert.Equal(("N", "N"), (PlayerPrefs.GetString("BG_SOUND"), PlayerPrefs.GetString("EFFECT_SOUND")));
			// The sound switches here also write PlayerPrefs, and the chosen off side gains its
			// Background.
			Assert.NotNull(Find("BG_SOUND_OFF_BTN/Background"));
		}
	}
}

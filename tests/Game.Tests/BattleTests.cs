/*
 * Plays whole battles between the game's logged-in member and a second member driven by a Rival,
 * and checks what each side sees, sends and is told. Each test opens the battle lobby or the main
 * scene, then lets the rival offer, accept, answer, score or drop, and steps the engine until the
 * reply has come over the sockets. The checks read scene names, label texts, sprite names, loaded
 * picture names, the rival's recorded messages and room values, and the game's recorded job
 * requests. The rival lives in a field so that the test's Dispose ends it even when an assertion
 * fails first.
 */
using System.Linq;
using com.timecontents.tp.client;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Battles between the game (student1, Minji Kim) and a second member (student2, Junho Lee) played
	/// through the battle client library against the same session server (see Rival).
	/// </summary>
	public class BattleTests : GameTest
	{
		/// <summary>
		/// Set by OpenLobbyWithRival or by a test itself; stays null in tests that never make one.
		/// </summary>
		Rival rival;

		public override void Dispose()
		{
			if (rival != null) rival.Dispose();
			base.Dispose();
		}

		void OpenLobbyWithRival()
		{
			OpenFromMain("BattleBtn", "BattleLobby");
			// The rival logs in after the lobby is open, and the wait for row "00" lets the
			// ranking list build before tests read or click its VS buttons.
			rival = new Rival("student2@example.com", "pass1234");
			RunUntil(() => Find("00") != null, "the ranking rows");
		}

		/// <summary>Runs frames, a few milliseconds apart, until the condition holds: what comes over the sockets takes real time.</summary>
		static void Await(System.Func<bool> condition, string what)
		{
			// At most 3000 frames with a 3 ms sleep after each, so a condition that never holds
			// fails after at least about nine seconds; it is tested once more after the loop, so a
			// last frame that makes it true still passes.
			for (int i = 0; i < 3000 && !condition(); i++)
			{
				Engine.Step();
				System.Threading.Thread.Sleep(3);
			}
			Assert.True(condition(), "timed out waiting for " + what);
		}

		/// <summary>The fields of the game's last request of that job.</summary>
		static System.Collections.Hashtable Sent(string code)
		{
			// Only requests made under this client's current SECURE_TOKEN count, so requests sent
			// under another token, such as the rival's, are skipped; Last throws when the game has
			// sent no such request.
			lock (GamePlayer.Servers.Job.Received)
				return GamePlayer.Servers.Job.Received.Last(r => r.Key == code && (string)r.Value["secure_token"] == PlayerPrefs.GetString("SECURE_TOKEN")).Value;
		}

		static bool Sends(string code)
		{
			// Unlike Sent, this matches requests under any token.
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Any(r => r.Key == code);
		}

		/// <summary>
		/// The result popup counts as shown only once its member name label has text, not as soon
		/// as the object exists.
		/// </summary>
		static void AwaitResult() { Await(() => Find("MyInfoResult/MemberName") != null && Label("MyInfoResult/MemberName") != "", "the result"); }

		/// <summary>The name of the picture a texture shows (a loaded one is named after its file).</summary>
		static string Picture(string texture) { return Find(texture).GetComponent<UITexture>().mainTexture.name; }

		/// <summary>
		/// A VS button counts as dimmed when the red channel of its background sprite's colour is
		/// below 1; the tests use it as the sign that the friend in that row cannot be invited.
		/// </summary>
		static bool Dimmed(string button) { return Find(button + "/Background").GetComponent<UISprite>().color.r < 1f; }

		[Fact]
		public void AnInvitationReachesTheOnlineFriendWhoseRejectionTheInviterIsTold()
		{
			OpenLobbyWithRival();
			// Row "00" lights up once the rival is online, while row "02" stays dimmed.
			Await(() => !Dimmed("00/VS_BTN"), "Junho Lee online");
			Assert.True(Dimmed("02/VS_BTN"));
			Click("00/VS_BTN");
			Await(() => rival.Offer != null, "the offer");
			// "1001" is the game member's id, the same one in the picture name "member1001".
			Assert.Equal("1001", rival.Offer.SenderId);
			Assert.Equal(PlayType.VocaLongTerm, rival.Offer.PlayType);
			rival.Offer.Reject(false);
			Await(() => Find("AlertMsgLabel") != null, "the alert");
			Assert.Equal("BAT_POPUP_DEF_REJECT", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
		}

		[Fact]
		public void AnInvitationAcceptedOnMainOpensTheWaitingPopupWithBothMembersAndTheBattleStartsWhenBothCountedDown()
		{
			StartAtLogin();
			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			// The rival is made only after the game's battle channel is open, so its offer is sent
			// to a connected game.
			RunUntil(() => BattleSocketManager.IsChannelOpened, "the battle channel");
			rival = new Rival("student2@example.com", "pass1234");
			// With the rival's own ready count held back, the test can show that the game's count
			// alone does not start the battle.
			rival.HoldRoundReady = true;
			rival.Channel.Offer(PlayType.VocaLongTerm, "1001");
			Await(() => Find("ACCEPT_BTN") != null, "the invitation bar");
			Assert.Contains("tp4110", Jobs());
			Assert.Equal("Junho Lee", ValueManagerBattle.Battle_RivalInfo["member_name"]);
			Click("ACCEPT_BTN");
			Await(() => Find("RivalInfo") != null, "the rival's panel");
			Assert.Equal("Minji Kim", Label("MyInfo/4.NameSheet/3.Name"));
			Assert.Equal("Junho Lee", Label("RivalInfo/4.NameSheet/3.Name"));
			Assert.Equal("15(75%)", Label("RivalInfo/Ranking/BattleRankingTxt"));
			Await(() => Picture("MyInfo/3.ProfilePhoto/member_image") == "member1001" && Picture("RivalInfo/4.NameSheet/2.Flag") == "flag_KR", "Minji's photo and Junho's flag");
			Await(() => rival.Values.ContainsKey("RoundReadyCount") && rival.Values["RoundReadyCount"] == 1, "the game's count");
			// Three seconds with only the game's count must leave the game on Main; the rival's
			// count at 815 is what starts VocaBattle.
			Engine.Run(3f);
			Assert.Equal("Main", Application.loadedLevelName);
			rival.Room.AddServerValue("RoundReadyCount", 1);
			Await(() => Application.loadedLevelName == "VocaBattle", "the battle");
		}

		[Fact]
		public void TwoMembersAskingForAQuickMatchAreMatched()
		{
			OpenLobbyWithRival();
			Click("QUICK_MATCH_BTN");
			Await(() => Find("RivalWaiting") != null, "the waiting popup");
			Assert.Null(Find("RivalInfo"));
			rival.Channel.OfferQuickMatch(PlayType.VocaLongTerm);
			Await(() => Find("RivalInfo/4.NameSheet/3.Name") != null && Label("RivalInfo/4.NameSheet/3.Name") == "Junho Lee", "the rival's panel");
			Await(() => Application.loadedLevelName == "VocaBattle", "the battle");
			// The rival must have been told that the game accepted the match.
			Assert.True(rival.Has("result Accept"));
		}

		/// <summary>The rival invites, the game accepts, and both reach the battle scene.</summary>
		void StartBattle(PlayType playType, string scene)
		{
			OpenLobbyWithRival();
			rival.Channel.Offer(playType, "1001");
			Await(() => Find("ACCEPT_BTN") != null, "the invitation bar");
			Click("ACCEPT_BTN");
			Await(() => Application.loadedLevelName == scene, scene);
		}

		/// <summary>Enters a cube and, once it has zoomed in, spells its word on the letter buttons.</summary>
		void Spell(string cube, string word)
		{
			Click(cube);
			Engine.Run(1f);
			foreach (char c in word)
				Click(Label("Button_Left/Label") == c.ToString() ? "Button_Left" : "Button_Right");
			Engine.Run(1f);
		}

		[Fact]
		public void VocaBattleWordsMoveTheBalanceBarAndABingoEndsTheBattleForBoth()
		{
			StartBattle(PlayType.VocaLongTerm, "VocaBattle");
			Await(() => Find("BattleBalanceBarPrefs") != null, "Ready-Go");
			UISlider bar = Find("BalanceBar").GetComponent<UISlider>();
			Await(() => Picture("MyPhoto") == "member1001", "Minji's photo on the bar");
			Spell("0", "apple");
			// The game's word is seen by the rival as -1 on the shared balance value.
			Await(() => rival.Values.TryGetValue("BalanceBarValue", out double v) && v == -1, "the rival to see the balance");
			Await(() => bar.sliderValue > 0.5f, "the bar to move");
			// One word moves the bar by 0.025 from its middle: 0.5 + 0.025 = 0.525; the rival's +1
			// at 864 brings it back to 0.5.
			Assert.Equal(0.525f, bar.sliderValue, 3);
			Assert.True(rival.Has("rpc SetCubeInfo"));
			rival.Room.AddServerValue("BalanceBarValue", 1);
			Await(() => bar.sliderValue == 0.5f, "the rival's answer on the bar");
			Spell("1", "book");
			Spell("2", "water");
			Await(() => rival.Values.ContainsKey("request_finish"), "the bingo");
			// The rival reports a score of 0, so the game's 3 points with a bingo win.
			rival.Score("0");
			AwaitResult();
			System.Collections.Hashtable sent = Sent("tp4120");
			Assert.Equal(new object[] { "3", "Y" }, new[] { sent["score"], sent["bingo_yn"] });
			Assert.True(rival.Has("room closed"));
			Assert.Equal("BattleLobby", Application.loadedLevelName);
			Assert.Equal("Junho Lee", Label("RivalInfoResult/MemberName"));
			Await(() => Picture("MyInfoResult/MemberProfile") == "member1001" && Picture("RivalInfoResult/MemberFlag") == "flag_KR", "the result's photo and flag");
			Assert.True(Find("MyInfoResult/WinParticle") != null && Find("MyInfoResult/Bingo") != null);
			Assert.Null(Find("RivalInfoResult/WinParticle"));
			// A win here shows 30 battle points; the loss at the end of TheBalanceBarEndsTheBattle
			// shows 10.
			Assert.Equal("30", Label("BattlePoint"));
		}

		/// <summary>Taps the die whose top face shows the word, as the player's tap command does.</summary>
		static void TapDie(string word)
		{
			// Only dice whose render layer is active and whose top face reads the word are
			// candidates; First throws when no die shows it.
			GameObject die = GameObject.FindGameObjectsWithTag("dice").First(d => d.GetComponent<Dice>().diceRenderLayer.activeSelf && d.GetComponent<Dice>().DiceTopFaceLabel() == word);
			// Every TapRecognizer on DiceController is raised with the die, at screen point zero.
			foreach (TapRecognizer r in Find("DiceController").GetComponents<TapRecognizer>()) r.Raise(die, Vector2.zero);
			Engine.Run(0.5f);
		}

		/// <summary>Once the dice are cast, taps the words in order.</summary>
		void MakeSentence(params string[] words)
		{
			// Waits for more dice than words, then lets them settle for two seconds before their
			// top faces are read.
			Await(() => GameObject.FindGameObjectsWithTag("dice").Length > words.Length, "the dice");
			Engine.Run(2f);
			foreach (string word in words) TapDie(word);
		}

		[Fact]
		public void SentenceBattleRoundsStartTogetherThreeSentencesWinItAndTheResultOffersARematch()
		{
			StartBattle(PlayType.SentenceLongTerm, "SentenceMakingBattle");
			Engine.Run(1f);
			Assert.Equal("member1001", Picture("MyRound/Texture"));
			Assert.Equal("", Label("SentenceQ"));
			// Rounds start only when the rival adds SentenceBattleStartSync; until then the
			// question label stays empty.
			rival.Room.AddServerValue("SentenceBattleStartSync", 1);
			Await(() => Label("SentenceQ") != "", "the first sentence");
			Assert.Equal("나는 매일 아침 학교에 간다", Label("SentenceQ"));
			MakeSentence("go", "to", "school", "every", "morning");
			Assert.True(rival.Has("rpc OnRemoveCorrectDice go"));
			Await(() => rival.Has("rpc OnSentenceClearAndRemoveAllDice"), "the rival told of the sentence");
			Assert.Equal("ico_victory_on", Find("MyRound/1").GetComponent<UISprite>().spriteName);
			Await(() => Label("SentenceQ") == "그녀는 밤에 책을 읽는다", "the next sentence");
			Engine.Run(2f);
			// The rival clearing a sentence moves the game on to the next one and marks the
			// rival's first round.
			rival.Room.RPC("OnSentenceClearAndRemoveAllDice");
			Await(() => Label("SentenceQ") == "우리는 방과 후에 축구를 한다", "the sentence after the rival's");
			Assert.Equal("ico_victory_on", Find("OtherRound/1").GetComponent<UISprite>().spriteName);
			MakeSentence("play", "soccer", "after", "school");
			MakeSentence("father", "drinks", "coffee", "every", "day");
			Await(() => rival.Has("rpc AllSentenceFinished"), "the end of the round");
			rival.Score("1");
			rival.Room.AddServerValue("OneRoundFinishValue", 1);
			AwaitResult();
			Assert.Equal("3", Sent("tp4120")["score"]);
			Assert.NotNull(Find("MyInfoResult/WinParticle"));
			RunUntil(() => Find("00") != null, "the lobby");
			// The old offer is cleared so that the wait below sees the rematch offer, not the
			// first one.
			rival.Offer = null;
			Click("REMATCH_BTN");
			Await(() => rival.Offer != null, "the rematch offer");
			Assert.Equal("1001", rival.Offer.SenderId);
			Engine.Step();
			// One more frame after the offer, and the result popup is gone.
			Assert.Null(Find("BattleResult(Clone)"));
		}

		[Fact]
		public void AMemberWhoDropsMidBattleLosesAndTheOtherGetsTheGamesOwnEnding()
		{
			StartBattle(PlayType.VocaLongTerm, "VocaBattle");
			// The rival drops mid-battle; the game sends a score of 0 yet is still shown as the
			// winner.
			rival.Dispose();
			Await(() => Find("AlertMsgLabel") != null, "the alert");
			Assert.Equal("BAT_POPUP_DEF_EXIT_ROOM", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
			Assert.Equal("0", Sent("tp4120")["score"]);
			AwaitResult();
			Assert.NotNull(Find("MyInfoResult/WinParticle"));
			Assert.Null(Find("RivalInfoResult/WinParticle"));
			RunUntil(() => Find("00") != null, "the lobby");
			Await(() => Dimmed("00/VS_BTN"), "Junho Lee shown offline");
		}

		[Fact]
		public void ASecondLoginOfTheSameMemberLogsTheFirstOut()
		{
			OpenLobbyWithRival();
			// A second login as the game's own member; using ends it after the checks.
			using (new Rival("student1@example.com", "pass1234"))
			{
				Await(() => Find("AlertMsgLabel") != null, "the alert");
				Assert.Equal("BAT_POPUP_DEF_DUPL_LOGOUT", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
				Click("OK");
				Await(() => Application.loadedLevelName == "Login", "the login");
				Assert.False(BattleSocketManager.IsChannelOpened);
			}
		}

		static void Alert(string key)
		{
			Await(() => Find("AlertMsgLabel") != null, key);
			Assert.Equal(key, Find("AlertMsgLabel").GetComponent<UILocalize>().key);
			Click("OK");
			Engine.Run(1f);
		}

		[Fact]
		public void AnOfferToAMemberOfflineNotTakingInvitationsOrBusyIsRefused()
		{
			OpenLobbyWithRival();
			Click("02/VS_BTN");
			Alert("BAT_POPUP_DEF_TRY_LATER");
			// The rival turns invitations off through job tp1053, so its row dims and the game's
			// offer is refused before anything reaches the rival.
			rival.Job("tp1053", new System.Collections.Hashtable { { "battle_invite_yn", "N" } });
			Await(() => Dimmed("00/VS_BTN"), "Junho Lee shown offline");
			Click("00/VS_BTN");
			Alert("BAT_POPUP_DEF_TRY_LATER");
			Assert.False(rival.Has("offer 1001 VO"));
			rival.Job("tp1053", new System.Collections.Hashtable { { "battle_invite_yn", "Y" } });
			// With invitations back on, the rival waiting for a quick match counts as busy.
			rival.Channel.OfferQuickMatch(PlayType.VocaLongTerm);
			Await(() => rival.Room != null, "the rival waiting for a match");
			Click("00/VS_BTN");
			Alert("BAT_POPUP_DEF_RIVAL_BUSY");
		}

		[Fact]
		public void AHostWhoseBoardCannotBeHadIsLeftWithTheExitMessage()
		{
			OpenLobbyWithRival();
			// With no board, the rival cannot host, and the game that accepted gets the exit-room
			// alert while the room closes.
			rival.Board = null;
			rival.Channel.Offer(PlayType.VocaLongTerm, "1001");
			Await(() => Find("ACCEPT_BTN") != null, "the invitation bar");
			Click("ACCEPT_BTN");
			Alert("BAT_POPUP_DEF_EXIT_ROOM");
			Await(() => rival.Has("room closed"), "the room to close");
		}

		[Fact]
		public void AnUnansweredInvitationBarRejectsAfterTenSecondsAndACanceledOneGoes()
		{
			OpenLobbyWithRival();
			rival.Channel.Offer(PlayType.SentenceLongTerm, "1001");
			Await(() => Find("ACCEPT_BTN") != null, "the invitation bar");
			Engine.Step();
			// A sentence-making offer shows the sentence-making icon on the invitation bar.
			Assert.Equal("library_view_studyicon_Sentencemaking", Find("BattleService").GetComponent<UISprite>().spriteName);
			Engine.Run(9f);
			// Nine seconds in, no rejection has gone yet; the wait below sees it come after ten.
			Assert.False(rival.Has("result Reject"));
			Await(() => rival.Has("result Reject"), "the rejection");
			Await(() => Find("ACCEPT_BTN") == null, "the bar to go");
			rival.Channel.Offer(PlayType.VocaLongTerm, "1001");
			Await(() => Find("ACCEPT_BTN") != null, "the second bar");
			// The rival leaving cancels its pending offer, and the bar goes.
			rival.Dispose();
			Await(() => Find("ACCEPT_BTN") == null, "the canceled bar to go");
		}

		[Fact]
		public void TheBalanceBarEndsTheBattleAtItsEndAndTheHigherScoreWins()
		{
			StartBattle(PlayType.VocaLongTerm, "VocaBattle");
			Await(() => Find("BattleBalanceBarPrefs") != null, "Ready-Go");
			UISlider bar = Find("BalanceBar").GetComponent<UISlider>();
			// The rival's 19 points move the bar 19 × 0.025 down from the middle: 0.5 − 0.475 =
			// 0.025, one step short of its end.
			rival.Room.AddServerValue("BalanceBarValue", 19);
			Await(() => bar.sliderValue < 0.1f, "the bar near its end");
			Assert.Equal(0.025f, bar.sliderValue, 3);
			Assert.False(Sends("tp4120"));
			// One more point reaches the end of the bar, which ends the battle: the game sends
			// score 0 without a bingo.
			rival.Room.AddServerValue("BalanceBarValue", 1);
			Await(() => Sends("tp4120"), "the game's score");
			Assert.Equal(new object[] { "0", "N" }, new[] { Sent("tp4120")["score"], Sent("tp4120")["bingo_yn"] });
			rival.Score("2");
			AwaitResult();
			Assert.Null(Find("MyInfoResult/WinParticle"));
			Assert.NotNull(Find("RivalInfoResult/WinParticle"));
			Assert.Equal("10", Label("BattlePoint"));
		}

		[Fact]
		public void ADiagonalIsABingoAndTwoCubesAreNot()
		{
			StartBattle(PlayType.VocaLongTerm, "VocaBattle");
			Await(() => Find("BattleBalanceBarPrefs") != null, "Ready-Go");
			Spell("0", "apple");
			// Cubes 0 and 4 alone make no bingo; with 8, which the test counts as finishing a
			// diagonal, the game asks to finish.
			Spell("4", "friend");
			Engine.Run(2f);
			Assert.False(rival.Values.ContainsKey("request_finish"));
			Spell("8", "window");
			Await(() => rival.Values.ContainsKey("request_finish"), "the bingo");
			Await(() => Sends("tp4120"), "the game's score");
			Assert.Equal(new object[] { "3", "Y" }, new[] { Sent("tp4120")["score"], Sent("tp4120")["bingo_yn"] });
		}
	
		[Fact]
		public void ABattleItemFromTheTrayReachesTheRivalAndTheRivalsReachesTheGame()
		{
			StartBattle(PlayType.VocaLongTerm, "VocaBattle");
			Await(() => Find("MakeItemButton") != null, "the item tray");
			// Several item buttons exist; the one whose effect label reads ITM004 is the ink, with
			// three in stock, and using it leaves two.
			GameObject ink = Engine.LiveObjects().First(g => g.name == "MakeItemButton" && g.transform.Find("ItemEffect").GetComponent<UILabel>().text == "ITM004");
			Assert.Equal("3", ink.transform.Find("ItemCount").GetComponent<UILabel>().text);
			ink.SendMessage("OnClick");
			Await(() => rival.Has("rpc UseItem ITEM_BLACK_INK"), "the ink at the rival");
			Assert.Equal("2", ink.transform.Find("ItemCount").GetComponent<UILabel>().text);
			// The game's own ink shows no ink effect on its side; only the rival's use at 1065
			// brings one up.
			Assert.Null(Find("_Item_Black_Ink(Clone)"));
			rival.Room.RPC("UseItem", "ITEM_BLACK_INK");
			Await(() => Find("_Item_Black_Ink(Clone)") != null, "the rival's ink");
		}
	}
}

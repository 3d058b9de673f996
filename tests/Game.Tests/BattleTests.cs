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
		Rival rival;
		static System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
		public BattleTests() { Engine.Log = (t, x) => { lock (log) log.Add(x); }; }

		public override void Dispose()
		{
			if (rival != null) rival.Dispose();
			System.IO.File.WriteAllLines("/tmp/battle-log.txt", log);
			base.Dispose();
		}

		void OpenLobbyWithRival()
		{
			OpenFromMain("BattleBtn", "BattleLobby");
			rival = new Rival("student2@example.com", "pass1234");
			RunUntil(() => Find("00") != null, "the ranking rows");
		}

		/// <summary>Runs frames, a few milliseconds apart, until the condition holds: what comes over the sockets takes real time.</summary>
		static void Await(System.Func<bool> condition, string what)
		{
			for (int i = 0; i < 3000 && !condition(); i++)
			{
				Engine.Step();
				System.Threading.Thread.Sleep(3);
			}
			Assert.True(condition(), "timed out waiting for " + what + " " + string.Join(";", log));
		}

		static bool Dimmed(string button) { return Find(button + "/Background").GetComponent<UISprite>().color.r < 1f; }

		[Fact]
		public void AnInvitationReachesTheOnlineFriendWhoseRejectionTheInviterIsTold()
		{
			OpenLobbyWithRival();
			Await(() => !Dimmed("00/VS_BTN"), "Junho Lee online");
			Assert.True(Dimmed("02/VS_BTN"));
			Click("00/VS_BTN");
			Await(() => rival.Offer != null, "the offer");
			Assert.Equal("1001", rival.Offer.SenderId);
			Assert.Equal(PlayType.VocaLongTerm, rival.Offer.PlayType);
			rival.Offer.Reject(false);
			Await(() => Find("AlertMsgLabel") != null, "the alert");
			Assert.Equal("BAT_POPUP_DEF_REJECT", Find("AlertMsgLabel").GetComponent<UILocalize>().key);
		}
	
		[Fact]
		public void AcceptingAnInvitationOpensTheWaitingPopupWithBothMembers()
		{
			OpenLobbyWithRival();
			rival.Channel.Offer(PlayType.VocaLongTerm, "1001");
			Await(() => Find("ACCEPT_BTN") != null, "the invitation bar");
			Assert.Contains("tp4110", Jobs());
			Assert.Equal("Junho Lee", ValueManagerBattle.Battle_RivalInfo["member_name"]);
			Click("ACCEPT_BTN");
			Await(() => Find("RivalInfo") != null, "the rival's panel");
			Assert.Equal("Minji Kim", Label("MyInfo/4.NameSheet/3.Name"));
			Assert.Equal("Junho Lee", Label("RivalInfo/4.NameSheet/3.Name"));
			Assert.Equal("15(75%)", Label("RivalInfo/Ranking/BattleRankingTxt"));
			Await(() => Application.loadedLevelName == "VocaBattle", "the battle");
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
			Spell("0", "apple");
			Await(() => rival.Values.TryGetValue("BalanceBarValue", out double v) && v == -1, "the rival to see the balance");
			Await(() => bar.sliderValue > 0.5f, "the bar to move");
			Assert.Equal(0.525f, bar.sliderValue, 3);
			Assert.True(rival.Has("rpc SetCubeInfo"));
			rival.Room.AddServerValue("BalanceBarValue", 1);
			Await(() => bar.sliderValue == 0.5f, "the rival's answer on the bar");
			Spell("1", "book");
			Spell("2", "water");
			Await(() => rival.Values.ContainsKey("request_finish"), "the bingo");
			rival.Job("tp4120", new System.Collections.Hashtable { { "room_id", rival.Room.RoomId }, { "round_no", "1" }, { "score", "0" }, { "bingo_yn", "N" } });
			Await(() => Find("MyInfoResult/MemberName") != null && Label("MyInfoResult/MemberName") != "", "the result");
			System.Collections.Hashtable sent = GamePlayer.Servers.Job.Received.Last(r => r.Key == "tp4120" && (string)r.Value["secure_token"] == PlayerPrefs.GetString("SECURE_TOKEN")).Value;
			Assert.Equal(new object[] { "3", "Y" }, new[] { sent["score"], sent["bingo_yn"] });
			Assert.True(rival.Has("room closed"));
			Assert.Equal("BattleLobby", Application.loadedLevelName);
			Assert.Equal("Junho Lee", Label("RivalInfoResult/MemberName"));
			Assert.True(Find("MyInfoResult/WinParticle") != null && Find("MyInfoResult/Bingo") != null);
			Assert.Null(Find("RivalInfoResult/WinParticle"));
			Assert.Equal("30", Label("BattlePoint"));
		}
	}
}

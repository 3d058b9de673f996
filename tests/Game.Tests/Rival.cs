using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Text;
using com.timecontents.tp.client;
using GameServer;
using Player;

namespace Game.Tests
{
	/// <summary>
	/// The other member of a battle. The engine is static, so a second game cannot run in the test's
	/// process: this member logs in over HTTP and plays through the battle client library as a second
	/// channel, taking the room's handshake as BattleSocketManager does, while the game under test runs
	/// its own code. What reaches it (offers, results, RPCs, server values) is kept in Seen.
	/// </summary>
	public sealed class Rival : IDisposable
	{
		public readonly string MemberNo;
		public readonly TpChannel Channel;
		public readonly ConcurrentQueue<string> Seen = new ConcurrentQueue<string>();
		public readonly ConcurrentDictionary<string, double> Values = new ConcurrentDictionary<string, double>();
		/// <summary>The floors of each cube when this member is the room's host.</summary>
		public int[] Board = { 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		/// <summary>Set: this member does not count down in the waiting room until the test adds RoundReadyCount.</summary>
		public bool HoldRoundReady;
		public volatile OfferEventArgs Offer;
		public volatile TpRoom Room;
		readonly string token;

		public Rival(string email, string password)
		{
			Hashtable login = Job("tp1010", new Hashtable { { "member_email", email }, { "member_pwd", password } });
			token = (string)login["secure_token"];
			MemberNo = login["login_member_no"].ToString();
			Channel = new TpChannel(token);
			Channel.Connect((string)login["session_server_ep"]);
			Channel.OnOffer += (s, e) => { Offer = e; See("offer " + e.SenderId + " " + e.PlayType); };
			Channel.OnOfferCanceled += (s, e) => See("canceled");
			Channel.OnOfferResult += (s, e) => See("result " + e.OfferResult);
			Channel.OnDisconnecting += (s, e) => See("disconnecting");
			Channel.OnJoined += (s, e) => Joined(e.Room);
			Channel.OnSessionInit += (s, e) => See("init");
		}

		public bool Has(string seen) { return Seen.Contains(seen); }

		/// <summary>A job of the job server, sent as the game sends it, with this member's session.</summary>
		public Hashtable Job(string code, Hashtable fields)
		{
			if (token != null) fields["secure_token"] = token;
			using (var http = new HttpClient())
			{
				var body = new StringContent(JsonHash.Write(fields), Encoding.UTF8, "application/json");
				string text = http.PostAsync("http://127.0.0.1:" + GamePlayer.Servers.Job.Port + "/tp/interface/" + code, body).Result.Content.ReadAsStringAsync().Result;
				return (Hashtable)JsonHash.Parse(text);
			}
		}

		/// <summary>This member's score in the room (tp4120), as its battle scene sends it at the end.</summary>
		public void Score(string score)
		{
			Job("tp4120", new Hashtable { { "room_id", Room.RoomId }, { "round_no", "1" }, { "score", score } });
		}

		void See(string what) { Seen.Enqueue(what); }

		void Joined(TpRoom room)
		{
			Room = room;
			room.setRPCTarget(this);
			room.OnStateChanged += (s, e) =>
			{
				See("states " + string.Join(",", e.JoinedList.Select(x => x.SessionState)));
				if (e.JoinedList.Length < 2) return;
				SessionStateType me = e.MySession.SessionState, other = e.OtherSession.SessionState;
				if (me == SessionStateType.CONNECTED && other == SessionStateType.CONNECTED) room.SessionState = SessionStateType.READY;
				else if (me == SessionStateType.READY && other == SessionStateType.READY)
				{
					if (room.PlayType == PlayType.VocaLongTerm && e.JoinedList[0].SessionId != MemberNo)
						Board = ((double[])room.RPC("GetNineOwnCheck")).Select(d => (int)d).ToArray();
					room.GetSentList();
					room.SessionState = SessionStateType.READY_COMPLETE;
				}
				else if (me == SessionStateType.READY_COMPLETE && other == SessionStateType.READY_COMPLETE && !HoldRoundReady) room.AddServerValue("RoundReadyCount", 1);
			};
			room.OnServerValueChanged += (s, e) =>
			{
				Values[e.Name] = (double)e.Value;
				if (e.Name == "RoundReadyCount" && (double)e.Value == 2) room.SessionState = SessionStateType.ROUND_READY;
			};
			room.OnClose += (s, e) => See("room closed");
			See("joined " + room.PlayType);
		}

		[RPCMethod] int[] GetNineOwnCheck() { See("rpc GetNineOwnCheck"); return Board; }
		[RPCMethod] void SetCubeInfo(string cube) { See("rpc SetCubeInfo"); }
		[RPCMethod] void UseItem(string item) { See("rpc UseItem " + item); }
		[RPCMethod] string GetRivalBattlePoint() { return "0"; }
		[RPCMethod] void OnRemoveCorrectDice(string word) { See("rpc OnRemoveCorrectDice " + word); }
		[RPCMethod] void OnSentenceClearAndRemoveAllDice() { See("rpc OnSentenceClearAndRemoveAllDice"); }
		[RPCMethod] void AllSentenceFinished() { See("rpc AllSentenceFinished"); }

		public void Dispose()
		{
			if (Room != null) Room.Dispose();
			Channel.Dispose();
		}
	}
}

// Stand-in for the game's battle session server: channels and presence, offers and quick match, rooms with their states, server values and RPC relay, the battle words.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// One endpoint (HttpListener WebSockets), one JSON object per message ({"t": type, ...}; requests
	/// carry "id" and get {"t":"ret","id","v"|"err"}). A socket's first request says what it is: "init"
	/// with the secure token makes it the member's channel, "room" with the token and a room id makes it
	/// the member's socket in that room. The server speaks only after a socket's first request. All
	/// state lives under one lock (who holds a channel is also kept apart, for the job server to read);
	/// each socket sends in order on a queue of its own.
	/// </summary>
	public class SessionServer : IDisposable
	{
		const string WordsFile = "battle_words.json";

		readonly object _sync = new object();
		readonly JsonObject _words;
		readonly Dictionary<string, Member> _members = new Dictionary<string, Member>();
		readonly Dictionary<int, Offer> _offers = new Dictionary<int, Offer>();
		readonly HashSet<Peer> _peers = new HashSet<Peer>();
		readonly ConcurrentDictionary<string, bool> _online = new ConcurrentDictionary<string, bool>();
		int _lastOffer, _lastRoom = 100000;
		HttpListener _listener;

		public SessionServer(string dataDir)
		{
			var path = Path.Combine(dataDir, WordsFile);
			_words = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path), documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject() : new JsonObject();
		}

		/// <summary>Secure token to member_no; null refuses the channel.</summary>
		public Func<string, string> ResolveSecureToken { get; set; }

		/// <summary>Whether a member takes invitations; an offer to one who does not times out.</summary>
		public Func<string, bool> Invitable { get; set; }

		/// <summary>Told of each room made: its id, play type and members.</summary>
		public Action<string, string, string[]> RoomMade { get; set; }

		/// <summary>Whether the member holds a channel (read without the server's lock).</summary>
		public bool IsOnline(string memberNo) { return _online.ContainsKey(memberNo); }

		public string Endpoint { get; private set; }

		public void Start(int port = 0)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			_listener = new HttpListener();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			Endpoint = "ws://127.0.0.1:" + port + "/session";
			Task.Run(() => Listen(_listener));
		}

		public void Dispose()
		{
			if (_listener == null) return;
			_listener.Close();
			_listener = null;
			lock (_sync) foreach (var peer in _peers) peer.Abort();
		}

		class Member
		{
			public string No;
			public Peer Channel, RoomPeer;
			public string Presence = "None", State;
			public Room Room;
		}

		class Offer
		{
			public int Id;
			public Member From, To;
			public string PlayType;
		}

		class Room
		{
			public string Id, PlayType;
			public bool Quick;
			public readonly List<Member> Members = new List<Member>();
			public readonly Dictionary<string, double> Values = new Dictionary<string, double>();
		}

		class Peer
		{
			readonly WebSocket _ws;
			Task _sending = Task.CompletedTask;

			public Peer(WebSocket ws) { _ws = ws; }

			public Member Member;
			public bool InRoom;

			public void Put(JsonObject message)
			{
				var bytes = Encoding.UTF8.GetBytes(message.ToJsonString());
				Then(() => _ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None));
			}

			public void Drop() { Then(() => _ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None)); }

			public void Abort() { _ws.Abort(); }

			void Then(Func<Task> send)
			{
				lock (this)
					_sending = _sending.ContinueWith(t =>
					{
						try { if (_ws.State == WebSocketState.Open || _ws.State == WebSocketState.CloseReceived) send().Wait(); }
						catch (Exception) { }
					}, TaskScheduler.Default);
			}
		}

		async Task Listen(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				if (context.Request.IsWebSocketRequest) _ = Serve(context);
				else
				{
					context.Response.StatusCode = 400;
					context.Response.Close();
				}
			}
		}

		async Task Serve(HttpListenerContext context)
		{
			WebSocket ws;
			try { ws = (await context.AcceptWebSocketAsync(null)).WebSocket; }
			catch (Exception) { return; }
			var peer = new Peer(ws);
			lock (_sync) _peers.Add(peer);
			var buffer = new byte[4096];
			var message = new MemoryStream();
			try
			{
				while (true)
				{
					var got = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (got.MessageType == WebSocketMessageType.Close) break;
					message.Write(buffer, 0, got.Count);
					if (!got.EndOfMessage) continue;
					var text = Encoding.UTF8.GetString(message.ToArray());
					message.SetLength(0);
					lock (_sync)
						try { Receive(peer, JsonNode.Parse(text).AsObject()); }
						catch (Exception) { }
				}
			}
			catch (Exception) { }
			lock (_sync)
			{
				_peers.Remove(peer);
				Closed(peer);
			}
			peer.Drop();
		}

		void Receive(Peer peer, JsonObject m)
		{
			var t = (string)m["t"];
			var id = m["id"] == null ? 0 : (int)m["id"];
			if (t == "init" || t == "room")
			{
				Hello(peer, m, id, t == "room");
				return;
			}
			var member = peer.Member;
			if (member == null) return;
			if (!peer.InRoom)
			{
				if (member.Channel == peer) OnChannel(member, t, m);
				return;
			}
			var room = member.Room;
			if (room == null || member.RoomPeer != peer) return;
			var other = room.Members.FirstOrDefault(x => x != member && x.RoomPeer != null);
			switch (t)
			{
				case "state":
					member.State = (string)m["st"];
					SendStates(room);
					break;
				case "set":
				case "add":
					var name = (string)m["n"];
					double old;
					room.Values.TryGetValue(name, out old);
					room.Values[name] = (t == "add" ? old : 0) + (double)m["v"];
					var changed = new JsonObject { ["t"] = "val", ["n"] = name, ["v"] = room.Values[name] };
					foreach (var x in room.Members) if (x.RoomPeer != null) x.RoomPeer.Put(changed);
					break;
				case "rpc":
					if (other == null) Reply(peer, id, null, "the other member is not in the room");
					else other.RoomPeer.Put(m);
					break;
				case "ret":
					if (other != null) other.RoomPeer.Put(m);
					break;
				case "sents":
					var list = _words[room.PlayType];
					Reply(peer, id, new JsonObject { ["list"] = list == null ? new JsonArray() : list.DeepClone() });
					break;
				case "close":
					foreach (var x in room.Members) x.State = "CLOSED";
					SendStates(room);
					foreach (var x in room.Members) x.Room = null;
					break;
			}
		}

		void Hello(Peer peer, JsonObject m, int id, bool inRoom)
		{
			var resolve = ResolveSecureToken;
			var no = resolve == null ? null : resolve((string)m["token"]);
			Member member;
			if (no == null)
			{
				Reply(peer, id, null, "unknown secure token");
				return;
			}
			if (!_members.TryGetValue(no, out member)) _members[no] = member = new Member { No = no };
			peer.Member = member;
			peer.InRoom = inRoom;
			if (inRoom)
			{
				if (member.Room == null || member.Room.Id != (string)m["room"])
				{
					peer.Member = null;
					Reply(peer, id, null, "not a member of room " + m["room"]);
					return;
				}
				member.RoomPeer = peer;
				member.State = "CONNECTED";
				Reply(peer, id, member.Room.Id);
				SendStates(member.Room);
				return;
			}
			var old = member.Channel;
			if (old != null)
			{
				old.Member = null;
				old.Put(new JsonObject { ["t"] = "dup" });
				Task.Delay(1000).ContinueWith(x => old.Drop());
				CancelOffers(member);
			}
			member.Channel = peer;
			_online[no] = true;
			Reply(peer, id, no);
		}

		void OnChannel(Member member, string t, JsonObject m)
		{
			var playType = (string)m["pt"];
			switch (t)
			{
				case "presence":
					member.Presence = (string)m["st"];
					break;
				case "offer":
					Member to;
					_members.TryGetValue((string)m["to"] ?? "", out to);
					if (Busy(member) || to == member || (to != null && Busy(to))) Result(member, "Rejected");
					else if (to == null || to.Channel == null || (Invitable != null && !Invitable(to.No))) Result(member, "TimeOut");
					else
					{
						var offer = new Offer { Id = ++_lastOffer, From = member, To = to, PlayType = playType };
						_offers[offer.Id] = offer;
						to.Channel.Put(new JsonObject { ["t"] = "offer", ["offer"] = offer.Id, ["from"] = member.No, ["pt"] = playType });
					}
					break;
				case "quick":
					if (Busy(member))
					{
						Result(member, "Rejected");
						break;
					}
					var waiting = _members.Values.Select(x => x.Room).FirstOrDefault(r => r != null && r.Quick && r.PlayType == playType);
					if (waiting == null)
					{
						Join(new Room { Id = (++_lastRoom).ToString(), PlayType = playType, Quick = true }, member);
						break;
					}
					waiting.Quick = false;
					Join(waiting, member);
					SendStates(waiting);
					foreach (var x in waiting.Members) Result(x, "Accept");
					break;
				case "answer":
					Offer answered;
					if (!_offers.TryGetValue((int)m["offer"], out answered) || answered.To != member) break;
					_offers.Remove(answered.Id);
					if ((bool)m["ok"])
					{
						Join(new Room { Id = (++_lastRoom).ToString(), PlayType = answered.PlayType }, answered.From, member);
						Result(answered.From, "Accept");
					}
					else Result(answered.From, (bool)m["busy"] ? "Rejected" : "Reject");
					break;
			}
		}

		void Closed(Peer peer)
		{
			var member = peer.Member;
			if (member == null) return;
			if (peer.InRoom)
			{
				if (member.RoomPeer != peer) return;
				member.RoomPeer = null;
				if (member.Room != null) Leave(member);
				return;
			}
			if (member.Channel != peer) return;
			member.Channel = null;
			_online.TryRemove(member.No, out _);
			CancelOffers(member);
			if (member.Room != null && member.RoomPeer == null) Leave(member);
		}

		bool Busy(Member member)
		{
			return member.Room != null || _offers.Values.Any(o => o.From == member || o.To == member);
		}

		void CancelOffers(Member member)
		{
			foreach (var offer in _offers.Values.Where(o => o.From == member || o.To == member).ToList())
			{
				_offers.Remove(offer.Id);
				if (offer.From == member && offer.To.Channel != null) offer.To.Channel.Put(new JsonObject { ["t"] = "canceled" });
				if (offer.To == member) Result(offer.From, "Cancel");
			}
		}

		void Join(Room room, params Member[] members)
		{
			foreach (var member in members)
			{
				room.Members.Add(member);
				member.Room = room;
				member.RoomPeer = null;
				member.State = "JOINED";
			}
			if (RoomMade != null && room.Members.Count == 2) RoomMade(room.Id, room.PlayType, room.Members.Select(x => x.No).ToArray());
			var joined = new JsonObject { ["t"] = "joined", ["room"] = room.Id, ["pt"] = room.PlayType, ["list"] = States(room) };
			foreach (var member in members) if (member.Channel != null) member.Channel.Put(joined);
		}

		void Leave(Member member)
		{
			var room = member.Room;
			member.Room = null;
			room.Members.Remove(member);
			room.Quick = room.Quick && room.Members.Count > 0;
			SendStates(room);
		}

		static JsonArray States(Room room)
		{
			return new JsonArray(room.Members.Select(x => (JsonNode)new JsonObject { ["id"] = x.No, ["st"] = x.State }).ToArray());
		}

		static void SendStates(Room room)
		{
			var states = new JsonObject { ["t"] = "state", ["list"] = States(room) };
			foreach (var x in room.Members) if (x.RoomPeer != null) x.RoomPeer.Put(states);
		}

		static void Result(Member member, string result)
		{
			if (member.Channel != null) member.Channel.Put(new JsonObject { ["t"] = "result", ["r"] = result });
		}

		static void Reply(Peer peer, int id, JsonNode value, string error = null)
		{
			var reply = new JsonObject { ["t"] = "ret", ["id"] = id };
			if (error != null) reply["err"] = error;
			else reply["v"] = value;
			peer.Put(reply);
		}
	}
}

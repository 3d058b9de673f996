// Stand-in for the TP battle client library: a two-member battle room (states, server values, RPC, battle words).
namespace com.timecontents.tp.client
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Text.Json.Nodes;
	using System.Threading.Tasks;
	using com.timecontents.tp.message;

	/// <summary>
	/// A room has its own socket. The server keeps the members' states and the server values and sends
	/// every change to both members. RPC runs on the other member's target and blocks until its reply;
	/// incoming RPCs run in order on a queue of their own, apart from the event queue, so an event
	/// handler that waits for an RPC never holds up the other side's RPC.
	/// </summary>
	public class TpRoom : TpConnection
	{
		readonly object _serveLock = new object();
		readonly string _myId;
		Task _serving = Task.CompletedTask;
		volatile Session[] _joined;
		volatile object _target;

		internal TpRoom(string roomId, PlayType playType, string myId, Session[] joined)
		{
			RoomId = roomId;
			PlayType = playType;
			_myId = myId;
			_joined = joined;
		}

		public event EventHandler<StateChangedEventArgs> OnStateChanged;
		public event EventHandler<ServerValueChangedEventArgs> OnServerValueChanged;

		public string RoomId { get; private set; }
		public PlayType PlayType { get; private set; }

		/// <summary>The members in joining order; [0] is the host.</summary>
		public Session[] JoinedList { get { return _joined; } }

		public Session MySession { get { return Array.Find(_joined, s => s.SessionId == _myId); } }

		/// <summary>This member's state in the room; a set is sent to the server, which sends it back to both.</summary>
		public SessionStateType SessionState
		{
			get
			{
				var mine = MySession;
				return mine == null ? SessionStateType.CLOSED : mine.SessionState;
			}
			set { Send(new JsonObject { ["t"] = "state", ["st"] = value.ToString() }); }
		}

		public void setRPCTarget(object target) { _target = target; }

		/// <summary>
		/// Runs the [RPCMethod] method of that name on the other member's target; numbers come back as double.
		/// A call that cannot be made or answered (the room closed, the other member gone, the method missing or
		/// throwing) gives null: the game makes calls from thread-pool threads, where Unity only logs a throw.
		/// </summary>
		public object RPC(string method, params object[] args)
		{
			var a = new JsonArray((args ?? new object[0]).Select(ToJson).ToArray());
			try { return ToValue(Call(new JsonObject { ["t"] = "rpc", ["m"] = method, ["a"] = a })); }
			catch (Exception) { return null; }
		}

		public void SetServerValue(string name, object value)
		{
			Send(new JsonObject { ["t"] = "set", ["n"] = name, ["v"] = Convert.ToDouble(value, CultureInfo.InvariantCulture) });
		}

		public void AddServerValue(string name, double value)
		{
			Send(new JsonObject { ["t"] = "add", ["n"] = name, ["v"] = value });
		}

		/// <summary>The battle's words or sentences, under "list".</summary>
		public TpMessage GetSentList()
		{
			var v = Call(new JsonObject { ["t"] = "sents" });
			return new TpMessage { ["list"] = ToValue(v["list"]) };
		}

		/// <summary>Asks the server to close the room: both members get CLOSED, then OnClose; a room already closed, nothing.</summary>
		public void RequestClose() { if (IsAlive) Send(new JsonObject { ["t"] = "close" }); }

		/// <summary>Leaves the room; the other member sees a JoinedList of one.</summary>
		public void Close() { Shut(); }

		internal void Connect(string endpoint, string token)
		{
			Open(endpoint, new JsonObject { ["t"] = "room", ["token"] = token, ["room"] = RoomId });
		}

		internal static Session[] ToSessions(JsonNode list)
		{
			return list.AsArray().Select(s => new Session((string)s["id"], Enum.Parse<SessionStateType>((string)s["st"]))).ToArray();
		}

		protected override void Handle(JsonObject message)
		{
			switch ((string)message["t"])
			{
				case "state":
					var joined = ToSessions(message["list"]);
					_joined = joined;
					var mine = MySession;
					var e = new StateChangedEventArgs(joined, mine, joined.FirstOrDefault(s => s != mine));
					Post(() => { var h = OnStateChanged; if (h != null) h(this, e); });
					if (mine == null || mine.SessionState == SessionStateType.CLOSED) Task.Run(() => Shut());
					break;
				case "val":
					var changed = new ServerValueChangedEventArgs((string)message["n"], (double)message["v"]);
					Post(() => { var h = OnServerValueChanged; if (h != null) h(this, changed); });
					break;
				case "rpc":
					lock (_serveLock) _serving = _serving.ContinueWith(t => Serve(message), TaskScheduler.Default);
					break;
			}
		}

		void Serve(JsonObject message)
		{
			var reply = new JsonObject { ["t"] = "ret", ["id"] = (int)message["id"] };
			try
			{
				var name = (string)message["m"];
				var args = message["a"].AsArray().Select(ToValue).ToArray();
				var target = _target;
				var method = target == null ? null : target.GetType()
					.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.IsDefined(typeof(RPCMethodAttribute), true) && m.GetParameters().Length == args.Length);
				if (method == null) throw new MissingMethodException("no [RPCMethod] " + name + " on the target");
				var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
				for (var i = 0; i < args.Length; i++)
					if (args[i] != null && !types[i].IsInstanceOfType(args[i])) args[i] = Convert.ChangeType(args[i], types[i], CultureInfo.InvariantCulture);
				reply["v"] = ToJson(method.Invoke(target, args));
			}
			catch (Exception ex)
			{
				reply["err"] = (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex).Message;
			}
			try { Send(reply); }
			catch (Exception) { }
		}
	}
}

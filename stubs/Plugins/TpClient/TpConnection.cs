// Stand-in for the TP battle client library: the WebSocket to the session server that a channel and a room each hold.
namespace com.timecontents.tp.client
{
	using System;
	using System.Collections.Concurrent;
	using System.Linq;
	using System.Text.Json;
	using System.Text.Json.Nodes;
	using System.Threading;
	using System.Threading.Tasks;
	using WebSocketSharp;

	/// <summary>
	/// One socket, one JSON object per message: {"t": type, ...}. A request carries an "id" and is
	/// answered by {"t":"ret","id","v"} or {"t":"ret","id","err"}; the reply completes the waiting
	/// caller straight from the socket's thread. Everything else becomes an event raised in arrival
	/// order on a queue of its own (thread-pool threads), which starts when the owner opens it, so a
	/// handler may attach more handlers or block on a request without holding up the socket.
	/// </summary>
	public abstract class TpConnection : IDisposable
	{
		static readonly TimeSpan CallTimeout = TimeSpan.FromSeconds(15);

		readonly object _sync = new object();
		readonly ConcurrentDictionary<int, TaskCompletionSource<JsonObject>> _calls = new ConcurrentDictionary<int, TaskCompletionSource<JsonObject>>();
		readonly TaskCompletionSource<bool> _gate = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
		Task _events;
		EventHandler _onSessionInit;
		WebSocket _ws;
		int _lastId;
		volatile bool _disposed;

		protected TpConnection() { _events = _gate.Task; }

		public event EventHandler OnOpen;
		public event EventHandler<CloseEventArgs> OnClose;
		public event EventHandler<ErrorEventArgs> OnError;

		public event EventHandler OnSessionInit
		{
			add
			{
				lock (_sync) _onSessionInit += value;
				SessionInitAttached();
			}
			remove { lock (_sync) _onSessionInit -= value; }
		}

		public bool IsAlive { get { return !_disposed && _ws != null && _ws.ReadyState == WebSocketState.Open; } }

		public void Dispose()
		{
			_disposed = true;
			Shut();
		}

		protected virtual void SessionInitAttached() { }

		protected abstract void Handle(JsonObject message);

		/// <summary>Connects, then asks the server to take this socket (init or room); throws on refusal.</summary>
		protected JsonNode Open(string endpoint, JsonObject hello)
		{
			_ws = new WebSocket(endpoint);
			_ws.Log.Output = (data, path) => { };
			_ws.OnOpen += (s, e) => Post(() => { var h = OnOpen; if (h != null) h(this, e); });
			_ws.OnMessage += Receive;
			_ws.OnError += (s, e) => Post(() => { var h = OnError; if (h != null) h(this, e); });
			_ws.OnClose += (s, e) =>
			{
				foreach (var id in _calls.Keys.ToList()) Reply(id, new JsonObject { ["err"] = "connection closed" });
				Post(() => { var h = OnClose; if (h != null) h(this, e); });
			};
			_ws.Connect();
			if (_ws.ReadyState != WebSocketState.Open) throw new InvalidOperationException("cannot connect to " + endpoint);
			var v = Call(hello);
			Post(() => { var h = _onSessionInit; if (h != null) h(this, EventArgs.Empty); });
			return v;
		}

		/// <summary>Starts raising the queued events.</summary>
		internal void OpenEvents() { _gate.TrySetResult(true); }

		protected void Post(Action raise)
		{
			lock (_sync)
				_events = _events.ContinueWith(t =>
				{
					if (_disposed) return;
					try { raise(); }
					catch (Exception) { }
				}, TaskScheduler.Default);
		}

		protected void Send(JsonObject message)
		{
			if (!IsAlive) throw new InvalidOperationException("the connection is closed");
			_ws.Send(message.ToJsonString());
		}

		/// <summary>Sends a request and blocks until its reply; returns the reply's value.</summary>
		protected JsonNode Call(JsonObject message)
		{
			var id = Interlocked.Increment(ref _lastId);
			var reply = new TaskCompletionSource<JsonObject>(TaskCreationOptions.RunContinuationsAsynchronously);
			_calls[id] = reply;
			message["id"] = id;
			try
			{
				Send(message);
				if (!reply.Task.Wait(CallTimeout)) throw new TimeoutException((string)message["t"] + " got no reply");
			}
			finally { _calls.TryRemove(id, out _); }
			var err = reply.Task.Result["err"];
			if (err != null) throw new InvalidOperationException((string)err);
			return reply.Task.Result["v"];
		}

		protected void Shut()
		{
			var ws = _ws;
			if (ws != null && (ws.ReadyState == WebSocketState.Open || ws.ReadyState == WebSocketState.Connecting)) ws.Close();
		}

		void Receive(object sender, MessageEventArgs e)
		{
			try
			{
				var message = JsonNode.Parse(e.Data).AsObject();
				if ((string)message["t"] == "ret") Reply((int)message["id"], message);
				else Handle(message);
			}
			catch (Exception) { }
		}

		void Reply(int id, JsonObject message)
		{
			TaskCompletionSource<JsonObject> reply;
			if (_calls.TryRemove(id, out reply)) reply.TrySetResult(message);
		}

		/// <summary>JSON to plain values: numbers become double, arrays of numbers double[], other arrays List, objects Dictionary.</summary>
		internal static object ToValue(JsonNode node)
		{
			if (node == null) return null;
			if (node is JsonObject)
				return ((JsonObject)node).ToDictionary(p => p.Key, p => ToValue(p.Value));
			if (node is JsonArray)
			{
				var items = ((JsonArray)node).Select(ToValue).ToList();
				return items.All(i => i is double) ? (object)items.Cast<double>().ToArray() : items;
			}
			switch (node.GetValueKind())
			{
				case JsonValueKind.String: return node.GetValue<string>();
				case JsonValueKind.Number: return node.GetValue<double>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		internal static JsonNode ToJson(object value)
		{
			return value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType());
		}
	}
}

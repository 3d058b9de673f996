// Stand-in for the TP battle client library: the member's channel to the session server (presence, offers, joining rooms).
namespace com.timecontents.tp.client
{
	using System;
	using System.Text.Json.Nodes;
	using System.Threading.Tasks;

	/// <summary>
	/// Connect blocks until the server has taken the secure token; OnOpen and OnSessionInit follow on
	/// the event queue, which starts when an OnSessionInit handler is attached (the game attaches its
	/// handlers after Connect) or a second later.
	/// </summary>
	public class TpChannel : TpConnection
	{
		readonly object _lock = new object();
		readonly string _token;
		string _endpoint;
		SessionStateType _state;
		TpRoom _room;
		bool _offering;

		public TpChannel(string secureToken) { _token = secureToken; }

		public event EventHandler OnOfferCanceled;
		public event EventHandler<OfferEventArgs> OnOffer;
		public event EventHandler<OfferResultEventArgs> OnOfferResult;
		public event EventHandler<JoinedEventArgs> OnJoined;
		public event EventHandler<DisconnectingEventArgs> OnDisconnecting;

		/// <summary>The member_no the server resolved for the token.</summary>
		public string SessionId { get; private set; }

		/// <summary>Presence; a set is sent to the server.</summary>
		public SessionStateType SessionState
		{
			get { return _state; }
			set
			{
				Send(new JsonObject { ["t"] = "presence", ["st"] = value.ToString() });
				_state = value;
			}
		}

		public void Connect(string endpoint)
		{
			_endpoint = endpoint;
			try { SessionId = (string)Open(endpoint, new JsonObject { ["t"] = "init", ["token"] = _token }); }
			catch (Exception)
			{
				Dispose();
				throw;
			}
			Task.Delay(1000).ContinueWith(t => OpenEvents());
		}

		public void Offer(PlayType playType, string targetId)
		{
			StartOffer(new JsonObject { ["t"] = "offer", ["pt"] = playType.ToString(), ["to"] = targetId });
		}

		public void OfferQuickMatch(PlayType playType)
		{
			StartOffer(new JsonObject { ["t"] = "quick", ["pt"] = playType.ToString() });
		}

		internal void Answer(int offerId, bool accept, bool busy)
		{
			try { Send(new JsonObject { ["t"] = "answer", ["offer"] = offerId, ["ok"] = accept, ["busy"] = busy }); }
			catch (Exception) { }
		}

		protected override void SessionInitAttached() { OpenEvents(); }

		protected override void Handle(JsonObject message)
		{
			switch ((string)message["t"])
			{
				case "offer":
					var offer = new OfferEventArgs(this, (int)message["offer"], (string)message["from"], PlayType.Parse((string)message["pt"]));
					Post(() => { var h = OnOffer; if (h != null) h(this, offer); });
					break;
				case "canceled":
					Post(() => { var h = OnOfferCanceled; if (h != null) h(this, EventArgs.Empty); });
					break;
				case "result":
					var result = new OfferResultEventArgs(Enum.Parse<OfferResultType>((string)message["r"]));
					Post(() =>
					{
						lock (_lock) _offering = false;
						var h = OnOfferResult;
						if (h != null) h(this, result);
					});
					break;
				case "joined":
					Post(() => Join(message));
					break;
				case "dup":
					Post(() => { var h = OnDisconnecting; if (h != null) h(this, new DisconnectingEventArgs()); });
					Task.Run(() => Shut());
					break;
			}
		}

		void StartOffer(JsonObject message)
		{
			lock (_lock)
			{
				if (_offering || (_room != null && _room.IsAlive)) throw new AlreadyJoinedException();
				Send(message);
				_offering = true;
			}
		}

		/// <summary>Opens the room's own socket, raises OnJoined, then lets the room's events flow.</summary>
		void Join(JsonObject message)
		{
			var room = new TpRoom((string)message["room"], PlayType.Parse((string)message["pt"]), SessionId, TpRoom.ToSessions(message["list"]));
			try { room.Connect(_endpoint, _token); }
			catch (Exception)
			{
				room.Dispose();
				lock (_lock) _offering = false;
				return;
			}
			lock (_lock)
			{
				_room = room;
				_offering = false;
			}
			try
			{
				var h = OnJoined;
				if (h != null) h(this, new JoinedEventArgs(room));
			}
			finally { room.OpenEvents(); }
		}
	}
}

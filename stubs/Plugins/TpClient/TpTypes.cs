// Stand-in for the TP battle client library: its states, play types, session and event argument types.
namespace com.timecontents.tp
{
	using System;

	/// <summary>Thrown by an offer while the channel is in a room or has an offer of its own pending.</summary>
	public class AlreadyJoinedException : Exception
	{
		public AlreadyJoinedException() : base("already in a room or offering") { }
	}
}

namespace com.timecontents.tp.message
{
	using System.Collections.Generic;

	public class TpMessage : Dictionary<string, object> { }
}

namespace com.timecontents.tp.client
{
	using System;

	/// <summary>Presence of a channel and state of a session in a room; sent to the server by name.</summary>
	public enum SessionStateType
	{
		None, NONE, Idle, DEFAULT, Channel, LOBBY, HOME, STUDY, STUDY_WR, STUDY_TUTORIAL, SENTENCE_MAKING, LISTENING,
		VIDEO, MOVIE, CHALLENGE, CHAPTER, PUSH, DICT_GAME, BATTLE_GOODS_CLASS, BATTLING_HOME, UN_BATTLE,
		SESSION_MAINMENU_LIBRARY, CHANNELSTATE_IN_VOCA, CHANNELSTATE_IN_WAITING, LOGOUT,
		JOINED, CONNECTED, READY, READY_COMPLETE, ROUND_READY, CLOSED
	}

	/// <summary>The kind of battle; ToString gives the service code the game compares and sends.</summary>
	public sealed class PlayType
	{
		public static readonly PlayType VocaLongTerm = new PlayType("VO");
		public static readonly PlayType SentenceLongTerm = new PlayType("WR2");

		readonly string _code;

		PlayType(string code) { _code = code; }

		public override string ToString() { return _code; }

		internal static PlayType Parse(string code) { return code == SentenceLongTerm._code ? SentenceLongTerm : VocaLongTerm; }
	}

	public enum OfferResultType { Accept, Reject, Rejected, Cancel, TimeOut }

	/// <summary>A member in a room, as the last state message showed it.</summary>
	public class Session
	{
		internal Session(string sessionId, SessionStateType sessionState)
		{
			SessionId = sessionId;
			SessionState = sessionState;
		}

		public string SessionId { get; private set; }
		public SessionStateType SessionState { get; private set; }
	}

	/// <summary>Marks a method that the other member of a room may call by name through TpRoom.RPC.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class RPCMethodAttribute : Attribute { }

	public class OfferEventArgs : EventArgs
	{
		readonly TpChannel _channel;
		readonly int _offerId;

		internal OfferEventArgs(TpChannel channel, int offerId, string senderId, PlayType playType)
		{
			_channel = channel;
			_offerId = offerId;
			SenderId = senderId;
			PlayType = playType;
		}

		public string SenderId { get; private set; }
		public PlayType PlayType { get; private set; }

		public void Accept() { _channel.Answer(_offerId, true, false); }

		/// <summary>busy: the sender is told Rejected (busy) instead of Reject.</summary>
		public void Reject(bool busy) { _channel.Answer(_offerId, false, busy); }
	}

	public class OfferResultEventArgs : EventArgs
	{
		internal OfferResultEventArgs(OfferResultType offerResult) { OfferResult = offerResult; }

		public OfferResultType OfferResult { get; private set; }
	}

	public class JoinedEventArgs : EventArgs
	{
		internal JoinedEventArgs(TpRoom room) { Room = room; }

		public TpRoom Room { get; private set; }
	}

	public class StateChangedEventArgs : EventArgs
	{
		internal StateChangedEventArgs(Session[] joinedList, Session mySession, Session otherSession)
		{
			JoinedList = joinedList;
			MySession = mySession;
			OtherSession = otherSession;
		}

		public Session[] JoinedList { get; private set; }
		public Session MySession { get; private set; }
		public Session OtherSession { get; private set; }
	}

	public class ServerValueChangedEventArgs : EventArgs
	{
		internal ServerValueChangedEventArgs(string name, double value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; private set; }

		/// <summary>Always a boxed double.</summary>
		public object Value { get; private set; }
	}

	/// <summary>The server drops this channel: the same member connected again elsewhere.</summary>
	public class DisconnectingEventArgs : EventArgs { }
}

// Stand-in for the game's servers: starts the job server and the session server together on loopback.
using System;
using System.IO;

namespace GameServer
{
	public sealed class Servers : IDisposable
	{
		public JobServer Job { get; private set; }
		public SessionServer Session { get; private set; }

		/// <summary>
		/// Both servers on free ports (or the ports given), the job server naming the session server in its
		/// login answers; with a state folder, the job server keeps there what runs write.
		/// </summary>
		public static Servers Start(int jobPort = 0, int sessionPort = 0, string dataDir = null, string stateDir = null)
		{
			dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
			var s = new Servers { Job = new JobServer(dataDir, stateDir), Session = new SessionServer(dataDir) };
			s.Session.ResolveSecureToken = s.Job.MemberNoBySecureToken;
			s.Session.Invitable = s.Job.Invitable;
			s.Session.RoomMade = s.Job.RoomMade;
			s.Job.Online = s.Session.IsOnline;
			s.Session.Start(sessionPort);
			s.Job.SessionEndpoint = s.Session.Endpoint;
			s.Job.Start(jobPort);
			return s;
		}

		public void Dispose()
		{
			Job.Dispose();
			Session.Dispose();
		}
	}
}

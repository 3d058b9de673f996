// Stand-in for the game's servers, run on its own: `dotnet run --project stubs/GameServer [jobPort] [sessionPort]`.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			int jobPort = args.Length > 0 ? int.Parse(args[0]) : 0, sessionPort = args.Length > 1 ? int.Parse(args[1]) : 0;
			using (Servers s = Servers.Start(jobPort, sessionPort))
			{
				Console.WriteLine("job server: http://127.0.0.1:" + s.Job.Port + "/tp/interface/");
				Console.WriteLine("session server: " + s.Session.Endpoint);
				var stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (o, e) => { e.Cancel = true; stop.Set(); };
				stop.Wait();
			}
		}
	}
}

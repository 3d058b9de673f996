using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game as the player does, on a fresh data folder: the servers, the host map, the first
	/// scene. The engine is static, so tests run one at a time.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("PLAYER_DATA_DIR", DataDir);
			Environment.SetEnvironmentVariable("PLAYER_SERVERS", null);
			Engine.Log = (type, text) => { };
		}

		public virtual void Dispose()
		{
			GamePlayer.Stop();
			Engine.Reset();
			Environment.SetEnvironmentVariable("PLAYER_SERVERS", null);
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}

		protected void Start() { GamePlayer.Start(); }

		/// <summary>Runs frames until the condition holds; fails after the game time runs out.</summary>
		protected void RunUntil(Func<bool> condition, string what, float seconds = 20f)
		{
			Assert.True(Engine.RunUntil(condition, seconds), "timed out waiting for " + what);
		}

		protected void RunUntilScene(string scene) { RunUntil(() => Application.loadedLevelName == scene, "scene " + scene); }

		protected static GameObject Find(string name) { return GamePlayer.Find(name); }

		protected static void Click(string name)
		{
			GameObject g = Find(name);
			Assert.True(g != null, "no active object " + name);
			g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		protected static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

		/// <summary>The job codes the job server received, in order.</summary>
		protected static string[] Jobs()
		{
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Select(r => r.Key).ToArray();
		}
	}
}

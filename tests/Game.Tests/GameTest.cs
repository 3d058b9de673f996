using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
			Environment.SetEnvironmentVariable("PLAYER_START_SCENE", null);
			Engine.Log = (type, text) => { };
		}

		public virtual void Dispose()
		{
			GamePlayer.Stop();
			Engine.Reset();
			Environment.SetEnvironmentVariable("PLAYER_SERVERS", null);
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}

		static List<(FieldInfo field, object value)> initial;

		/// <summary>
		/// Starts the program again as a new process would: the game's static fields get back the values
		/// they had before the first start (collections as copies), and the old battle channel closes.
		/// </summary>
		protected void Start()
		{
			if (initial == null)
				initial = typeof(TodoCheck).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
					.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
			else
			{
				if (BattleSocketManager._channel != null) BattleSocketManager._channel.Dispose();
				foreach (var (field, value) in initial) field.SetValue(null, Copy(value));
			}
			GamePlayer.Start();
		}

		static object Copy(object value)
		{
			if (value is ICloneable && !(value is string)) return ((ICloneable)value).Clone();
			if (value == null || !value.GetType().IsGenericType || !(value is IEnumerable)) return value;
			return Activator.CreateInstance(value.GetType(), value);
		}

		/// <summary>Starts on a data folder that has chosen English, and waits for the Login screen.</summary>
		protected void StartAtLogin()
		{
			PlayerPrefs.SetString("Language", "English");
			PlayerPrefs.SetString("STUDY_LANGUAGE", "English");
			Start();
			RunUntilScene("Login");
			Engine.Run(0.5f);
		}

		protected void LogIn(string email, string password)
		{
			Find("EmailInput").GetComponent<UIInput>().text = email;
			Find("PasswordInput").GetComponent<UIInput>().text = password;
			Click("LoginButton");
		}

		/// <summary>Logs in as a sample member and opens a screen with its Main menu button.</summary>
		protected void OpenFromMain(string button, string scene)
		{
			StartAtLogin();
			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			if (button == "BattleBtn") RunUntil(() => BattleSocketManager.IsChannelOpened, "the battle channel");
			Click(button);
			RunUntilScene(scene);
		}

		/// <summary>The player program itself, with these arguments and these commands on its input.</summary>
		protected string RunPlayer(string arguments, string commands)
		{
			var info = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" " + arguments)
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory
			};
			info.Environment["PLAYER_DATA_DIR"] = DataDir;
			using (var p = System.Diagnostics.Process.Start(info))
			{
				var output = p.StandardOutput.ReadToEndAsync();
				p.StandardInput.Write(commands);
				p.StandardInput.Close();
				Assert.True(p.WaitForExit(60000), "the player did not end");
				return output.Result;
			}
		}

		/// <summary>Runs frames until the condition holds; fails after the game time runs out.</summary>
		protected void RunUntil(Func<bool> condition, string what, float seconds = 20f)
		{
			Assert.True(Engine.RunUntil(condition, seconds), "timed out waiting for " + what);
		}

		protected void RunUntilScene(string scene) { RunUntil(() => Application.loadedLevelName == scene, "scene " + scene); }

		protected static GameObject Find(string name) { return GamePlayer.Find(name); }

		/// <summary>A click comes at the earliest a frame after what it clicks appeared; an object whose collider is off does not get it.</summary>
		protected static void Click(string name)
		{
			Engine.Step();
			GameObject g = Find(name);
			Assert.True(g != null, "no active object " + name);
			GamePlayer.Click(g);
		}

		protected static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

		/// <summary>The job codes the job server received, in order.</summary>
		protected static string[] Jobs()
		{
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Select(r => r.Key).ToArray();
		}
	}
}

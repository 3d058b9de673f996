/*
 * Runs the game from console lines. Main starts the game and its servers, runs StartUp seconds of
 * frames, prints the scene, then reads commands until input ends, quit is given or the game asks
 * to quit. Command dispatches on the first word. Most commands then run Settle seconds, so the
 * game reacts before the next line. show, scene, wait, type and unknown verbs return before that.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The console player: reads one command a line and runs the game's frames on simulated time.
	/// click|type|submit|key|keys|tap|doubletap|longpress|swipe|drag|pinch|wait|show|scene|quit; see the README.
	/// </summary>
	static class Program
	{
		const float Settle = 2f, StartUp = 5f;

		static int Main()
		{
			Engine.Log = (type, text) => Console.WriteLine((type == LogType.Log ? "[log] " : "[" + type.ToString().ToLower() + "] ") + text);
			Engine.OpenedUrl = url => Console.WriteLine("[open url] " + url);
			GamePlayer.Start();
			Engine.Run(StartUp);
			Console.WriteLine("[scene] " + Application.loadedLevelName);
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) continue;
				// At most three words: the verb, a first argument, and the remainder kept whole,
				// which type uses as its text with spaces intact.
				string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					// A failing command prints its message and the loop goes on; only quit returns
					// false and ends it.
					if (!Command(words)) break;
				}
				catch (Exception e) { Console.WriteLine("[error] " + e.Message); }
			}
			if (Engine.QuitRequested) Console.WriteLine("[quit]");
			GamePlayer.Stop();
			return 0;
		}

		static bool Command(string[] w)
		{
			string verb = w[0].ToLowerInvariant();
			string rest = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : string.Empty;
			switch (verb)
			{
				case "quit": return false;
				case "show":
					Engine.RunGUI();
					Console.Write(GamePlayer.Show());
					foreach (string drawn in GUI.Drawn) Console.WriteLine("[gui] " + drawn);
					return true;
				case "scene": Console.WriteLine("[scene] " + Application.loadedLevelName); return true;
				// wait runs exactly the given seconds of frames and skips the extra Settle.
				case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return true;
				case "key":
					GamePlayer.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					break;
				case "keys":
					// One character a frame, as a person types.
					foreach (char c in rest) { Input.Type(c.ToString()); Engine.Step(); }
					break;
				case "click":
					// A name that no active object has is tried as an immediate-mode GUI button:
					// GUI.Click is set, a GUI pass runs, and if GUI.Click is still set afterwards,
					// no button took it and the command fails.
					if (GamePlayer.Find(rest) != null) GamePlayer.Click(Target(rest));
					else { GUI.Click = rest; Engine.RunGUI(); if (GUI.Click != null) throw new ArgumentException("no active object or button " + rest); }
					break;
				case "tap":
				case "doubletap":
				case "longpress":
				case "swipe":
				case "drag":
				case "pinch":
					Gestures.Raise(verb, rest);
					break;
				case "type":
					// The text is set directly with no frames run, so a following submit sees it
					// at once.
					Target(w[1]).GetComponent<UIInput>().text = w.Length > 2 ? w[2] : string.Empty;
					return true;
				case "submit":
					Target(w[1]).GetComponent<UIInput>().Submit();
					break;
				default:
					Console.WriteLine("[error] unknown command: " + verb);
					return true;
			}
			Engine.Run(Settle);
			return true;
		}

		internal static GameObject Target(string name)
		{
			GameObject g = GamePlayer.Find(name);
			if (g == null) throw new ArgumentException("no active object " + name);
			return g;
		}
	}
}

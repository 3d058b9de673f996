using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GameServer;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Unity's part: starts the server stand-ins, keeping their state in the data folder (unless the setting PLAYER_HOST_MAP names running ones, or
	/// PLAYER_SERVERS=none asks for none), sends the game's host names to them, and loads the first scene (TodoCheck, or the one the setting
	/// PLAYER_START_SCENE names, as a developer opens a scene in the editor).
	/// </summary>
	public static class GamePlayer
	{
		/// <summary>The game's own server hosts, as its code names them, the host of its intro movie, and the content host of its tester.</summary>
		public static readonly string[] GameHosts = { "www.learning-service.example", "www.sample-host.example", "upload.sample-host.example", "files.example" };
		public static Servers Servers { get; private set; }

		/// <summary>Starts the game; servers already started (by an earlier start in this process) go on running.</summary>
		public static void Start()
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PLAYER_HOST_MAP")))
			{
				WWW.HostMap.Clear();
				if (Environment.GetEnvironmentVariable("PLAYER_SERVERS") == "none")
					Stop();
				else
				{
					if (Servers == null) Servers = Servers.Start(stateDir: Application.persistentDataPath);
					foreach (string host in GameHosts) WWW.HostMap[host] = "127.0.0.1:" + Servers.Job.Port;
				}
			}
			Scenes.Register();
			Engine.Reset();
			string first = Environment.GetEnvironmentVariable("PLAYER_START_SCENE");
			Engine.LoadFirstScene(string.IsNullOrEmpty(first) ? Scene.SC_TODO_CHK.Attribute() : first);
		}

		public static void Stop()
		{
			if (Servers != null) Servers.Dispose();
			Servers = null;
		}

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern void keybd_event(byte key, byte scan, uint flags, UIntPtr extra);
		static readonly Dictionary<KeyCode, byte> virtualKeys = new Dictionary<KeyCode, byte> {
			{ KeyCode.Backspace, 0x08 }, { KeyCode.Tab, 0x09 }, { KeyCode.Return, 0x0D }, { KeyCode.CapsLock, 0x14 }, { KeyCode.Escape, 0x1B }, { KeyCode.Space, 0x20 } };

		/// <summary>A key press: the game sees it in the next frame, and the system's key state (Caps Lock on or off) follows it.</summary>
		public static void Press(KeyCode key)
		{
			Input.Press(key);
			byte vk;
			if (!virtualKeys.TryGetValue(key, out vk)) return;
			keybd_event(vk, 0, 0, UIntPtr.Zero);
			keybd_event(vk, 0, 2, UIntPtr.Zero);
		}

		/// <summary>
		/// A click reaches what NGUI's raycast hits: a sibling's collider that is on, in the same place and in front
		/// (a lock over a button), takes it; an object whose collider is switched off gets none.
		/// </summary>
		public static void Click(GameObject g)
		{
			if (g.transform.parent != null)
				foreach (Transform t in g.transform.parent)
				{
					Collider over = t.GetComponents<Collider>().FirstOrDefault();
					if (over != null && over.enabled && t.gameObject.activeInHierarchy && t.localPosition.z < g.transform.localPosition.z
						&& ((Vector2)t.localPosition).Equals((Vector2)g.transform.localPosition)) g = t.gameObject;
				}
			Collider c = g.GetComponent<Collider>();
			if (c == null || c.enabled) g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>NGUI's drag reaches an object whose collider is on (a slider follows it).</summary>
		public static void Drag(GameObject g, Vector2 delta)
		{
			Collider c = g.GetComponent<Collider>();
			if (c != null && c.enabled) g.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>An active object by path ("A/B/C") or by name; "name#3" is the third active object of that name.</summary>
		public static GameObject Find(string nameOrPath)
		{
			int hash = nameOrPath.LastIndexOf('#'), n;
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out n))
				return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name == nameOrPath.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
			return GameObject.Find(nameOrPath) ?? Engine.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == nameOrPath);
		}

		public static string Path(GameObject g)
		{
			return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
		}

		/// <summary>What the screen shows: the active objects with their visible labels and sprites, inputs, checkboxes, sliders and GUI texts.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (GameObject g in Engine.LiveObjects().Where(g => g.activeInHierarchy))
			{
				var parts = new List<string>();
				foreach (Component c in g.GetComponents<Component>())
				{
					if (c is UIWidget && !((UIWidget)c).isVisible) continue;
					if (c is UILabel && ((UILabel)c).enabled) parts.Add("label \"" + ((UILabel)c).text + "\"");
					else if (c is UISprite && ((UISprite)c).enabled && !string.IsNullOrEmpty(((UISprite)c).spriteName))
						parts.Add("sprite " + ((UISprite)c).spriteName + (((UISprite)c).color.r < 1f ? " (dimmed)" : string.Empty));
					else if (c is UIInput) parts.Add("input \"" + ((UIInput)c).text + "\"");
					else if (c is UICheckbox) parts.Add(((UICheckbox)c).isChecked ? "[x]" : "[ ]");
					else if (c is GUIText && ((GUIText)c).enabled) parts.Add("text \"" + ((GUIText)c).text + "\"");
					else if (c is UISlider) parts.Add("slider " + ((UISlider)c).sliderValue.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
				}
				if (parts.Count == 0 && Engine.IsPlaceholder(g)) continue;
				int depth = 0;
				for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
				sb.Append(new string(' ', depth * 2)).Append(g.name);
				if (parts.Count > 0) sb.Append("  ").Append(string.Join("  ", parts));
				sb.AppendLine();
			}
			return sb.ToString();
		}
	}
}

// Stand-in for Unity's application services: Application, Time, Screen, Input, PlayerPrefs, Debug, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
	public enum LogType { Error, Warning = 2, Log, Exception }
	public enum SystemLanguage { Arabic = 1, Chinese = 6, English = 10, Japanese = 22, Korean = 23, Thai = 36, Vietnamese = 39, Unknown = 42 }
	public enum IMECompositionMode { Auto, Off = 2 }

	public static class Application
	{
		/// <summary>
		/// Fixed at WindowsPlayer in this stub, whatever the host is, unlike Unity, which reports
		/// the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>The language of the system's user interface, by its English name.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out l) ? l : SystemLanguage.Unknown;
			}
		}
		/// <summary>
		/// Always a local network in this stub, unlike Unity, which reports the device's actual
		/// connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>The data folder: the setting PLAYER_DATA_DIR, else PlayerData under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("PLAYER_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, "PlayerData");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void LoadLevel(string name) { Engine.RequestLevel(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLevel(name, false); return new AsyncOperation(); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLevel(name, true); }
		public static void OpenURL(string url) { Engine.OpenedUrl(url); }
		public static void Quit() { Engine.Quit(); }
	}

	public class AsyncOperation : YieldInstruction { }

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1f; }
		/// <summary>
		/// Time moves only when the host calls Advance, so realtimeSinceStartup here sums the
		/// unscaled steps rather than reading the wall clock as Unity does.
		/// </summary>
		internal static void Advance(float dt)
		{
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return Environment.MachineName; } }
		/// <summary>
		/// Built from the string hash of the machine name, which .NET randomizes per process, so it
		/// can differ from run to run, unlike Unity's stable identifier.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8"); } }
	}

	/// <summary>Keys, typed text and mouse state that the host sets (the player's key command).</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		/// <summary>The characters typed in this frame: Backspace gives "\b" and Return "\n".</summary>
		public static string inputString { get; private set; } = string.Empty;
		/// <summary>Read by the host: Off asks for finished characters only.</summary>
		public static IMECompositionMode imeCompositionMode { get; set; }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		/// <summary>Presses a key for the next frame.</summary>
		public static void Press(KeyCode k)
		{
			held.Add(k); down.Add(k);
			Type(k == KeyCode.Backspace ? "\b" : k == KeyCode.Return || k == KeyCode.KeypadEnter ? "\n" : k == KeyCode.Space ? " " : "");
		}
		/// <summary>Types text on the keyboard: it is the inputString of the next frame.</summary>
		public static void Type(string text) { inputString += text; }
		internal static void EndFrame()
		{
			inputString = string.Empty;
			foreach (KeyCode k in down) held.Remove(k);
			down.Clear();
		}
		internal static void Reset() { held.Clear(); down.Clear(); inputString = string.Empty; imeCompositionMode = IMECompositionMode.Auto; }
	}

	/// <summary>Kept in one JSON file in the data folder, written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> loaded = new Dictionary<string, JsonElement>();
		static string loadedFrom;
		static readonly object gate = new object();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		/// <summary>The values of the data folder the setting names now.</summary>
		static Dictionary<string, JsonElement> values
		{
			get
			{
				if (loadedFrom != File) Load();
				return loaded;
			}
		}

		internal static void Load()
		{
			lock (gate)
			{
				loadedFrom = File;
				loaded = System.IO.File.Exists(File)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
					: new Dictionary<string, JsonElement>();
			}
		}
		static void Set(string key, object value)
		{
			lock (gate)
			{
				values[key] = JsonSerializer.SerializeToElement(value);
				System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
			}
		}
		static JsonElement? Get(string key) { lock (gate) { JsonElement e; return values.TryGetValue(key, out e) ? e : (JsonElement?)null; } }

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement? e = Get(key);
			return e != null && e.Value.ValueKind == JsonValueKind.String ? e.Value.GetString() : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement? e = Get(key);
			int i;
			return e != null && e.Value.ValueKind == JsonValueKind.Number && e.Value.TryGetInt32(out i) ? i : defaultValue;
		}
		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key) { lock (gate) { if (values.Remove(key)) System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values)); } }
		/// <summary>
		/// Empty in this stub, since Set and DeleteKey already write the file; in Unity, Save
		/// writes pending changes to disk.
		/// </summary>
		public static void Save() { }

	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(LogType.Log, message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Log(LogType.Warning, message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log(LogType.Error, message == null ? "Null" : message.ToString()); }
	}
}

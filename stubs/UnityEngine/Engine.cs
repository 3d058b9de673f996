// Stand-in for Unity's player loop: scenes, prefabs, placeholders for scene content, lifecycle, frames on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host program (the player or a test) drives. Scenes and prefabs are described by the host:
	/// a scene is a function that makes its objects, a prefab a function that makes its template.
	/// </summary>
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> SceneOrder = new List<string>();
		public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
		/// <summary>Resources folders whose missing assets are blank placeholders of that type ("Prefabs/" → GameObject).</summary>
		public static readonly Dictionary<string, Type> PlaceholderFolders = new Dictionary<string, Type>();
		/// <summary>Concrete component added when a placeholder is asked for an abstract one.</summary>
		static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type> { { typeof(Collider), typeof(BoxCollider) } };
		/// <summary>
		/// Step moves game time on by this fixed amount each frame, so Run(seconds) takes about
		/// seconds × 30 frames whatever the machine does, whereas Unity's frame time follows how
		/// long each frame really takes.
		/// </summary>
		const float FrameTime = 1f / 30f;
		public static Action<LogType, string> Log = (t, s) => Console.WriteLine(s);
		public static Action<string> OpenedUrl = s => Console.WriteLine("OpenURL " + s);
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static int suspended, buildingAsset, placeholderDepth;
		static string pendingLevel;
		static bool pendingAdditive;

		class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static bool BuildingAsset { get { return buildingAsset > 0; } }

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); doomed.Clear(); pendingAwake.Clear(); prefabCache.Clear(); invokes.Clear();
			Coroutines.all.Clear();
			suspended = buildingAsset = placeholderDepth = 0;
			pendingLevel = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Load();
			Application.loadedLevel = -1;
			Application.loadedLevelName = string.Empty;
		}

		/// <summary>The active and inactive objects of the loaded scenes, parents before children.</summary>
		public static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.destroyed).ToList())
				foreach (Transform t in root.transform.SelfAndDescendants())
					if (!t.gameObject.destroyed) yield return t.gameObject;
		}

		/// <summary>Whether the object stands for scene or prefab content that is not here.</summary>
		public static bool IsPlaceholder(GameObject g) { return g.isPlaceholder; }

		internal static void Register(GameObject g) { if (!g.isAsset) objects.Add(g); }

		// ---- scenes -------------------------------------------------------------------------------

		public static void LoadFirstScene(string name) { LoadNow(name, false); }
		internal static void RequestLevel(string name, bool additive) { pendingLevel = name; pendingAdditive = additive; }

		static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
				foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep && !g.destroyed).ToList()) DestroyNow(g);
			Suspend(build, true);
			Application.loadedLevelName = name;
			Application.loadedLevel = SceneOrder.IndexOf(name);
			foreach (MonoBehaviour m in Behaviours()) Messages.Lifecycle(m, "OnLevelWasLoaded", Application.loadedLevel);
		}

		/// <summary>Runs a build with Awake held back; then fills the placeholders of the new scripts (a scene's) and wakes them.</summary>
		static void Suspend(Action build, bool fill = false)
		{
			int mark = pendingAwake.Count;
			suspended++;
			try { build(); }
			finally { suspended--; }
			List<MonoBehaviour> made = pendingAwake.Skip(mark).ToList();
			pendingAwake.RemoveRange(mark, pendingAwake.Count - mark);
			if (fill) foreach (MonoBehaviour m in made) Fill(m);
			if (suspended > 0) { pendingAwake.AddRange(made); return; }
			foreach (MonoBehaviour m in made) Wake(m);
		}

		// ---- prefabs and placeholders ---------------------------------------------------------------

		internal static Object LoadPrefab(string path)
		{
			GameObject g;
			if (prefabCache.TryGetValue(path, out g)) return g;
			Action<GameObject> build;
			Prefabs.TryGetValue(path, out build);
			buildingAsset++;
			try
			{
				g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				g.isPlaceholder = build == null;
				if (build != null) build(g);
				foreach (MonoBehaviour m in g.GetComponentsInChildren<MonoBehaviour>(true)) Fill(m);
			}
			finally { buildingAsset--; }
			return prefabCache[path] = g;
		}

		internal static GameObject PlaceholderChild(GameObject parent, string name)
		{
			var g = new GameObject(name, parent.isAsset) { isPlaceholder = true };
			g.transform.parent = parent.transform;
			return g;
		}

		internal static Component AddPlaceholderComponent(GameObject g, Type type)
		{
			Type t;
			if (type.IsAbstract && !Concrete.TryGetValue(type, out t)) return null;
			return AddComponent(g, type.IsAbstract ? Concrete[type] : type, true);
		}

		/// <summary>Serialized fields left null get what a scene would have held: a named placeholder object, "" or an empty array.</summary>
		static void Fill(MonoBehaviour m)
		{
			if (placeholderDepth > 2) return;
			placeholderDepth++;
			try
			{
				for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
						// A field hidden from the inspector is not one a scene sets.
						if (f.GetCustomAttribute<HideInInspector>() != null) continue;
						if (f.GetValue(m) != null) continue;
						object v = Placeholder(f.FieldType, f.Name, m.gameObject);
						if (v != null) f.SetValue(m, v);
					}
			}
			finally { placeholderDepth--; }
		}

		static object Placeholder(Type type, string name, GameObject owner)
		{
			if (type == typeof(string)) return string.Empty;
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			// Unlike Unity, where a serialized GameObject or Component reference left unassigned
			// stays null, such a field here gets a new placeholder child of the owner, named after
			// the field; a component field gets what GetComponent returns on that child.
			if (type == typeof(GameObject)) return PlaceholderChild(owner, name);
			if (typeof(Component).IsAssignableFrom(type)) return PlaceholderChild(owner, name).GetComponent(type);
			if (typeof(Object).IsAssignableFrom(type)) return Assets.Blank(type, name);
			return null;
		}

		// ---- components and lifecycle ----------------------------------------------------------------

		internal static Component AddComponent(GameObject g, Type type, bool fill)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			var m = c as MonoBehaviour;
			if (m == null) return c;
			if (fill) Fill(m);
			if (g.isAsset) return c;
			if (suspended > 0) pendingAwake.Add(m);
			else Wake(m);
			return c;
		}

		static void Wake(MonoBehaviour m)
		{
			if (m.destroyed || !m.gameObject.activeInHierarchy || m.awoken) return;
			m.awoken = true;
			Messages.Lifecycle(m, "Awake");
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy && !m.onEnabled) { m.onEnabled = true; Messages.Lifecycle(m, "OnEnable"); }
		}

		internal static void ActivationChanged(GameObject g, bool nowActive)
		{
			if (g.isAsset) return;
			foreach (Transform t in g.transform.SelfAndDescendants().ToList())
				foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				{
					if (nowActive && t.gameObject.activeInHierarchy)
					{
						if (!m.awoken) { if (suspended > 0) pendingAwake.Add(m); else Wake(m); }
						else if (m.enabled && !m.onEnabled) { m.onEnabled = true; Messages.Lifecycle(m, "OnEnable"); }
					}
					else if (!nowActive && m.onEnabled)
					{
						m.onEnabled = false;
						Messages.Lifecycle(m, "OnDisable");
						Coroutines.StopAll(m);
					}
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var m = b as MonoBehaviour;
			if (m == null || !m.awoken || !m.gameObject.activeInHierarchy || m.gameObject.isAsset) return;
			if (m.enabled && !m.onEnabled) { m.onEnabled = true; Messages.Lifecycle(m, "OnEnable"); }
			else if (!m.enabled && m.onEnabled) { m.onEnabled = false; Messages.Lifecycle(m, "OnDisable"); }
		}

		static List<MonoBehaviour> Behaviours()
		{
			return LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		// ---- instantiate and destroy -----------------------------------------------------------------

		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.gameObject;
			// An Object that is neither a GameObject nor a Component comes back as a fresh
			// instance of its type with only the name carried over, whereas Unity's Instantiate
			// copies the object's data as well.
			if (source == null) { var copy = (Object)Activator.CreateInstance(original.GetType(), true); copy.name = original.name + "(Clone)"; return copy; }
			var map = new Dictionary<Object, Object>();
			GameObject clone = null;
			Suspend(() =>
			{
				clone = CloneTree(source, null, map);
				clone.name = source.name + "(Clone)";
				foreach (var pair in map.Where(p => p.Key is MonoBehaviour)) CopyFields(pair.Key, pair.Value, map);
			});
			return original is Component ? (Object)map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name, BuildingAsset) { tag = src.tag, layer = src.layer, isPlaceholder = src.isPlaceholder };
			g.activeSelfValue = src.activeSelfValue;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			g.transform.parent = parent;
			foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				if (n is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				if (n is MonoBehaviour && !g.isAsset) pendingAwake.Add((MonoBehaviour)n);
				map[c] = n;
				if (!(c is MonoBehaviour)) CopyFields(c, n, map);
			}
			foreach (Transform child in src.transform.children.ToList()) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Behaviour) || t == typeof(MonoBehaviour) || f.IsNotSerialized) continue;
					if (from is MonoBehaviour && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object, n;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out n) ? n : v;
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			doomed.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			var g = obj as GameObject;
			if (g != null)
			{
				var tree = g.transform.SelfAndDescendants().ToList();
				foreach (Transform t in tree)
					foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Unload(m);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				foreach (Transform t in tree)
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) c.destroyed = true;
					objects.Remove(t.gameObject);
				}
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp is MonoBehaviour) Unload((MonoBehaviour)comp);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Unload(MonoBehaviour m)
		{
			if (m.destroyed) return;
			if (m.onEnabled) { m.onEnabled = false; Messages.Lifecycle(m, "OnDisable"); }
			if (m.awoken) Messages.Lifecycle(m, "OnDestroy");
			Coroutines.StopAll(m);
			invokes.RemoveAll(i => i.owner == m);
		}

		// ---- invoke ------------------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour m, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = m, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour m, string method) { invokes.RemoveAll(i => i.owner == m && i.method == method); }
		internal static bool IsInvoking(MonoBehaviour m, string method) { return invokes.Any(i => i.owner == m && i.method == method); }

		// ---- frames ------------------------------------------------------------------------------

		/// <summary>One frame: Start for new scripts, Update, coroutines, Invoke, LateUpdate, end of frame.</summary>
		public static void Step()
		{
			WWW.WaitForPending(Coroutines.all.Where(r => r.wait is WWW).Select(r => (WWW)r.wait));
			Time.Advance(FrameTime);
			// Step sends no FixedUpdate and runs no physics step, unlike Unity's player loop.
			foreach (MonoBehaviour m in Behaviours())
				if (m.awoken && !m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) { m.started = true; Messages.Lifecycle(m, "Start"); }
			foreach (MonoBehaviour m in Behaviours())
				if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Messages.Lifecycle(m, "Update");
			Coroutines.Resume(false);
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				if (i.owner != null && i.owner.gameObject.activeInHierarchy) Messages.Call(i.owner, i.method, null, false);
			}
			foreach (MonoBehaviour m in Behaviours())
				if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Messages.Lifecycle(m, "LateUpdate");
			Coroutines.Resume(true);
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; LoadNow(l, pendingAdditive); }
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		/// <summary>Runs frames until the condition holds or the game time runs out.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (float t = 0; t < maxSeconds && !QuitRequested; t += FrameTime)
			{
				if (condition()) return true;
				Step();
				if (Coroutines.all.Count == 0 && pendingLevel == null) System.Threading.Thread.Sleep(1);
			}
			return condition();
		}

		/// <summary>OnGUI for the active scripts that have it (the player calls it when it reads or clicks GUI buttons).</summary>
		public static void RunGUI()
		{
			GUI.Drawn.Clear();
			// Each RunGUI call sends OnGUI once to each script, where Unity sends it several times
			// a frame, once per GUI event such as layout and repaint; Step never calls it.
			foreach (MonoBehaviour m in Behaviours()) if (m.enabled && Messages.Has(m.GetType(), "OnGUI")) Messages.Lifecycle(m, "OnGUI");
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour m in Behaviours()) Messages.Lifecycle(m, "OnApplicationQuit");
			QuitRequested = true;
		}

		internal static void LogException(Exception e) { Log(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}

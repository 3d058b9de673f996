// Stand-in for iTween 2.0: tweens that run each frame on an iTween component added to their target, with their onupdate and oncomplete messages.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// One tween: a type ("move", "scale", "punch", "shake", "value") and a method ("to", "scale", "position", "float"),
/// from a Hashtable of settings whose keys are case-blind and whose numbers may be ints. Defaults: time 1, delay 0,
/// easeOutExpo, world space, no loop.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInExpo, easeOutExpo, easeInOutCubic, easeInOutBack, linear }
	public enum LoopType { none, pingPong = 2 }

	static readonly List<iTween> tweens = new List<iTween>();

	string type, method;
	Hashtable args;
	float time, delay, runningTime, fromValue, toValue, value;
	bool isLocal, reverse, running;
	EaseType easeType;
	LoopType loopType;
	Vector3 start, end;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) h[(string)args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

	/// <summary>To "position", or to "x"/"y"/"z" (the other axes stay), or along "path" (from the current place first unless "movetopath" is false).</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }

	/// <summary>Jumps to the given place ("position" or "x"/"y"/"z") and moves back to where it was.</summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Transform t = target.transform;
		bool local = Get(args, "islocal", false);
		Vector3 current = local ? t.localPosition : t.position;
		Vector3 from = Aim(args, "position", current);
		if (local) t.localPosition = from; else t.position = from;
		args["position"] = current;
		Launch(target, args, "move", "to");
	}

	/// <summary>Jumps to scale and grows or shrinks back to the current scale.</summary>
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Vector3 current = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, Hash("scale", current, "time", time), "scale", "to");
	}

	/// <summary>Adds a dying wobble of "amount" (or "x"/"y"/"z") to the scale; it ends at the scale it began with.</summary>
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }

	/// <summary>Shakes the position randomly within amount, less and less; it ends where it began.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), "shake", "position"); }

	/// <summary>Eases a number from "from" to "to", sending "onupdate"(value) each frame.</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "float"); }

	/// <summary>Halts the tweens on target (not on its children).</summary>
	public static void Pause(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.enabled = false; }

	/// <summary>Ends the tweens on target (not on its children).</summary>
	public static void Stop(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.Dispose(); }

	/// <summary>Ends every tween whose type and method start with type ("ShakePosition", "Move"…), wherever it stands.</summary>
	public static void Stop(string type)
	{
		foreach (iTween t in tweens.ToArray())
			if (t != null && (t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.Dispose();
	}

	static Hashtable Clean(Hashtable args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) h[e.Key.ToString()] = e.Value;
		return h;
	}

	static T Get<T>(Hashtable args, string key, T fallback)
	{
		if (!args.ContainsKey(key) || args[key] == null) return fallback;
		object v = args[key];
		return typeof(T) == typeof(float) && !(v is float) ? (T)(object)Convert.ToSingle(v) : (T)v;
	}

	/// <summary>args[key] as a Vector3, else current with the axes that "x", "y", "z" give.</summary>
	static Vector3 Aim(Hashtable args, string key, Vector3 current)
	{
		if (args.ContainsKey(key)) return (Vector3)args[key];
		return new Vector3(Get(args, "x", current.x), Get(args, "y", current.y), Get(args, "z", current.z));
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		tweens.RemoveAll(x => x == null);
		iTween t = target.AddComponent<iTween>();
		t.args = Clean(args);
		t.type = type;
		t.method = method;
		t.time = Get(t.args, "time", 1f);
		t.delay = Get(t.args, "delay", 0f);
		t.easeType = Get(t.args, "easetype", EaseType.easeOutExpo);
		t.loopType = Get(t.args, "looptype", LoopType.none);
		t.isLocal = Get(t.args, "islocal", false);
		tweens.Add(t);
	}

	void Update()
	{
		if (delay > 0f) { delay -= Time.deltaTime; return; }
		if (!running)
		{
			running = true;
			if (Conflicts()) return;
			Begin();
		}
		runningTime += Time.deltaTime;
		if (runningTime >= time) { Complete(); return; }
		Apply(reverse ? 1f - runningTime / time : runningTime / time);
		CallBack("onupdate");
	}

	/// <summary>A running tween of the same kind on this object gives way to this one, unless they are alike: then this one goes.</summary>
	bool Conflicts()
	{
		if (type == "value") return false;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.running || other.type != type || other.method != method) continue;
			bool alike = other.args.Count == args.Count;
			foreach (DictionaryEntry e in args) alike = alike && other.args.ContainsKey(e.Key) && Equals(other.args[e.Key], e.Value);
			if (alike) { Dispose(); return true; }
			other.Dispose();
		}
		return false;
	}

	void Begin()
	{
		Transform t = transform;
		Vector3 position = isLocal ? t.localPosition : t.position;
		switch (type)
		{
			case "move":
				start = position;
				if (args.ContainsKey("path")) Path((Vector3[])args["path"], Get(args, "movetopath", true));
				else end = Aim(args, "position", position);
				break;
			case "scale": start = t.localScale; end = Aim(args, "scale", start); break;
			case "punch": start = t.localScale; end = Aim(args, "amount", Vector3.zero); break;
			case "shake": start = position; end = (Vector3)args["amount"]; break;
			case "value": fromValue = Get(args, "from", 0f); toValue = Get(args, "to", 0f); break;
		}
	}

	/// <summary>A Catmull-Rom curve through the nodes, with an extra control point past each end.</summary>
	void Path(Vector3[] nodes, bool fromCurrent)
	{
		var points = new List<Vector3>();
		if (fromCurrent) points.Add(start);
		points.AddRange(nodes);
		points.Insert(0, points[0] - (points[1] - points[0]));
		int n = points.Count;
		points.Add(points[n - 1] + (points[n - 1] - points[n - 2]));
		path = points.ToArray();
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	void Apply(float percentage)
	{
		Transform t = transform;
		float e = Ease(percentage);
		switch (type)
		{
			case "move":
				Vector3 p = path != null ? Interp(path, Mathf.Clamp01(e)) : start + (end - start) * e;
				if (isLocal) t.localPosition = p; else t.position = p;
				break;
			case "scale": t.localScale = start + (end - start) * e; break;
			case "punch": t.localScale = start + new Vector3(Punch(end.x, percentage), Punch(end.y, percentage), Punch(end.z, percentage)); break;
			case "shake":
				float left = 1f - percentage;
				Vector3 s = start + new Vector3(Random.Range(-end.x * left, end.x * left), Random.Range(-end.y * left, end.y * left), Random.Range(-end.z * left, end.z * left));
				if (isLocal) t.localPosition = s; else t.position = s;
				break;
			case "value": value = fromValue + (toValue - fromValue) * e; break;
		}
	}

	/// <summary>The eased share of the way at p; the ends are exact.</summary>
	float Ease(float p)
	{
		if (p <= 0f || p >= 1f) return Mathf.Clamp01(p);
		switch (easeType)
		{
			case EaseType.easeInExpo: return Mathf.Pow(2f, 10f * (p - 1f));
			case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * p);
			case EaseType.easeInOutCubic: p *= 2f; return p < 1f ? 0.5f * p * p * p : 0.5f * ((p - 2f) * (p - 2f) * (p - 2f) + 2f);
			case EaseType.easeInOutBack:
				const float s = 1.70158f * 1.525f;
				p *= 2f;
				if (p < 1f) return 0.5f * (p * p * ((s + 1f) * p - s));
				p -= 2f;
				return 0.5f * (p * p * ((s + 1f) * p + s) + 2f);
			default: return p;
		}
	}

	static float Punch(float amplitude, float value)
	{
		if (value <= 0f || value >= 1f) return 0f;
		const float period = 0.3f;
		return amplitude * Mathf.Pow(2f, -10f * value) * Mathf.Sin(value * (2f * Mathf.PI) / period);
	}

	/// <summary>The last step lands exactly on the end (the start, going back); a ping-pong turns round.</summary>
	void Complete()
	{
		Apply(reverse ? 0f : 1f);
		if (type == "value") CallBack("onupdate");
		if (loopType == LoopType.none) Dispose();
		else
		{
			runningTime = 0f;
			reverse = !reverse;
		}
		CallBack("oncomplete");
	}

	/// <summary>Sends args[name] to args[name + "target"] (this object by default): the current value for a value tween's onupdate, else args[name + "params"].</summary>
	void CallBack(string name)
	{
		if (!args.ContainsKey(name)) return;
		GameObject target = Get(args, name + "target", gameObject);
		object param = type == "value" && name == "onupdate" ? value : args[name + "params"];
		target.SendMessage((string)args[name], param, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		tweens.Remove(this);
		enabled = false;
		Destroy(this);
	}

	void OnDestroy() { tweens.Remove(this); }
}

// Stand-in for Unity's message calls: SendMessage and the lifecycle methods, found by name on the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Methods of that name with no or one parameter, the most derived first.</summary>
		internal static MethodInfo[] Find(Type type, string name)
		{
			lock (cache)
			{
				MethodInfo[] found;
				if (cache.TryGetValue((type, name), out found)) return found;
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
				return cache[(type, name)] = list.ToArray();
			}
		}

		/// <summary>Calls the method on one script; a method returning IEnumerator starts as a coroutine. Exceptions are logged, as Unity does.</summary>
		internal static bool Call(Component target, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = (hasValue ? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Fits(x.GetParameters()[0].ParameterType, value)) : null)
				?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			if (args != null && !hasValue)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
				return true;
			}
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator && target is MonoBehaviour) Coroutines.Start((MonoBehaviour)target, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
			return true;
		}

		static bool Fits(Type t, object v)
		{
			if (v == null) return !t.IsValueType;
			return t.IsInstanceOfType(v) || (IsNumber(v) && IsNumber(t));
		}
		static bool IsNumber(object v) { return v is int || v is float || v is double || v is long || v is short || v is byte; }
		static bool IsNumber(Type t) { return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(short) || t == typeof(byte); }
		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v)) return v;
			if (IsNumber(v) && IsNumber(t)) return System.Convert.ChangeType(v, t);
			return v;
		}

		internal static void Send(IList<GameObject> targets, string name, object value, SendMessageOptions options, string kind = "SendMessage")
		{
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (g == null || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToList())
					if (c is MonoBehaviour && !c.destroyed && Call(c, name, value, value != null)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver && targets.Count > 0)
				Debug.LogError(kind + " " + name + " has no receiver!");
		}

		/// <summary>StartCoroutine by name: a method that returns no enumerator just runs.</summary>
		internal static IEnumerator InvokeForEnumerator(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name).OrderBy(x => typeof(IEnumerator).IsAssignableFrom(x.ReturnType) ? 0 : 1).FirstOrDefault();
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(target, args) as IEnumerator; }
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); return null; }
		}

		/// <summary>A lifecycle call (Awake, Start, Update…): only when the script declares it.</summary>
		internal static void Lifecycle(MonoBehaviour target, string name, object value = null)
		{
			MethodInfo m = Find(target.GetType(), name).FirstOrDefault();
			if (m == null) return;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator) Coroutines.Start(target, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
		}
		internal static bool Has(Type type, string name) { return Find(type, name).Length > 0; }
	}

	internal static class Coroutines
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public string method;
			public object wait;
			public float until;
			public Coroutine handle = new Coroutine();
		}
		internal static readonly List<Routine> all = new List<Routine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator e, string method)
		{
			var r = new Routine { owner = owner, method = method };
			r.stack.Push(e);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			all.Add(r);
			Step(r);
			return r.handle;
		}

		/// <summary>Runs the routine until it waits or ends.</summary>
		internal static void Step(Routine r)
		{
			r.wait = null;
			while (r.stack.Count > 0 && !r.handle.done)
			{
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.LogException(e); Finish(r); return; }
				if (r.handle.done) return;
				if (!moved) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine && ((Coroutine)y).done) { r.wait = y; return; }
				r.wait = y;
				if (y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			Finish(r);
		}

		static void Finish(Routine r)
		{
			r.handle.done = true;
			all.Remove(r);
		}

		internal static bool Ready(Routine r, bool endOfFrame)
		{
			if (endOfFrame) return r.wait is WaitForEndOfFrame;
			if (r.wait is WaitForEndOfFrame) return false;
			if (r.wait is WaitForSeconds) return Time.time >= r.until;
			if (r.wait is WWW) return ((WWW)r.wait).isDone;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).done;
			return true;
		}

		/// <summary>One pass over the routines that were waiting before this pass began.</summary>
		internal static void Resume(bool endOfFrame)
		{
			foreach (Routine r in all.ToList())
			{
				if (r.handle.done || !all.Contains(r)) continue;
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { Finish(r); continue; }
				if (Ready(r, endOfFrame)) Step(r);
			}
		}

		internal static void Stop(MonoBehaviour owner, string method)
		{
			foreach (Routine r in all.Where(r => r.owner == owner && r.method == method).ToList()) Finish(r);
		}
		internal static void Stop(MonoBehaviour owner, IEnumerator e)
		{
			foreach (Routine r in all.Where(r => r.owner == owner && r.stack.Contains(e)).ToList()) Finish(r);
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Routine r in all.Where(r => r.owner == owner).ToList()) Finish(r);
		}
	}
}

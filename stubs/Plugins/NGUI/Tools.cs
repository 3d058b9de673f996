// Stand-in for NGUI 2.x helpers: NGUITools (children, destruction, depth) and NGUIMath (widget bounds, spring motion).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at its origin, unrotated, at scale 1, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Destroys at the end of the frame, but takes a GameObject out of its parent at once (so a grid can lay out the rest now).</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject) ((GameObject)obj).transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>One more than the highest widget depth at or under go (0 when there is none).</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>The first T on go or above it (without adding one to a placeholder).</summary>
	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] found = t.GetComponents<T>();
			if (found.Length > 0) return found[0];
		}
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>The box around the active widgets at or under t, in t's space (empty at the origin when there is none).</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform t) { return RelativeBounds(t, t.GetComponentsInChildren<UIWidget>()); }

	/// <summary>The maker's form for UIDraggablePanel2: the box around the widgets, active or not, at or under first and last, in root's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds2(Transform root, Transform first, Transform last)
	{
		var widgets = new List<UIWidget>();
		if (first != null) widgets.AddRange(first.GetComponentsInChildren<UIWidget>(true));
		if (last != null) widgets.AddRange(last.GetComponentsInChildren<UIWidget>(true));
		return RelativeBounds(root, widgets);
	}

	internal static Bounds RelativeBounds(Transform root, IEnumerable<UIWidget> widgets)
	{
		var b = new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		foreach (UIWidget w in widgets)
			foreach (Vector3 corner in w.WorldCorners())
			{
				Vector3 p = root.InverseTransformPoint(corner);
				if (any) b.Encapsulate(p);
				else { b = new Bounds(p, Vector3.zero); any = true; }
			}
		return b;
	}

	/// <summary>Moves from toward to as a spring of that strength does in deltaTime seconds (at most 1).</summary>
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		int ms = Mathf.RoundToInt(Mathf.Min(deltaTime, 1f) * 1000f);
		float f = 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
		return from + (to - from) * f;
	}
}

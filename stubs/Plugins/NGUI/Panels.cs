// Stand-in for NGUI 2.x panels and layout: UIPanel, UIDrawCall.Clipping, UIGrid, UIDraggablePanel (with the maker's virtual and protected members), UIDragPanelContents, SpringPanel.
using System.Collections.Generic;
using UnityEngine;

public static class UIDrawCall
{
	public enum Clipping { None, AlphaClip = 2 }
}

/// <summary>A panel: its widgets show when it and they have some alpha and, when it clips, when they reach into clipRange (centre x, y and size z, w, in its own space).</summary>
public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping;
	public Vector4 clipRange;
	public float alpha = 1f;

	void LateUpdate() { Refresh(); }

	/// <summary>Works out at once which of the panel's widgets show (UIWidget.isVisible), as each frame does at its end.</summary>
	public void Refresh()
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			if (NGUITools.FindInParents<UIPanel>(w.gameObject) == this) w.isVisible = IsVisible(w);
	}

	bool IsVisible(UIWidget w)
	{
		if (alpha < 0.001f || !w.enabled || w.alpha < 0.001f) return false;
		if (clipping == UIDrawCall.Clipping.None) return true;
		Bounds b = NGUIMath.RelativeBounds(transform, new[] { w });
		float hx = (clipRange.z > 0f ? clipRange.z : Screen.width) * 0.5f, hy = (clipRange.w > 0f ? clipRange.w : Screen.height) * 0.5f;
		return b.max.x >= clipRange.x - hx && b.min.x <= clipRange.x + hx && b.max.y >= clipRange.y - hy && b.min.y <= clipRange.y + hy;
	}

	/// <summary>How far content spanning min..max must move to stay inside the clip area (to cover it when the content is larger).</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		float hx = clipRange.z * 0.5f, hy = clipRange.w * 0.5f;
		return new Vector3(Constrain(min.x, max.x, clipRange.x - hx, clipRange.x + hx), Constrain(min.y, max.y, clipRange.y - hy, clipRange.y + hy), 0f);
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		float excess = (max - min) - (areaMax - areaMin);
		if (excess > 0f) { areaMin -= excess; areaMax += excess; }
		float offset = 0f;
		if (min < areaMin) offset += areaMin - min;
		if (max > areaMax) offset -= max - areaMax;
		return offset;
	}
}

/// <summary>Lays out the active children in cells: Horizontal fills rows of maxPerLine (0: one row), Vertical fills columns.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	bool mStarted;

	void Start() { mStarted = true; Reposition(); }

	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	/// <summary>Before Start this waits for Start.</summary>
	public void Reposition()
	{
		if (!mStarted) { repositionNow = true; return; }
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeInHierarchy) list.Add(transform.GetChild(i));
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// <summary>
/// Scrolls a clipped panel over its content: the panel moves by some offset and its clipRange by the opposite, so the
/// view stays put and the content slides. The maker's version makes Awake, Start, bounds, RestrictWithinBounds,
/// SetDragAmount and MoveRelative virtual and the state fields protected (UIDraggablePanel2 builds on them).
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect { MomentumAndSpring = 2 }

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	/// <summary>Drag amount per axis; 0 locks an axis.</summary>
	public Vector3 scale = Vector3.one;
	/// <summary>Set it to go back to the start of the content at the end of the frame.</summary>
	public bool repositionClipping;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Bounds mBounds;
	protected bool mCalculatedBounds;
	protected Vector3 mMomentum;
	protected float mScroll;

	public UIPanel panel { get { return mPanel; } }

	/// <summary>The box around the content's widgets, in the panel's space.</summary>
	public virtual Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans);
			}
			return mBounds;
		}
	}

	public virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
	}

	/// <summary>Nothing to set up: no scroll bar is bound to a panel here.</summary>
	public virtual void Start() { }

	void LateUpdate()
	{
		if (!repositionClipping) return;
		repositionClipping = false;
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>Brings content that left the clip area back: springing (SpringPanel) or, when instant, at once.</summary>
	public virtual bool RestrictWithinBounds(bool instant)
	{
		Vector3 constraint = mPanel.CalculateConstrainOffset(bounds.min, bounds.max);
		if (constraint.magnitude <= 0.001f) return false;
		if (!instant) SpringPanel.Begin(mPanel.gameObject, mTrans.localPosition + constraint, 13f, null);
		else MoveRelative(constraint);
		return true;
	}

	/// <summary>Scrolls to a place given from 0 to 1 on each axis (0, 0: left and top of the content).</summary>
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 cr = mPanel.clipRange;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		if (!updateScrollbars)
		{
			Vector3 pos = mTrans.localPosition;
			if (scale.x != 0f) pos.x += cr.x - ox;
			if (scale.y != 0f) pos.y += cr.y - oy;
			mTrans.localPosition = pos;
		}
		cr.x = ox;
		cr.y = oy;
		mPanel.clipRange = cr;
	}

	/// <summary>Back to the start of the content, measured afresh.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}

	public virtual void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition += relative;
		Vector4 cr = mPanel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		mPanel.clipRange = cr;
	}

	void DisableSpring() { foreach (SpringPanel sp in GetComponents<SpringPanel>()) sp.enabled = false; }
}

/// <summary>Content of a draggable panel: a finger dragging it drags that panel, which the player's commands do not do.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	[HideInInspector] public UIDraggablePanel draggablePanel;
}

/// <summary>Springs a panel to a target position in real time, moving its clipRange the other way, and calls onFinished on arrival.</summary>
public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;
	float mThreshold;

	void Update()
	{
		if (mThreshold == 0f) mThreshold = (target - transform.localPosition).magnitude * 0.005f;
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, UpdateRealTimeDelta());
		bool arrived = mThreshold >= (after - target).magnitude;
		if (arrived) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) { Vector4 cr = p.clipRange; cr.x -= after.x - before.x; cr.y -= after.y - before.y; p.clipRange = cr; }
		if (arrived && onFinished != null) onFinished();
	}

	/// <summary>The maker's form: the stock Begin(go, pos, strength) with onFinished given.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = onFinished;
		if (!sp.enabled) { sp.mThreshold = 0f; sp.enabled = true; }
		return sp;
	}
}

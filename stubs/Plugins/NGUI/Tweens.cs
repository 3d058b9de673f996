// Stand-in for NGUI 2.x tweens: IgnoreTimeScale, UITweener with TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale and TweenTransform.
using UnityEngine;

/// <summary>Base of NGUI's animations: steps of real time, which go on while Time.timeScale is 0 (a paused game's menu still slides).</summary>
public class IgnoreTimeScale : MonoBehaviour
{
	float mLast;

	protected virtual void OnEnable() { mLast = Time.realtimeSinceStartup; }

	/// <summary>Real seconds since the last call or since enabled, at most 1.</summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup, delta = Mathf.Clamp(now - mLast, 0f, 1f);
		mLast = now;
		return delta;
	}
}

/// <summary>
/// Moves a factor from 0 to 1 over duration seconds (after delay), in real time, shaped by method, and applies it.
/// When it ends it sends callWhenFinished(this) to eventReceiver and switches itself off.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public float delay;
	public float duration = 1f;
	[HideInInspector] public GameObject eventReceiver;
	public string callWhenFinished;
	bool mStarted;
	float mStartTime, mFactor, mDirection = 1f;

	void Update()
	{
		float delta = UpdateRealTimeDelta();
		float time = Time.realtimeSinceStartup;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += mDirection * (duration > 0f ? 1f / duration : 1000f) * delta;
		if (mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if ((mFactor == 1f && mDirection > 0f) || (mFactor == 0f && mDirection < 0f)) enabled = false;
		}
		else Sample(mFactor, false);
	}

	/// <summary>Plays back from where it is (or forward from the start), e.g. to undo a finished tween.</summary>
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -mDirection : 1f;
		enabled = true;
	}

	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		const float pi2 = Mathf.PI * 2f;
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * pi2) / pi2; break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	static float Bounce(float val)
	{
		if (val < 0.363636f) return 7.5685f * val * val;
		if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
		if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Adds or reuses the tween on go and restarts it forward, once, with no receiver; the caller sets from and to, then calls Launch.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A tween of no duration ends at once, without a message.</summary>
	protected T Launch<T>() where T : UITweener
	{
		if (duration <= 0f) { Sample(1f, true); enabled = false; }
		return (T)this;
	}
}

/// <summary>Fades the panel on this object, or else the first widget at or under it.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	float mAlpha = 1f;

	float alpha
	{
		get
		{
			UIPanel[] panels = GetComponents<UIPanel>();
			if (panels.Length > 0) return panels[0].alpha;
			UIWidget w = GetComponentInChildren<UIWidget>();
			return w != null ? w.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIPanel[] panels = GetComponents<UIPanel>();
			if (panels.Length > 0) { panels[0].alpha = value; return; }
			UIWidget w = GetComponentInChildren<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = from * (1f - factor) + to * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return comp.Launch<TweenAlpha>();
	}
}

/// <summary>Changes the colour of the first widget at or under this object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color mColor = Color.white;

	Color color
	{
		get { UIWidget w = GetComponentInChildren<UIWidget>(); return w != null ? w.color : mColor; }
		set { mColor = value; UIWidget w = GetComponentInChildren<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		return comp.Launch<TweenColor>();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.transform.localPosition;
		comp.to = pos;
		return comp.Launch<TweenPosition>();
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.transform.localScale;
		comp.to = scale;
		return comp.Launch<TweenScale>();
	}
}

/// <summary>Turns between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		return comp.Launch<TweenRotation>();
	}
}

/// <summary>Moves, scales and turns this object from one transform to another (from its own first state when from is unset); set up in a scene.</summary>
public class TweenTransform : UITweener
{
	public Transform from, to;
	bool mCaptured;
	Vector3 mPos, mScale;
	Quaternion mRot;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (!mCaptured) { mCaptured = true; mPos = transform.position; mRot = transform.rotation; mScale = transform.localScale; }
		Vector3 pos = from != null ? from.position : mPos, scale = from != null ? from.localScale : mScale;
		Quaternion rot = from != null ? from.rotation : mRot;
		transform.position = pos * (1f - factor) + to.position * factor;
		transform.localScale = scale * (1f - factor) + to.localScale * factor;
		transform.rotation = Quaternion.Slerp(rot, to.rotation, factor);
	}
}

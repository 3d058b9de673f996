using UnityEngine;

/// <summary>
/// Tap helpers over FingerGestures: a single tap is passed on only when no other gesture, such as a
/// double tap, claims it within the double-tap time.
/// </summary>
public static class TapGestureEx
{
	/// <summary>The longest press, in seconds, that still counts as a tap.</summary>
	public static float pressDuration = 0.3f;
	const float doubleTapTime = 0.3f;

	public static void IgnoreSingleTapWhenOtherGestures(GameObject target, string message, TapGesture gesture)
	{
		SingleTap single = target.GetComponent<SingleTap>();
		if (single == null)
			single = target.AddComponent<SingleTap>();
		single.Hold(message, gesture);
	}

	class SingleTap : MonoBehaviour
	{
		string message;
		TapGesture gesture;
		float until;

		public void Hold(string m, TapGesture g)
		{
			// A second tap inside the window belongs to a double tap.
			if (gesture != null && Time.time < until)
			{
				gesture = null;
				return;
			}
			message = m;
			gesture = g;
			until = Time.time + doubleTapTime;
		}

		void OnDoubleTap(TapGesture g)
		{
			gesture = null;
		}

		void Update()
		{
			if (gesture == null || Time.time < until)
				return;
			TapGesture g = gesture;
			gesture = null;
			SendMessage(message, g);
		}
	}
}

/*
 * Turns a gesture command into calls on the live FingerGestures recognizers. Raise splits off the
 * verb's numeric words, finds the object through Program.Target, and raises every recognizer of
 * the matching kind at the screen's centre with that object. A drag first sends NGUI's OnDrag
 * through GamePlayer.Drag, so sliders move as well.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The player's gestures, raised on the scene's FingerGestures recognizers with the object as the
	/// selection: tap, doubletap, longpress, swipe &lt;left|right|up|down&gt;, drag &lt;dx&gt; &lt;dy&gt;, pinch &lt;delta&gt;; the object comes last.
	/// </summary>
	static class Gestures
	{
		static readonly Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);

		public static void Raise(string verb, string args)
		{
			// count is how many words come before the object: one for swipe and pinch, two for
			// drag, none otherwise. Split keeps the rest whole, so "drag 10 -5 Panel A" gives
			// "10", "-5" and "Panel A". Too few words makes words[count] throw, and Program's loop
			// prints that error.
			int count = verb == "swipe" || verb == "pinch" ? 1 : verb == "drag" ? 2 : 0;
			string[] words = args.Split(new[] { ' ' }, count + 1, StringSplitOptions.RemoveEmptyEntries);
			GameObject target = Program.Target(words[count]);
			switch (verb)
			{
				case "tap": Tap(target, 1); break;
				// Single-tap recognizers fire twice, then those that require two taps fire once.
				case "doubletap": Tap(target, 1); Tap(target, 1); Tap(target, 2); break;
				case "longpress": foreach (LongPressRecognizer r in All<LongPressRecognizer>()) r.Raise(target, centre); break;
				case "swipe":
					// Any word other than left, right or up swipes down; each swipe is 200 pixels
					// long.
					Vector2 d = words[0] == "left" ? new Vector2(-200, 0) : words[0] == "right" ? new Vector2(200, 0) : words[0] == "up" ? new Vector2(0, 200) : new Vector2(0, -200);
					foreach (SwipeRecognizer r in All<SwipeRecognizer>()) r.Raise(target, centre, centre + d, 0.1f);
					break;
				case "drag":
					Vector2 move = new Vector2(Number(words[0]), Number(words[1]));
					GamePlayer.Drag(target, move);
					foreach (DragRecognizer r in All<DragRecognizer>()) r.Raise(target, centre, centre + move);
					break;
				case "pinch": foreach (PinchRecognizer r in All<PinchRecognizer>()) r.Raise(target, centre, Number(words[0])); break;
			}
		}

		static void Tap(GameObject target, int taps)
		{
			foreach (TapRecognizer r in All<TapRecognizer>().Where(r => r.RequiredTaps == taps)) r.Raise(target, centre);
		}

		static T[] All<T>() where T : Component { return Engine.LiveObjects().SelectMany(g => g.GetComponents<T>()).ToArray(); }

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}

// Stand-in for FingerGestures 3.x: gesture data and recognizers that the host raises; each sends its message with the gesture to its own object (its phase enums are the game's, in GestureHelper.cs).
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { Right, UpperRightDiagonal, Up, UpperLeftDiagonal, Left, LowerLeftDiagonal, Down, LowerRightDiagonal }
}

/// <summary>Positions are screen pixels (origin at the bottom left); Selection is the object under the finger.</summary>
public abstract class Gesture
{
	public Vector2 Position, StartPosition;
	public GameObject Selection, StartSelection;
	public float ElapsedTime;
}

public abstract class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase;
}

public class TapGesture : Gesture { }

public class LongPressGesture : Gesture { }

public class SwipeGesture : Gesture
{
	public Vector2 Move;
	/// <summary>Pixels per second.</summary>
	public float Velocity;
	public FingerGestures.SwipeDirection Direction;
}

public class DragGesture : ContinuousGesture
{
	public Vector2 DeltaMove;
}

public class PinchGesture : ContinuousGesture
{
	/// <summary>Change of the distance between the fingers, in pixels.</summary>
	public float Delta;
}

/// <summary>Sends its message with the gesture to its own object, when enabled and active.</summary>
public abstract class GestureRecognizer : MonoBehaviour
{
	protected abstract string MessageName { get; }

	protected void Send(Gesture gesture)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		gameObject.SendMessage(MessageName, gesture, SendMessageOptions.DontRequireReceiver);
	}

	protected static T Make<T>(GameObject selection, Vector2 position) where T : Gesture, new()
	{
		return new T { Selection = selection, StartSelection = selection, Position = position, StartPosition = position };
	}
}

/// <summary>Taps: "OnTap", or "OnDoubleTap" for a recognizer that needs two taps.</summary>
public class TapRecognizer : GestureRecognizer
{
	public int RequiredTaps = 1;

	protected override string MessageName { get { return RequiredTaps > 1 ? "OnDoubleTap" : "OnTap"; } }

	/// <summary>A tap (or RequiredTaps taps) on selection at position.</summary>
	public void Raise(GameObject selection, Vector2 position)
	{
		Send(Make<TapGesture>(selection, position));
	}
}

public class LongPressRecognizer : GestureRecognizer
{
	protected override string MessageName { get { return "OnLongPress"; } }

	/// <summary>A finger held a second on selection at position.</summary>
	public void Raise(GameObject selection, Vector2 position)
	{
		LongPressGesture g = Make<LongPressGesture>(selection, position);
		g.ElapsedTime = 1f;
		Send(g);
	}
}

public class SwipeRecognizer : GestureRecognizer
{
	protected override string MessageName { get { return "OnSwipe"; } }

	/// <summary>A swipe from start to end in duration seconds, beginning on selection; the direction is the nearest of eight.</summary>
	public void Raise(GameObject selection, Vector2 start, Vector2 end, float duration)
	{
		SwipeGesture g = Make<SwipeGesture>(selection, start);
		g.Position = end;
		g.Move = end - start;
		g.ElapsedTime = duration;
		g.Velocity = duration > 0f ? g.Move.magnitude / duration : 0f;
		float angle = Mathf.Atan2(g.Move.y, g.Move.x) * Mathf.Rad2Deg;
		g.Direction = (FingerGestures.SwipeDirection)((Mathf.RoundToInt(angle / 45f) + 8) % 8);
		Send(g);
	}
}

public class DragRecognizer : GestureRecognizer
{
	protected override string MessageName { get { return "OnDrag"; } }

	/// <summary>A drag from start to end beginning on selection: sends the Started, Updated (DeltaMove end - start) and Ended phases.</summary>
	public void Raise(GameObject selection, Vector2 start, Vector2 end)
	{
		DragGesture g = Make<DragGesture>(selection, start);
		g.Phase = ContinuousGesturePhase.Started;
		Send(g);
		g = Make<DragGesture>(selection, end);
		g.StartPosition = start;
		g.DeltaMove = end - start;
		g.Phase = ContinuousGesturePhase.Updated;
		Send(g);
		g = Make<DragGesture>(selection, end);
		g.StartPosition = start;
		g.Phase = ContinuousGesturePhase.Ended;
		Send(g);
	}
}

public class PinchRecognizer : GestureRecognizer
{
	protected override string MessageName { get { return "OnPinch"; } }

	/// <summary>A pinch centred at center that changes the finger gap by delta pixels (more than 0: apart): sends the Started, Updated and Ended phases.</summary>
	public void Raise(GameObject selection, Vector2 center, float delta)
	{
		foreach (ContinuousGesturePhase phase in new[] { ContinuousGesturePhase.Started, ContinuousGesturePhase.Updated, ContinuousGesturePhase.Ended })
		{
			PinchGesture g = Make<PinchGesture>(selection, center);
			g.Phase = phase;
			g.Delta = phase == ContinuousGesturePhase.Updated ? delta : 0f;
			Send(g);
		}
	}
}

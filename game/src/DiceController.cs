/*
 * Turns FingerGestures events into die actions and camera moves. Swipes on objects named "dice_…"
 * set Dice.torqueFrames from the swipe speed and send a Rotate message. A single tap sends
 * OnTapDice, a double tap toggles between the full view and a zoomed view, and pinch and drag zoom
 * and pan the camera. Awake computes the highest camera height (cameraMax) from the wall width and
 * the game area ratio, so GameManager must already have set that ratio. The pinch phase blocks
 * swipes and drags until the pinch ends, and cameraPinchRatio records the zoom so panning stays
 * within the wall.
 */
using UnityEngine;
using System;

public class DiceController : MonoBehaviour {
	public Camera camera;
	public Camera orthCamera;
	public Wall wall;
	private Vector3 cameraPositionOrg;
	public float minSwipeVelocity = 200f;
	/// <summary>
	/// Counts taps on dice that are still visible.
	/// </summary>
	public static int diceTapCount;
	
	GameObject particlePrefabs;

	public float cameraZoomRatio = 2f;
	public static float cameraMin;
	public static float cameraMax;
	private Vector3 startPosition;
	private Vector3 startPositionPre;
	private float sensitive = 0.03f;
	/// <summary>
	/// cameraMax divided by the current height: 1 when fully zoomed out, cameraZoomRatio when fully
	/// zoomed in.
	/// </summary>
	private float cameraPinchRatio = 1f;
	private ContinuousGesturePhase phase = ContinuousGesturePhase.Ended;
	private float dragSencitive = 1f;

	// Use this for initialization
	void Awake () {
		// The height at which the vertical field of view covers wallWidth / gameAreaRatio, so the
		// view spans the wall's full width, plus 0.1. For example, wall width 10, ratio 2 and a
		// 60° field of view give 2.5 / tan 30° + 0.1 ≈ 4.43.
		cameraMax = wall.wallWidth/GameManager.gameAreaRatio * 0.5f /Mathf.Tan(Mathf.Deg2Rad * camera.fieldOfView * 0.5f)+ 0.1f; 
		// With the default zoom ratio of 2, the closest height is half of cameraMax, for example
		// about 2.22.
		cameraMin = cameraMax / cameraZoomRatio;
		cameraPositionOrg = camera.transform.position;
		cameraPositionOrg.y = cameraMax;
		camera.transform.position = cameraPositionOrg;
	}
	
	void Start () {
		particlePrefabs = Resources.Load("Particles/Prefabs/_TabGround") as GameObject;
	}

	/// <summary>
	/// Swipes are ignored while a pinch is running or when they are slower than minSwipeVelocity;
	/// torqueFrames is set before the message so RotateDice reads the new value.
	/// </summary>
	void OnSwipe (SwipeGesture gesture) {
		Hint.DismissHintWindow();
        if (this.phase != ContinuousGesturePhase.Ended)
        {
            return;
        }

		if (gesture.Velocity < minSwipeVelocity) {
			return;
		}

		GameObject dice = gesture.StartSelection;
		Dice.torqueFrames = Mathf.RoundToInt(gesture.Velocity * .008f);
		if (dice != null && dice.name.StartsWith("dice_")) {
			if (gesture.Direction == FingerGestures.SwipeDirection.Left) {
				dice.SendMessage("RotateLeft", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.Right) {
				dice.SendMessage("RotateRight", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.Up) {
				dice.SendMessage("RotateUp", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.Down) {
				dice.SendMessage("RotateDown", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.LowerLeftDiagonal) {
				dice.SendMessage("RotateLowerLeft", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.LowerRightDiagonal) {
				dice.SendMessage("RotateLowerRight", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.UpperLeftDiagonal) {
				dice.SendMessage("RotateUpperLeft", SendMessageOptions.DontRequireReceiver);
			} else if (gesture.Direction == FingerGestures.SwipeDirection.UpperRightDiagonal) {
				dice.SendMessage("RotateUpperRight", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Taps over NGUI widgets and presses that lasted at least pressDuration are ignored. A die
	/// whose render layer is already hidden (answered) is neither counted nor checked.
	/// </summary>
	private void OnSingleTap(TapGesture gesture) {
		if( UICamera.hoveredObject != null ) return;
		if( gesture.ElapsedTime >= TapGestureEx.pressDuration )
			return;

		Hint.DismissHintWindow();
		GameObject dice = gesture.Selection;

		if (dice != null && dice.name.StartsWith("dice_")) {
			Dice d = dice.GetComponent<Dice>();
			if (d.diceRenderLayer.activeSelf) {
				diceTapCount++;
				dice.SendMessage("OnTapDice", SendMessageOptions.DontRequireReceiver);				
			}
			
		} // if
	}
	
	/// <summary>
	/// Double taps in the time-gauge strip, in the question sheet area or on a die are ignored.
	/// Otherwise a tap particle is spawned, and the camera zooms out if it is below cameraMax and
	/// zooms in to cameraMin centered on the tap if it is not.
	/// </summary>
	void OnDoubleTap (TapGesture gesture) {
		Hint.DismissHintWindow();
		Vector2 gPos = gesture.Position;
        
        if (gPos.x <= QuestionSheet.ignoredTouchArea.x || gPos.y >= QuestionSheet.ignoredTouchArea.y)
            return;

		if(gesture.Selection != null && (gesture.Selection.tag == "dice" ))
        	return;
		
		// The depth passed is the camera's height, which gives the world point that height below
		// the camera under the finger.
		Vector3 screenPos = camera.ScreenToWorldPoint(new Vector3(gPos.x, gPos.y, camera.transform.position.y));

		
		GameObject particlePrefab = Instantiate(particlePrefabs) as GameObject;
		particlePrefab.transform.localPosition = screenPos;

		if (camera.transform.position.y < cameraMax) {					//zoom out
			cameraPositionOrg = new Vector3(0, cameraMax, 0);			
		} else {														//zoom in 
			// With a zoom ratio of 2 this is 0.25, so the zoom center is clamped between 25% and
			// 75% of the game area on each axis, and the zoomed view never extends past the area.
			float borderRatio = 0.5f / cameraZoomRatio;
			gPos = new Vector2(Mathf.Clamp(gPos.x,GameManager.gameAreaWidth * borderRatio + QuestionSheet.ignoredTouchArea.x,GameManager.gameAreaWidth * (1f - borderRatio) + QuestionSheet.ignoredTouchArea.x),Mathf.Clamp(gPos.y,GameManager.gameAreaHeight * borderRatio,GameManager.gameAreaHeight * (1f - borderRatio)));

			Vector3 screenCameraPos = camera.ScreenToWorldPoint(new Vector3(gPos.x, gPos.y, camera.transform.position.y));
			cameraPositionOrg = new Vector3(screenCameraPos.x, cameraMin, screenCameraPos.z);
		}

		// Set to the target zoom straight away, before the 0.6 s tween finishes, so later pinches
		// and drags use the new bounds.
		cameraPinchRatio = cameraMax/cameraPositionOrg.y;
		iTween.MoveTo(camera.gameObject, cameraPositionOrg, 0.6f);
	}
	
	private void OnLongPress(LongPressGesture gesture) {
	}
	
	
	/// <summary>
	/// Stores the phase so swipes and drags wait for the pinch to end. The height changes by
	/// sensitive × Delta, and x and z shift so that the world point under the pinch start stays
	/// under the fingers.
	/// </summary>
	void OnPinch(PinchGesture gesture) {
		Hint.DismissHintWindow();
		phase = gesture.Phase;
		Vector2 gPos = gesture.StartPosition;
		Vector3 screenPos = camera.transform.position;
		
		if (gesture.Phase == ContinuousGesturePhase.Started) {
			startPositionPre = camera.ScreenToWorldPoint(new Vector3(gPos.x, gPos.y, screenPos.y));
		}
		
		// 0 at cameraMax, so no panning is allowed; with ratio 2 at cameraMin it is 0.5, allowing
		// ±wallWidth × 0.25. It uses the ratio from before this step's height change.
		float deltaRatio = 1f - 1f/cameraPinchRatio;
		
		// correct by tracking finger
		screenPos.y -= sensitive * gesture.Delta;
		Vector3 screenCameraPos = camera.ScreenToWorldPoint(new Vector3(gPos.x, gPos.y, screenPos.y));
		screenPos.x -= (screenCameraPos - startPositionPre).x;
		screenPos.z -= (screenCameraPos - startPositionPre).z;
		
		float deltaWidth = wall.wallWidth * deltaRatio * 0.5f;
		float deltaHeight = wall.wallDepth * deltaRatio * 0.5f;
		
		screenPos = new Vector3(Mathf.Clamp(screenPos.x, -deltaWidth, deltaWidth), Mathf.Clamp(screenPos.y, cameraMin, cameraMax), Mathf.Clamp(screenPos.z, -deltaHeight, deltaHeight));
		
		camera.transform.position = screenPos;
		cameraPinchRatio = cameraMax/screenPos.y;
		// Re-sampled at the new height so the next pinch event measures its shift from here.
		startPositionPre = camera.ScreenToWorldPoint(new Vector3(gPos.x, gPos.y, screenPos.y));
	}
	
	
	/// <summary>
	/// Drags that start on a die are left to swipes. The camera moves opposite to the finger's
	/// world motion, so the ground follows the finger, with the same pan bounds as the pinch.
	/// </summary>
	void OnDrag(DragGesture gesture) {
		Hint.DismissHintWindow();
		GameObject dice = gesture.StartSelection;

		if (dice != null && dice.name.StartsWith("dice_")) {
			return;
		}
		
		if (this.phase != ContinuousGesturePhase.Ended) {
			return;
		}
		
		Vector2 gDelta = gesture.DeltaMove;
		Vector2 gPos = gesture.Position;
		Vector2 prePos = gPos - gDelta;
       
        Vector3 lWorldPosition;
		Vector3 lWorldPositionPre;
		
		Vector3 workDir;
		lWorldPosition = camera.ScreenToWorldPoint(new Vector3(gPos.x, gPos.y, camera.transform.position.y));
		
		lWorldPositionPre = camera.ScreenToWorldPoint(new Vector3(prePos.x, prePos.y, camera.transform.position.y));
		
		// different Vector
		workDir = lWorldPosition - lWorldPositionPre;
		
		
		Vector3 screenPos = camera.transform.position;
		screenPos += dragSencitive * new Vector3(-workDir.x, 0, -workDir.z);
		
		float deltaWidth = wall.wallWidth * (1f - 1f / cameraPinchRatio) * 0.5f;
		float deltaHeight = wall.wallDepth * (1f - 1f / cameraPinchRatio) * 0.5f;
		
		screenPos = new Vector3(Mathf.Clamp(screenPos.x, -deltaWidth, deltaWidth), screenPos.y, Mathf.Clamp(screenPos.z, -deltaHeight, deltaHeight));

		camera.transform.position = screenPos;
	}
}

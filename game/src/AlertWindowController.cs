/*
 * Shows a modal alert: on start it fades in a gray backdrop and grows the window from 1% to full
 * size with a short scale tween. Dismissal hides the window and fades the backdrop out; the object
 * destroys itself when that fade ends, or at once if there is no backdrop. It also tells
 * PopupManager to take the next queued alert.
 */
using UnityEngine;

public class AlertWindowController : MonoBehaviour
{
	public GameObject grayLayer;
	private UITexture texture;
	public GameObject alertWindow;
	public UILabel label;

	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public float sizeRatio = 2.0f;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;

	void Start ()
	{
		ShowAlertWindow ();
	}
	
	void SetLabel (string msg)
	{
		label.text = msg;
	}
	
	void FadeIn ()
	{
		// When grayLayerEvent is on, the collider takes the layer's current scale as its size, so
		// the gray area catches clicks behind the alert.
		BoxCollider boxcollider = grayLayer.collider as BoxCollider;

		if (grayLayerEvent)
				boxcollider.size = grayLayer.transform.localScale;
		else
				boxcollider.enabled = false;

		// The texture is cached here, and FadeOut reads it, so FadeIn must run before any
		// dismissal.
		texture = grayLayer.GetComponent<UITexture> ();
		if(!showGrayLayer) {
			texture.enabled = false;
			return;
		}

		// The backdrop is scaled past the screen so it covers it fully. For example, a 1280x720
		// screen with sizeRatio 2 gives 2560x1440.
		grayLayer.transform.localScale = new Vector3 (Screen.width * sizeRatio, Screen.height * sizeRatio, 1);
		
		Color newAlpha = texture.color;
		newAlpha.a = 0.6f;
		TweenColor.Begin (grayLayer, fadeInOutTime, newAlpha);
	}

	void FadeOut ()
	{
		if (showGrayLayer) {
			Color newAlpha = texture.color;
			newAlpha.a = 0.0f;
			TweenColor tweenColor = TweenColor.Begin (grayLayer, fadeInOutTime, newAlpha);
			// The tween calls DestroyRoot on this object when it finishes, so the root outlives
			// the fade.
			tweenColor.eventReceiver = gameObject;
			tweenColor.callWhenFinished = "DestroyRoot";
		} else {
			DestroyRoot();
		}
	}
	
	void ShowAlertWindow ()
	{
		FadeIn ();
		alertWindow.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin (alertWindow, showAlertWindowTime, Vector3.one);
	}
	
	void DismissAlertWindow ()
	{
		alertWindow.SetActive (false);
		FadeOut ();
		PopupManager.popAlertWindowFromQueue ();
	}
	
	void DestroyRoot ()
	{
		Destroy (gameObject);
	}
}

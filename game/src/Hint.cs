/*
 * Fades the hint panel in over 0.8 seconds; DismissHintWindow destroys one object tagged Hint, if
 * one exists.
 */
using UnityEngine;

public class Hint : MonoBehaviour {
	UIPanel panel;

	// Use this for initialization
	void Start () {
		panel = GetComponent<UIPanel>();
		panel.alpha = 0;
		TweenAlpha.Begin(gameObject, 0.8f, 1);
	}
	
	public static void DismissHintWindow() {
		GameObject hintWindow = GameObject.FindGameObjectWithTag("Hint");
		if( hintWindow != null ) {
			Destroy(hintWindow);
		}
	}
}

/*
 * Fits one tutorial panel to the screen at start. A width from orthographic size, screen pixels
 * and 0.97 sets the background's position and scale, and the character, label and buttons follow
 * it.
 */
using UnityEngine;

public class SM_Tutorial4 : MonoBehaviour {
	
	public Camera		camera;
	
	public UISprite		mentBG;
	public UISprite		mentCharacter;
	public UILabel		mentLabel;
	
	public GameObject	btnSkip;
	public GameObject	btnNext;
	
	// Use this for initialization
	private void Start () {
		// ★ iPhone type change test.
		float screenWidth = camera.orthographicSize * Screen.width * 0.97f;
		
		// This must come before the character and label lines, which read this x back. With size 1
		// and 1000 pixels the width is 970 and x is -485.
		mentBG.transform.localPosition = new Vector3 (
			-(screenWidth / 2.0f),
			mentBG.transform.localPosition.y,
			0
		);
		
		mentBG.transform.localScale = new Vector3 (
			screenWidth,
			mentBG.transform.localScale.y,
			1
		);
		
		mentCharacter.transform.localPosition = new Vector3 (
			mentBG.transform.localPosition.x,
			mentCharacter.transform.localPosition.y,
			mentCharacter.transform.localPosition.z
		);
		
		mentLabel.transform.localPosition = new Vector3 (
			mentBG.transform.localPosition.x + 270.0f,
			mentLabel.transform.localPosition.y,
			mentLabel.transform.localPosition.z
		);
		
		// The label wraps 430 short of the width, so 970 gives 540 and anything under 430 gives
		// zero or less.
		mentLabel.lineWidth = (int) (screenWidth - 430.0f);
		
		// Button.
		btnSkip.transform.localPosition = new Vector3(
			(screenWidth / 2.0f) - 100.0f,
			285,
			btnSkip.transform.localPosition.z
		);
		
		btnNext.transform.localPosition = new Vector3 (
			(screenWidth / 2.0f) - 100.0f,
			-270,
			btnNext.transform.localPosition.z
		);
	}
}

/*
 * Sizes a tutorial panel to the screen once, at start. The camera's orthographic size, the
 * screen's pixel width and 0.97 give a width that positions and scales the background, then the
 * character, label and buttons.
 */
using UnityEngine;

public class SM_Tutorial5 : MonoBehaviour {
	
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
		
		// The character and label read this x afterwards, so it must be set first. A width of 970
		// gives -485.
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
		
		// The label wraps at the width minus 430, which is 540 for a width of 970.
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

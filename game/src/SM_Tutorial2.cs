/*
 * Sizes one tutorial panel to the screen once, at start. A width comes from orthographic size
 * times screen pixels times 0.97, and the background, character, label and both buttons are placed
 * from it.
 */
using UnityEngine;

public class SM_Tutorial2 : MonoBehaviour {
	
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
		
		// The character and label copy this x, so it must be set first. With size 1 and 1000
		// pixels the width is 970 and x is -485.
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
		
		// The label wraps at the width minus 420, so 970 gives 550 here, ten more than the 430 the
		// other character panels use.
		mentLabel.lineWidth = (int) (screenWidth - 420.0f);
		
		// Button.
		btnSkip.transform.localPosition = new Vector3 (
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

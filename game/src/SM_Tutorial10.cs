/*
 * Lays out one tutorial panel once, at start, to fit the screen. A width is taken from the
 * camera's orthographic size times the screen's pixel width, scaled by 0.97. The background,
 * character, label and both buttons are then placed from that width.
 */
using UnityEngine;

public class SM_Tutorial10 : MonoBehaviour {
	
	public Camera		camera;
	
	public UISprite		mentBG;
	public UISprite		mentCharacter;
	public UILabel		mentLabel;
	
	public GameObject	btnSkip;
	public GameObject	btnNext;
	
	// Use this for initialization
	void Start ()
	{
		// ★ iPhone type change test.
		float screenWidth = camera.orthographicSize * Screen.width * 0.97f;
		
		// This runs before the character and label are placed because both read this x back. For
		// example, orthographic size 1 and 1000 pixels give a width of 970, so x becomes -485.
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
		
		mentCharacter.transform.localPosition = new Vector3(
			mentBG.transform.localPosition.x,
			mentCharacter.transform.localPosition.y,
			mentCharacter.transform.localPosition.z
		);
		
		mentLabel.transform.localPosition = new Vector3 (
			mentBG.transform.localPosition.x + 270.0f,
			mentLabel.transform.localPosition.y,
			mentLabel.transform.localPosition.z
		);
		
		// Leaves 430 units of the width unused for wrapping, so 970 gives 540. A width under 430
		// gives zero or less.
		mentLabel.lineWidth = (int) (screenWidth - 430.0f);
		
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

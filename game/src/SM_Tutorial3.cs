/*
 * Fits a text-only tutorial panel to the screen at start. A width is derived from orthographic
 * size, screen pixels and 0.97, then the background, label and buttons are placed from it.
 */
using UnityEngine;

public class SM_Tutorial3 : MonoBehaviour {
	
	public Camera		camera;
	
	public UISprite		mentBG;
	public UILabel		mentLabel;
	
	public GameObject	btnSkip;
	public GameObject	btnNext;
	
	// Use this for initialization
	private void Start () {
		// ★ iPhone type change test.
		float screenWidth = camera.orthographicSize * Screen.width * 0.97f;
		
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
		
		// With no character sprite, the label sits only 40 units right of the background's x. For
		// a width of 970 that is -485 + 40 = -445.
		mentLabel.transform.localPosition = new Vector3 (
			mentBG.transform.localPosition.x + 40.0f,
			mentLabel.transform.localPosition.y,
			mentLabel.transform.localPosition.z
		);
		
		// The label wraps at the width minus 210, so 970 gives 760.
		mentLabel.lineWidth = (int) (screenWidth - 210.0f);
		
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

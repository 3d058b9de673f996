/*
 * Fits a text-only tutorial panel to the screen at start. A width from orthographic size, screen
 * pixels and 0.97 places and scales the background, and the label and buttons are positioned from
 * it.
 */
using UnityEngine;

public class SM_Tutorial6 : MonoBehaviour {
	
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
		
		// With no character sprite the label starts 40 past the background's x, so a width of 970
		// gives -445.
		mentLabel.transform.localPosition = new Vector3 (
			mentBG.transform.localPosition.x + 40.0f,
			mentLabel.transform.localPosition.y,
			mentLabel.transform.localPosition.z
		);
		
		// The label wraps at the width minus 210, which is 760 for a width of 970.
		mentLabel.lineWidth = (int) (screenWidth - 210.0f);
		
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

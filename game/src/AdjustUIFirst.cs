/*
 * Runs the same layout pass at start, but the background keeps a fixed 110-unit margin on each
 * side instead of a percentage, and the skip and next buttons sit at opposite ends of one row at y
 * -218.
 */
using UnityEngine;

public class AdjustUIFirst : MonoBehaviour {
	public Camera _camera;
	public UISprite mentBG;
	public UISprite mentCharacter;
	public UILabel mentLabel;
	
	public GameObject btnSkip;
	public GameObject btnNext;
	
	void Start () {
		// Example: orthographic size 1 and width 1280 give 1060; the background's x is -530, the
		// label's line width 690, skip sits at x -460 and next at 477.
		float _scale = _camera.orthographicSize * Screen.width - (110f*2);
		
		mentBG.transform.localPosition = new Vector3((-_camera.orthographicSize * Screen.width)/2f + 110, mentBG.transform.localPosition.y, 0);
		mentBG.transform.localScale = new Vector3(_scale, mentBG.transform.localScale.y, 1);
		
		mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 275f, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		mentLabel.lineWidth = (int)(_scale - 370);
		
		btnSkip.transform.localPosition = new Vector3(-_scale*0.5f + 70f, -218f, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(_scale*0.5f - 53, -218f, btnNext.transform.localPosition.z);
	}
}

/*
 * On start, sizes the ment background from the camera's orthographic size times the screen width,
 * then places the character, label and both buttons relative to it; nothing is updated after
 * Start.
 */
using UnityEngine;

public class AdjustUI : MonoBehaviour {
	public Camera _camera;

	public UISprite mentBG;
	public UISprite mentCharacter;
	public UILabel mentLabel;

	public GameObject btnSkip;
	public GameObject btnNext;

	void Start () {
		// Example: orthographic size 1 and width 1280 give 1241.6, putting the background's x at
		// -620.8, the label's line width at 721 and both buttons at x 520.8.
		float scale = _camera.orthographicSize * Screen.width * 0.97f;

		mentBG.transform.localPosition = new Vector3(-(scale * 0.5f), mentBG.transform.localPosition.y, 0);
		mentBG.transform.localScale = new Vector3(scale, mentBG.transform.localScale.y, 1);

		mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 287f, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		mentLabel.lineWidth = (int)(scale -520);

		btnSkip.transform.localPosition = new Vector3(scale*0.5f -100f, 280f, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(scale*0.5f -100f, -260, -1f);
	}
}

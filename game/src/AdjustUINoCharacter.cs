/*
 * Lays out a ment panel with no character sprite: the background spans 97% of camera size times
 * screen width, the label starts 50 units inside it, and both buttons sit near its right edge.
 */
using UnityEngine;

public class AdjustUINoCharacter : MonoBehaviour {
	public Camera _camera;
	public UISprite mentBG;
	public UILabel mentLabel;
	
	public GameObject btnSkip;
	public GameObject btnNext;
	
	void Start () {
		float scale = _camera.orthographicSize * Screen.width * 0.97f;
		
		mentBG.transform.localPosition = new Vector3(-(scale * 0.5f), mentBG.transform.localPosition.y, 0);
		mentBG.transform.localScale = new Vector3(scale, mentBG.transform.localScale.y, 1);

		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 50f, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		
		// The label wraps 250 units short of the background width; a scale of 1241.6 gives 991.
		mentLabel.lineWidth = (int)(scale - 250);
		
		btnSkip.transform.localPosition = new Vector3(scale*0.5f -100f, 280f, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(scale*0.5f -100f, -260, btnNext.transform.localPosition.z);
	}
}

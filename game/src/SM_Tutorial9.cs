/*
 * Same layout as SM_Tutorial1, but the bubble spans 97% of the screen width. Both buttons are
 * placed 100 units in from its right end, skip at the top (y 285) and next at the bottom (y −270).
 */
using UnityEngine;

public class SM_Tutorial9 : MonoBehaviour {
	public Camera camera;
	public UISprite mentBG;
	public UISprite mentCharacter;
	public UILabel mentLabel;
	
	public GameObject btnSkip;
	public GameObject btnNext;
	// Use this for initialization
	void Start () {
		// For a screen 1000 UI units wide, this gives a width of 970, the bubble at x −485 and a
		// label wrap width of 540.
		float mentWidth = camera.orthographicSize * Screen.width * 0.97f;
		
		mentBG.transform.localPosition = new Vector3(-mentWidth/2, mentBG.transform.localPosition.y, 0);
		mentBG.transform.localScale = new Vector3(mentWidth, mentBG.transform.localScale.y, 1);
		
		mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 270, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		mentLabel.lineWidth = (int)(mentWidth - 430);
		
		btnSkip.transform.localPosition = new Vector3((float)(mentWidth * .5f - 100), 285f, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3((float)(mentWidth * .5f - 100), -270, btnNext.transform.localPosition.z);
	}
}

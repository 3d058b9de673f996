/*
 * Lays out the tutorial speech bubble and buttons to fit the screen width. The bubble width is the
 * screen width in UI units minus 220, leaving 110 on each side. The character and label follow the
 * bubble's x, and the skip and next buttons sit near its left and right ends at y −248.
 */
using UnityEngine;

public class SM_Tutorial1 : MonoBehaviour {
	public Camera camera;
	public UISprite mentBG;
	public UISprite mentCharacter;
	public UILabel mentLabel;
		
	public GameObject btnSkip;
	public GameObject btnNext;

	// Use this for initialization
	void Start () {
		// For a screen 1280 UI units wide, the bubble is 1060 wide and the label wraps at 760.
		float mentWidth = camera.orthographicSize * Screen.width - 220f;
		
		mentBG.transform.localPosition = new Vector3(-(camera.orthographicSize*Screen.width)/2+110, mentBG.transform.localPosition.y, 0);
		mentBG.transform.localScale = new Vector3(mentWidth, mentBG.transform.localScale.y, 1);
		
		mentCharacter.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, mentCharacter.transform.localPosition.y, mentCharacter.transform.localPosition.z);
		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 270, mentLabel.transform.localPosition.y, mentLabel.transform.localPosition.z);
		mentLabel.lineWidth = (int)(mentWidth - 300);
		
		btnSkip.transform.localPosition = new Vector3(-mentWidth * .5f + 70, -248, btnSkip.transform.localPosition.z);
		btnNext.transform.localPosition = new Vector3(mentWidth * .5f - 53, -248, btnNext.transform.localPosition.z);
	}
}

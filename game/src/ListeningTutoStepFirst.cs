/*
 * Lays out the first tutorial panel using the camera set in the inspector. The background is 220
 * narrower than the layout width, with the character at its left, the skip and next buttons below
 * it, and the label beside the character. It then blinks the Next button between magenta and white
 * every 0.4 s without end.
 */
using UnityEngine;
using System.Collections;


public class ListeningTutoStepFirst : MonoBehaviour {
	public Camera OthoroCamera;

	public GameObject MentBG;
	public GameObject MentCharactor;
	public GameObject BtnSkip;
	public GameObject BtnNext;
	public GameObject MentLabel;

	void Start() {
		MentBG.transform.localPosition = new Vector3(-OthoroCamera.orthographicSize * Screen.width / 2 + 110, -66, 1);
		MentBG.transform.localScale = new Vector3(OthoroCamera.orthographicSize * Screen.width - 220, 180, 0);

		MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0);

		BtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75, -248, 0);
		// Next is placed 55 in from the background's right end and skip 75 in from its left, both
		// at y -248.
		BtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.transform.localScale.x - 55, -248, 0);

		MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.transform.localScale.x + 20, -10, 0);
		// The label wraps at background width minus character width minus 50.
		MentLabel.GetComponent<UILabel>().lineWidth = (int)(MentBG.transform.localScale.x - MentCharactor.transform.localScale.x - 50);

		StartCoroutine(EffectButton());
	}
	
	IEnumerator EffectButton() {
		while(true) {
			TweenColor.Begin(BtnNext, 0.4f, Color.magenta);
			yield return new WaitForSeconds(0.4f);
			
			TweenColor.Begin(BtnNext, 0.4f, Color.white);
			yield return new WaitForSeconds(0.4f);
		}
	}
}

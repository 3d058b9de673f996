/*
 * Lays out a caption panel with no character. Start gets the orthographic camera from the tutorial
 * manager on the object named Root, sizes the background to the layout width less 40, and places
 * the label and Next button from it. It then blinks the Next button between magenta and white
 * every 0.4 s for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class ListeningTutoNonCharactorStep : MonoBehaviour {
	void Start() {
		Camera camera = GameObject.Find("Root").GetComponent<ListeningTutoManager>().OrthoCamera;
		
		GameObject mentBG = this.transform.FindChild("Ment").transform.FindChild("MentBG").gameObject;
		GameObject btnNext = this.transform.FindChild("Ment").transform.FindChild("Next").gameObject;
		GameObject mentLabel = this.transform.FindChild("Ment").transform.FindChild("Mentlabel").gameObject;
		
		mentBG.transform.localPosition = new Vector3(-camera.orthographicSize * Screen.width / 2 + 20, 90, -2);
		mentBG.transform.localScale = new Vector3(camera.orthographicSize * Screen.width - 40, 180, 0);

		mentLabel.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + 40, mentBG.transform.localScale.y / 2 + 50, -5);
		// The label wraps at layout width minus 250; orthographicSize 0.5 and width 1280 give 390.
		mentLabel.GetComponent<UILabel>().lineWidth = (int)(camera.orthographicSize * Screen.width - 250);

		// Next sits 106 units left of the background's right end, at the background's y of 90.
		btnNext.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + mentBG.transform.localScale.x - 106, mentBG.transform.localPosition.y, -2.5f);

		StartCoroutine(EffectButton());
	}

	IEnumerator EffectButton() {
		GameObject next = this.transform.FindChild("Ment").transform.FindChild("Next").gameObject;

		while(true) {
			TweenColor.Begin(next, 0.4f, Color.magenta);
			yield return new WaitForSeconds(0.4f);
			
			TweenColor.Begin(next, 0.4f, Color.white);
			yield return new WaitForSeconds(0.4f);
		}
	}
}

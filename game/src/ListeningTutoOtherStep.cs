/*
 * Lays out a caption panel with a character portrait. Start takes the camera from the tutorial
 * manager on Root, sizes the background to the layout width less 40 and puts the character at its
 * left edge. It then places the Next button at the right end and the label beside the character.
 * Afterwards it blinks the Next button between magenta and white every 0.4 s without end.
 */
using UnityEngine;
using System.Collections;

public class ListeningTutoOtherStep : MonoBehaviour {
	void Start() {
		Camera camera = GameObject.Find("Root").GetComponent<ListeningTutoManager>().OrthoCamera;
		
		GameObject mentBG = this.transform.FindChild("Ment").transform.FindChild("MentBG").gameObject;
		GameObject mentCharater = this.transform.FindChild("Ment").transform.FindChild("MentCharacter").gameObject;
		GameObject btnNext = this.transform.FindChild("Ment").transform.FindChild("Next").gameObject;
		GameObject mentLabel = this.transform.FindChild("Ment").transform.FindChild("Mentlabel").gameObject;
		
		mentBG.transform.localPosition = new Vector3(-camera.orthographicSize * Screen.width / 2 + 20, 90, 1);
		mentBG.transform.localScale = new Vector3(camera.orthographicSize * Screen.width - 40, 180, 0);
		
		// The character shares the background's left x.
		mentCharater.transform.localPosition = new Vector3(mentBG.transform.localPosition.x, 128, 0);

		btnNext.transform.localPosition = new Vector3(mentBG.transform.localPosition.x + mentBG.transform.localScale.x - 106, mentBG.transform.localPosition.y, -3);

		mentLabel.transform.localPosition = new Vector3(mentCharater.transform.localPosition.x + mentCharater.transform.localScale.x + 20, mentBG.transform.localScale.y / 2 + 50, 0);
		// Wrap width removes the character width plus 50 and 130 of margin; a 600-wide background
		// and a 120-wide character give 300.
		mentLabel.GetComponent<UILabel>().lineWidth = (int)(mentBG.transform.localScale.x - mentCharater.transform.localScale.x - 50 - 130);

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

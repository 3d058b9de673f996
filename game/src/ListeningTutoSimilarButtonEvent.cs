/*
 * Forwards a click on a choice button to the tutorial manager on Root, passing this object's
 * parent as the chosen answer.
 */
using UnityEngine;

public class ListeningTutoSimilarButtonEvent : MonoBehaviour {
	void OnClick() {
		// Does nothing when no object named Root exists.
		GameObject rootObj = GameObject.Find("Root");
		
		if(rootObj != null)
			rootObj.GetComponent<ListeningTutoManager>().OnSimilarButtonReceive(transform.parent.gameObject);
	}
}

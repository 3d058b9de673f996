/*
 * Sends the text of the button's Label child to the ListeningManager on the object tagged
 * ListeningRoot when clicked; without that object, the click does nothing.
 */
using UnityEngine;

public class ListeningMultipleChoiceButtonEvent : MonoBehaviour {

	private void OnClick() {
		string text = gameObject.transform.FindChild("Label").GetComponent<UILabel>().text;
		GameObject listeningRootObject = GameObject.FindGameObjectWithTag("ListeningRoot");
		if(listeningRootObject != null) {
			listeningRootObject.GetComponent<ListeningManager>().IsChoiceWordCheckAndActiveStateSet(text);
		}
	}
}

/*
 * When clicked, calls PcEnterButtonEvent on the ListeningManager of the object tagged
 * ListeningRoot, if that object exists.
 */
using UnityEngine;

public class ListeningPcModeIconButtonEvent : MonoBehaviour {
	
	private void OnClick() {
		GameObject listeningObject = GameObject.FindGameObjectWithTag("ListeningRoot");
		if(listeningObject != null) {
			listeningObject.GetComponent<ListeningManager>().PcEnterButtonEvent();
		}
	}
}

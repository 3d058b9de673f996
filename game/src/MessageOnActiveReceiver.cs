/*
 * Reports a toggle to MessageWindowController's AddArray as a pair: the parent object's name and
 * the new checked state. The same array is reused and overwritten on every call.
 */
using UnityEngine;

public class MessageOnActiveReceiver : MonoBehaviour {
	
	private object[] param = new object[2];
	
	void OnActivate(bool isChecked) {
		string depthName = transform.parent.name;
		
		this.param[0] = depthName;
		this.param[1] = isChecked;
		
		GameObject main = GameObject.Find("MessageWindowController");
		
		if (main != null)
			main.SendMessage("AddArray", this.param);
		
	}	
}

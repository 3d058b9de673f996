/*
 * Turns a click into a message to the VocaCube object: the RE01 to RE04 targets send
 * ValidationAnswer with choice "1" to "4", and the two answer buttons send ValidationSpell with
 * their own label text.
 */
using UnityEngine;

public class VocaClickEventReceiver : MonoBehaviour {
	public string target;

	void OnClick() {
		// Each branch looks VocaCube up by name on every click and does nothing when it is absent;
		// a target matching no branch is ignored.
		if (target.Equals("RE01"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.SendMessage("ValidationAnswer", "1");
			}
		}
		else if (target.Equals("RE02"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.SendMessage("ValidationAnswer", "2");
			}
		}
		else if (target.Equals("RE03"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.SendMessage("ValidationAnswer", "3");
			}
		}
		else if (target.Equals("RE04"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.SendMessage("ValidationAnswer", "4");
			}
		}
		else if (target.Equals("Answer_BTN01"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				// The keyboard-press flag on VocaCube's VocaWindowController is cleared before
				// validation, and the text sent is that of the first UILabel found on this object
				// or its children.
				root.GetComponent<VocaWindowController>().IsKeyboardPress=false;
				root.SendMessage("ValidationSpell", gameObject.GetComponentInChildren<UILabel>().text);
			}
		}
		else if (target.Equals("Answer_BTN02"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.GetComponent<VocaWindowController>().IsKeyboardPress=false;
				root.SendMessage("ValidationSpell", gameObject.GetComponentInChildren<UILabel>().text);
			}
		}
	}
}

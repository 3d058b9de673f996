/*
 * Routes clicks on the three mission answer buttons to VocaCube's bridgeValidation, passing this
 * button's own GameObject; other targets do nothing.
 */
using UnityEngine;

public class VocaMissonClickEventReceiver : MonoBehaviour {
	public string target;

	void OnClick() {
		if (target.Equals("Answer_BTN01"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				// The VocaMissionController's keyboard-press flag is cleared before validation;
				// the three branches differ only in the name they match.
				root.GetComponent<VocaMissionController>().IsKeyboardPress=false;
				root.SendMessage("bridgeValidation", gameObject);
			}
		}
		else if (target.Equals("Answer_BTN02"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.GetComponent<VocaMissionController>().IsKeyboardPress=false;
				root.SendMessage("bridgeValidation", gameObject);
			}
		}
		else if (target.Equals("Answer_BTN03"))
		{
			GameObject root = GameObject.Find("VocaCube");
			if (root != null) {
				root.GetComponent<VocaMissionController>().IsKeyboardPress=false;
				root.SendMessage("bridgeValidation", gameObject);
			}
		}
	}
}

/*
 * On click, plays the button sound; only for the REMATCH_BTN target does it send QuickMatchStart
 * with the label's text to the object tagged UIRoot.
 */
using UnityEngine;


public class BattleWatingPopupEventReceiver : MonoBehaviour {
    GameObject root;
	public string targetName;
	public UILabel targetNo;

	void OnClick() {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if ("REMATCH_BTN".Equals(targetName)) {
			root = GameObject.FindGameObjectWithTag("UIRoot");

			if (root != null) {
				root.SendMessage("QuickMatchStart", targetNo.text);
			}
		}
	}
}

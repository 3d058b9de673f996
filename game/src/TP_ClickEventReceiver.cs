/*
 * Handles message-box clicks by target name: after the click sound, btn_text_delete empties the
 * first label under txt_contents.
 */
using UnityEngine;

public class TP_ClickEventReceiver : MonoBehaviour {
    public string targetName;

	void OnClick () {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if ("btn_text_delete".Equals(targetName))
		{
			MessageTextDelete();
		}
		else if ("btn_ok".Equals(targetName))
		{
			MessageTextOk();
		}
	}
	
	void MessageTextDelete() {
		UILabel[] label = GameObject.Find("txt_contents").GetComponentsInChildren<UILabel>();
		label[0].text = string.Empty;
	}

	void MessageTextOk() {
	}
}

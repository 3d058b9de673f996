/*
 * Plays the click sound, then relays left_btn and right_btn clicks by message name to
 * UIRootEducationClear; any other target name only plays the sound.
 */
using UnityEngine;

public class TP408_StudyButtonReceiver : MonoBehaviour {
	public string targetName;

	void OnClick () {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if (targetName.Equals("left_btn")) {
			GameObject educationClear = GameObject.Find("UIRootEducationClear");
			if (educationClear != null) {
				educationClear.SendMessage("leftStudyButton");
			}
		}
		else if (targetName.Equals("right_btn")) {
			GameObject educationClear = GameObject.Find("UIRootEducationClear");
			if (educationClear != null) {
				educationClear.SendMessage("rightStudyButton");
			}
		}
	}
}

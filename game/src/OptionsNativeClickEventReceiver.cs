/*
 * Handles the study-language button and the language checkboxes under RadioRoot2, and caches the
 * options controller in Awake. Every click plays the click sound first. Check1 checks only this
 * box, then sends the language, hide and label messages in that order, without the font change the
 * other receiver makes.
 */
using UnityEngine;

public class OptionsNativeClickEventReceiver : MonoBehaviour {

	private static string CLOSE_BTN = "CLOSE_BTN";
	private static string STUDY_LAN_BTN = "STUDY_LAN_BTN";
	private static string CHECK1 = "Check1";
	
	
	public string targetName;
	
	private GameObject root;
	private string trimBefore = string.Empty;
	
	private void Awake(){
		root = GameObject.FindGameObjectWithTag("option_window_controller");
	}
	
	private void OnClick(){
		// ■음향 설정 : 버튼 클릭 효과음 (set)
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if(STUDY_LAN_BTN.Equals(targetName)){
			if(root != null){
				root.SendMessage("ShowMenuNative");
			}
		}else if(CHECK1.Equals(targetName)){

			UICheckbox[] chBoxes = GameObject.Find("RadioRoot2").GetComponentsInChildren<UICheckbox>();
			for(int idx=0;idx<chBoxes.Length;idx++){
				chBoxes[idx].isChecked = false;
			}
			gameObject.GetComponent<UICheckbox>().isChecked = true;

			if(root != null) {
				string prg_language = gameObject.name.Split("_"[0])[1].ToString();
				string program_language_label = gameObject.transform.Find("Label").GetComponent<UILabel>().text;
				root.SendMessage("SetProgramLanguage",prg_language);
				root.SendMessage("HideMenu");
				root.SendMessage("PutLabelLanguage",program_language_label);
			}
		}
	}
}

/*
 * Plays the click sound, then forwards a left_btn or right_btn click to UIRootChapterClear as
 * leftStudyButton or rightStudyButton. Other target names do nothing after the sound.
 */
using UnityEngine;

public class TP407_StudyButtonReceiver : MonoBehaviour {
	
	public string targetName;
	
	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if(targetName.Equals("left_btn")){
			GameObject objs = GameObject.Find("UIRootChapterClear");
			if(objs != null){
				objs.SendMessage("leftStudyButton");
			}
		}else if(targetName.Equals("right_btn")){
			GameObject objs = GameObject.Find("UIRootChapterClear");
			if(objs != null){
				objs.SendMessage("rightStudyButton");
			}
		}
	}
}

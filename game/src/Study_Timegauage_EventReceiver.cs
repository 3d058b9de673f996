/*
 * Turns a click on a study-screen button into a message for the object tagged
 * "Study_TimeGauageAndPause", choosing the message by the button name in targetName. The List
 * button also opens the mission or chapter list, and the Home button also loads the main scene.
 */
using UnityEngine;

public class Study_Timegauage_EventReceiver : MonoBehaviour {
	/// <summary>
	/// Must exactly match one of the names compared in OnClick; any other value plays the click
	/// sound and sends nothing.
	/// </summary>
	public string targetName;

	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		GameObject target = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		// With no tagged object in the scene the click plays only its sound, and the List and Home
		// navigation is skipped as well.
		if (target != null) {
			if ("btn_Pause".Equals(targetName)) {
				target.SendMessage ("TimegauagePause");
			} else if ("btn_Replay".Equals(targetName)) {
				target.SendMessage ("TimegauageReplay");
			} else if("btn_List".Equals(targetName)){
				//	퀘스트 학습중 학습 랭킹 리스트로.
				target.SendMessage("TimegauageList");
				
				CommonFunction cFunc = new CommonFunction();
				// A mission_seq other than "0" means a quest is in progress, so the mission list
				// opens; with the "3" seeded in ValueManager.Awake this branch is taken until the
				// value is replaced.
				if(ValueManager.getInstance.hashValue["mission_seq"].ToString() != "0") {
					//	퀘스트
					CommonFunction.MissionListGo();
				} else {
					//	퀘스트 아닐 경우
					cFunc.ChapterListGo();
				}
			} else if("btn_Home".Equals(targetName)){
				target.SendMessage("TimegauageHome");
				// The main scene loads only if a SceneManager instance exists; the message has
				// already been sent either way.
				if(SceneManager.getInstance() != null){
					SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
				}
			} else if("btn_Report".Equals(targetName)){
				target.SendMessage("TimegauageReport");
			} else if("btn_Question".Equals(targetName)){
				target.SendMessage("TimegauageTutorial");
			} else if("btn_Mode".Equals(targetName)){
				target.SendMessage("TimegauageMode");
			} else if("btn_Item".Equals(targetName)){
				target.SendMessage("TimegauageItem");
			} else if("btn_Exit".Equals(targetName)){				
				target.SendMessage("TimegauagePauseExit");
			} else if("btn_ErrReportOK".Equals(targetName)){				
				target.SendMessage("TimagauageErrReportOK");				
			}
		}
	}
}

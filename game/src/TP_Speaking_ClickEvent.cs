/*
 * Routes a UI button click to an action chosen by the targetName string. Every click first plays
 * the common click sound. It then either toggles the read/sentence display flags in PlayerPrefs or
 * sends a named message to the root object or to UIRoot. A name that matches no branch only plays
 * the sound.
 */
using UnityEngine;

public class TP_Speaking_ClickEvent : MonoBehaviour
{
	public string targetName;
	CommonFunction _commonfunction = new CommonFunction();

	void OnClick ()
	{
		// 공통 클릭사운드
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		if("btn_read_show".Equals(targetName)){
			setButtonState(targetName);
		}else if("btn_sentence_show".Equals(targetName)){
			setButtonState(targetName);
		}else if("btn_play".Equals(targetName)){
			SoundPlayStart();
		}else if("btn_sound".Equals(targetName)){
			UISprite[] SPRITE = GameObject.Find(targetName).GetComponentsInChildren<UISprite>();
			// Playback starts only when the first child sprite's name lacks "_on", so a click
			// while the button shows its on state does nothing more.
			if(SPRITE[0].spriteName.IndexOf("_on")<0){
				SoundPlayStart();
			}
		}else if("btn_next".Equals(targetName)){
			gameObject.transform.root.SendMessage("DestroyPopWindow");
		}else if("btn_list".Equals(targetName)) {
			// 자유학습모드
			GameObject.Find("UIRoot").SendMessage("StopMp3");				
			// A mission_seq entry must exist in hashValue. Any value other than "0" goes to the
			// mission list; "0" closes the popup first and then goes to the chapter list.
			if(ValueManager.getInstance.hashValue["mission_seq"].ToString() != "0") {
				CommonFunction.MissionListGo();
			}else {		
				gameObject.transform.root.SendMessage("DestroyPopWindow");					
				_commonfunction.ChapterListGo();
			}
		}else if("btn_retry".Equals(targetName)) {
			gameObject.transform.root.SendMessage("DestroyPopWindowRetry");					
		}else if("btn_sound_record".Equals(targetName)){
			gameObject.transform.root.SendMessage("ContentsRecordSoundPlay");
		}else if("btn_sound_original".Equals(targetName)){
			gameObject.transform.root.SendMessage("ContentsOriginalSoundPlay");
		}else if("btn_conversation_A".Equals(targetName)){
			gameObject.transform.root.SendMessage("DestroyConversationWindow", "A");
		}else if("btn_conversation_B".Equals(targetName)){
			gameObject.transform.root.SendMessage("DestroyConversationWindow", "B");
		}else if("btn_ok".Equals(targetName)){
			gameObject.transform.root.SendMessage("DestroyPopWindowMissionClear");					
		}// if end
		
	}

	/// <summary>
	/// Keeps read_show and sentence_show exclusive: clicking the active flag turns it off, and
	/// turning one on clears the other. For example, with read_show "1", a sentence click leaves
	/// read_show "0" and sentence_show "1".
	/// </summary>
	void setButtonState(string tName){

		if(tName == "btn_read_show"){
			if(PlayerPrefs.GetString("read_show") == "1"){
				PlayerPrefs.SetString("read_show","0");
			}else{
				if(PlayerPrefs.GetString("sentence_show") == "1"){
					PlayerPrefs.SetString("sentence_show","0");
				}
				PlayerPrefs.SetString("read_show","1");
			}
		}else{
			if(PlayerPrefs.GetString("sentence_show") == "1"){
				PlayerPrefs.SetString("sentence_show","0");
			}else{
				if(PlayerPrefs.GetString("read_show") == "1"){
					PlayerPrefs.SetString("read_show","0");
				}
				PlayerPrefs.SetString("sentence_show","1");
			}
		}
		 // UIRoot is found by tag here, not by name as in OnClick.
		 GameObject.FindGameObjectWithTag("UIRoot").SendMessage("SpeakingReadShow");
	}
	
	void SoundPlayStart(){
		gameObject.transform.root.SendMessage("ContentsSoundPlay");
	}
	
    void soundStop()
    {
    	gameObject.transform.root.SendMessage("ContentsSoundStop");
	}
}

/*
 * Handles clicks on the options window's buttons. Each instance is set up through targetName, and
 * OnClick takes one branch based on it. Most branches play a click or toggle sound and update a
 * pair of on/off buttons by showing one Background child and hiding the other. They then pass the
 * choice to the object tagged option_window_controller through SendMessage. Start runs before any
 * click and, only on the battle invitation receivers, locks or unlocks both invitation buttons by
 * login type. The Check1 branch reads the language back from the text after the underscore in the
 * checkbox's object name.
 */
using UnityEngine;

public class OptionsClickEventReceiver : MonoBehaviour {

	private static string CLOSE_BTN = "CLOSE_BTN";
	private static string PROGRAM_LAN_BTN = "PROGRAM_LAN_BTN";
	
	private static string BG_SOUND_ON_BTN = "BG_SOUND_ON_BTN";
	private static string BG_SOUND_OFF_BTN = "BG_SOUND_OFF_BTN";
	
	private static string EFFECT_SOUND_ON_BTN = "EFFECT_SOUND_ON_BTN";	
	private static string EFFECT_SOUND_OFF_BTN = "EFFECT_SOUND_OFF_BTN";
	
	private static string BATTLE_INVATION_ON_BTN = "BATTLE_INVATION_ON_BTN";
	private static string BATTLE_INVATION_OFF_BTN = "BATTLE_INVATION_OFF_BTN";
	
	private static string PUSH_ON_BTN = "PUSH_ON_BTN";
	private static string PUSH_OFF_BTN = "PUSH_OFF_BTN";
	
	private static string MOVIE_BTN = "MOVIE_BTN";
	private static string SELECT_HIDE_BTN = "SELECT_HIDE_BTN";
	
	/// <summary>
	/// Chooses the branch in Start and OnClick; a value that matches none of the constants above or
	/// "Check1" makes a click do nothing.
	/// </summary>
	public string targetName;	
	
	//로그인 형태에 따른 배틀초대 수락여부 수정불가 설정
	private void Start(){
		// PlayerPrefs.GetString returns an empty string for a missing key, so a login type that
		// was never set falls to the else branch and the buttons stay enabled.
		string loginType = PlayerPrefs.GetString("LOGIN_TYPE");
		GameObject battleInvationOnBtn = GameObject.FindGameObjectWithTag("BATTLE_INVATION_ON_BTN");
		GameObject battleInvationOffBtn = GameObject.FindGameObjectWithTag("BATTLE_INVATION_OFF_BTN");
		
		// Both tagged buttons must exist; if either is missing, Start leaves them as they are.
		if(battleInvationOnBtn != null && battleInvationOffBtn != null){
			UIButton on = battleInvationOnBtn.GetComponent<UIButton>();
			UIButton off = battleInvationOffBtn.GetComponent<UIButton>();
			
			// Only the two battle invitation receivers act here; both run the same code on the
			// same two buttons, so the result is the same whichever runs first.
			if(targetName.Equals(BATTLE_INVATION_ON_BTN) || 
				targetName.Equals(BATTLE_INVATION_OFF_BTN)){
				
				if(loginType.Equals("guest")){
					on.Disable();
					off.Disable();
				}else{
					on.EnableButtonSprite();
					off.EnableButtonSprite();
				}
			}
		}
	}
	
	private void OnClick(){
		// Branches are tested in order and at most one runs per click; toggle branches use the
		// toggle sound, menu buttons the click sound, and Check1 plays none.
		if(PROGRAM_LAN_BTN.Equals(targetName)){
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_CLK);
			
			// A missing controller is tolerated: the sound has already played, but no menu opens.
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null){
				rootObj.SendMessage("ShowMenu");
			}
		}else if(SELECT_HIDE_BTN.Equals(targetName)){
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_CLK);

			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null){
				rootObj.SendMessage("HideMenu");
			}
		}else if("Check1".Equals(targetName)){
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");

			// Radio behaviour by hand: every checkbox under RadioRoot is cleared first and this
			// one is checked afterwards; in the reverse order the clear would also uncheck this
			// box.
			UICheckbox[] chBoxes = GameObject.Find("RadioRoot").GetComponentsInChildren<UICheckbox>();
			for(int idx=0;idx<chBoxes.Length;idx++){
				chBoxes[idx].isChecked = false;
			}
			gameObject.GetComponent<UICheckbox>().isChecked = true;

			if(rootObj != null) {
				// Takes the language from the object name after the first underscore, e.g.
				// "Checkbox2_Thai" gives "Thai"; this runs only when the controller exists.
				string prg_language = gameObject.name.Split("_"[0])[1].ToString();
				string program_language_label = gameObject.transform.Find("Label").GetComponent<UILabel>().text;
				// Order of messages: the language is stored and the URLs rebuilt first, the menu
				// is hidden, then the label is overwritten with this checkbox's own label text;
				// FontChange runs last, after the language switch.
				rootObj.SendMessage("SetProgramLanguage",prg_language);
				rootObj.SendMessage("HideMenu");
				rootObj.SendMessage("PutLabelLanguage",program_language_label);
				CommonFunction.FontChange();
			}
		}
		else if(CLOSE_BTN.Equals(targetName)){
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_CLK);
			
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			// Passes the controller's own object, which the controller deactivates before
			// destroying itself.
			if(rootObj != null)
				rootObj.SendMessage("close",rootObj);
		}
		else if(BG_SOUND_ON_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			// Both halves of the toggle are looked up by tag on each click and used without a
			// check, so both tagged buttons must be in the scene.
			GameObject f_obj = GameObject.FindGameObjectWithTag("BG_SOUND_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("BG_SOUND_OFF_BTN");
			
			// Only the Background child marks the chosen side; the on button shows it and the off
			// button hides it, and the matching off branch does the reverse.
			f_obj.transform.FindChild("Background").gameObject.SetActive(true);
			s_obj.transform.FindChild("Background").gameObject.SetActive(false);
			
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			// The sound setting travels as "Y" or "N"; the controller applies it and stores it.
			if(rootObj != null)
				rootObj.SendMessage("SetBgSound","Y");
		}
		else if(BG_SOUND_OFF_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("BG_SOUND_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("BG_SOUND_OFF_BTN");
		
			f_obj.transform.FindChild("Background").gameObject.SetActive(false);
			s_obj.transform.FindChild("Background").gameObject.SetActive(true);
			
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("SetBgSound","N");
		}
		else if(EFFECT_SOUND_ON_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("EFFECT_SOUND_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("EFFECT_SOUND_OFF_BTN");
			
			f_obj.transform.FindChild("Background").gameObject.SetActive(true);
			s_obj.transform.FindChild("Background").gameObject.SetActive(false);
			
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("SetEffectSound","Y");
		}
		else if(EFFECT_SOUND_OFF_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("EFFECT_SOUND_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("EFFECT_SOUND_OFF_BTN");
			
			f_obj.transform.FindChild("Background").gameObject.SetActive(false);
			s_obj.transform.FindChild("Background").gameObject.SetActive(true);
			
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("SetEffectSound","N");
		}
		else if(BATTLE_INVATION_ON_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("BATTLE_INVATION_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("BATTLE_INVATION_OFF_BTN");
			
			
			f_obj.transform.FindChild("Background").gameObject.SetActive(true);
			s_obj.transform.FindChild("Background").gameObject.SetActive(false);

			// Unlike the sound toggles, this choice goes to a coroutine on the controller that
			// also sends it to the server.
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("OnSetBattleInvation","Y");
		}		
		else if(BATTLE_INVATION_OFF_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("BATTLE_INVATION_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("BATTLE_INVATION_OFF_BTN");
			
			f_obj.transform.FindChild("Background").gameObject.SetActive(false);
			s_obj.transform.FindChild("Background").gameObject.SetActive(true);

			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("OnSetBattleInvation","N");
		}
		else if(PUSH_ON_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("PUSH_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("PUSH_OFF_BTN");
			
			f_obj.transform.FindChild("Background").gameObject.SetActive(true);
			s_obj.transform.FindChild("Background").gameObject.SetActive(false);

			// Push uses integers, 1 for on and 2 for off, which the controller's SetPush stores as
			// they are.
			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("SetPush",1);
		}
		else if(PUSH_OFF_BTN.Equals(targetName))
		{
			// ■음향 설정 : 버튼 클릭 효과음 (set)
			SoundManager.PlaySound(Sound.EFF_BTN_TOG);
			
			GameObject f_obj = GameObject.FindGameObjectWithTag("PUSH_ON_BTN");
			GameObject s_obj = GameObject.FindGameObjectWithTag("PUSH_OFF_BTN");
			
			f_obj.transform.FindChild("Background").gameObject.SetActive(false);
			s_obj.transform.FindChild("Background").gameObject.SetActive(true);

			GameObject rootObj = GameObject.FindGameObjectWithTag("option_window_controller");
			if(rootObj != null)
				rootObj.SendMessage("SetPush",2);
		}	
		else if(MOVIE_BTN.Equals(targetName)){
			// Plays the intro movie from a fixed remote address; this branch plays no button sound
			// and does not involve the controller.
			MoviePlayer.Play("http://upload.sample-host.example/upload/mov/intro_movie.mp4", 0);
		}
	}
}

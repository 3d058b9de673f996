/*
 * Runs the options window. It fits the language radio area to the screen width, shows the saved
 * sound, battle invitation and language settings, and receives the receivers' SendMessage calls by
 * method name. Settings persist in PlayerPrefs, where the sound keys hold "Y" or "N" and an empty
 * value reads as on. Choosing a language updates Localization, rebuilds the server URLs and can
 * log the user out when the domain changes. The battle invitation choice is sent to the server in
 * a coroutine that wraps the request in WWWRetry and shows a loading indicator meanwhile.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OptionsController : MonoBehaviour {


	public UILabel ProgramLabel;
	public UILabel ProgramVersion;
	
	public GameObject grayLayer;
	public GameObject menuWindow;
	public GameObject menuPanel;
	public GameObject menu;
	public Camera OthrosizeCamera;
	public GameObject MenuRadioButtonSet;
	
	public GameObject BattleInvationBtnOn;
	public GameObject BattleInvationBtnOff;
	
	private UITexture texture;
	
	void Start(){
		
		// Places the radio set near the left edge: x = size * -width/2 + 50*size, e.g. width 1280
		// and size 1 give -640 + 50 = -590; y keeps its current value.
		MenuRadioButtonSet.transform.localPosition = 
			new Vector3(OthrosizeCamera.orthographicSize * -Screen.width*0.5f + 50*OthrosizeCamera.orthographicSize,
			            MenuRadioButtonSet.transform.localPosition.y,
			            0f);
		
		// The gray backdrop and the divider line span the scaled screen plus 4, e.g. 1280 * 1 + 4
		// = 1284 wide.
		float gray_width = Screen.width * OthrosizeCamera.orthographicSize + 4;
		float gray_height = Screen.height * OthrosizeCamera.orthographicSize + 4;
		GameObject bg = GameObject.Find("MenuBG");
		bg.transform.localScale = new Vector3(gray_width, gray_height, 1);
		
		GameObject line = GameObject.Find("RadioLines");
		line.transform.localScale = new Vector3(gray_width,1, 0);
		
		// 미로그인 사용자 배틀 초대 수락 여부 기능 설정
		if(PlayerPrefs.GetString("LOGIN_BEFORE_AFTER")=="N")
		{
			// Not logged in: both invitation buttons lose their colliders and both Background
			// markers are hidden, so neither side looks chosen and neither can be clicked.
			BattleInvationBtnOn.GetComponent<BoxCollider>().enabled = false;
			BattleInvationBtnOff.GetComponent<BoxCollider>().enabled = false;	
			BattleInvationBtnOn.transform.FindChild("Background").gameObject.SetActive(false);
			BattleInvationBtnOff.transform.FindChild("Background").gameObject.SetActive(false);
		}
		else
		{
			// Any value other than "Y", including empty, shows the off side.
			if(ValueManager.getInstance.OnBattleInvationOption=="Y") 
			{
				BattleInvationBtnOn.transform.FindChild("Background").gameObject.SetActive(true);
				BattleInvationBtnOff.transform.FindChild("Background").gameObject.SetActive(false);	
			}
			else
			{
				BattleInvationBtnOn.transform.FindChild("Background").gameObject.SetActive(false);
				BattleInvationBtnOff.transform.FindChild("Background").gameObject.SetActive(true);	
			}
		}
			// Runs after the invitation buttons are set, and fills in the version, the language
			// label and the sound toggles.
			getPreference();
	}
	
	//옵션 세팅 초기화
	private void getPreference(){
		
		ProgramVersion.text = "1.6.0";
		string bg_sound= PlayerPrefs.GetString("BG_SOUND");
		string effect_sound = PlayerPrefs.GetString("EFFECT_SOUND");
		string program_lan = PlayerPrefs.GetString("Language");
		ProgramLabel.text = getLocalizeLanguage(program_lan);
		
		GameObject f_bg = GameObject.FindGameObjectWithTag("BG_SOUND_ON_BTN");
		GameObject s_bg = GameObject.FindGameObjectWithTag("BG_SOUND_OFF_BTN");
		GameObject f_effect = GameObject.FindGameObjectWithTag("EFFECT_SOUND_ON_BTN");
		GameObject s_effect = GameObject.FindGameObjectWithTag("EFFECT_SOUND_OFF_BTN");
		
		
		// Empty counts as on, so a first run shows sound enabled; a value other than Y, N or empty
		// leaves both markers as the prefab had them.
		if(bg_sound.Equals("Y") | bg_sound.Equals(string.Empty))
		{
			f_bg.transform.FindChild("Background").gameObject.SetActive(true);
			s_bg.transform.FindChild("Background").gameObject.SetActive(false);
		}
		else if(bg_sound.Equals("N"))
		{
			f_bg.transform.FindChild("Background").gameObject.SetActive(false);
			s_bg.transform.FindChild("Background").gameObject.SetActive(true);
		}
		if(effect_sound.Equals("Y") | effect_sound.Equals(string.Empty))
		{
			f_effect.transform.FindChild("Background").gameObject.SetActive(true);
			s_effect.transform.FindChild("Background").gameObject.SetActive(false);
		}
		else if(effect_sound.Equals("N"))
		{
			f_effect.transform.FindChild("Background").gameObject.SetActive(false);
			s_effect.transform.FindChild("Background").gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Finds the display name for a language code by comparing item[1] of every nation entry,
	/// ignoring case, and returning item[7], passed through ConvertToArabic when item[5] is "1"; if
	/// several entries match the last one wins, and no match gives an empty string.
	/// </summary>
	string getLocalizeLanguage(string lLan){
		
		string returnText = string.Empty;
		
		global::System.Collections.ArrayList ArrNationList = Nations.ArrNationLanguageList();
		GameObject objParent = GameObject.Find("RadioRoot");
		for(global::System.Int32 i=0;i<ArrNationList.Count;i++)
		{
			
			string[] item = (string[])Nations.ArrNationLanguageList()[i];
			string strName = item[1].ToString().ToUpper();
				
			if(lLan.ToUpper()==item[1].ToString().ToUpper())
			{	
				if(item[5].ToString()=="1"){
					returnText = item[7].ToString().ConvertToArabic();
				}
				else
				{	
					returnText = item[7].ToString();
				}
			}
		}
		return returnText;
	}
	
	
	public void SetProgramLanguage(string pLan){
		
		// Sets both the starting and the current Localization language to the code.
		Localization.instance.startingLanguage = pLan;
		Localization.instance.currentLanguage = pLan;
		
		if(ProgramLabel!=null){
			ProgramLabel.text = getLocalizeLanguage(pLan);
		}
		
		// Stored under two keys; the domain check below reads Language back from PlayerPrefs.
		PlayerPrefs.SetString("STUDY_LANGUAGE",pLan);
		PlayerPrefs.SetString("Language",pLan);

		// Kept before reassignment so that a change of domain can be detected below.
		string OLD_domain_url = Consts.domain_url;
		
		if(PlayerPrefs.GetString("Language").Equals("Thai",StringComparison.CurrentCultureIgnoreCase)){
			Consts.domain_url = "https://www.sample-host.example";
		}else{
			Consts.domain_url = "https://www.sample-host.example";
		}
		
		// The base and root URLs are rebuilt from the domain, and WWWFactory._url follows the base
		// so later requests use it.
		Consts.server_base_url = Consts.domain_url + "/tp/interface/";
		Consts.server_root = Consts.domain_url + "/tp";
		
		WWWFactory._url = Consts.server_base_url;
		
		// Logs out only when the domain actually changed and the user was logged in, by messaging
		// the object tagged MyoptSetting.
		if(!OLD_domain_url.Equals(Consts.domain_url) && PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y")){
			GameObject option_window = GameObject.FindGameObjectWithTag("MyoptSetting");
			if(option_window != null){
				option_window.SendMessage("LogoutProc");
			}
		}
	}
	
	void SetEffectSound(string eff){
		
		// Y or empty starts the effect sound and N stops it; the value is stored whatever it is.
		if(eff.Equals("Y") | eff.Equals(string.Empty))
		{
			SoundManager.PlayEffectSound();
		}
		else if(eff.Equals("N"))
		{
			SoundManager.StopEffectSound();
		}
		PlayerPrefs.SetString("EFFECT_SOUND",eff);
	}
	
	void SetBgSound(string bg){
		
		if(bg.Equals("Y") | bg.Equals(string.Empty)){
			SoundManager.PlayBackGroundSound();
		}else if(bg.Equals("N")){
			SoundManager.StopBackGroundSound();
		}
		PlayerPrefs.SetString("BG_SOUND",bg);
	}
	
	/// <summary>
	/// Stores the flag exactly as the receivers send it: 1 for on, 2 for off.
	/// </summary>
	void SetPush(int flag){
		PlayerPrefs.SetInt("ISPUSH",flag);
	}
	
	void OnSetBattleInvation(string yn)
    {
		StartCoroutine(initSceneData(yn));
    }
    
	IEnumerator initSceneData(string yn)
	{
		// The local option changes before the request is sent, so it keeps the new value even if
		// the request fails.
		ValueManager.getInstance.OnBattleInvationOption = yn;

		StartCoroutine("StartIndicator");
		
		Hashtable ht_input = new Hashtable();
		ht_input.Add("battle_invite_yn",yn);
		
		// Sends job tp1053 with battle_invite_yn as its only field.
		WWW www = WWWFactory.create("tp1053", ht_input);
		
		WWWRetry retry = new WWWRetry(www,"tp1053",ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;
		
		if(string.IsNullOrEmpty(www.error)){
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			string result_code = ht_output.getObject("result_code", string.Empty).ToString();
		}
		// The indicator stops whether or not the request had an error.
		StartCoroutine("StopIndicator");
	}

	//옵션 다이얼로그 노출
	void ShowMenu(){
		
		// Caches the gray layer's texture; HideMenu fades the layer only once this is set.
		texture = grayLayer.GetComponent<UITexture>();
		Color tempColor = texture.color;
		
		// Fades the gray layer to alpha 0.8 over 0.15 s and brings it forward to z -4; the menu
		// then slides to y -149 over 0.25 s.
		tempColor.a = 0.8f;
		grayLayer.transform.localPosition = new Vector3(0,0,-4);
		TweenColor.Begin(grayLayer, 0.15f, tempColor);
		
		menuPanel.transform.FindChild("SelectBtn").gameObject.SetActive(true);
		
		TweenPosition tween = TweenPosition.Begin(menu, 0.25f, new Vector3(0,-149,-5));
		
		menuWindow.transform.localPosition = new Vector3(0,0,-1);
		
		// Marks the saved language; it checks matching boxes and unchecks nothing.
		ChooseCheckbox();
	}
	
	void ChooseCheckbox(){
		
		UICheckbox[] chBoxes = GameObject.Find("RadioRoot").GetComponentsInChildren<UICheckbox>();
		for(int idx=0;idx<chBoxes.Length;idx++){
			
			// Compares the text after the first underscore of each checkbox name with the saved
			// Language, ignoring case.
			if(chBoxes[idx].name.ToString().Split("_"[0])[1].ToString().ToUpper() == PlayerPrefs.GetString("Language").ToUpper()){
				chBoxes[idx].isChecked = true;
			}
		}
	}

	void HideMenu(){
		
		grayLayer.transform.localPosition = new Vector3(0,0,0);
		// If ShowMenu never ran, texture is null and the fade is skipped, but the layer and the
		// menu are still reset.
		if(texture!=null){
			Color tempColor = texture.color;
			tempColor.a = 0.0f;
			TweenColor.Begin(grayLayer, 0.15f, tempColor);
		}
		
		menuPanel.transform.FindChild("SelectBtn").gameObject.SetActive(false);
		
		// Slides the menu back down to y -370, and returns the gray layer and the window to z 0.
		TweenPosition tween = TweenPosition.Begin(menu, 0.25f, new Vector3(0, -370, 0));
		
		menuWindow.transform.localPosition = new Vector3(0,0,0);
	}
	
	void PutLabelLanguage(string lang)
	{
		ProgramLabel.text = lang;
	}
	
	/// <summary>
	/// Deactivates the object passed in, which the click receiver sends as this controller's own
	/// object, then destroys this controller's game object.
	/// </summary>
	void close(GameObject mGameObj)
	{
		mGameObj.SetActive(false);
		DestroyRoot();
	}
	
	void DestroyRoot()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name","Prefabs/LoadingIndicatorController"));
		
	}
	void StopIndicator(){
		LoadingManager.IndicatorStop();
	}
	
}

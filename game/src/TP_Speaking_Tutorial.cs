/*
 * Runs a step-by-step speaking tutorial over the game's UI. Start positions three message panels
 * (a small character panel, a main character panel and a panel without a character) from the
 * screen width and starts pulsing their Next buttons. GameTutorialStart or GameTutorialSelect
 * decide whether the tutorial runs; if it does, SetMessage steps a counter idx from 1. Each step
 * toggles panels, fades the tutorial music and sends commands such as ContentsSoundPlay or
 * RecordStart to the object tagged UIRoot. tutorialRecordRestart and tutorialLast rewind idx to
 * replay steps. Once idx passes 10, or on skip, tutorialSkip clears the mode flag, stops the music
 * and sends GameStart.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TP_Speaking_Tutorial : MonoBehaviour {

	string strCorrectSentence;
	string[] arrExSentenceWords;
	string[] arrButtonWords;
	ArrayList listLabelObj;
	ArrayList listButtonObj;

	public Camera camera;
	public GameObject TimeGauage;

	public GameObject MentBG;
	public GameObject MentCharactor;
	public GameObject MentBtnSkip;
	public GameObject MentBtnNext;
	public GameObject MentLabel;

	public GameObject MainMent;
	public GameObject MainMentBG;
	public GameObject MainMentCharactor;
	public GameObject MainMentBtnSkip;
	public GameObject MainMentBtnNext;
	public GameObject MainMentLabel;

	public GameObject NonCharMentBG;
	public GameObject NonCharMentLabel;
	public GameObject NoncharMentBtnNext;

	public GameObject Sprite_Tutorial_Score;

	private string strTutoKey;
	/// <summary>
	/// Static, so other classes can read it; set true in Start and false in OnDestroy.
	/// </summary>
	public static bool isSentenceMakingBasicTutorialMode;

	/// <summary>
	/// Number of the next step SetMessage will show; it is incremented after each step.
	/// </summary>
	private int idx = 0;
	public GameObject UITutorialPanel;
	public GameObject UIRootPanel;
	/// <summary>
	/// True means run the tutorial, false means go straight to the game.
	/// </summary>
	private bool activeState;
	
	void Start ()
    {
		isSentenceMakingBasicTutorialMode = true;
		GameScore_Multiscreen.StepScoreEnd += new EventHandler(StepScoreEnd);

		MainMent.SetActive(false);
		NonCharMentBG.transform.parent.gameObject.SetActive(false);
		MainMentBtnSkip.SetActive(false);
		Sprite_Tutorial_Score.SetActive(false);
		
		//ment
		MentBG.transform.localPosition = new Vector3(-(camera.orthographicSize * Screen.width)/2 + 110, -66, 1);
		MentBG.transform.localScale = new Vector3(camera.orthographicSize * Screen.width - 220, 222, 0);
		MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -43, 0);
		MentBtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75, -248, 0);
		MentBtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.transform.localScale.x - 55, -248, 0);
		
		MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.transform.localScale.x + 20, 1, 0);
		// Text wraps inside what is left of the box after the character's width and a 50-pixel
		// gap.
		MentLabel.GetComponent<UILabel>().lineWidth = (int)(MentBG.transform.localScale.x - MentCharactor.transform.localScale.x - 50);
		
		//main
		MainMentBG.transform.localPosition = new Vector3(-(camera.orthographicSize * Screen.width)/2 + 20, 0, 1);
		MainMentBG.transform.localScale = new Vector3(camera.orthographicSize * Screen.width - 40, 222, 0);
		
		MainMentCharactor.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x, 22, 0);
		MainMentBtnSkip.transform.localPosition = new Vector3(camera.orthographicSize * Screen.width/2 - (100), camera.orthographicSize * Screen.height / 2 - (100), -2);
		MainMentBtnNext.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x + MainMentBG.transform.localScale.x - 106, MainMentBG.transform.localPosition.y, -3);
		
		MainMentLabel.transform.localPosition = new Vector3(MainMentCharactor.transform.localPosition.x + MainMentCharactor.transform.localScale.x + 20, MainMentBG.transform.localScale.y /2 - 40, 0);
		// A further 130 pixels are reserved here, to the right of the text.
		MainMentLabel.GetComponent<UILabel>().lineWidth = (int)(MainMentBG.transform.localScale.x - MainMentCharactor.transform.localScale.x - 50 - 130);
		
		//noncharacter
		NonCharMentBG.transform.localPosition = new Vector3(-(camera.orthographicSize * Screen.width)/2 + 20, 0, -2);
		NonCharMentBG.transform.localScale = new Vector3(camera.orthographicSize * Screen.width - 40, 222, 0);
		
		NonCharMentLabel.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + 40, NonCharMentBG.transform.localScale.y /2 - 50, -3);
		NonCharMentLabel.GetComponent<UILabel>().lineWidth = (int)(camera.orthographicSize * Screen.width - 250);
		
		NoncharMentBtnNext.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + NonCharMentBG.transform.localScale.x - 106, NonCharMentBG.transform.localPosition.y, -2.5f);
		
		// Started by name; the loop never ends by itself.
		StartCoroutine("EffectButton");
	}

	IEnumerator SavePlayingLog(string jobId, Hashtable ht_input)
    {
		WWW www = WWWFactory.create(jobId, ht_input);
		WWWRetry retry = new WWWRetry(www, jobId, ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));

		www = retry.WWW;
		if(!string.IsNullOrEmpty(www.error))
        {
			throw new System.Exception(www.error);
		}
	}
	
	private void PlayCorrectSound()
    {
		// Fades the tutorial music to silence over 0.6 s, if that source is stored.
		AudioSource targetAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if (targetAudio != null) { SoundManager.TweenVolumeTo(targetAudio, 0, .6f); }
	}
	
	private void PlayMentSound()
    {
		AudioSource targetAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		// Fades the tutorial music back to full volume over 0.6 s.
		if (targetAudio != null) { SoundManager.TweenVolumeTo(targetAudio, 1, .6f); }
	}

	IEnumerator EffectButton()
    {
		// Switches all three Next buttons between magenta and white every 0.4 s.
		while(true)
        {
			TweenColor.Begin(MainMentBtnNext, 0.4f, Color.magenta);
			TweenColor.Begin(MentBtnNext, 0.4f, Color.magenta);
			TweenColor.Begin(NoncharMentBtnNext, 0.4f, Color.magenta);
			yield return new WaitForSeconds(0.4f);
			
			TweenColor.Begin(MainMentBtnNext, 0.4f, Color.white);
			TweenColor.Begin(MentBtnNext, 0.4f, Color.white);
			TweenColor.Begin(NoncharMentBtnNext, 0.4f, Color.white);
			yield return new WaitForSeconds(0.4f);
		}
	}

	private void StepScoreEnd(object sender, System.EventArgs e)
    {
	}
	
	/// <summary>
	/// Steps 1 to 4 pick which panel is shown. Steps 5, 7 and 8 hide the tutorial panel and hand
	/// control to UIRoot (sound playback or recording). Steps 6, 9 and 10 bring the panel back with
	/// a new message. Step 3 keeps the panels set by step 2 and changes only the text.
	/// </summary>
	void SetMessage()
    {
		string strLocalKey = "TUTO_LNS_MSG_1";
		Sprite_Tutorial_Score.SetActive(false);
		
		if(idx == 1){
			MainMent.SetActive(false);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMentBtnSkip.SetActive(false);	
			MentBG.transform.parent.transform.parent.gameObject.SetActive(true);
			strLocalKey = "TUTO_LNS_MSG_1";
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("setToturialData");
			
		}
		else if(idx == 2){
			MainMent.SetActive(true);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMentBtnSkip.SetActive(true);
			MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
			strLocalKey = "TUTO_LNS_MSG_2";
		}else if(idx == 3){
			strLocalKey = "TUTO_LNS_MSG_3";
		}else if(idx == 4){
			MainMent.SetActive(false);
			NonCharMentBG.transform.parent.gameObject.SetActive(true);
			MainMentBtnSkip.SetActive(true);
			MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
			strLocalKey = "TUTO_LNS_MSG_4";
		}else if(idx == 5){
			StartCoroutine("PlayCorrectSound");
			UITutorialPanel.SetActive(false);
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("ContentsSoundPlay");
		}else if(idx == 6){
			StartCoroutine("PlayMentSound");
			strLocalKey = "TUTO_LNS_MSG_5";
			MainMent.SetActive(true);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMentBtnSkip.SetActive(true);
			MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
			UITutorialPanel.SetActive(true);
		}else if(idx == 7){
			StartCoroutine("PlayCorrectSound");
			UITutorialPanel.SetActive(false);
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("RecordStart");
		}else if(idx == 8){
			StartCoroutine("PlayCorrectSound");
			UITutorialPanel.SetActive(false);
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("RecordStart");
		}else if(idx == 9){
			StartCoroutine("PlayMentSound");
			strLocalKey = "TUTO_LNS_MSG_7";
			UITutorialPanel.SetActive(true);
		}else if(idx == 10){
			StartCoroutine("PlayMentSound");
			strLocalKey = "TUTO_LNS_MSG_8";
			Sprite_Tutorial_Score.SetActive(true);
			UITutorialPanel.SetActive(true);
		}
		
		// The message is localized only while the panel is visible, so steps 5, 7 and 8 leave the
		// old text in place.
		if(UITutorialPanel.activeSelf)
        {
			UILocalize Label = GameObject.Find("Mentlabel").GetComponent<UILocalize>();
			Label.key = strLocalKey;
			Label.Localize();
		}
		
		// After step 10 runs, idx becomes 11, so the next call ends the tutorial instead of
		// showing a step.
		if(idx > 10)
        {
			tutorialSkip();
			return;
		}
		
		idx++;
	}
	
	void tutorialLast()
    {
		StartCoroutine("PlayMentSound");
		// Setting idx to 10 makes the next SetMessage show step 10 (MSG_8 and the score sprite);
		// the call after that ends the tutorial.
		idx = 10;
		UITutorialPanel.SetActive(true);
		
		string strLocalKey = "TUTO_LNS_MSG_7";
		
		if(UITutorialPanel.activeSelf){
			UILocalize Label = GameObject.Find("Mentlabel").GetComponent<UILocalize>();
			Label.key = strLocalKey;
			Label.Localize();
		}
	}
	
	void tutorialRecordRestart()
    {
		// Rewinds to step 8, so the next SetMessage sends RecordStart again after this retry
		// message.
		idx = 8;
		StartCoroutine("PlayMentSound");
		UITutorialPanel.SetActive(true);

		string strLocalKey = "TUTO_LNS_MSG_6";
		
		if(UITutorialPanel.activeSelf)
        {
			UILocalize Label = GameObject.Find("Mentlabel").GetComponent<UILocalize>();
			Label.key = strLocalKey;
			Label.Localize();
		}
	}
	
	void tutorialSkip()
    {
		// Calls the cleanup directly to clear the mode flag, stop the music and unsubscribe before
		// the game starts.
		OnDestroy();
	    StartSpeaking();
	}
	
	
	
	/// <summary>
	/// Only "Y" skips the tutorial; any other value, null included, runs it.
	/// </summary>
	void GameTutorialSelect(string flag)
    {
		if(flag == "Y") {
			activeState = false;
		}else{
			activeState = true;
		}
		TutorialStatus();
	}

    void GameTutorialStart()
    {
		activeState = true;
		TutorialStatus();
	}

    void TutorialStatus()
    {
		if(activeState)
        {
			SoundManager.PlayBGSound(Sound.BGM_STU_TT, true);
			UITutorialPanel.SetActive(true);
			// idx must be 1 before SetMessage, because SetMessage picks its step from idx.
			idx = 1;
			SetMessage();
		}
		else
        {
			StartSpeaking();
		}
	}
	
	void StartSpeaking()
    {
		UITutorialPanel.SetActive(false);
		GameObject.FindGameObjectWithTag("UIRoot").SendMessage("GameStart");
	}
	
	void OnDestroy()
    {
		isSentenceMakingBasicTutorialMode = false;
		AudioSource targetAudio = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if (targetAudio != null) { targetAudio.Stop(); }
		
		// Removing a delegate built from the same method detaches the handler attached in Start.
		GameScore_Multiscreen.StepScoreEnd -= new EventHandler(StepScoreEnd);
	}
}

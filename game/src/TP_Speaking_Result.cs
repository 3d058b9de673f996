/*
 * Drives the speaking result popup. ShowPopWindow stores the result Hashtable, works out the
 * recording playback length and subscribes to MP3Player events. It then fades the popup in, lays
 * out the mission or regular buttons, and hands off to setResultInit, which names
 * SpeakingWordPanelAdd as the next step; that method draws the scores and calls setStarCount,
 * whose stars end in a high-score effect or a result sound. Two play buttons, reached by
 * SendMessage, play either the original MP3 or the microphone recording, each with a progress
 * coroutine. The Destroy methods share one teardown: stop sounds and coroutines, reset through
 * SoundInit and hide the popup. hashResult and tutorialMode are set in ShowPopWindow and read by
 * almost everything after it.
 */
using UnityEngine;
using System.Collections;

public class TP_Speaking_Result : MonoBehaviour {

	/// <summary>
	/// Set in ShowPopWindow when strFullPath contains "sample". SoundInit uses it to choose between
	/// stopping the tutorial sound and stopping MP3Player.
	/// </summary>
	bool tutorialMode;

	UITexture texture;
	
	public GameObject popWindow;
	public GameObject popGrayLayer;
	public GameObject ConversationWindow;
	public GameObject ConversationGrayLayer;
	public GameObject btn_mission_next;
	public GameObject btn_mission_list;
	public GameObject btn_mission_ok;
    /// <summary>
    /// LimitSecond comes from the result (or from ShowConversationWindow). TransLimitSecond is the
    /// derived length in seconds used for recording playback and its progress bar.
    /// </summary>
    float LimitSecond;
    float TransLimitSecond;
	
	/// <summary>
	/// The right sprite belongs to the original-sound button and the left to the recording button;
	/// each play path turns one "_on" and the other "_off".
	/// </summary>
	UISprite btnRightSprite;
    UISprite btnLeftSprite;
    private IMicrophoneHelper interfase_IMicrophoneHelper;
	
    CommonFunction _commonFunction = new CommonFunction();
    
    /// <summary>
    /// ShowPopWindow's FadeIn scales the gray layer to the screen size times this factor.
    /// </summary>
    public float sizeRatio = 2f;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;

    string strFullPath;
    Hashtable hashResult; 
    AudioSource SampleSource = null;

	/// <summary>
	/// X offset for the next star under ParentPanel, advanced by 75 per star and reset in
	/// setStarCount.
	/// </summary>
	float fXposition = 0f;
	/// <summary>
	/// Holds every spawned star so DeleteList can destroy them before a new set is drawn.
	/// </summary>
	ArrayList arrItem;
    int iTotalStarCount = 0;
    public GameObject ParentPanel;
    GameObject Stars;
	
	public GameObject YourMarkObjParent;
	public GameObject PlusScoreObj;
	public GameObject PointScoreObj;
    public UISprite IconFailPass;
    /// <summary>
    /// Same as fXposition but for the mission stars placed under YourMarkObjParent.
    /// </summary>
    float fXpositionMission = 0f;
    int iTotalStarCountMission = 0;
    public GameObject Buttons;
    public GameObject btn_mission_retry;
	public GameObject _HighScoreEffect;	// HighScore Effect

    /// <summary>
    /// Both progress coroutines write nowTime and ListenTime, and each resets them when it starts.
    /// </summary>
    float nowTime = 0f;
    float ListenTime = 0f;
    
    #region MonoBehaviour Method
    /// <summary>
    /// The effect starts hidden. An object named MicrophoneObject carrying a MicrophoneHelper must
    /// exist when this runs.
    /// </summary>
    void Awake(){
    	_HighScoreEffect.SetActive(false);
    	interfase_IMicrophoneHelper = GameObject.Find("MicrophoneObject").GetComponent<MicrophoneHelper>();
    }
    
    void FadeIn(GameObject grayLayer, GameObject Window)
	{
		BoxCollider boxCollider = grayLayer.collider as BoxCollider;
		boxCollider.size = grayLayer.transform.localScale;
		boxCollider.enabled = true;
		
		// 글로벌 노티스 그레이 레이어 세팅
		texture = grayLayer.GetComponent<UITexture>();
		texture.enabled = true;
		// With sizeRatio 2 on a 1280x720 screen, the layer becomes 2560x1440.
		grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1f);
		Color alpha = texture.color;
		// The gray layer tweens to 0.785 alpha over fadeInOutTime.
		alpha.a = 0.785f;
		// 이펙트 페이드 인
		TweenColor.Begin(grayLayer,fadeInOutTime,alpha);
		
		// The window starts at 1% scale and grows to full size over showAlertWindowTime.
		Window.transform.localScale = 0.01f *Vector3.one;
		TweenScale.Begin(Window,showAlertWindowTime,Vector3.one);
	}
	
	void FadeOut(GameObject grayLayer)
	{}

    /// <summary>
    /// Same teardown as DestroyPopWindow, except UIRoot is not told to reset the sentence.
    /// Unsubscribing stops MP3Player events from reaching this object after it is destroyed.
    /// </summary>
    void OnDestroy(){
		MP3Player.OnPlayFinished -= new System.EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new System.EventHandler(OnOpenFinished);
    	
    	// 효과음 스톱
    	SoundManager.StopNoLoopingSound();

		if(_HighScoreEffect != null){
			_HighScoreEffect.SetActive(false);
		}
		StopAllCoroutines();
    	
    	//mp3 사운드 사운드를 초기화한다.
    	SoundInit();
    	
        popWindow.SetActive(false);
    }    	
    #endregion
    
    #region function
    void DestroyPopWindow()
	{
		FadeOut(popGrayLayer);
		// 효과음 스톱
		SoundManager.StopNoLoopingSound();
		
		if(_HighScoreEffect != null){
			_HighScoreEffect.SetActive(false);
		}
		StopAllCoroutines();
		
		//mp3 사운드 사운드를 초기화한다.
		SoundInit();
		
		// Removal works even with a new delegate instance, because delegates compare equal by
		// target and method.
		MP3Player.OnPlayFinished -= new System.EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new System.EventHandler(OnOpenFinished);
		
		popWindow.SetActive(false);
		// After teardown, UIRoot is told to reset the sentence.
		GameObject.Find("UIRoot").SendMessage("setSentenceData"); // 문제 리셋
	}
	
	void DestroyPopWindowRetry()
	{
		// UIRoot receives setSentenceDataRetry first, then setSentenceData from the shared
		// teardown.
		GameObject.Find("UIRoot").SendMessage("setSentenceDataRetry"); // 재시도
		DestroyPopWindow();
	}
	
	
	void DestroyPopWindowMissionClear()
	{
		FadeOut(popGrayLayer);
		// 효과음 스톱
		SoundManager.StopNoLoopingSound();
		
		if(_HighScoreEffect != null){
			_HighScoreEffect.SetActive(false);
		}
		StopAllCoroutines();
		
		//mp3 사운드 사운드를 초기화한다.
		SoundInit();
		
		MP3Player.OnPlayFinished -= new System.EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new System.EventHandler(OnOpenFinished);
		
		popWindow.SetActive(false);
		// The clear prefab is spawned and given mission_info only when the result carries a
		// mission_info Hashtable.
		if (hashResult != null && hashResult["mission_info"] is Hashtable)
		{
			GameObject obj = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
			obj.SendMessage("setMissionChapterClear", hashResult["mission_info"] as Hashtable);
		}
	}
	
	/// <summary>
	/// A lighter teardown: it does not stop coroutines, silence effects or unsubscribe the
	/// MP3Player handlers.
	/// </summary>
	void DestroyPopWindowInit(){
		FadeOut(popGrayLayer);
		//mp3 사운드 사운드를 초기화한다.
		SoundInit();
		popWindow.SetActive(false);
	}
	
    void ShowPopWindow(Hashtable result)
	{
        hashResult = result;

        // A missing strFullPath becomes empty, so the "sample" check leaves tutorialMode false.
        strFullPath = hashResult.getObject("strFullPath", string.Empty).ToString();
		tutorialMode = false;
		//if tutorial
		if(strFullPath.IndexOf("sample")>-1){
			tutorialMode = true;
		}

        string upload_mp3_yn = hashResult.get("upload_mp3_yn", "N");

        // LimitSecond defaults to 40; float.Parse throws if the stored value is not numeric.
        LimitSecond = float.Parse(hashResult.getObject("LimitSecond", "40").ToString());
        float tempLimit = 0;
        if (upload_mp3_yn.Equals("Y"))
        {
            // Example: LimitSecond 40 with upload_mp3_yn "Y" gives (40+20)*1.3/10 = 7.8 seconds;
            // with "N" it gives 40*1.3/10 = 5.2.
            tempLimit = (LimitSecond + 20) * 1.3f / 10f;
        }
        else
        {
            tempLimit = LimitSecond * 1.3f / 10f;
        }
        TransLimitSecond = tempLimit;
		
		popWindow.SetActive(true);
		
		
		// Removing before adding keeps a single subscription per handler when the popup is shown
		// repeatedly.
		MP3Player.OnPlayFinished -= new System.EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished -= new System.EventHandler(OnOpenFinished);
		
		MP3Player.OnPlayFinished += new System.EventHandler(OnPlayFinished);
		MP3Player.OnOpenFinished += new System.EventHandler(OnOpenFinished);
		
		
		_HighScoreEffect.SetActive(false);
		
		FadeIn(popGrayLayer, popWindow);
		
		// A missing member_image counts as empty, so no image is loaded.
		if(hashResult.getObject("member_image", string.Empty).ToString() != string.Empty){
            GameObject.Find("member_image_result").BroadcastMessage("LoadTextureFromFileOrWWW", hashResult);
            GameObject.Find("member_image_result").GetComponent<UITexture>().enabled = true;
            GameObject.Find("member_image_frame_result").GetComponent<UISprite>().enabled = true;
			
		}
        iTotalStarCount = 0;
        iTotalStarCountMission = 0;
		
		// The mission layout hides the plus/point scores, shows YourMark and takes two star
		// counts: basic_starcount from mission_info and starcount from the result.
		if (hashResult["mission_info"] is Hashtable)
		{
			PlusScoreObj.SetActive(false);
			PointScoreObj.SetActive(false);
			YourMarkObjParent.SetActive(true);
			ParentPanel.transform.localPosition = new Vector3(-300f, ParentPanel.transform.localPosition.y, ParentPanel.transform.localPosition.z);
			
            iTotalStarCount = System.Convert.ToInt32(ExtensionMethods.getObject(hashResult["mission_info"] as Hashtable, "basic_starcount", "0").ToString());
            iTotalStarCountMission = System.Convert.ToInt32(ExtensionMethods.getObject(hashResult, "starcount", "0").ToString());
			// Four cases come from chap_pass_yn × pass_yn. Only when both are "Y" is the OK button
			// alone shown and centred; each fail case shows retry and shifts the buttons left.
			if (ExtensionMethods.getObject(hashResult["mission_info"] as Hashtable, "chap_pass_yn", "N").ToString().Equals("Y"))
			{                
                if (ExtensionMethods.getObject(hashResult["mission_info"] as Hashtable, "pass_yn", "N").ToString().Equals("Y"))
                {
                    // 챕터 패스, 단위학습 패스
                    btn_mission_next.SetActive(false);
                    btn_mission_list.SetActive(false);
                    btn_mission_retry.SetActive(false);
                    btn_mission_ok.SetActive(true);
                    Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                    // Replace leaves the name unchanged if it already says "pass", so repeated
                    // shows keep the right icon.
                    IconFailPass.spriteName = IconFailPass.spriteName.Replace("fail", "pass");
                }
                else
                {
                    // 챕터 패스, 단위학습 페일
                    btn_mission_retry.SetActive(true);
                    Buttons.transform.localPosition = new Vector3(-100, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                    btn_mission_next.transform.localPosition = new Vector3(300, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
                    IconFailPass.spriteName = IconFailPass.spriteName.Replace("pass", "fail");
                }
				
			} else {
				if (ExtensionMethods.getObject(hashResult["mission_info"] as Hashtable, "pass_yn", "N").ToString().Equals("Y"))
				{
                    // 챕터 페일, 단위학습 패스
					btn_mission_retry.SetActive(false);
					Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
					btn_mission_next.transform.localPosition = new Vector3(100, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
					IconFailPass.spriteName = IconFailPass.spriteName.Replace("fail", "pass");
				}else{
                    // 챕터 페일, 단위학습 페일
					btn_mission_retry.SetActive(true);
					Buttons.transform.localPosition = new Vector3(-100, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
					btn_mission_next.transform.localPosition = new Vector3(300, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
					IconFailPass.spriteName = IconFailPass.spriteName.Replace("pass", "fail");					
				}
			}
		}else{
			// In the regular layout the star count comes from starcount, and the plus/point scores
			// are shown.
			Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
			btn_mission_next.transform.localPosition = new Vector3(100, btn_mission_next.transform.localPosition.y, btn_mission_next.transform.localPosition.z);
			PlusScoreObj.SetActive(true);
			PointScoreObj.SetActive(true);
			YourMarkObjParent.SetActive(false);
			ParentPanel.transform.localPosition = new Vector3(-200f, ParentPanel.transform.localPosition.y, ParentPanel.transform.localPosition.z);
            iTotalStarCount = System.Convert.ToInt32(hashResult.getObject("starcount", "0").ToString());
        }
		setResultInit();
	}
	
	void SoundInit(){

		// The bars are null-checked here because SoundInit also runs from OnDestroy and the
		// Destroy paths. The icon resets to 0.03, the same start value the progress Lerp uses.
		if(GameObject.Find("ResultPlayProgressBar")!=null){
			GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue = 0f;
		}

		if(GameObject.Find("ResultProgressbarIcon")!=null){
			GameObject.Find("ResultProgressbarIcon").GetComponent<UISlider>().sliderValue = 0.03f;
		}

		if(tutorialMode){
			_commonFunction.SpeakingSoundStop();
		}else{
			MP3Player.Stop();
		}
		// Recording playback is stopped on every reset, in both modes.
		interfase_IMicrophoneHelper.RecordingSound_Stop();
	}
	
	/// <summary>
	/// Resets the progress bar and turns both sound buttons off before the score display is
	/// rebuilt.
	/// </summary>
	void setResultInit(){
		// 초기화
		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue = 0f;
		btnRightSprite = GameObject.Find("btn_sound_right").GetComponentInChildren<UISprite>();
        btnLeftSprite = GameObject.Find("btn_sound_left").GetComponentInChildren<UISprite>();
        btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_on", "_off");
        btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_on", "_off");

		StartCoroutine("SpeakingWordPanelAdd");
	}
	
	/// <summary>
	/// Timeline: after 0.5 s the effect shows with its sound, after 1 more second the result sound
	/// plays, and 1 second later the effect hides.
	/// </summary>
	IEnumerator HighScoreEvent(){
		
    	yield return new WaitForSeconds(0.5f);
		//	Hight Score 
		_HighScoreEffect.SetActive(true);
		SoundManager.PlaySound(Sound.EFF_STU_CLR_STO);
		
        yield return new WaitForSeconds(1.0f);
		setResultSound();
        yield return new WaitForSeconds(1.0f);
		_HighScoreEffect.SetActive(false);
		
	}
	
    /// <summary>
    /// Runs only when both progress objects exist. It starts MP3 playback, then drives both bars
    /// each frame until MP3Player.Length has elapsed; a length of 0 skips the loop.
    /// </summary>
    IEnumerator PlayingMpSoundAndSetting()
    {
        GameObject obj1 = GameObject.Find("ResultPlayProgressBar");
        GameObject obj2 = GameObject.Find("ResultProgressbarIcon");
        if(obj1 != null && obj2 != null){

    		MP3Player.Play();
    		ListenTime = MP3Player.Length;
    		
    		nowTime = 0f;
    		float fill = 0;
			Progressbar resultProgress = obj1.GetComponent<Progressbar>();
			Progressbar iconProgress = obj2.GetComponent<Progressbar>();
            while (nowTime < ListenTime)
            {                
                // Example: with a 4 s clip at nowTime 2, fill = 0.03 + 0.97 × 0.5 = 0.515. Fill is
                // computed before nowTime advances, so the last frame sends a value below 1.
                fill = Mathf.Lerp(0.03f, 1f, nowTime/ListenTime); // 움직이는 정도
                nowTime += Time.deltaTime;

				resultProgress.SendMessage("UpdateProgressbar", fill);
				iconProgress.SendMessage("UpdateProgressbar", fill);

                yield return null;
            }
    		
    		// Setting 1 marks playback done; the play buttons treat any value strictly between 0
    		// and 1 as busy.
    		obj1.GetComponent<UISlider>().sliderValue = 1f;
					
        }
    }

	void ContentsOriginalSoundPlay(){
		
		// Ignored while the MP3 is playing or while a progress run is in progress.
		if(MP3Player.isPlaying) return;
		
		if(GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue > 0f && 
			GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue < 1f) return;
		
		SoundInit();
		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue = 0f;
		
		if(tutorialMode)
		{
    		// In tutorial mode the dictation sound plays and the buttons switch at once. In both
    		// modes, OnOpenFinished later sets the buttons and starts the progress coroutine.
    		SampleSource = SoundManager.PlaySound(Sound.TUT_LS_DICT);
    		btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_off", "_on");
            btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_on", "_off");

    		// OnOpenFinished starts the progress coroutine once the file is open.
    		MP3Player.Open(strFullPath);
		}
		else
		{
			
			//mp3 원어민 사운드 출력
			MP3Player.Open(strFullPath);
		}
    }
    
	void ContentsRecordSoundPlay(){
		
		if(MP3Player.isPlaying) return;
		
		if(GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue > 0f && 
			GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue < 1f) return;
		
		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue = 0f;
    	
    	//mp3 내 목소리 사운드를 멈춘다.
		SoundInit(); 
		
		//여기서 플레이
		if(interfase_IMicrophoneHelper.GetMicCheck()){
            interfase_IMicrophoneHelper.Recording_Play((int)TransLimitSecond);
		}
		btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_on", "_off");
		btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_off", "_on");
		StartCoroutine("PlayingMpSoundAndSettingRecord");
    }
    
	IEnumerator PlayingMpSoundAndSettingRecord()
    {
		// The progress length is the derived TransLimitSecond, not the recording's actual length.
		ListenTime = TransLimitSecond;
		
		nowTime = 0f;
		float fill = 0;
		while (nowTime < ListenTime)
        {                
            fill = Mathf.Lerp(0.03f, 1f, nowTime/ListenTime); // 움직이는 정도
            nowTime += Time.deltaTime;

			GameObject.Find("ResultPlayProgressBar").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
			GameObject.Find("ResultProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
            yield return null;
        }
		
		GameObject.Find("ResultPlayProgressBar").GetComponent<UISlider>().sliderValue = 1f;
    }
	
	// 발음정보 점수표시 조각단위로 붙이기
	void SpeakingWordPanelAdd()
	{
        // The trimmed word_score string is later sent to the word panel as the label text.
        string result = hashResult.getObject("word_score", string.Empty).ToString().Trim();
		
		// Removes the UISprite components under each number display so the previous digits go away
		// before the new scores are drawn.
		foreach(CommonNumberToSprite item in gameObject.GetComponentsInChildren<CommonNumberToSprite>())
		{
			foreach(UISprite sprite in item.GetComponentsInChildren<UISprite>())
			{
				Destroy(sprite);
			}
		} // for check end
	
        float _sTotalScore = (float)GameObject.Find("TotalScore").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("score", "0").ToString(), string.Empty);
            // The plus and add points are drawn only when their objects are active, which is the
            // regular, non-mission layout.
            float _sPlus = PlusScoreObj.activeSelf == true ? (float)GameObject.Find("SentencePoint").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("plus_point", "0").ToString(), string.Empty) : 0;
            float _sPoint = PointScoreObj.activeSelf == true ? (float)GameObject.Find("SentenceAddPoint").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("add_point", "0").ToString(), string.Empty) : 0;
            float _sLetter = (float)GameObject.Find("ScoreKind_1").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("pronunciation", "0").ToString(), string.Empty);
            float _sWord = (float)GameObject.Find("ScoreKind_2").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("intonation", "0").ToString(), string.Empty);
            float _sSentence = (float)GameObject.Find("ScoreKind_3").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("accent", "0").ToString(), string.Empty);
            float _sRythm = (float)GameObject.Find("ScoreKind_4").GetComponent<CommonNumberToSprite>().NumberToString(hashResult.getObject("duration", "0").ToString(), string.Empty);
		
        GameObject.Find("ResultSpeakingWordPanel").SendMessage("setSpeakingResultLabel",result);	
		setStarCount();
    }
	
	/// <summary>
	/// Loads the star prefab, destroys the previous stars, resets both offsets and starts StarScore
	/// with iTotalStarCount.
	/// </summary>
	void setStarCount(){
        Stars = Resources.Load("Prefabs/GameScoreStar") as GameObject;
		DeleteList();
		arrItem = new ArrayList();
        fXposition = 0f;
        fXpositionMission = 0f;
		StartCoroutine("StarScore", iTotalStarCount);
    }
	
	void DeleteList()
    {
        if(arrItem!=null)
        {
            foreach (GameObject obj in arrItem)
            {
                NGUITools.Destroy(obj);
            }
        }
    }

    /// <summary>
    /// Stars appear 0.2 s apart and 75 units apart, each scaling in from 200 over 1 second. For
    /// example, three stars land at x = 0, 75 and 150.
    /// </summary>
    IEnumerator StarScore(int iCount)
    {
    	for(int i=0; i<iCount; i++)
		{
            SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
			
			GameObject starFill = Instantiate(Stars) as GameObject;
			starFill.transform.parent = ParentPanel.transform;
            starFill.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);				
			starFill.transform.localPosition = new Vector3(fXposition, 0, 0);
			starFill.GetComponent<UISprite>().depth = 50;
            starFill.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";
			
			fXposition += 75f;

            starFill.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			iTween.ScaleFrom(starFill, new Vector3(200,200,200), 1);
			
			arrItem.Add(starFill);
			
			yield return new WaitForSeconds(0.2f);
		}

		// Mission stars are added under YourMarkObjParent only when TP_Speaking.MissionYN is "Y".
		if (TP_Speaking.MissionYN.Equals("Y"))
		{
			for(int i=0; i<iTotalStarCountMission; i++)
			{
	            SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
				
				GameObject starFill = Instantiate(Stars) as GameObject;
				starFill.transform.parent = YourMarkObjParent.transform;
	            starFill.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);				
				starFill.transform.localPosition = new Vector3(fXpositionMission, 0, 0);
				starFill.GetComponent<UISprite>().depth = 50;
	            starFill.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";
				
				fXpositionMission += 75f;
	
	            starFill.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
				iTween.ScaleFrom(starFill, new Vector3(200,200,200), 1);
				
				arrItem.Add(starFill);
				
				yield return new WaitForSeconds(0.2f);
			}
		}

        // A score equal to or above high_score (both default to 0) counts as a high score.
        // Example: high 80, score 80 plays the high-score effect outside mission mode; in mission
        // mode, or with a lower score, the result sound plays directly.
        if (float.Parse(hashResult.getObject("high_score", "0").ToString()) <= float.Parse(hashResult.getObject("score", "0").ToString()))
        {
            if (TP_Speaking.MissionYN.Equals("N"))
            {
				StartCoroutine("HighScoreEvent");
			}else {
				setResultSound();
			}
            
		}
		else
		{
			setResultSound();
		}
	}
	
	void setResultSound()
	{	
        // avg_score defaults to "0" and picks the result sound.
        string scoreResult = hashResult.getObject("avg_score", "0").ToString();
        _commonFunction.SpeakingResultEffectSound(scoreResult);
	}

	/// <summary>
	/// Closes the conversation window and tells UIRoot to start the chosen conversation side, "A"
	/// or "B".
	/// </summary>
	void DestroyConversationWindow(string CType)
	{
		FadeOut(ConversationGrayLayer);
		ConversationWindow.SetActive(false);
		GameObject.Find("UIRoot").SendMessage("ConversationModeStart", CType);
	}

	/// <summary>
	/// Stores only LimitSecond; TransLimitSecond is not recomputed until the next ShowPopWindow.
	/// </summary>
	void ShowConversationWindow(int limit){
		LimitSecond = limit;
		ConversationWindow.SetActive(true);
		FadeIn(ConversationGrayLayer, ConversationWindow);
	}    
    #endregion

    #region Event
	/// <summary>
	/// Called once MP3Player has opened the file. It switches the original-sound button on and
	/// starts the coroutine that calls Play and runs the progress bar.
	/// </summary>
	private void OnOpenFinished(object sender, System.EventArgs e)
	{
        btnRightSprite.spriteName = btnRightSprite.spriteName.Replace("_off", "_on");
        btnLeftSprite.spriteName = btnLeftSprite.spriteName.Replace("_on", "_off");

		StartCoroutine("PlayingMpSoundAndSetting");
	}
	
	/// <summary>
	/// Nothing is done on finish; the progress coroutine ends by elapsed time instead.
	/// </summary>
	private void OnPlayFinished(object sender, System.EventArgs e)
	{
		
	}
	#endregion
}

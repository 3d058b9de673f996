using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Expects ListeningWordMakeManager, ListeningSequenceSetting and ListeningSoundPlay on the same
/// GameObject, because it reaches them with this.gameObject.GetComponent.
/// </summary>
public class ListeningManager : MonoBehaviour {
	
	/// <summary>
	/// Start uses its orthographicSize together with Screen.width to size the background bars.
	/// </summary>
	public Camera OrthoCamera;
	public GameObject Bg00;
	public GameObject Bg01;
	public GameObject Stars;
	public GameObject TimeGauge;
	public GameObject Mp3PlayIcon;
	public GameObject CustomKeyboard;
	public GameObject ThreeTwoOneCount;
	public GameObject ChoiceButtonParent;
	public GameObject CalbezoExplain;
	public GameObject Calbezo_MaxWidth;
	public GameObject PcModeEnterIcon;
	
	private CommonFunction _commonfunction = new CommonFunction();
	/// <summary>
	/// Sentence hashtables from the tp4016 "list". In mission mode it holds only the entries whose
	/// pass_yn is "N", unless none are left.
	/// </summary>
	private ArrayList _dataList;
	/// <summary>
	/// Blank and label GameObjects built by ListeningWordMakeManager for the current sentence.
	/// CurrentQuestion walks this list in order, so its order sets which blank is asked first.
	/// </summary>
	private ArrayList _labelList;
	/// <summary>
	/// Index into _dataList. initGameData sets it, OnLastOrNextStudy advances it or resets it to 0,
	/// and OnGameInit reads it.
	/// </summary>
	private int _currentSentenceNumber;
	/// <summary>
	/// Choice table for SIMILAR blanks: each key is a correct word and each value is a string[] of
	/// options. CurrentQuestion matches the key against the blank's CorrectWord without regard to
	/// case.
	/// </summary>
	private Hashtable _similar;
	private ListeningSequenceType _sequenceType;
	private string _chapterSentCd;		
	/// <summary>
	/// Blank now awaiting an answer, or null until CurrentQuestion picks the first one. Update and
	/// OnInputTextSetting ignore input while it is null.
	/// </summary>
	private GameObject _currentBlank;
	/// <summary>
	/// Amount sent with MinusTimeGauage on every wrong answer.
	/// </summary>
	private float _minusGauge = 0.5f;
	/// <summary>
	/// Full gauge time for the sentence, computed in OnGameInit. Only a third of it is handed to
	/// Study_TimeGauage_Manager.fTotalTime.
	/// </summary>
	private float _timegaugeTotalTime;
	/// <summary>
	/// Set when the stars run out in TimeGauageOver. OnSentenceResult then shows the try-again
	/// panel instead of judging result_yn.
	/// </summary>
	private bool _isTryagain;
	/// <summary>
	/// Physical keys reach the blank through Update only while this is true. CurrentQuestion sets
	/// it to true only for LINKING blanks.
	/// </summary>
	private bool _isKeyboardInputMode;
	/// <summary>
	/// Makes the SEQ_1_1 to SEQ_1_3 chain run twice. This class only ever sets it to true, so later
	/// sentences in the same scene run the chain once.
	/// </summary>
	private bool _isFirstSequenceRotate;
	/// <summary>
	/// Set by OnApostropheState when the correct word has an apostrophe that is neither its first
	/// nor its last character.
	/// </summary>
	private bool _isApostropheState;
	/// <summary>
	/// Count of typed characters that come before that inner apostrophe. OnInputTextSetting inserts
	/// the apostrophe automatically at this point.
	/// </summary>
	private int _apostrophePosition;
	
	/// <summary>
	/// Punctuation that IsCheckCorrect strips before comparing. OnApostropheState leaves every
	/// entry except the apostrophe out of a blank's WordCnt.
	/// </summary>
	private string[] _replaceChar = new string[28] {"~","!","@","#","$","%","^","&","*","(",")","-","_","=","+","{","}","|",";",":" ,"\'" ,"\"","<",",",".",">","?","/" };

	/// <summary>
	/// Public static "Y"/"N" flag for mission mode. Start resets it and sets it to "Y" when
	/// mission_seq is not "0".
	/// </summary>
	public static string MissionYN = "N";
	/// <summary>
	/// Copy of the company option listening_step1_yn, upper-cased and "Y" by default. "Y" makes
	/// OnGameInit play the listen-only sequences before the countdown.
	/// </summary>
	private string _step01_YN = "N";
	/// <summary>
	/// Mission sequence read from ValueManager. The value "0" means no mission; any other value is
	/// sent with tp4016 and tp4027.
	/// </summary>
	private string mission_seq = string.Empty;
	private bool missionRestart;
	/// <summary>
	/// True when the mission list had no sentence with pass_yn "N". In that case the whole list is
	/// studied and finishing it goes to the mission chapter list.
	/// </summary>
	private bool missionClear;

	/// <summary>
	/// Study timer for one sentence. OnGameInit starts it, the pause handlers pause and resume it,
	/// and OnSentenceResult sends the value of Stop() as run_time.
	/// </summary>
	private StudyRunTimeCalculator _runTime;


	/// <summary>
	/// Difficulty multiplier from Rule.GoodsLevel. It scales _timegaugeTotalTime.
	/// </summary>
	private float _goodsLevel;

	/// <summary>
	/// Runs each frame, but only while keyboard mode is on, a blank is selected and some text was
	/// typed this frame.
	/// </summary>
	private void Update()
	{
		if (!string.IsNullOrEmpty(Input.inputString) && _isKeyboardInputMode && _currentBlank != null )
		{
			// Enter submits the whole label text of the blank.
			if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
			{
				IsCheckCorrect(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text);
			}
			else if (Input.GetKey(KeyCode.Backspace))
			{
				PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StopFingerAnimation();
				PcModeEnterIcon.SetActive(false);
				// Backspace does nothing on an empty label.
				if( _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
				{
					// If the label ends with its apostrophe, the apostrophe and the letter before
					// it are removed together. This undoes the two characters OnInputTextSetting
					// added in one step. Example for "don't": "don'" becomes "do".
					if (_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.IndexOf("'") == _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length-1 )
					{
						_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = 
						   _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length-2,2);
					}
					else
					{
						_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = 
					    	_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length-1);
					}
				}
			}
			else
			{
				// Every other typed text goes through the same length rules as the on-screen
				// keyboard. Input.inputString may hold several characters from one frame, and all
				// of them are appended together.
				OnInputTextSetting(Input.inputString);
			}	
		}
	}
	
	// Use this for initialization
	private void Start ()
	{
        // Switches the battle socket channel to LISTENING. OnDestroy switches it back to VIDEO.
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.LISTENING);

		// Handlers are registered before initGameData starts, so ReadyGoEnd and the other events
		// can reach this manager.
		OnEventAdd();

		// Layout from screen width. Example: a width of 1280 with orthographicSize 1 places the
		// parent at x -540, makes both bars 1160 wide, puts Stars at x 1135 and sets
		// Calbezo_MaxWidth to (1160-100)/0.7, about 1514. The 0.7 is the same factor OnGameInit
		// uses as CalbezoExplain's scale.
		float OrthographicLeftEdge = Screen.width * OrthoCamera.orthographicSize;
		Bg00.transform.parent.transform.localPosition = new Vector3(-OrthographicLeftEdge/2+100,360,0);
		Bg00.transform.localScale = new Vector3(OrthographicLeftEdge-120,Bg00.transform.localScale.y,Bg00.transform.localScale.z);
		Bg01.transform.localScale = new Vector3(OrthographicLeftEdge-120,Bg01.transform.localScale.y,Bg01.transform.localScale.z);
		Stars.transform.localPosition = new Vector3(Bg00.transform.localScale.x-25,-11,0);
		Calbezo_MaxWidth.transform.localScale = new Vector3( ((Bg01.transform.localScale.x - 100)/0.7f), Bg01.transform.localScale.y, Bg01.transform.localScale.z);
		
		MissionYN = "N";
        // Any mission_seq other than "0" turns on mission mode for this scene.
        mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
        if (!mission_seq.Equals("0"))
        {
            MissionYN = "Y";
        }

        if (ValueManager.getInstance != null)
        {
            // Marks the current study kind as "lc" in the shared values.
            ValueManager.getInstance.hashValue["study_kind"] = "lc";
        }	
	
		// A fresh timer for each scene. It is not started until OnGameInit.
		_runTime = new StudyRunTimeCalculator();
		StartCoroutine(initGameData());
	}

    private IEnumerator initGameData()
    {
        // Read again in OnLastOrNextStudy and StepScoreReplay, because TryAgain_Replay overwrites
        // it with "N".
        _step01_YN = ValueManager.getInstance.OnCompanyOption.getObject("listening_step1_yn", "Y").ToString().ToUpper();

        StartCoroutine("StartIndicator");

        // Request parameters. mission_seq is added only in mission mode.
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty));
        ht_input["chapter_code"] = ValueManager.getInstance.hashValues.getObject("chapter_code", string.Empty);
        ht_input.Add("country_code", ValueManager.getInstance.OnCountryCode);
        if (MissionYN.Equals("Y"))
        {
            ht_input["mission_seq"] = mission_seq;
        }

        WWW www = WWWFactory.create("tp4016", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4016", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        // Reads back the request object that the retry helper ended with, so the error and text
        // checks below use it.
        www = retry.WWW;

        // On a transport error the popup's OK goes to NetworkOKPressed, which loads the main
        // scene. The throw then ends this coroutine.
        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new System.Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

        // "0000" is the only result code treated as success. Any other code shows the
        // system-failure popup.
        if ("0000".Equals(ht_output["result_code"].ToString()))
        {
            Hashtable ht_Difficulty = new Hashtable();
            ht_Difficulty = ht_output.getObject("goods_info", new Hashtable()) as Hashtable;
            // char.Parse needs a string of exactly one character. The default is "C".
            _goodsLevel = Rule.GoodsLevel(char.Parse(ht_Difficulty.getObject("goods_level", "C").ToString()));

            ArrayList al = ht_output.getObject("list", new ArrayList()) as ArrayList;
            _dataList = new ArrayList();
            // Mission mode keeps only the sentences not yet passed. Example: pass_yn values
            // N,Y,N,Y,Y leave 2 sentences. If all five are Y, the full list is kept and
            // missionClear is set.
            if ("Y".Equals(MissionYN))
            {
                for (int i = 0; i < al.Count; i++)
                {
                    Hashtable data = al[i] as Hashtable;
                    if (data.getObject("pass_yn", "N").ToString().Equals("N"))
                    {
                        _dataList.Add(al[i]);
                    }
                }

                if (_dataList.Count == 0)
                {
                    _dataList = al;
                    missionClear = true;
                }
            }
            else
            {
                _dataList = al;
            }


            //Check Sentence Number
            for (int i = 0; i < _dataList.Count; i++)
            {
                Hashtable ht = _dataList[i] as Hashtable;
                if (string.Empty.Equals(ValueManager.getInstance.hashValue.getObject("sentence_code", string.Empty).ToString()))
                {
                    if ("Y".Equals(MissionYN))
                    {
                        if ("N".Equals(ht.getObject("pass_yn", "N").ToString()))
                        {
                            _currentSentenceNumber = i;
                            break;
                        }
                    }
                    else
                    {
                        if ("N".Equals(ht.getObject("complete_yn", "N").ToString()))
                        {
                            _currentSentenceNumber = i;
                            break;
                        }
                    }
                }
                else if (ht.getObject("chap_sent_cd", string.Empty).ToString().Equals(ValueManager.getInstance.hashValue.getObject("sentence_code", string.Empty).ToString()))
                {
                    _currentSentenceNumber = i;
                    break;
                }
            }

            // An empty list shows a content-error popup whose OK goes to GotoLibrary.
            if (_dataList.Count == 0)
            {
                OnShowPopupNoData("COM_MSG_CONTENTS_ERROR");
            }
            else
            {
                Hashtable ht_chapterNum = new Hashtable();
                ht_chapterNum = ht_output.getObject("chapter_info", new Hashtable()) as Hashtable;

                // The first OnGameInit comes only through the ReadyGoEnd handler that follows this
                // prefab.
                GameObject readyGo = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
                string readygoChapNum = "1";
                // Mission mode always shows chapter number "1" on the ready screen.
                if (MissionYN.Equals("N"))
                {
                    readygoChapNum = ht_chapterNum.getObject("chapter_number", "1").ToString();
                }
                readyGo.GetComponent<ReadyGoInit>().setLabel(readygoChapNum, ht_chapterNum.getObject("chapter_name", string.Empty).ToString());
            }
        }
        else
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }

        // Also reached after a non-"0000" result, so the indicator is stopped on that path too.
        StartCoroutine("StopIndicator");
    }

	private void OnShowPopupNoData(string msg)
    {
        // The popup calls back the method named "GotoLibrary" on this GameObject by name, so that
        // method name must not change.
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", this.gameObject, "Event_OK_Message", "GotoLibrary", "Set_Label", msg));
    }

    /// <summary>
    /// Reached only as the OK callback of the no-data popup.
    /// </summary>
    private void GotoLibrary()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
        }
    }

    /// <summary>
    /// OK callback of every system-failure popup in this class. It loads the main scene.
    /// </summary>
    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }
    
    /// <summary>
    /// Starts the looping listening BGM and lowers it to 0.05 volume when background sound is on,
    /// then begins the current sentence.
    /// </summary>
    private void ReadyGoEnd(object sender, EventArgs e)
    {
        SoundManager.PlayBGSound(Sound.BGM_STU_LI, true);
        AudioSource using_sound = SoundManager.StoredAudioSource[Sound.BGM_STU_LI.Name()] as AudioSource;
        if( using_sound != null && SoundManager.isBgsound)
        {
            using_sound.volume = (float)0.05;
        }  
        OnGameInit();
    }
    
	/// <summary>
	/// Prepares the sentence at _currentSentenceNumber. It is called for the first sentence, the
	/// next sentence, replays and mission restarts, so it first clears everything left from the
	/// previous sentence.
	/// </summary>
	private void OnGameInit()
	{
		_runTime.Start();
		
		_isKeyboardInputMode = false;
		
		// Removes choice buttons and blank labels from the last sentence by tag. CurrentQuestion
		// and OnWordReceiver depend on only the current sentence's objects existing.
		GameObject[] destroyButtons = GameObject.FindGameObjectsWithTag("ListeningChoiceButton");
		if( destroyButtons != null)
		{
			for(int i=0; i<destroyButtons.Length; i++)
			{
				if( destroyButtons[i] != null)
				{
					NGUITools.Destroy(destroyButtons[i]);
				}
			}
		}
		
		GameObject[] destroyLabels = GameObject.FindGameObjectsWithTag("ListeningBlankLabel");
		if( destroyLabels != null)
		{
			for(int i=0; i<destroyLabels.Length; i++)
			{
				if( destroyLabels[i] != null)
				{
					NGUITools.Destroy(destroyLabels[i]);
				}
			}				
		}		
		
		ChoiceButtonParent.SetActive(false);
		CustomKeyboard.SetActive(false);
		CalbezoExplain.SetActive(false);
		
		_isTryagain = false;

		Hashtable ht = _dataList[_currentSentenceNumber] as Hashtable;
		_chapterSentCd = ht.getObject("chap_sent_cd", string.Empty).ToString();				
		// Stores the sentence code so that replay, tutorial and a later initGameData can resume at
		// this sentence.
		ValueManager.getInstance.hashValue["sentence_code"] = _chapterSentCd;

		// Header data for the time gauge, passed on through the static ht_label_setting.
		Hashtable ht1 = new Hashtable();
		ht1["GameName"] = "Listening";
		ht1["NowChapterNumber"] = _currentSentenceNumber+1;
		ht1["TotalChapterNumber"] = _dataList.Count.ToString();
		ht1["ChapterName"] = ValueManager.getInstance.hashValue.getObject("goods_name", string.Empty).ToString();
		ht1["GameMode"] = "Basic";
		ht1["chapter_code"] = ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString();
		ht1["chap_serv_type"] = "LI";
		ht1["goods_code"] = ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString();
		ht1["chap_sent_cd"] = _chapterSentCd;
		
		Study_TimeGauage_Manager.ht_label_setting = ht1;

		Stars.GetComponent<ListeningStarManager>().OnStarInit();
		
		// Builds the blank and label objects for this sentence and the SIMILAR choice table that
		// CurrentQuestion reads.
		_labelList = this.gameObject.GetComponent<ListeningWordMakeManager>().OnSearchLinkingAndSimilarAndEtcWord(_dataList[_currentSentenceNumber] as Hashtable);
		_similar = this.gameObject.GetComponent<ListeningWordMakeManager>().SimilarWord;
		
		// The explanation label is filled now and the panel hidden. OnSentenceResult shows it
		// again after a successful result.
		CalbezoExplain.SetActive(true);
		CalbezoExplain.SendMessage("setLabel", (_dataList[_currentSentenceNumber] as Hashtable).getObject("l_trans_sent_kr", string.Empty).ToString());
		CalbezoExplain.transform.localScale = new Vector3(0.7f,0.7f,1);
		CalbezoExplain.SetActive(false);
		
		// Counts blanks by type. For SIMILAR blanks it also sums the lengths of their correct
		// words.
		int similarCnt = 0;
		int similarWordCnt = 0;
		int linkingCnt = 0;
		
		for(int i=0; i<_labelList.Count; i++)
		{
			GameObject temp = _labelList[i] as GameObject;
			if( temp.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR)
			{
				similarWordCnt += temp.GetComponent<ListeningBlankLabelManager>().CorrectWord.Length;
				similarCnt++;
			} else if( temp.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
			{
				linkingCnt++;
			}
		}
		
		
		string lawSentence = (_dataList[_currentSentenceNumber] as Hashtable).getObject("l_trans_sent_kr",string.Empty).ToString().Trim();
		// The word count of l_trans_sent_kr, split on single spaces, chooses the time multiplier
		// below.
		string[] splitWord2 = lawSentence.Split(' ');
		
		float multiple = 1.0f;
		if( splitWord2.Length >= 30)
			multiple = 1.7f;
		else if( splitWord2.Length >= 26)
			multiple = 1.5f;
		else if( splitWord2.Length >= 20)
			multiple = 1.2f;
		else if( splitWord2.Length >= 15)
			multiple = 1.5f;
		else if( splitWord2.Length >= 11)
			multiple = 1.7f;
		else if( splitWord2.Length >=  6)
			multiple = 2.0f;
			
		// Example: 8 words give a multiplier of 2.0. With 2 LINKING blanks and one SIMILAR blank
		// of 5 letters, the result is (2 + (2*2 + 1*5*0.5) * 2.0) * _goodsLevel = 15 *
		// _goodsLevel. Because similarCnt multiplies the summed lengths, two 4-letter SIMILAR
		// blanks add 2*8*0.5 = 8.
		_timegaugeTotalTime = (2 + ( (linkingCnt*2+similarCnt*similarWordCnt*0.5f) * multiple) ) * _goodsLevel;
		// The gauge is reset and paused so it does not run during the listen-only sequences.
		// OnSequence2 starts it.
		this.TimeGauge.SendMessage("ReStartTimeGauage");
		this.TimeGauge.SendMessage("PauseTimeGauage");
		
		// Only a third of the computed time is used. With the example above, fTotalTime becomes 5
		// * _goodsLevel.
		Study_TimeGauage_Manager.fTotalTime = (_timegaugeTotalTime/3);
		 

        if ("Y".Equals(_step01_YN))
        {
		    Mp3PlayIcon.SetActive(true);
		    // Started by name so that StopCoroutine("OnMp3IconPunchScale") in OnSequence2 can stop
		    // it.
		    StartCoroutine("OnMp3IconPunchScale");
		    OnSequence1_1();
        }
        else
        {
            Mp3PlayIcon.SetActive(false);
            StartCoroutine(On321Count());
        }
        
	}
	
	/// <summary>
	/// Handles a missing audio file. It does the same teardown as OnGameInit, then shows a popup
	/// whose OK leads to OnSoundErrorNextPlay.
	/// </summary>
	private void OnMpFileNotFoundError(object sender, EventArgs e)
	{
		this.TimeGauge.SendMessage("PauseTimeGauage");

		_isKeyboardInputMode = false;		
		GameObject[] destroyButtons = GameObject.FindGameObjectsWithTag("ListeningChoiceButton");
		if( destroyButtons != null)
		{
			for(int i=0; i<destroyButtons.Length; i++)
			{
				if( destroyButtons[i] != null)
				{
					NGUITools.Destroy(destroyButtons[i]);
				}
			}
		}
		
		GameObject[] destroyLabels = GameObject.FindGameObjectsWithTag("ListeningBlankLabel");
		if( destroyLabels != null)
		{
			for(int i=0; i<destroyLabels.Length; i++)
			{
				if( destroyLabels[i] != null)
				{
					NGUITools.Destroy(destroyLabels[i]);
				}
			}				
		}		
		
		ChoiceButtonParent.SetActive(false);
		CustomKeyboard.SetActive(false);
		CalbezoExplain.SetActive(false);
		
		_isTryagain = false;
		
		OnShowPopup("COM_MSG_MP3_ERROR");
	}
	
	private void OnShowPopup(string msg)
    {
        // The popup calls back "OnSoundErrorNextPlay" by name.
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Event_OK_Target", this.gameObject, "Event_OK_Message", "OnSoundErrorNextPlay", "Set_Label", msg));
    }

    private void OnSoundErrorNextPlay()
    {
        StartCoroutine(initErrorReportSend());
    }

    /// <summary>
    /// Sends a "tp4030" report with division "S" and an empty sentence code. On success it loads
    /// the library scene; on an error it throws and stays on this scene.
    /// </summary>
    private IEnumerator initErrorReportSend()
    {
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
        ht_input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());
        ht_input.Add("chap_serv_type", "LI");
        ht_input.Add("chap_sent_cd", string.Empty);
        ht_input.Add("division", "S");
        ht_input.Add("report_content", "MP3 Not found.");

        WWW www = WWWFactory.create("tp4030", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4030" , ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new System.Exception(www.error);
        }
        else
        {
			if (SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
			}
        }
    }
	
	/// <summary>
	/// Advances the listen-only chain each time ListeningSoundPlay raises OnPlay3TimeFinished. On
	/// the first sentence with step 1 enabled, it runs 1_1, 1_2, 1_3, 1_1, 1_2, 1_3 and then the
	/// countdown. Events that arrive in SEQ_2 or later are ignored here.
	/// </summary>
	private void OnPlay3TimeEnd(object sender, EventArgs e)
	{
		if( _sequenceType == ListeningSequenceType.SEQ_1_1)
		{
			OnSequence1_2();		
		}else if( _sequenceType == ListeningSequenceType.SEQ_1_2)
		{
			OnSequence1_3();		
		}
		else if( _sequenceType == ListeningSequenceType.SEQ_1_3)
		{
			if( _isFirstSequenceRotate == true)
			{
				StartCoroutine(On321Count());					
			}
			else
			{
				_isFirstSequenceRotate = true;
				OnSequence1_1();
			}
		}
	}
	
	
	
	/// <summary>
	/// Shows sprites img_text_3, img_text_2 and img_text_1 for 0.45 s each, about 1.35 s in all,
	/// then starts the answering sequence.
	/// </summary>
	private IEnumerator On321Count()
	{
		Mp3PlayIcon.SetActive(false);
		SoundManager.PlaySound(Sound.EFF_STU_SP_3_2_1);
		ThreeTwoOneCount.SetActive(true);
		
		for(int i=3; i>0; i--)
		{
			ThreeTwoOneCount.GetComponent<UISprite>().spriteName = "img_text_"+i;
			ThreeTwoOneCount.GetComponent<UISprite>().MakePixelPerfect();
			yield return new WaitForSeconds(0.45f);
		}
		
		ThreeTwoOneCount.SetActive(false);
		OnSequence2();
	}
	
	
	
	
	#region Sequence Set
	
	/// <summary>
	/// Each listen-only step sets the label display for its sequence and plays the sentence's
	/// sound_nm once without looping. The end of playback feeds OnPlay3TimeEnd. OnSequence1_2 and
	/// OnSequence1_3 differ only in the sequence type.
	/// </summary>
	private void OnSequence1_1()
	{
		_sequenceType = ListeningSequenceType.SEQ_1_1;
		
		this.gameObject.GetComponent<ListeningSequenceSetting>().OnEachSequenceSetting(_labelList,_sequenceType);

		this.gameObject.GetComponent<ListeningSoundPlay>().SeqType = _sequenceType;
		this.gameObject.GetComponent<ListeningSoundPlay>().IsLoop = false;
		this.gameObject.GetComponent<ListeningSoundPlay>().OnSettingSoundFileAndPlay((_dataList[_currentSentenceNumber] as Hashtable).getObject("sound_nm", string.Empty).ToString());
		this.gameObject.GetComponent<ListeningSoundPlay>().OnPinch(_sequenceType);			
	}
	
	private void OnSequence1_2()
	{
		_sequenceType = ListeningSequenceType.SEQ_1_2;
		
		this.gameObject.GetComponent<ListeningSequenceSetting>().OnEachSequenceSetting(_labelList,_sequenceType);

		this.gameObject.GetComponent<ListeningSoundPlay>().SeqType = _sequenceType;
		this.gameObject.GetComponent<ListeningSoundPlay>().IsLoop = false;
		this.gameObject.GetComponent<ListeningSoundPlay>().OnSettingSoundFileAndPlay((_dataList[_currentSentenceNumber] as Hashtable).getObject("sound_nm", string.Empty).ToString());
		this.gameObject.GetComponent<ListeningSoundPlay>().OnPinch(_sequenceType);		
	}
	
	private void OnSequence1_3()
	{
		_sequenceType = ListeningSequenceType.SEQ_1_3;
		
		this.gameObject.GetComponent<ListeningSequenceSetting>().OnEachSequenceSetting(_labelList,_sequenceType);

		this.gameObject.GetComponent<ListeningSoundPlay>().SeqType = _sequenceType;
		this.gameObject.GetComponent<ListeningSoundPlay>().IsLoop = false;
		this.gameObject.GetComponent<ListeningSoundPlay>().OnSettingSoundFileAndPlay((_dataList[_currentSentenceNumber] as Hashtable).getObject("sound_nm", string.Empty).ToString());
		this.gameObject.GetComponent<ListeningSoundPlay>().OnPinch(_sequenceType);
	}
	
	/// <summary>
	/// Starts the timed answering phase. The icon pulse stops, the gauge restarts and runs, the
	/// audio loops, and CurrentQuestion selects the first blank.
	/// </summary>
	private void OnSequence2()
	{
		StopCoroutine("OnMp3IconPunchScale");
		
		this.TimeGauge.SendMessage("ReStartTimeGauage");
		this.TimeGauge.SendMessage("StartTimeGauage");
		
		_sequenceType = ListeningSequenceType.SEQ_2;		
		
		this.gameObject.GetComponent<ListeningSequenceSetting>().OnEachSequenceSetting(_labelList,_sequenceType);

		this.gameObject.GetComponent<ListeningSoundPlay>().SeqType = _sequenceType;
		this.gameObject.GetComponent<ListeningSoundPlay>().IsLoop = true;
		this.gameObject.GetComponent<ListeningSoundPlay>().OnSettingSoundFileAndPlay((_dataList[_currentSentenceNumber] as Hashtable).getObject("sound_nm", string.Empty).ToString());
		this.gameObject.GetComponent<ListeningSoundPlay>().OnPinch(_sequenceType);

		CurrentQuestion();		
	}
	#endregion
	
	
	#region WordManipulate
	
	/// <summary>
	/// The custom keyboard passes the typed text as the sender object.
	/// </summary>
	private void OnWordReceiver(object sender, EventArgs e)
	{
		OnInputTextSetting(sender.ToString());
	}

    /// <summary>
    /// Same deletion rule as the Backspace branch of Update, including the two-character removal
    /// after an auto-inserted apostrophe. Unlike Update, it does not hide the Enter icon.
    /// </summary>
    private void OnBackSpaceButton(object sender, EventArgs e)
    {
		if( _currentBlank != null && _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
		{
			if (_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.IndexOf("'") == _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length-1 )
			{
				_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = 
				   _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length-2,2);
			}
			else
			{
				_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = 
			    	_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length-1);
			}
		}
    }

	/// <summary>
	/// Appends input while the label is shorter than WordCnt and hides the Enter icon. At exactly
	/// WordCnt it appends once more and shows the icon, so at most WordCnt+1 characters fit.
	/// Example for "hello": WordCnt is 4, and the fifth letter shows the icon.
	/// </summary>
	private void OnInputTextSetting(string txt)
	{
		if( _currentBlank != null)
		{
			if( _isApostropheState == true)
			{
				// When the typed length reaches the spot before the inner apostrophe, the new text
				// and the apostrophe are appended together. Example for "don't" (position 3):
				// typing "n" after "do" gives "don'", and "t" then lands in the == WordCnt branch,
				// giving "don't".
				if(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length == _apostrophePosition -1 )
				{
					_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + txt + "'";
				}
				else if(_currentBlank.GetComponent<ListeningBlankLabelManager>().WordCnt > _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length)
				{
					PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StopFingerAnimation();
					PcModeEnterIcon.SetActive(false);						
					_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + txt;						
				}
				else if(_currentBlank.GetComponent<ListeningBlankLabelManager>().WordCnt == _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length)
				{
					PcModeEnterIcon.SetActive(true);
					PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StartFingerAnimation();
					_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + txt;
				}
			}
			else
			{
				if(_currentBlank.GetComponent<ListeningBlankLabelManager>().WordCnt > _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length)
				{
					PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StopFingerAnimation();
					PcModeEnterIcon.SetActive(false);						
					_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + txt;						
				}
				else if(_currentBlank.GetComponent<ListeningBlankLabelManager>().WordCnt == _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length)
				{
					PcModeEnterIcon.SetActive(true);
					PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StartFingerAnimation();						
					_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + txt;						
				}
			}
		}
	}
	
	#endregion
	
	
	#region Apostrophe State Set
	/// <summary>
	/// Must run after _currentBlank is set, because it reads that blank's CorrectWord and writes
	/// its WordCnt.
	/// </summary>
	private void OnApostropheState()
	{
		_isApostropheState = false;
		_apostrophePosition = 0;

		bool state = false;
		int cnt = 0;
		string word = _currentBlank.GetComponent<ListeningBlankLabelManager>().CorrectWord;			
		// Finds the first apostrophe that is neither the first nor the last character. Every
		// punctuation mark before it, including an apostrophe at the start, raises cnt, so the
		// position counts typed characters only.
		for( int i=0; i<word.Length; i++)
		{
			for(int j=0; j<_replaceChar.Length; j++)
			{
				if(word[i].ToString().Equals(_replaceChar[j]))
				{
					if(i!=0 && i!=word.Length-1 && _replaceChar[j].Equals("'") )
					{	
						_isApostropheState = true;
						state = true;
						_apostrophePosition = i - cnt;	
						break;
					}
					else
					cnt++;
				}
			}
			if(state == true)
				break;
		}			
			
		
		
		// Blank Word Cnt Set
		int cnt1 = 1;
		for(int i=0; i<word.Length; i++)
		{
			for(int j=0; j<_replaceChar.Length; j++)
			{
				if(word[i].ToString().Equals(_replaceChar[j]) && !_replaceChar[j].Equals("'"))
				{
					cnt1++;
				}
			}
		}
				
		_currentBlank.GetComponent<ListeningBlankLabelManager>().WordCnt =  word.Length - cnt1;
	}
	#endregion

 
	
	
	#region CheckCorrect
	/// <summary>
	/// Checks a chosen option against the blank's CorrectWord without regard to case but with
	/// punctuation kept. On a match the label shows CorrectWord as written; on a miss the gauge
	/// loses _minusGauge.
	/// </summary>
	public bool IsChoiceWordCheckAndActiveStateSet(string text)
	{
		string originalWord = text.ToLower(); 
		string compareWord = _currentBlank.GetComponent<ListeningBlankLabelManager>().CorrectWord.ToLower();
		if( compareWord.Equals(originalWord))
		{
			SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			
			_currentBlank.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(true);
			_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().CorrectWord;
			
			// CurrentQuestion returns true once no label is still SIMILAR or LINKING. That is the
			// signal to pause the gauge and post the sentence result.
			bool IsNext = CurrentQuestion();
			
			if( IsNext == true)
			{
				this.TimeGauge.SendMessage("PauseTimeGauage");
				StartCoroutine(OnSentenceResult());				
			}				
			
			PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StopFingerAnimation();
			PcModeEnterIcon.SetActive(false);		
				
			return true;
		}
		else
		{
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			this.TimeGauge.SendMessage("MinusTimeGauage",_minusGauge);
			_currentBlank.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(false);
			
			return false;
		}		
	}

	/// <summary>
	/// Submits whatever the current blank's label holds. The on-screen submit key reaches it
	/// through OnSubmitButton.
	/// </summary>
	public void PcEnterButtonEvent()
	{
		IsCheckCorrect(_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text);
	}
	
	private void OnSubmitButton(object sender, EventArgs e)
	{
		PcEnterButtonEvent();
	}
	
	/// <summary>
	/// Removes every _replaceChar entry from both sides and compares case-insensitively. Example:
	/// CorrectWord "Don't" and input "dont" both become "dont" and count as correct.
	/// </summary>
	private bool IsCheckCorrect(string text)
	{
		string originalWord = text.ToLower(); 
		string compareWord = _currentBlank.GetComponent<ListeningBlankLabelManager>().CorrectWord.ToLower();
		
		for(int i=0; i<_replaceChar.Length; i++)
		{
			compareWord = compareWord.Replace(_replaceChar[i],string.Empty);
			originalWord = originalWord.Replace(_replaceChar[i],string.Empty);
		}
		
		if( compareWord.Equals(originalWord))
		{
			SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			
			_currentBlank.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(true);
			_currentBlank.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = _currentBlank.GetComponent<ListeningBlankLabelManager>().CorrectWord;
			
			bool IsNext = CurrentQuestion();
			
			if( IsNext == true)
			{
				this.TimeGauge.SendMessage("PauseTimeGauage");
				StartCoroutine(OnSentenceResult());				
			}
			
			PcModeEnterIcon.GetComponent<ListeningPcModeIconManager>().StopFingerAnimation();
			PcModeEnterIcon.SetActive(false);			
			
			return true;
		}
		else
		{
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			this.TimeGauge.SendMessage("MinusTimeGauage",_minusGauge);
			_currentBlank.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(false);
			
			return false;
		}		
	}		

    
	#endregion
		
	
	
	#region CheckColorState & CurrentQuestion

	/// <summary>
	/// Selects the next blank. It destroys old choice buttons and takes the first label in
	/// _labelList that is still SIMILAR or LINKING. It returns false when a blank was found and
	/// true when every label is of another type; an empty list also returns false.
	/// </summary>
	private bool CurrentQuestion()
	{
		_isKeyboardInputMode = false;
		
		bool temp = false;
		GameObject[] destroyButtons = GameObject.FindGameObjectsWithTag("ListeningChoiceButton");
		if( destroyButtons != null)
		{
			for(int i=0; i<destroyButtons.Length; i++)
			{
				if( destroyButtons[i] != null)
				{
					NGUITools.Destroy(destroyButtons[i]);
				}
			}
		}

		foreach(GameObject lb in _labelList)
		{
			if(lb.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR || lb.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.LINKING)
			{
				// Stops the previous blank's animation before switching to the new one.
				if( _currentBlank != null)
				{
					_currentBlank.GetComponent<ListeningBlankLabelManager>().OnStopBlankAnimation();
				}
				
				_currentBlank = lb;
				
				OnApostropheState();
				
				_currentBlank.GetComponent<ListeningBlankLabelManager>().LabelNumber.SetActive(false);
				_currentBlank.GetComponent<ListeningBlankLabelManager>().OnBlankAnimation();
				temp = false;
				
				// A SIMILAR blank gets the shuffled options as buttons, laid out left to right.
				// Each OnLabelSetting call returns the width used to place the next button.
				if(_currentBlank.GetComponent<ListeningBlankLabelManager>().BlankType == ListeningBlankType.SIMILAR)
				{
					ChoiceButtonParent.SetActive(true);
					CustomKeyboard.SetActive(false);
					foreach(string txt in _similar.Keys)
					{
						if(txt.ToLower().Equals( lb.GetComponent<ListeningBlankLabelManager>().CorrectWord.ToLower()))
						{
							string[] text = (_similar as Hashtable).getObject(txt, string.Empty) as string[];
							if(text != null)
							{
								text.ShuffleArray();
								float posGap = 0;
								foreach(string txt1 in text)
								{
									GameObject choiceButton = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ListeningChoiceButton")) as GameObject;
									choiceButton.transform.parent = ChoiceButtonParent.transform;
									choiceButton.transform.localScale = Vector3.one;
									choiceButton.transform.localPosition = new Vector3(posGap, 0, 0);
									posGap += choiceButton.GetComponent<ListeningMultipleChoiceMakeButton>().OnLabelSetting(txt1);
								}
							}
							break;
						}
					}
				}
				else
				{
					// A LINKING blank turns on its own keyboard object and keyboard mode, so
					// Update forwards physical keys.
					_currentBlank.GetComponent<ListeningBlankLabelManager>().Keyboard.SetActive(true);
					_isKeyboardInputMode = true;
					CustomKeyboard.SetActive(false);
					ChoiceButtonParent.SetActive(false);				
					if( _isKeyboardInputMode == false )
					{
						CustomKeyboard.SetActive(true);
					}
				}	
				break;
			}
			else
			{
				temp = true;
			}
		}
		return temp;
	}

	
	#endregion
	
	#region Last Or Next Manipuate
	
	/// <summary>
	/// Moves to the next sentence. In mission mode, a list that is not yet clear restarts at 0 with
	/// sentence_code cleared, reusing the same filtered _dataList. A cleared mission goes to the
	/// mission chapter list, and normal mode finishes the chapter.
	/// </summary>
	private void OnLastOrNextStudy()
	{
        // Restores the step-1 option, which TryAgain_Replay may have set to "N".
        _step01_YN = ValueManager.getInstance.OnCompanyOption.getObject("listening_step1_yn", "Y").ToString().ToUpper();

		_currentSentenceNumber++;
		
		if( _dataList.Count <= _currentSentenceNumber)
		{ 
			if (MissionYN.Equals("Y"))
			{
				if (missionClear.Equals(true))
				{
					CommonFunction.MissionChapterListGo();
				}
				else
				{ 
					_currentSentenceNumber = 0;
					missionRestart = true;
					ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
					OnGameInit();
				}
			}
			else
			{
				_commonfunction.ChapterClearGo();
			}
		}
		else
		{				
			OnGameInit();
		}
	}
	#endregion

	#region Send Result(China)
	
	/// <summary>
	/// Stops all audio, blank animation and input, then posts the sentence result. The response
	/// either shows a try-again panel or the StepClear score screen.
	/// </summary>
	private IEnumerator OnSentenceResult()
	{
		SoundManager.StopNoLoopingSound();
		this.gameObject.GetComponent<ListeningSoundPlay>().OnStopMp3();
		foreach(GameObject lb in _labelList)
		{
			lb.GetComponent<ListeningBlankLabelManager>().OnStopBlankAnimation();
		}
		_isKeyboardInputMode = false;
		
		StartCoroutine("StartIndicator");
		
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code",ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
		ht_input.Add("chapter_code",ValueManager.getInstance.hashValues.getObject("chapter_code", string.Empty).ToString());
		ht_input.Add("chap_sent_cd",_chapterSentCd);
		// Both fTotalRunTime and fTotalTime are multiplied by 1000, and runLifeTime is subtracted
		// after that scaling, as it stands.
		ht_input.Add("tot_time",((Study_TimeGauage_Manager.fTotalRunTime) * 1000).ToString() );
		ht_input.Add("remain_time",(Study_TimeGauage_Manager.fTotalTime*1000 - Study_TimeGauage_Manager.runLifeTime).ToString());
		ht_input.Add("star_count",Stars.GetComponent<ListeningStarManager>().OnStarCount().ToString());
		// Stop() both ends the timer and supplies the run_time value.
		ht_input.Add("run_time", _runTime.Stop());
		if (MissionYN.Equals("Y"))
		{
			ht_input["mission_seq"] = mission_seq;
		}

		WWW www = WWWFactory.create("tp4027",ht_input);
		WWWRetry retry = new WWWRetry(www,"tp4027",ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			StartCoroutine("StopIndicator");
			throw new System.Exception(www.error);
		}
		else
		{			
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			
			if("0000".Equals((ht_output as Hashtable).getObject("result_code",string.Empty).ToString()))
			{
				// When the gauge ran out, the try-again panel shows remove_point. The "-" prefix
				// is added only when the value is above 0, so 0 shows as "0".
				if(_isTryagain == true)
				{
					GameObject tryagain = this.TimeGauge.GetComponent<Study_TimeGauage_Manager>().TryAgain;
					tryagain.SetActive(true);

					if (int.Parse(ht_output["remove_point"].ToString()) > 0)
					{
						tryagain.GetComponent<Study_TryAgain_Manager>().label.text = "-" + (ht_output as Hashtable).getObject("remove_point", "0").ToString();
					}
					else
					{
						tryagain.GetComponent<Study_TryAgain_Manager>().label.text = (ht_output as Hashtable).getObject("remove_point", "0").ToString();
					}
				}
				else
				{
					// "Y" shows the StepClear prefab with the score fields passed through the
					// static ht_Score_Setting. Every blank is then turned back into a plain label
					// with its dot, and the explanation panel is shown.
					if( (ht_output as Hashtable)["result_yn"].ToString().Equals("Y"))
					{				
						Hashtable ht_sendValue = new Hashtable();
						
						GameObject stepScorePrefab = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/StepClear")) as GameObject;
						
						stepScorePrefab.transform.localPosition = new Vector3(0,0,0);
						stepScorePrefab.transform.localScale = new Vector3(1,1,1);
						
						ht_sendValue["add_point"] = (ht_output as Hashtable).getObject("add_point","0").ToString();
						ht_sendValue["plus_point"] =  (ht_output as Hashtable).getObject("plus_point","0").ToString();
						ht_sendValue["score"] =  (ht_output as Hashtable).getObject("score","0").ToString();
						ht_sendValue["high_score"] =  (ht_output as Hashtable).getObject("high_score","0").ToString();
						ht_sendValue["starcount"] =  (ht_output as Hashtable).getObject("starcount","1").ToString();
                        ht_sendValue["MissionYN"] = MissionYN;
						if (ht_output["mission_info"] != null)
                        {
                            ht_sendValue["mission_info"] = (ht_output as Hashtable).getObject("mission_info", new Hashtable()) as Hashtable;
                        }
						GameScore_Multiscreen.ht_Score_Setting = ht_sendValue;
						stepScorePrefab.SendMessage("SettingData");

						foreach(GameObject lb in _labelList)
						{
							lb.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);
							lb.GetComponent<ListeningBlankLabelManager>().Dot.SetActive(true);
						}
						CalbezoExplain.SetActive(true);
					}
					else
					{
						// A failing result always shows remove_point with a "-" prefix.
						GameObject tryagain = this.TimeGauge.GetComponent<Study_TimeGauage_Manager>().TryAgain;
						tryagain.SetActive(true);
						tryagain.GetComponent<Study_TryAgain_Manager>().label.text = "-" + (ht_output as Hashtable).getObject("remove_point","0").ToString();
					}
				}
			}
			else
			{
				CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			}
		}
		StartCoroutine("StopIndicator");
	}
	#endregion
	
	#region Button Manipulate

    /// <summary>
    /// Stores the current sentence code before reloading the listening scene, so initGameData
    /// resumes at this sentence.
    /// </summary>
    private void OnClickReplay(object sender, EventArgs e)
    {
		ValueManager.getInstance.hashValue["sentence_code"] =_chapterSentCd;
		StopAllCoroutines();
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute(), false);
		}
    }


    /// <summary>
    /// Home and list only stop this manager's coroutines; nothing else is done here.
    /// </summary>
    private void OnClickHome(object sender, EventArgs e)
    {
        StopAllCoroutines();
    }

    private void OnClickList(object sender, EventArgs e)
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// Like replay, it stores the sentence code and then opens the listening tutorial scene.
    /// </summary>
    private void OnClickTutorial(object sender, EventArgs e)
    {
		ValueManager.getInstance.hashValue["sentence_code"] =_chapterSentCd;
		StopAllCoroutines();
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LISTENING_TUT.Attribute(), false);
		}
	}

	/// <summary>
	/// Paired with OnClickPause: it resumes both the study timer and the sentence audio.
	/// </summary>
	private void OnClickPauseExit(object sender, EventArgs e)
	{
        _runTime.Resume();
		this.gameObject.GetComponent<ListeningSoundPlay>().OnContinuePlay();
	}

	private void OnClickPause(object sender, EventArgs e)
	{
        _runTime.Pause();
		this.gameObject.GetComponent<ListeningSoundPlay>().OnPauseMp3();
	}
	
	/// <summary>
	/// When stars allow the game to go on, the gauge restarts and the sequence steps from SEQ_2
	/// through SEQ_6, staying at SEQ_6. Otherwise it sets _isTryagain and posts the result.
	/// </summary>
	private void TimeGauageOver(object sender, EventArgs e)
	{
		_runTime.Stop();

		if(Stars.GetComponent<ListeningStarManager>().IsStarMinusAndContinueGame() == true)
		{
			this.TimeGauge.SendMessage("ReStartTimeGauage");
			this.TimeGauge.SendMessage("StartTimeGauage");
			
			if( _sequenceType == ListeningSequenceType.SEQ_2 )
			{
				_sequenceType = ListeningSequenceType.SEQ_3;
			}
             else if( _sequenceType == ListeningSequenceType.SEQ_3 )
			{
				_sequenceType = ListeningSequenceType.SEQ_4;
			}
			else if( _sequenceType == ListeningSequenceType.SEQ_4 )
			{
				_sequenceType = ListeningSequenceType.SEQ_5;
			}
			else if( _sequenceType == ListeningSequenceType.SEQ_5 )
			{
				_sequenceType = ListeningSequenceType.SEQ_6;	
			}
			this.gameObject.GetComponent<ListeningSoundPlay>().OnPinch(_sequenceType);
			this.gameObject.GetComponent<ListeningSequenceSetting>().OnEachSequenceSetting(_labelList,_sequenceType);				
		}
		else if(Stars.GetComponent<ListeningStarManager>().IsStarMinusAndContinueGame() == false)
		{
			this.TimeGauge.SendMessage("PauseTimeGauage");
			_isTryagain = true;
			StartCoroutine(OnSentenceResult());
		}
	}
	
	 
	/// <summary>
	/// Replays the same sentence with step 1 forced off, so it goes straight to the countdown. The
	/// sentence index does not change.
	/// </summary>
	private void TryAgain_Replay(object sender, EventArgs e)
	{
		_step01_YN = "N";
		OnGameInit();	
	}
	
	private void TryAgain_Next(object sender, EventArgs e)
	{
        OnLastOrNextStudy();
	}


    /// <summary>
    /// Reached after the score screen finishes. It moves to the next sentence or leaves the
    /// chapter.
    /// </summary>
    private void StepScoreEnd(object sender, EventArgs e)
	{
		OnLastOrNextStudy();
	}
	
	/// <summary>
	/// Replays the same sentence with the company's step-1 option restored.
	/// </summary>
	private void StepScoreReplay(object sender, EventArgs e)
	{
		_step01_YN = ValueManager.getInstance.OnCompanyOption.getObject("listening_step1_yn", "Y").ToString().ToUpper();
		OnGameInit();
	}
    /// <summary>
    /// Does not advance the index. It finishes the chapter if the index is already past the list,
    /// and otherwise restarts the current sentence with the gauge reset and paused.
    /// </summary>
    private void MissionRewardEnd(object sender, System.EventArgs e)
    {
        TimeGauge.SendMessage("ReStartTimeGauage");
        TimeGauge.SendMessage("PauseTimeGauage");
        if (_dataList.Count <= _currentSentenceNumber)
        {
            _commonfunction.ChapterClearGo();
        }
        else
        {
            OnGameInit();
        }
        
    }
	#endregion
	#region Mp3 Punch Scale
	/// <summary>
	/// Pulses the audio icon every 1.1 s and runs until OnSequence2 stops it by name.
	/// </summary>
	private IEnumerator OnMp3IconPunchScale()
	{
		while(true)
		{
			iTween.PunchScale(Mp3PlayIcon,iTween.Hash("x",0.06f,"y",0.06f,"time",0.9f));
			yield return new WaitForSeconds(1.1f);
		}
	}
	#endregion
	
	#region Indicator
	/// <summary>
	/// These two methods are invoked by name through StartCoroutine strings elsewhere in this
	/// class, so renaming them breaks those calls.
	/// </summary>
	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
	#endregion
	
	#region Event Add
	/// <summary>
	/// Subscribes to static events of other managers. Every subscription here has a matching
	/// removal in OnDestroy, which works because a new EventHandler for the same method on the same
	/// instance compares equal.
	/// </summary>
	private void OnEventAdd()
	{
		CustomKeyboardManager.OnWordReceiver += new EventHandler(OnWordReceiver);
		CustomKeyboardManager.OnSubmitPress += new EventHandler(OnSubmitButton);
		CustomKeyboardManager.OnBackSpacePress += new EventHandler(OnBackSpaceButton);
		
		// Timegauge
		Study_TimeGauage_Manager.OnClickReplay 	+= new System.EventHandler(OnClickReplay);
		Study_TimeGauage_Manager.OnClickHome 	+= new System.EventHandler(OnClickHome);
		Study_TimeGauage_Manager.OnClickList 	+= new System.EventHandler(OnClickList);
		Study_TimeGauage_Manager.OnClickTutorial += new System.EventHandler(OnClickTutorial);
		Study_TimeGauage_Manager.OnClickPauseExit	+= new System.EventHandler(OnClickPauseExit);
		Study_TimeGauage_Manager.OnClickPause 		+= new System.EventHandler(OnClickPause); 
		Study_TimeGauage_Manager.TimeGauageOver += new System.EventHandler(TimeGauageOver);
		
		// TryAgain_Manager
		Study_TryAgain_Manager.TryAgain_Replay += new System.EventHandler(TryAgain_Replay);
		Study_TryAgain_Manager.TryAgain_Next += new System.EventHandler(TryAgain_Next);
		GameScore_Multiscreen.StepScoreEnd += new EventHandler(StepScoreEnd);
		GameScore_Multiscreen.StepScoreReplay += new EventHandler(StepScoreReplay);
        MissionReward.MissionRewardEnd += new EventHandler(MissionRewardEnd);
        ReadyGoInit.ReadyGoEnd += new EventHandler(ReadyGoEnd);

		ListeningSoundPlay.OnPlay3TimeFinished += new EventHandler(OnPlay3TimeEnd);
		ListeningSoundPlay.OnMpFileNotFoundError += new EventHandler(OnMpFileNotFoundError);
		
	}
	#endregion
	
	/// <summary>
	/// Stops the timer and all audio and restores the VIDEO channel. It then unsubscribes from
	/// every static event so the events no longer call into this destroyed manager.
	/// </summary>
	private void OnDestroy()
	{
        _runTime.Stop();
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.VIDEO);
        AudioSource using_sound = SoundManager.StoredAudioSource[Sound.BGM_STU_LI.Name()] as AudioSource;		
		if(using_sound != null)
		{
			using_sound.Stop();
		}		
		this.gameObject.GetComponent<ListeningSoundPlay>().OnStopMp3();
		
		CustomKeyboardManager.OnWordReceiver -= new EventHandler(OnWordReceiver);
		CustomKeyboardManager.OnSubmitPress -= new EventHandler(OnSubmitButton);
		CustomKeyboardManager.OnBackSpacePress -= new EventHandler(OnBackSpaceButton);
		
		// Timegauge
		Study_TimeGauage_Manager.OnClickReplay 	-= new System.EventHandler(OnClickReplay);
		Study_TimeGauage_Manager.OnClickHome 	-= new System.EventHandler(OnClickHome);
		Study_TimeGauage_Manager.OnClickList 	-= new System.EventHandler(OnClickList);
		Study_TimeGauage_Manager.OnClickTutorial -= new System.EventHandler(OnClickTutorial);
		Study_TimeGauage_Manager.OnClickPauseExit	-= new System.EventHandler(OnClickPauseExit);
		Study_TimeGauage_Manager.OnClickPause 		-= new System.EventHandler(OnClickPause); 
		Study_TimeGauage_Manager.TimeGauageOver -= new System.EventHandler(TimeGauageOver);
		
		// TryAgain_Manager
		Study_TryAgain_Manager.TryAgain_Replay -= new System.EventHandler(TryAgain_Replay);
		Study_TryAgain_Manager.TryAgain_Next -= new System.EventHandler(TryAgain_Next);
		GameScore_Multiscreen.StepScoreEnd -= new EventHandler(StepScoreEnd);
		GameScore_Multiscreen.StepScoreReplay -= new EventHandler(StepScoreReplay);
        MissionReward.MissionRewardEnd -= new EventHandler(MissionRewardEnd);
        ReadyGoInit.ReadyGoEnd -= new EventHandler(ReadyGoEnd);
		
		ListeningSoundPlay.OnPlay3TimeFinished -= new EventHandler(OnPlay3TimeEnd);
		ListeningSoundPlay.OnMpFileNotFoundError -= new EventHandler(OnMpFileNotFoundError);
	}
}

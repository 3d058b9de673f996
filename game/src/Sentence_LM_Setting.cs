/*
 * Runs a sentence-building study round. It fetches a chapter's sentence list with request tp4010
 * and picks where to start; once the ReadyGo intro signals its end, it lays out each word of the
 * correct sentence as a hidden label and all words plus the fake words as shuffled buttons.
 * ButtonEvent reveals the next hidden label when a button's word matches; once none stay hidden,
 * the sentence MP3 plays, and its end, an MP3 error or the gauge running out posts the result with
 * tp4023 and shows step-clear or try-again. _iDataListnumber is shared by all of this:
 * SettingArrData reads the entry at that index and then advances it, so every replay handler
 * decrements it first. Every static event hooked in Start is unhooked in OnDestroy.
 */
using UnityEngine;
using System;
using System.Xml.XPath;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

public class Sentence_LM_Setting : MonoBehaviour {
	private CommonFunction _commonfunction = new CommonFunction();
	
	/// <summary>
	/// Usable row width for word labels and buttons. Start replaces the default with the top
	/// background's width minus 37, and both layout methods wrap to a new row when the running x
	/// passes it.
	/// </summary>
	private float fMaxWidth = 1000.0f;
	/// <summary>
	/// Correct sentence, trimmed and with runs of spaces collapsed, so that splitting on one space
	/// gives one entry per word.
	/// </summary>
	private string strCorrectSentence;
	private string strFakeWordsSet;
	/// <summary>
	/// Correct sentence followed by the fake words; the button words are split from this.
	/// </summary>
	private string strMergeSentence;
	/// <summary>
	/// Words of the correct sentence in order; each becomes one hidden label.
	/// </summary>
	private string[] arrExSentenceWords;
	/// <summary>
	/// Correct and fake words, shuffled in place before the buttons are built, so button order
	/// differs from sentence order.
	/// </summary>
	private string[] arrButtonWords;
	/// <summary>
	/// Label objects in sentence order; ButtonEvent relies on this order to find the next word to
	/// reveal.
	/// </summary>
	private ArrayList listLabelObj;
	private ArrayList ListLabelObjState;
	/// <summary>
	/// Buttons of the current layout, kept so DeleteLabelObject can destroy them before the next
	/// one is built.
	/// </summary>
	private ArrayList listButtonObj;
	private float fLabelPosition_x, fLabelPosition_y, fBtnPosition_x , fBtnPosition_y;
	/// <summary>
	/// The height sets the button row step (75 + 10); the default width is used only as the
	/// threshold for the narrow-button case.
	/// </summary>
	private float fButton_Default_Width = 106, fButton_Default_Height = 75;
	private float fButton_In_Label_Margin = 40;
	private float fButton_width = 0;
	private string strChapterSentCd;
	private string mission_seq = string.Empty;
	/// <summary>
	/// Set when the gauge runs out. It stops the MP3 from opening and makes initScore send zero
	/// life, time and gauge. SettingArrData clears it for each new sentence.
	/// </summary>
	private bool isTimegauageOver; 

	/// <summary>
	/// "Y" when the scene was entered with a mission_seq other than "0". Start resets it to "N"
	/// before reading that value.
	/// </summary>
	public static string MissionYN = "N";
	
	public Camera cameraOthSize;
	public GameObject TopLabelBG;
	public GameObject TopLabelBG1;
	public GameObject TopLabelQuestSprite;
	public GameObject LabelCorrectSentence;
	public GameObject LabelAnswer;
	public GameObject parent_Ex_Sentence;
	public GameObject parent_Ex_Button;
	public GameObject Prefab_Label;
	public GameObject Prefab_Button;
	public GameObject TimeGauage;
	public GameObject ReadyAndGo;	
	public GameObject StepScoreEvent;
	/// <summary>
	/// Fever value received through FeverStart; initScore sends it plus one and then sets it back
	/// to 0.
	/// </summary>
	private int iFeverCount = 0;
	
	/// <summary>
	/// Goods-level multiplier applied to the time limit of each sentence; stays 1 until the first
	/// list loads.
	/// </summary>
	private float fDifficulty = 1;
		
	// 몇[번째] Chapter인지 체크
	int _iDataListnumber = 0;
	// try again count
	private int _tryAgainCount = 0;
	
	// 일본 학습 관련 UI
	public GameObject CalbezoLabelParent;
	public GameObject CalbezoMaxWidth;
	
	/// <summary>
	/// Number of entries in arrListHashDataList; when _iDataListnumber reaches it, the list is
	/// finished.
	/// </summary>
	private int iTotalListCount;
	
	/// <summary>
	/// In mission mode it holds only entries not yet passed, unless every entry was passed.
	/// </summary>
	private ArrayList arrListHashDataList;	// chapter별 list
	/// <summary>
	/// Entry for the sentence on screen; ButtonEvent reads its sound_nm.
	/// </summary>
	Hashtable htNowData;

	private bool missionRestart;
	/// <summary>
	/// Set when every mission sentence was already passed. End-of-list handlers then go to the
	/// mission chapter list instead of fetching again.
	/// </summary>
	private bool missionClear;

	/// <summary>
	/// Times one sentence. SettingArrData starts it, the pause screen pauses and resumes it, and
	/// initScore stops it to get run_time.
	/// </summary>
	StudyRunTimeCalculator _runTime;
	
	/// <summary>
	/// Set by TryAgain_Replay so that the next SettingArrData stretches the previous time limit
	/// instead of computing a new one.
	/// </summary>
	private bool _isTryAgainReplay;
	
	// Use this for initialization
	void Start () {
		/****************
		 * Battle Connector
		 * ************/
		BattleSocketManager.ChangeChannelState (com.timecontents.tp.client.SessionStateType.STUDY_WR);
		
		SoundManager.PlayBGSound(Sound.BGM_STU_SM, true);
		
		_runTime = new StudyRunTimeCalculator();
		isTimegauageOver = false;
		
		// Hooks the static events of the other study components. Each one is removed in OnDestroy,
		// so a handler added here must also be removed there.
		ReadyGoInit.ReadyGoEnd 						+= ReadyGoEnd;
		GameScore_Multiscreen.StepScoreEnd	 			+= StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay			+= StepScoreReplay;
		MissionReward.MissionRewardEnd					+= MissionRewardEnd;
		MP3Player.OnPlayFinished 						+= OnPlayFinished;
		MP3Player.OnOpenFinished						+= OnOpenFinished;
		MP3Player.OnPlayError							+= OnPlayError;		
		Study_TimeGauage_Manager.OnClickReplay 			+= OnClickReplay;
		Study_TimeGauage_Manager.OnClickMode 			+= OnClickMode;
		Study_TimeGauage_Manager.OnClickTutorial 		+= OnClickTutorial;
		Study_TimeGauage_Manager.OnClickPauseExit 		+= OnClickPauseExit;
		Study_TimeGauage_Manager.OnClickPause			+= OnClickPause;
		Study_TimeGauage_Manager.TimeGauageOver			+= TimeGauageOver;
		Study_TryAgain_Manager.TryAgain_Replay			+= TryAgain_Replay;
		Study_TryAgain_Manager.TryAgain_Next			+= TryAgain_Next;
		ComboManager.FeverStart							+= FeverStart;
		
		// 몇번째 Chapter
		_iDataListnumber = 0;
		// 총 Chapter수
		iTotalListCount = 0;	
		
		// The bars span the camera's orthographic size times the screen width, minus a 75 margin.
		// The first bar sits at y 360 and the second at 360 - 128 + 2 = 234, so the two overlap by
		// 2.
		TopLabelBG.transform.localPosition 	= new Vector3( ( - cameraOthSize.orthographicSize * Screen.width /2 ) + 75  ,	360, 0);
		TopLabelBG.transform.localScale 		= new Vector3( (cameraOthSize.orthographicSize * Screen.width) - 75, 128, 1);
		
		TopLabelBG1.transform.localPosition = new Vector3( ( - cameraOthSize.orthographicSize * Screen.width /2 ) + 75  ,	TopLabelBG.transform.localPosition.y -  TopLabelBG.transform.localScale.y +2 , 0);
		TopLabelBG1.transform.localScale 		= new Vector3( (cameraOthSize.orthographicSize * Screen.width) - 75, 128, 1);
		
		TopLabelQuestSprite.transform.localPosition 	= new Vector3(TopLabelBG.transform.localPosition.x + 48 	,300, -2 );	
		 LabelCorrectSentence.transform.localPosition 	= new Vector3(TopLabelBG.transform.localPosition.x + 82	,298, -1.5f );	
		 LabelAnswer.transform.localPosition 					= new Vector3( TopLabelBG1.transform.localPosition.x +37				,177, -2 );
		
		LabelAnswer.GetComponent<UILabel>().lineWidth = (int)(TopLabelBG.transform.localScale.x - 45);
		LabelAnswer.GetComponent<UILabel>().text = string.Empty;
		 
		// All word wrapping measures against this width, so it must be set before any layout runs.
		fMaxWidth = TopLabelBG.transform.localScale.x - 37;
		
		// 일본,일본한글 레이블
		CalbezoLabelParent.transform.localPosition = 	LabelCorrectSentence.transform.localPosition;
		CalbezoMaxWidth.transform.localScale = new Vector3(TopLabelBG1.transform.localScale.x -130 , 1, 1 );	
		
		
		LabelCorrectSentence.GetComponent<UILabel>().lineWidth = (int)(TopLabelBG.transform.localScale.x - 100 );
		
		MissionYN = "N";
		// A mission_seq of "0" means an ordinary chapter and forces BASIC sentence mode. Any other
		// value turns on mission mode, which changes the request, the list filter and what happens
		// at the end of the list.
		mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
		
		if(mission_seq.Equals("0")){
			PlayerPrefs.SetString("SENTENCE_MODE", "BASIC");
		}else{
			MissionYN = "Y";
		}
	
		// Loading starts only after the layout above, because initGameData ends by creating the
		// ReadyGo intro, and the intro's end builds the first sentence.
		StartCoroutine("initGameData");
	}


	/// <summary>
	/// Fetches the sentence list and prepares the first round. A network error shows a popup that
	/// leads back to the main scene and throws to end the coroutine. A result_code other than
	/// "0000" shows the same popup without throwing.
	/// </summary>
	IEnumerator initGameData()
	{
		StartCoroutine("StartIndicator");
		
		Hashtable ht_input = new Hashtable();
		
		ht_input.Add("goods_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "goods_code", string.Empty).ToString());
		ht_input.Add("chapter_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValues, "chapter_code", string.Empty).ToString());
		ht_input.Add("country_code", ValueManager.getInstance.OnCountryCode);
		
		// mission_seq is sent only in mission mode.
		if(MissionYN.Equals("Y")){
			ht_input.Add("mission_seq", mission_seq);
		}
			
		WWW www = WWWFactory.create("tp4010", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4010", ht_input);	
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if(!string.IsNullOrEmpty(www.error)) {							
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		StartCoroutine("StopIndicator");
		
		if("0000".Equals(ht_output["result_code"].ToString()))
		{	
			ArrayList tmpArr = JSonUtils.JSONStringToHashtable(www.text)["list"] as ArrayList;
			
			// 리스트의 데이터를 넣는다
			arrListHashDataList = new ArrayList();
			
			// Keeps only entries whose pass_yn is "N" or missing. If none remain, the full list is
			// used again and missionClear is set, so play continues but finishing goes to the
			// mission chapter list.
			if(MissionYN.Equals("Y")){
				for(int i=0; i<tmpArr.Count; i++){
					Hashtable tmpHt = tmpArr[i] as Hashtable;
					// pass_yn N만
					if(ExtensionMethods.getObject(tmpHt, "pass_yn", "N").ToString().Equals("N")){
						arrListHashDataList.Add(tmpHt);
					}
				}
				// 전부 pass한 경우
				if(arrListHashDataList.Count == 0){
					arrListHashDataList = tmpArr;
					missionClear = true;
				}
			}else{
				arrListHashDataList = tmpArr;
			}
			
			iTotalListCount = arrListHashDataList.Count;
			
			// Chapter List의 CODE를 비교, Index를 결정
			for(int i=0; i<iTotalListCount; i++)
			{			
				Hashtable htClearYN = arrListHashDataList[i] as Hashtable;
				if(string.Empty.Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString()))
				{
					if(MissionYN.Equals("Y")){
						// pass_yn N인데만 넣어준다.
						if("N".Equals(ExtensionMethods.getObject(htClearYN, "pass_yn", "N").ToString()))
						{
							_iDataListnumber = i;
							break;
						}
					}else{
						if("N".Equals(htClearYN["complete_yn"].ToString()))
						{
							_iDataListnumber = i;
							break;
						}
					}
				}else{
					if(htClearYN["chap_sent_cd"].ToString().Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString()))
					{
						_iDataListnumber = i;
						break;
					}
				}
			}
			
			// An empty list can only come from the server, since an emptied mission list falls
			// back to the full one. The popup leads to the library scene.
			if(arrListHashDataList.Count == 0){
				OnShowPopup("COM_MSG_CONTENTS_ERROR");
			}else{
				// 초기화
				// 1,2,3,4~6,7,8,9,10 레벨 판단
				Hashtable ht_chapterNum = new Hashtable();
				ht_chapterNum = ht_output["chapter_info"] as Hashtable;
				
				Hashtable ht_Difficulty = new Hashtable();
				ht_Difficulty = ExtensionMethods.getObject(ht_output, "goods_info", new Hashtable()) as Hashtable;
				
				// goods_level defaults to "C" and must be a single character for char.Parse;
				// Rule.GoodsLevel turns it into the time multiplier.
				fDifficulty = Rule.GoodsLevel( char.Parse(ExtensionMethods.getObject(ht_Difficulty, "goods_level", "C").ToString()));
				
				// The intro shows the chapter number and name, and mission rounds always show "1".
				// Its ReadyGoEnd event is what calls SettingArrData.
				ReadyAndGo = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
				string chapter_no = "1";
				if(MissionYN.Equals("N")){
					chapter_no = ExtensionMethods.getObject(ht_chapterNum, "chapter_number", "1").ToString();
				}
				ReadyAndGo.GetComponent<ReadyGoInit>().setLabel(chapter_no, ExtensionMethods.getObject(ht_chapterNum, "chapter_name", string.Empty).ToString());
			}
		}else{						
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
	}
	
	/// <summary>
	/// Content-error alert whose OK button calls GotoLibrary on this object by name.
	/// </summary>
	void OnShowPopup(string msg){
		
		PopupManager.AlertWindow( PopupManager.Hash(
				new object[]{
					"Controller_Name", "Prefabs/AlertWindowController",
					"Event_OK_Target", gameObject,
					"Event_OK_Message", "GotoLibrary",
					"Set_Label", msg
				})
				                      );
		
	}
	
	/// <summary>
	/// Leaves for the library scene; nothing happens when no SceneManager instance exists.
	/// </summary>
	void GotoLibrary(){
		
		// 화면 이동
		if(SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
		
	}
	
	void NetworkOKPressed()
	{
		if(SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute());;
	}
	
	void ReadyGoEnd(object sender, System.EventArgs e)
	{
		SettingArrData();
	}
	
	/// <summary>
	/// Builds one sentence from the entry at _iDataListnumber. It resets combo, gauge and answer,
	/// computes the time limit, lays out hidden labels and shuffled buttons, then starts the gauge.
	/// An index past the list would fail at the ArrayList lookup, so the end-of-list handlers
	/// compare it with iTotalListCount before calling this.
	/// </summary>
	void SettingArrData()
	{
		// 객체 생성 시간 잰다.
		_runTime.Start();
		
		ComboManager.getInstance.Init();		
		
		isTimegauageOver = false;
		
		Study_TimeGauage_Manager.isItemState = true;
		// Restarting and then pausing refills the gauge but holds it still while the objects are
		// built; StartTimeGauage at the end lets it run.
		TimeGauage.SendMessage("ReStartTimeGauage");
		TimeGauage.SendMessage("PauseTimeGauage");
		
		// Answer Label 초기화
		LabelAnswer.GetComponent<UILabel>().text = string.Empty;
		
		// Click count for this sentence, sent as click_count with the score.
		PlayerPrefs.SetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT",0);
		
		htNowData = arrListHashDataList[_iDataListnumber] as Hashtable;

		strChapterSentCd = htNowData["chap_sent_cd"].ToString();
		
		// Header values for the gauge manager, passed through its static field; NowChapterNumber
		// is one-based.
		Hashtable ht_lable = new Hashtable();
		ht_lable["GameName"] = "Sentence Making";
		ht_lable["NowChapterNumber"] = _iDataListnumber + 1;
		ht_lable["TotalChapterNumber"] = iTotalListCount;
		ht_lable["ChapterName"] = ValueManager.getInstance.hashValue["goods_name"].ToString();
		ht_lable["GameMode"] = "Basic";
		ht_lable["chapter_code"] = ValueManager.getInstance.hashValue["chapter_code"].ToString();
		ht_lable["chap_serv_type"] = "WR";
		ht_lable["goods_code"] = ValueManager.getInstance.hashValue["goods_code"].ToString();
		ht_lable["chap_sent_cd"] = strChapterSentCd;
		Study_TimeGauage_Manager.ht_label_setting = ht_lable;
		
		// The text is split on single spaces below, so trimming and collapsing matter: "I  like it
		// " would otherwise produce empty words and empty labels.
		strCorrectSentence = htNowData["eng_sentence"].ToString();
		// 공백 두개이상 공백이 잡힘, 공백을 제거해준다. 한칸으로 만듬
		strCorrectSentence = Regex.Replace(strCorrectSentence.Trim(), "[ ]{2,}", " ") ;

		if(htNowData["eng_fake_sent"].ToString() != null || htNowData["eng_fake_sent"].ToString() != string.Empty)
		{
			// Fake words may be comma separated, so commas become spaces and the words split like
			// the sentence. An empty result leaves the buttons with only the correct words.
			strFakeWordsSet = htNowData["eng_fake_sent"].ToString();
			strFakeWordsSet = strFakeWordsSet.Replace(",", " ");
			strFakeWordsSet = strFakeWordsSet.Replace("  ", " ");
			
			if(strFakeWordsSet == string.Empty)
			{
				strMergeSentence =  strCorrectSentence;
			}else
			{
				strMergeSentence =  strCorrectSentence + " " + strFakeWordsSet;	
			}
		}else
		{
			strMergeSentence = strCorrectSentence;
		}

		// 버튼에 넣을 Array
		arrButtonWords = strMergeSentence.Split(new char[] { ' ' });
		
		// 예문 Array
		arrExSentenceWords = strCorrectSentence.Split(new char[] { ' ' });
		

		// 일본어에서 특수기호 넣기.
		if(ValueManager.getInstance.OnCountryCode == "JP")
		{
			// Japanese uses the Calbezo label group, which receives the translation through
			// setLabel. Other countries write it to the single label, converted for Arabic display
			// when the language setting is Arabic.
			CalbezoLabelParent.SendMessage("setLabel", htNowData["l_trans_sent_kr"].ToString());

		}else
		{
			LabelCorrectSentence.GetComponent<UILabel>().text = htNowData["l_trans_sent_kr"].ToString();
			
			if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")) == true)
			{
				// 정답문장 수정
				LabelCorrectSentence.GetComponent<UILabel>().text = ExtensionMethods.ConvertToArabic(htNowData["l_trans_sent_kr"].ToString());
			}
		}
		
		// A try-again replay gives 1.5 times the previous limit, so repeated replays compound: 8
		// becomes 12, then 18. Otherwise the limit is ((n × 0.8n) + 4) / 3 × fDifficulty for n
		// button words. For example, 5 words at difficulty 1 give (20 + 4) / 3 = 8.
		if(_isTryAgainReplay){
			// 재도전
			_isTryAgainReplay = false;
			Study_TimeGauage_Manager.fTotalTime = Study_TimeGauage_Manager.fTotalTime * 1.5f;
		}else{
			Study_TimeGauage_Manager.fTotalTime = (( (arrButtonWords.Length) * (arrButtonWords.Length * 0.8f) ) + 4.0f) / 3.0f * fDifficulty;
		}
		
		// Advanced right after the entry is read, so from here on it is the index of the next
		// sentence. End-of-list handlers compare it with iTotalListCount, and replay handlers step
		// it back by one.
		_iDataListnumber++;
	
		// Shuffles arrButtonWords in place; arrExSentenceWords is a separate array, so the
		// sentence order is unaffected.
		RandomIndexNumber(arrButtonWords.Length);
	
		// The old labels and buttons are removed first; the two Make methods then assign fresh
		// lists.
		DeleteLabelObject();
		MakeExampleSentence();
		MakeRandomSequenceButton();	
		// 타이머 시작
		TimeGauage.SendMessage("StartTimeGauage");
	}
	
	
	//틀릴 경우.
	void OnButtonMinuseGauge()
	{
		// The penalty is 1.3 times the limit divided by 0.8n. With the limit of 8 for 5 words,
		// that is 8 / 4 × 1.3 = 2.6.
		TimeGauage.SendMessage("MinusTimeGauage", (Study_TimeGauage_Manager.fTotalTime /  (arrButtonWords.Length  * 0.8f)) * 1.3f);
	}

	
	/// <summary>
	/// Destroys every label and button of the last layout; a null list, as before the first round,
	/// is skipped.
	/// </summary>
	void DeleteLabelObject()
	{
		if(listLabelObj != null)
		{
			foreach(GameObject labels in listLabelObj)
			{
				NGUITools.Destroy(labels);
			}
		}
		
		if(listButtonObj != null)
		{
			foreach(GameObject btns in listButtonObj)
			{
				NGUITools.Destroy(btns);
			}
		}
	}
	
	
	// TOP 영역의 예제 문장 생성
	void MakeExampleSentence()
	{
		// First measures the sentence with throwaway labels: 10 per gap plus each word's printed
		// size times its font size. If the total fits fMaxWidth, the words go on one row at y 0;
		// otherwise they wrap. Every kept label is created inactive, so it stays hidden until
		// ButtonEvent reveals it.
		listLabelObj = new ArrayList();
		fLabelPosition_x = 0;
		fLabelPosition_y = 0;
		
		float EsWidthTotal = (arrExSentenceWords.Length -1 ) * 10;
		for(int i = 0; i < arrExSentenceWords.Length; i++)
		{
			GameObject goExLabel = Instantiate(Prefab_Label) as GameObject;
									
			goExLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
			goExLabel.transform.parent = parent_Ex_Sentence.transform;
			goExLabel.GetComponent<UILabel>().MakePixelPerfect();	
			
			Vector3 labelSize = goExLabel.GetComponent<UILabel>().font.CalculatePrintedSize(goExLabel.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * goExLabel.GetComponent<UILabel>().font.size;
			EsWidthTotal += labelSize.x;	
			// 레이블 파괴
			NGUITools.Destroy(goExLabel);
		}
		

		
		if(EsWidthTotal < fMaxWidth)
		{
	
			for(int i = 0; i < arrExSentenceWords.Length; i++)
			{
				GameObject goExLabel = Instantiate(Prefab_Label) as GameObject;
			
				// 생성된 레이블 배열에 넣는다
				listLabelObj.Add(goExLabel);
				
				goExLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
				goExLabel.transform.parent = parent_Ex_Sentence.transform;
				goExLabel.GetComponent<UILabel>().MakePixelPerfect();	
				
				Vector3 labelSize = goExLabel.GetComponent<UILabel>().font.CalculatePrintedSize(goExLabel.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * goExLabel.GetComponent<UILabel>().font.size;
				
				// x starts at -fMaxWidth/2 + 40 and advances by the word width plus 10.
				goExLabel.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2 + 40, 0 , -1);
				goExLabel.SetActive(false);
				fLabelPosition_x = fLabelPosition_x + labelSize.x + 10;

				
			}
		}else
		{
			// The row count is rounded up, and the first row is raised so the block sits around y
			// 0. A width of 2300 with a limit of 1000 gives 3 rows and y = 60 / 2 + 10 = 40.
			int iMaxRow = 0;
			iMaxRow = Mathf.CeilToInt(EsWidthTotal / fMaxWidth );
			fLabelPosition_y = ((iMaxRow - 1) * 30)/2 + (iMaxRow - 1) * 5;

			for(int i = 0; i < arrExSentenceWords.Length; i++)
			{
				GameObject goExLabel = Instantiate(Prefab_Label) as GameObject;
			
				// 생성된 레이블 배열에 넣는다
				listLabelObj.Add(goExLabel);
				
				goExLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
				goExLabel.transform.parent = parent_Ex_Sentence.transform;
				goExLabel.GetComponent<UILabel>().MakePixelPerfect();	
				
				Vector3 labelSize = goExLabel.GetComponent<UILabel>().font.CalculatePrintedSize(goExLabel.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * goExLabel.GetComponent<UILabel>().font.size;
				
				
				if(fLabelPosition_x <= fMaxWidth)
				{
					goExLabel.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2 + 40, fLabelPosition_y , -1);
					goExLabel.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + labelSize.x + 10;					
					// 한줄 다 사용했음.
						
					if(fLabelPosition_x > fMaxWidth)
					{
						// x 축좌표 다저장하고 다음줄로 이동 위해서 다시 레이블 생성, 초기 x 좌표 0 으로, y 좌표 한줄 내려간 값으로
						fLabelPosition_x = 0;
						// A word that pushes x past the limit is moved to the start of a new row,
						// one label height plus 10 lower, and x restarts after it.
						fLabelPosition_y = fLabelPosition_y - labelSize.y - 10;
						goExLabel.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2 + 40, fLabelPosition_y , -1);
						fLabelPosition_x = fLabelPosition_x + labelSize.x + 10;					
					}
	
				}else
				{
					// x축 초기화, y축은 한줄 내려감 
					fLabelPosition_x = 0;
					// When x is already past the limit before placing, the word starts a new row
					// in the same way.
					fLabelPosition_y = fLabelPosition_y - labelSize.y - 10;
					goExLabel.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2 + 40, fLabelPosition_y , -1);
					goExLabel.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + labelSize.x + 10;						
				}
			
			}
		}
	}
	
	
	// 랜덤순으로 버튼 생성
	void MakeRandomSequenceButton()
	{
		//  버튼 생성
		listButtonObj = new ArrayList();
		// Lays out the shuffled buttons in rows like the labels, but starting from -fMaxWidth/2,
		// with rows 85 apart (height 75 plus 10). A button is 75 wide when its label width plus 80
		// is under 106, and otherwise its label width plus 40. A 20-wide word gets 75 and an
		// 80-wide word gets 120.
		fBtnPosition_x = 0;
		fBtnPosition_y = 0;
		
		for(int i = 0; i < arrButtonWords.Length; i++)
		{
			
			GameObject goSenBtn = Instantiate(Prefab_Button) as GameObject;
			
			// 생성된 레이블 배열에 넣는다
			listButtonObj.Add(goSenBtn);
			
			goSenBtn.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text = arrButtonWords[i].ToString();
			goSenBtn.transform.parent = parent_Ex_Button.transform;
			goSenBtn.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().MakePixelPerfect();	
			
			Vector3 labelSize = goSenBtn.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.CalculatePrintedSize(goSenBtn.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * goSenBtn.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.size;
			
			// Wraps before placing when the previous button already ended past the limit.
			if(fBtnPosition_x < fMaxWidth)
			{
				;
			}else
			{
				fBtnPosition_x = 0;
				fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10;
			}
			goSenBtn.transform.localPosition = new Vector3(fBtnPosition_x - fMaxWidth/2, fBtnPosition_y , -1);
			goSenBtn.transform.localScale = Vector3.one;
			
			if((labelSize.x + fButton_In_Label_Margin + 40) < fButton_Default_Width)
			{
				fButton_width = 75;
			}else
			{
				fButton_width = labelSize.x + fButton_In_Label_Margin;
			}
			
			goSenBtn.transform.FindChild("Background").transform.localScale = new Vector3(fButton_width, fButton_Default_Height,1);	
			goSenBtn.transform.FindChild("Background").GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			
			// Shifts the label by half the space its background leaves beside it.
			goSenBtn.GetComponent<UIButton>().transform.FindChild("Label").transform.localPosition = new Vector3((fButton_width-labelSize.x)/2, 0, -1);
			
			// The box collider is fitted to the button's widget bounds with zero depth, and moved
			// back by a quarter of the next depth.
			int newDepth = NGUITools.CalculateNextDepth(goSenBtn);
			Bounds bound= NGUIMath.CalculateRelativeWidgetBounds(goSenBtn.transform);
			goSenBtn.GetComponent<BoxCollider>().center = bound.center +Vector3.back * (newDepth * 0.25f);
			goSenBtn.GetComponent<BoxCollider>().size = new Vector3(bound.size.x,bound.size.y,0);
			
			goSenBtn.SetActive(true);
			
			// Advances by the background width plus 10. A button that crosses the limit is moved
			// to the start of the next row, as with the labels.
			fBtnPosition_x = fBtnPosition_x + goSenBtn.transform.FindChild("Background").transform.localScale.x + 10;
			
			if(fBtnPosition_x > fMaxWidth)
			{
				// x 축좌표 다저장하고 다음줄로 이동 위해서 다시 레이블 생성, 초기 x 좌표 0 으로, y 좌표 한줄 내려간 값으로
				fBtnPosition_x = 0;
				fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10;
				goSenBtn.transform.localPosition = new Vector3(fBtnPosition_x - fMaxWidth/2, fBtnPosition_y , -1);
				fBtnPosition_x = fBtnPosition_x + goSenBtn.transform.FindChild("Background").transform.localScale.x + 10;					
			}
		}
	}
	
	
	// 랜덤 버튼 생성
	void RandomIndexNumber(int iMaxNumber)
	{	
		// 셔플
		ExtensionMethods.ShuffleArray(arrButtonWords);
	}
	
	void ButtonEvent(GameObject ButtonObj)
	{
		int iHideAllChk = 0;
		string strBtnText = ButtonObj.transform.FindChild("Label").GetComponent<UILabel>().text;
		
		foreach(GameObject obj in listLabelObj)
		{	
			
			if(obj.activeSelf == false)
			{
				// 입력된 레이벨의 글자랑 같은것을 찾아 배치
				if(obj.GetComponent<UILabel>().text == strBtnText)
				{
					obj.SetActive(true);
					obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					PlayerPrefs.SetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE","N");
					
					
					// Answer Label
					LabelAnswer.GetComponent<UILabel>().text = LabelAnswer.GetComponent<UILabel>().text + " " + strBtnText;
				}
				break;
			}
		}
		
		// When no label is left hidden, the sentence is done. The gauge pauses, labels and buttons
		// are removed, and the MP3 named by sound_nm is opened from the goods-code folder under
		// the contents root.
		foreach(GameObject obj in listLabelObj)
		{
			if(obj.activeSelf == false)
				iHideAllChk = iHideAllChk + 1;
		}

		if(iHideAllChk == 0)
		{
			TimeGauage.SendMessage("PauseTimeGauage");
			DeleteLabelObject();
		
			string soundPath = string.Empty;
			
			soundPath = Path.GetFileName(htNowData["sound_nm"].ToString());
			
			soundPath = Consts.contentsRootPath +
				ValueManager.getInstance.hashValue["goods_code"].ToString() + Path.DirectorySeparatorChar +
					soundPath;
			
			// Mp3 Load
			if(isTimegauageOver == false)
				MP3Player.Open(soundPath);
		}
	}
	
	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(
				new object[]{
					"Controller_Name", "Prefabs/LoadingIndicatorController"
				})
				                              );
	}
	
	void StopIndicator()
	{
		LoadingManager.IndicatorStop ();
	}
	
	/// <summary>
	/// Once the MP3 has opened, the gauge is held and the background music fades to 0 over 0.5
	/// before playback starts.
	/// </summary>
	void OnOpenFinished(object sender, System.EventArgs e){

		Study_TimeGauage_Manager.isItemState = false;
		TimeGauage.SendMessage("PauseTimeGauage");
		
		// 배경음악 소리 감소
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
		
		if(bgm != null)
		{
			SoundManager.TweenVolumeTo(bgm , 0f, 0.5f);
		}
		
		MP3Player.Play();

	}
	
	/// <summary>
	/// Fades the background music back to 0.3 and posts the score, so scoring waits for playback to
	/// finish.
	/// </summary>
	void OnPlayFinished(object sender, System.EventArgs e){
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
		
		if(bgm != null)
		{
			SoundManager.TweenVolumeTo(bgm , 0.3f, 0.5f);
		}
	
		StartCoroutine(initScore());
	}
	
	/// <summary>
	/// An MP3 error is reported through tp4030 and shown as an alert whose OK calls
	/// OnMp3NotFoundError, which still pauses the gauge and posts the score.
	/// </summary>
	void OnPlayError(object sender, System.EventArgs e){
		StartCoroutine(initErrorReportSend());
		OnShowAlert("COM_MSG_MP3_ERROR", "OnMp3NotFoundError");
	}
	
	void OnMp3NotFoundError(){
		Study_TimeGauage_Manager.isItemState = false;
		TimeGauage.SendMessage("PauseTimeGauage");
		StartCoroutine(initScore());
	}
	
	void OnShowAlert(string msg, string event_ok){
		PopupManager.AlertWindow( PopupManager.Hash(
				new object[]{
					"Controller_Name", "Prefabs/AlertWindowController",
					"Event_OK_Target", gameObject,
					"Event_OK_Message", event_ok,
					"Set_Label", msg
				})
				                      );
		
		
	}

	/// <summary>
	/// The fever value arrives boxed in sender and must be an int for the cast to succeed.
	/// </summary>
	void FeverStart(object sender, System.EventArgs e){
		iFeverCount = (int)sender;
	}
	
	/// <summary>
	/// Reports the missing MP3 with an empty chap_sent_cd. A network error throws inside the
	/// coroutine and shows no popup.
	/// </summary>
	IEnumerator initErrorReportSend()
	{
		Hashtable ht_input = new Hashtable();
		
		ht_input.Add("goods_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "goods_code", string.Empty).ToString());
		ht_input.Add("chapter_code", ExtensionMethods.getObject(ValueManager.getInstance.hashValue, "chapter_code", string.Empty).ToString());
		ht_input.Add("chap_serv_type", "WR");
		ht_input.Add("chap_sent_cd", string.Empty);
		ht_input.Add("division", "S");
		ht_input.Add("report_content", "MP3 Not found.");
		
		WWW www = WWWFactory.create("tp4030", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4030", ht_input);						
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		if(!string.IsNullOrEmpty(www.error)) {
			throw new Exception(www.error);
		}
	}
	
	
	/// <summary>
	/// Posts the sentence result as tp4023 and hands the reply to ConnectScore. After a timeout,
	/// remain_life, remain_time and gauge are all 0.
	/// </summary>
	IEnumerator initScore()
	{
		
		StartCoroutine("StartIndicator");
		
		Hashtable ht_input = new Hashtable();
		
		ht_input.Add("goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString());
		ht_input["chapter_code"] = ValueManager.getInstance.hashValues["chapter_code"];
		ht_input.Add("chap_sent_cd", strChapterSentCd);
		
		ht_input.Add("run_time", _runTime.Stop());
		
		if(isTimegauageOver == true)
		{
			ht_input.Add("remain_life", "0");
		}else
		{
		
			ht_input.Add("remain_life", Study_TimeGauage_Manager.iLifeCount.ToString());
		}
		
		if(isTimegauageOver == true)
		{
			ht_input.Add("remain_time", "0");			
		}else
		{
			// Remaining time is the limit times 1000 minus Study_TimeGauage_Manager.runLifeTime.
			ht_input.Add("remain_time", (Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime).ToString());
		}
		
		ht_input.Add("hint_view", ItemManager.iUseItemAmount);
		ht_input.Add("click_count", PlayerPrefs.GetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT").ToString());
		ht_input.Add("combo", ComboManager.getInstance.comboCount.ToString());
		// Sent as iFeverCount + 1; the value is then reset so the next sentence starts from 0.
		ht_input.Add("fever", (iFeverCount+1).ToString());
		// Gauge percent: the bar's fill counts as one third, and each life beyond the first adds
		// another third, clamped to 0..100. A fill of 0.5 with 3 lives gives 16.7 + 66.7 = 83.3,
		// and with 1 life it gives 16.7.
		float fill = TimeGauage.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount;
		
		fill = fill * 100 / 3;
		int life = Study_TimeGauage_Manager.iLifeCount - 1;
		if(life <= 0) life = 0;
		float gauge = fill + (life * 100f / 3f);
		if(isTimegauageOver == true)
		{
			gauge = 0;
		}
		if(gauge > 100)
		{
			gauge = 100;
		}else if(gauge < 0)
		{
			gauge = 0;
		}
		ht_input["gauge"] = gauge.ToString();
		ht_input.Add("try_again_count",_tryAgainCount.ToString());
		
		iFeverCount = 0;
		
		
		if(MissionYN.Equals("Y")){
			ht_input["mission_seq"] = mission_seq;
		}
		
		WWW www = WWWFactory.create("tp4023", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4023", ht_input);						
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if(!string.IsNullOrEmpty(www.error)) {							
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		StartCoroutine("StopIndicator");
		
		ConnectScore(ht_output);
	}
	
	/// <summary>
	/// Chooses the result screen. After a timeout, the try-again panel shows remove_point, with a
	/// minus sign only when it is above 0. Otherwise a result_yn of "Y" opens the step-clear
	/// screen, with the score passed through GameScore_Multiscreen.ht_Score_Setting. Any other
	/// result_yn shows try-again with "-" before remove_point. A result_code other than "0000"
	/// shows the network popup.
	/// </summary>
	void ConnectScore(Hashtable ht_Data){
		if(ht_Data["result_code"].ToString().Equals("0000"))
		{	
			if(isTimegauageOver == true)
			{
				GameObject TryAgain = TimeGauage.GetComponent<Study_TimeGauage_Manager>().TryAgain;
				TryAgain.SetActive(true);
				// 포인트 차감
				if(int.Parse( ht_Data["remove_point"].ToString()) > 0)
				{
					TryAgain.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_Data["remove_point"].ToString();
				}else
				{
					TryAgain.GetComponent<Study_TryAgain_Manager>().label.text = ht_Data["remove_point"].ToString();
				}
			}else
			{
				if(ht_Data["result_yn"].ToString().Equals("Y"))
				{
					Hashtable ht_score = new Hashtable();
					
					GameObject StepClear = Resources.Load("Prefabs/StepClear") as GameObject;
				
					GameObject goStepClear = Instantiate(StepClear) as GameObject;			
					goStepClear.transform.localPosition = new Vector3(0, 0 , 0);
					goStepClear.transform.localScale = new Vector3(1,1,1);
										
					ht_score["add_point"] = ht_Data["add_point"].ToString();
					ht_score["plus_point"] = ht_Data["plus_point"].ToString();
					ht_score["score"] = ht_Data["score"].ToString();
					ht_score["high_score"] = ht_Data["high_score"].ToString();
					ht_score["starcount"] = ht_Data["starcount"].ToString();
					ht_score["MissionYN"] = MissionYN;
					// mission_info is copied only when present.
					if(ht_Data["mission_info"] != null){
						ht_score["mission_info"] = ht_Data["mission_info"] as Hashtable;
					}
					
					GameScore_Multiscreen.ht_Score_Setting = ht_score;
					
					goStepClear.SendMessage("SettingData");
				}else
				{
					GameObject TryAgain = TimeGauage.GetComponent<Study_TimeGauage_Manager>().TryAgain;
					TryAgain.SetActive(true);
					TryAgain.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_Data["remove_point"].ToString();
				}
			}
		}else{						
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
	}
	
	/// <summary>
	/// Runs after the step-clear screen. Before the last sentence, it builds the next one. After
	/// the last, normal chapters leave through ChapterClearGo. Missions with every sentence passed
	/// go to the mission chapter list; otherwise they restart from index 0 with sentence_code
	/// cleared, so the new fetch keeps only the sentences still unpassed.
	/// </summary>
	void StepScoreEnd(object sender, System.EventArgs e)
	{
		// TimeGauage Pause
		TimeGauage.SendMessage("PauseTimeGauage");
		
		if(_iDataListnumber == iTotalListCount)
		{
			if(MissionYN.Equals("Y")){
				if(missionClear.Equals(true)){
					// chapter로 바로 이동
					CommonFunction.MissionChapterListGo();
				}else{
					_iDataListnumber = 0;
					missionRestart = true;
					
					ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
					
					StartCoroutine("initGameData");
				}
			}else{
				// chapter를 빠져나감 한문제만 풀어도 빠져나감
				_commonfunction.ChapterClearGo();
			}
		}else
		{
			SettingArrData();
		}
	}
	
	/// <summary>
	/// Steps back one so that SettingArrData rebuilds the sentence just scored.
	/// </summary>
	void StepScoreReplay(object sender, System.EventArgs e)
	{
		_iDataListnumber--;		
		SettingArrData();
	}
	
	/// <summary>
	/// Same end-of-list test as StepScoreEnd, but without the mission branches.
	/// </summary>
	void MissionRewardEnd(object sender, System.EventArgs e)
	{
		// TimeGauage Pause
		TimeGauage.SendMessage("PauseTimeGauage");
		
		if(_iDataListnumber == iTotalListCount)
		{
			// chapter를 빠져나감 한문제만 풀어도 빠져나감
			_commonfunction.ChapterClearGo();
		}else
		{
			SettingArrData();
		}
	}
	
	/// <summary>
	/// Stopping all coroutines first cancels a pending score post or loading step before the same
	/// sentence is rebuilt.
	/// </summary>
	void OnClickReplay(object sender, System.EventArgs e)
	{
		StopAllCoroutines();
		MP3Player.Stop();
		_iDataListnumber--;
		SettingArrData();
	}
	
	/// <summary>
	/// Stores the current sentence code in sentence_code and switches to EXPERT mode. The next
	/// scene loads only after the choice is logged through tp1053.
	/// </summary>
	void OnClickMode(object sender, System.EventArgs e)
	{
		ValueManager.getInstance.hashValue["sentence_code"] = strChapterSentCd;
		_iDataListnumber = 0;
		if(SceneManager.getInstance() != null)
		{
			ValueManager.getInstance.hashValue["study_kind"] ="gram";
			PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");
			
			
			Hashtable ht_input = new Hashtable();
			ht_input.Add("wr_game_type", "EXPERT");
			StartCoroutine(SavePlayingLog(ht_input, true));
		}
	}


	/// <summary>
	/// Keeps the current sentence code, clears the tutorial-played flag and loads the same scene as
	/// OnClickMode without logging.
	/// </summary>
	void OnClickTutorial(object sender, System.EventArgs e){
		ValueManager.getInstance.hashValue["sentence_code"] = strChapterSentCd;
		_iDataListnumber = 0;
		if(SceneManager.getInstance() != null)
		{
			ValueManager.getInstance.hashValue["study_kind"] = "gram";
			PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", string.Empty);
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());		
		}
	}

	
	/// <summary>
	/// Pausing stops run-time measurement and the MP3; OnClickPauseExit resumes both.
	/// </summary>
	void OnClickPause(object sender, System.EventArgs e)
	{
		_runTime.Pause();
		
		// 음악 중지
		MP3Player.Pause(); 
	}
	
	void OnClickPauseExit(object sender, System.EventArgs e)
	{
		_runTime.Resume();
		
		// 음악 재생
		MP3Player.Play(); 
	}
	
	/// <summary>
	/// Marks the timeout before starting initScore. initScore reads the flag to send zeros, and
	/// ConnectScore uses it to choose try-again.
	/// </summary>
	void TimeGauageOver(object sender, System.EventArgs e)
	{
		isTimegauageOver = true;
		StartCoroutine("initScore");
		
	}
	
	/// <summary>
	/// Counts the retry for try_again_count, steps back to the same sentence and sets
	/// _isTryAgainReplay so its limit becomes 1.5 times the previous one.
	/// </summary>
	void TryAgain_Replay(object sender, System.EventArgs e)
	{
		_tryAgainCount++;
		_iDataListnumber--;
		_isTryAgainReplay = true;
		
		SettingArrData();
	}
	
	/// <summary>
	/// Resets the retry count, then continues exactly as StepScoreEnd does at and before the end of
	/// the list.
	/// </summary>
	void TryAgain_Next(object sender, System.EventArgs e)
	{
		_tryAgainCount = 0;
		
		
		if(_iDataListnumber == iTotalListCount)
		{
			if(MissionYN.Equals("Y")){
				if(missionClear.Equals(true)){
					CommonFunction.MissionChapterListGo();
				}else{
					_iDataListnumber = 0;
					missionRestart = true;
					
					ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
					
					StartCoroutine("initGameData");
				}
			}else{
				_commonfunction.ChapterClearGo();
			}
		}else
		{
			SettingArrData();
		}
	}

	/// <summary>
	/// Stops timing, returns the battle channel to LOBBY, stops the background music and unhooks
	/// every static event, so the destroyed object receives no more calls.
	/// </summary>
	void OnDestroy()
	{
		// 측정 해제
		_runTime.Stop();
		
		BattleSocketManager.ChangeChannelState (com.timecontents.tp.client.SessionStateType.LOBBY);
		
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
		
		if(bgm != null)
		{
			bgm.Stop();
		}
		
		ReadyGoInit.ReadyGoEnd 						-= ReadyGoEnd;
		GameScore_Multiscreen.StepScoreEnd	 			-= StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay			-= StepScoreReplay;
		MissionReward.MissionRewardEnd					-= MissionRewardEnd;
		MP3Player.OnPlayFinished 						-= OnPlayFinished;
		MP3Player.OnOpenFinished						-= OnOpenFinished;
		MP3Player.OnPlayError							-= OnPlayError;	
		Study_TimeGauage_Manager.OnClickReplay 			-= OnClickReplay;
		Study_TimeGauage_Manager.OnClickMode 			-= OnClickMode;
		Study_TimeGauage_Manager.OnClickTutorial 		-= OnClickTutorial;
		Study_TimeGauage_Manager.OnClickPauseExit 		-= OnClickPauseExit;
		Study_TimeGauage_Manager.OnClickPause			-= OnClickPause;
		Study_TimeGauage_Manager.TimeGauageOver			-= TimeGauageOver;
		Study_TryAgain_Manager.TryAgain_Replay			-= TryAgain_Replay;
		Study_TryAgain_Manager.TryAgain_Next			-= TryAgain_Next;
		ComboManager.FeverStart							-= FeverStart;
	}

	/// <summary>
	/// Sends the play log as tp1053. The scene loads only when loadScene is set and the request had
	/// no error, since an error throws first.
	/// </summary>
	IEnumerator SavePlayingLog(Hashtable ht_input, bool loadScene = false)
	{	

		WWW www 				= WWWFactory.create("tp1053", ht_input);
		WWWRetry retry 			= new WWWRetry(www, "tp1053", ht_input);						
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if(!string.IsNullOrEmpty(www.error)) {			
			throw new Exception(www.error);
		}
		
		if(loadScene){
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
		}
	}
}

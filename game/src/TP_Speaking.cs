/*
 * Runs one speaking exercise: it loads a chapter's sentence list from the server (tp4001), plays
 * each sentence's sample audio while a progress bar fills, counts down 3-2-1, records the
 * microphone, saves the take as a WAV file and posts it (tp4020), then moves on, retries or shows
 * a result depending on the response. Control passes through static events subscribed in Awake and
 * its helper chain and removed in OnDestroy, through SendMessage calls to named scene objects, and
 * through coroutines started by name. ArrData holds the list, question_idx selects the entry
 * copied into HashData, and LimitSecond, derived from the sample's length, sets the recording
 * time. SetDataList must run before setSentenceData, and MP3Player's open callback must fire
 * before a sample can play or recording can start. When ConversationMode is "1" the list is a
 * two-sided dialogue, and ConversationType decides which side the learner records.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using com.timecontents.tp.client;


// TP-4320(스피킹 학습 - SPECIAL), TP-4321(스피킹 학습 - SCHOOL), TP-4322(스피킹 학습 - ACADEMIC), TP-4323(스피킹 학습 - WINNER)
// 미션TP-4324(스피킹 학습 - SPECIAL), TP-4325(스피킹 학습 - SCHOOL), TP-4326(스피킹 학습 - ACADEMIC), TP-4327(스피킹 학습 - WINNER)
public class TP_Speaking : MonoBehaviour
{
	/// <summary>
	/// Supplies the button setup, speaking-sound stop, setYearDate text formatting and scene
	/// navigation calls used throughout the class.
	/// </summary>
	private CommonFunction _commonFunction = new CommonFunction();
	
	private GameObject scrollBar;
	private GameObject scrollBarConversation;
	/// <summary>
	/// Found by tag in Awake and driven only by SendMessage (TimeGauageInit, PauseTimeGauage,
	/// ReStartTimeGauage, JustDeclineTimeGauage, JustLostLifeTimeGauage). SpeakingInit checks it
	/// for null; the other callers use it directly.
	/// </summary>
	private GameObject TimeGaugeController;

	/// <summary>
	/// Fetched from "MicrophoneObject" in Awake. GameStart stops early when GetMicCheck is false,
	/// and recording, playback of the take and the clip handed to WaveHelper all go through this
	/// reference.
	/// </summary>
	private IMicrophoneHelper interfase_IMicrophoneHelper;
	/// <summary>
	/// setMultiScreen subtracts this width, plus twice marginPixel, from the camera-scaled screen
	/// width when sizing the background sprites.
	/// </summary>
	public static float timeGaugeWidth = 80f;
	/// <summary>
	/// Awake sets this to "Y" whenever mission_seq is anything other than "0". It chooses pass_yn
	/// over complete_yn when picking the start sentence, adds mission_seq to requests, and picks
	/// the exit scene. Because it is static, it keeps its value between scene loads until Awake
	/// runs again.
	/// </summary>
	public static string MissionYN = "N";

	/// <summary>
	/// Sentence entries in server order. question_idx indexes into it, and an index equal to or
	/// past Count ends the chapter in setSentenceData.
	/// </summary>
	private ArrayList ArrData = new ArrayList(); // 리스트 데이터 리스트 데이터 리스트
	/// <summary>
	/// Set to ArrData[question_idx] in setSentenceData. Its keys eng_sentence, l_trans_sent_kr,
	/// sound_nm, chap_sent_cd, interactive and upload_mp3_yn drive the display, the file paths and
	/// the posted form.
	/// </summary>
	private Hashtable HashData = new Hashtable(); // 리스트에 있는 하나의 해쉬

	/// <summary>
	/// Advanced on a pass, by TryAgain_Next, and after a partner line in conversation mode;
	/// SetDataList sets the starting value.
	/// </summary>
	private int question_idx = 0;
    /// <summary>
    /// Holds ten times a length in seconds. OnOpenFinished sets it to the sample length × 10, with
    /// a floor of 30. Recording lasts LimitSecond × 1.3 / 10 seconds, or (LimitSecond + 20) × 1.3 /
    /// 10 when upload_mp3_yn is "Y". For example, the initial 40 gives 5.2 s, which is cast to 5
    /// wherever an int is required.
    /// </summary>
    private float LimitSecond = 40.0f; // 제한시간: 10을 곱해서 사용한다 즉, 40에 10을 곱해 400초로 사용
    /// <summary>
    /// Take number appended to the WAV file name. setSentenceData resets it to 1 and each failed
    /// result increments it, so retries of one sentence saved within the same second still get
    /// distinct names.
    /// </summary>
    private int RecordCount = 1; // 카운트

    public UISprite SpeakingStart; // 3,2,1 고
    /// <summary>
    /// Taken once in Awake from the children of "SpeakingLifeMinus"; markers instantiated later by
    /// FunctionLifeMinus are not in this array.
    /// </summary>
    private UISprite[] SpeakingLife;
    private UILabel txt_game_timer_sec; // 타이머 초
    private UILabel txt_game_timer_mile; // 타이머 밀리 초
    /// <summary>
    /// Reset to 0 in several places. SpeakingInit maps it through Lerp(0.03, 1, value), so a value
    /// of 0 still draws a 3% sliver of bar.
    /// </summary>
    private float progressbarValue = 0f; // 프로그래스바 값
    private UILabel txt_contents; // 영문 문제
    private UILabel txt_contents_bottom; // 영문 문제
	private UIPanel SpeakingWordPanel;
	
	/// <summary>
	/// Set true in CoroutineSpeakingReadShow when the read_show preference is "1", and cleared by
	/// SpeakingInit; SpeechRecordSave sends it as explain_yn.
	/// </summary>
	private bool read_show_state = false;
    /// <summary>
    /// Set true when the sentence_show preference is "1" and cleared by SpeakingInit;
    /// SpeechRecordSave sends it as hint_yn.
    /// </summary>
    private bool sentence_show_state = false;

	/// <summary>
	/// Drives the _on/_off sprite of the sound button. SpeakingInit and RecordStart set it false,
	/// and starting a sample sets it true.
	/// </summary>
	private bool soundFlag = false;
	
	/// <summary>
	/// SetDataList sets this to "1" when any entry of a non-mission list has interactive "B", and
	/// to "0" otherwise.
	/// </summary>
	private string ConversationMode = "0";
    /// <summary>
    /// Empty until a side is chosen. While it is empty in conversation mode, SpeakingWordPanelAdd
    /// opens the conversation window instead of starting. Entries whose interactive value equals it
    /// are recorded by the learner; the other entries are played as samples.
    /// </summary>
    public string ConversationType = "";
    
    /// <summary>
    /// Captured in Awake before setMultiScreen or SpeakingInit moves anything, so later layout
    /// passes compute from the original scene values instead of from already-shifted ones.
    /// </summary>
    private float ScrollBarBackScaleX, ConversationTopY, ConversationBottomY;
    private GameObject ReadyGoObject;
    /// <summary>
    /// Set true when a list request starts, and cleared once a ReadyGo intro has been created.
    /// While it is true, ContentsSoundPlay shows the intro instead of playing the sample.
    /// </summary>
    private bool ReadyGoStatus = false;

    public bool tutorialMode = false; // 튜토리얼모드

    /// <summary>
    /// Seconds left in the current recording; ContentsRecordingSoundPlay sets it and
    /// RecordingTimeStart counts it down.
    /// </summary>
    private float fNowTime;
    public GameObject TimeGauage; // 타임게이지
    private int iTotalListCount = 0;

    /// <summary>
    /// False for the learner's own line in conversation mode. OnOpenFinished then skips playback
    /// and goes straight to the countdown. The file is still opened, so LimitSecond still follows
    /// its length.
    /// </summary>
    private bool SoundPlayFlag = false; // 내사운드체크

    private string goods_code = "";
    private string chapter_code = "";
    private string sentence_code = "";
    private AudioSource SampleSource; // 샘플 음원
 	private StudyRunTimeCalculator _runtime = new StudyRunTimeCalculator();//스피킹 날짜 체크
	
    /// <summary>
    /// Cleared when recording starts and set by SpeechRecordPlayComplete; SpeechSaveComplete polls
    /// it before acting on the server result.
    /// </summary>
    private bool RecordPlayCompleteFlag = false;
    /// <summary>
    /// The parsed tp4020 response. On a pass it gains strFullPath, LimitSecond, upload_mp3_yn and,
    /// outside conversation mode, member_image, and is then handed to the result popup.
    /// </summary>
    private Hashtable hashResult = new Hashtable();

    /// <summary>
    /// chapter_info from tp4001; supplies chapter_number and chapter_name for the ReadyGo label.
    /// </summary>
    private Hashtable htChapterInfo = new Hashtable();

    private string goods_name = "[Sample]Academic";
    private string chapter_no = "1";

    private GameObject ListenExplain;

    private GameObject BackgroundBottomHidden;
    private GameObject BackgroundTopHidden;

	private GameObject conversation_icon_a;
	private GameObject conversation_icon_b;
    
    /// <summary>
    /// Set true near the end of the 3-2-1 countdown and cleared once a save result arrives. Until
    /// then, text tied to the learner's own line stays hidden.
    /// </summary>
    private bool isSoundPlayEnd;
	public GameObject SpeakingWordPanelTop;
	public GameObject SpeakingWordObjectTop;
	
	public Camera orthoCamera;
	private float orthoCameraSize;
	public float marginPixel = 5f;

	public UISprite spriteBgTop;
	public UISprite spriteBgBottomTop;
	public UISprite spriteTopTmp;
	public UISprite spriteBottomTmp;
	private float btn_read_show_x;
	private float btn_sentence_show_x;
	/// <summary>
	/// Half of how much the top background grew, negated. For example, an original width of 600
	/// scaled to 710 gives -55, and adding it to an x position offsets the object by half the
	/// growth.
	/// </summary>
	private float leftMove;
	public GameObject BottomCalbezoWidth;
	
	/// <summary>
	/// "0" means ordinary study; any other value marks a mission run.
	/// </summary>
	private string mission_seq = "0";
	private bool missionRestart = false;// mission size < = 0
	/// <summary>
	/// Set when no mission entry has pass_yn "N". Reaching the end of the list then leaves for the
	/// mission chapter list instead of reloading.
	/// </summary>
	private bool missionClear = false;
	
	Hashtable htMyProfile = new Hashtable();
    
    /// <summary>
    /// Counts non-"0000" tp4020 responses: values 0 and 1 trigger a re-save, and 2 shows the
    /// failure popup. SpeakingInit resets it, but the re-save path does not call SpeakingInit.
    /// </summary>
    private int ServerErrorCnt = 0;

    /// <summary>
    /// nowTime and ListenTime are the elapsed and total seconds of the sample progress loops.
    /// </summary>
    private float nowTime;
    private float ListenTime;

    /// <summary>
    /// Handle to the 3-2-1 countdown sound, so the pause and stop handlers can reach it.
    /// </summary>
    private AudioSource Sound_EFF_STU_SP_STRT_BEE;
	
	/// <summary>
	/// Collects scene references, lays the screen out, reads the selected goods, chapter and
	/// mission from ValueManager, and subscribes every event handler. Study itself begins in
	/// GameStart or setToturialData.
	/// </summary>
	void Awake()
    {
        BattleSocketManager.ChangeChannelState(SessionStateType.BATTLE_GOODS_CLASS);
        // The study track is started and then given a volume fade to 0 with zero duration. It
        // stays stored in SoundManager, which is how OnDestroy finds and stops it by name.
        AudioSource _as = SoundManager.PlayBGSound(Sound.BGM_STU_SM, true);
		SoundManager.TweenVolumeTo(_as, 0f, 0f);

		// Read before setMultiScreen and SpeakingInit rescale or move these objects; later layout
		// is computed from these originals.
		ScrollBarBackScaleX = GameObject.Find("ScrollBarBackBottom").transform.localScale.x;
		ConversationTopY = GameObject.Find("object_right_top").transform.localPosition.y;
		ConversationBottomY = GameObject.Find("object_right_bottom").transform.localPosition.y;

		txt_contents = GameObject.Find("txt_contents").GetComponent<UILabel>();
		txt_contents_bottom = GameObject.Find("txt_contents_bottom").GetComponent<UILabel>();
		SpeakingWordPanel = GameObject.Find("SpeakingWordPanel").GetComponent<UIPanel>();

		txt_game_timer_sec = GameObject.Find("txt_game_timer_sec").GetComponent<UILabel>();
		txt_game_timer_mile = GameObject.Find("txt_game_timer_mile").GetComponent<UILabel>();

		SpeakingLife = GameObject.Find("SpeakingLifeMinus").GetComponentsInChildren<UISprite>();

		TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");

		ListenExplain = GameObject.Find("ListenExplain");
        UILocalize listenLoc = GameObject.Find("txt_explain").GetComponent<UILocalize>();
        // GameObject.Find only returns active objects, so ListenExplain and its label are found
        // and localized before the object is deactivated. The two hidden backgrounds below follow
        // the same find-then-deactivate order.
        listenLoc.key = "STUDY_LANGUAGE_DEF_ORIGINAL_SOUND"; // 원음으로 들어봅시다.
        listenLoc.Localize();
        ListenExplain.SetActive(false);

        _commonFunction.GameButtonSetting(); // 게임 버튼들 (설정, 재시작, 안내, 정지등)
        interfase_IMicrophoneHelper = GameObject.Find("MicrophoneObject").GetComponent<MicrophoneHelper>();

        BackgroundBottomHidden = GameObject.Find("hidden_background_bottom");
        BackgroundTopHidden = GameObject.Find("hidden_background_top");
        BackgroundBottomHidden.SetActive(false);
        BackgroundTopHidden.SetActive(false);
        
        scrollBar = GameObject.Find("PlayProgressBar");
        scrollBarConversation = GameObject.Find("PlayProgressBarConversation");
        
        // setMultiScreen needs txt_contents, txt_contents_bottom and ScrollBarBackScaleX, which
        // are all assigned above.
        setMultiScreen();
        
        
        if(ValueManager.getInstance != null)
        {
            goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
            chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
            sentence_code = ValueManager.getInstance.hashValue["sentence_code"].ToString();

            goods_name = ValueManager.getInstance.hashValue["goods_name"].ToString();
            
            mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
            MissionYN = "N";
            // Any mission_seq other than "0" switches the scene into mission rules.
            if(!(mission_seq.Equals("0")))
            {
            	MissionYN = "Y";
            }
        }
       if(ValueManager.getInstance != null)
        {
        	ValueManager.getInstance.hashValue["study_kind"] = "speak";
        }
        //================================ Recording
        ReadyGoInit.ReadyGoEnd += new EventHandler(this.ReadyGoEnd);
        // Subscribes the gauge, try-again and MP3Player events in a fixed chain:
        // RecordTimeGaguageStart, then TryAgainListStart, then Mp3PlayerEvent.
        RecordTimeGaguageStart();
	}
	
	/// <summary>
	/// Widens the four background sprites to orthographicSize × Screen.width − timeGaugeWidth − 2 ×
	/// marginPixel, then shifts text, buttons and icons to match. For example, size 1, width 800,
	/// gauge 80 and margin 5 give 710; the word object becomes 525 wide and the label line width
	/// 585.
	/// </summary>
	private void setMultiScreen()
	{
		// 그림 크기 늘리기
		Vector3 v3 = spriteBgTop.transform.localScale;
		float orgSizeX = v3.x;
		orthoCameraSize = orthoCamera.orthographicSize;
		spriteBgTop.transform.localScale = new Vector3(orthoCameraSize * Screen.width - timeGaugeWidth - (2*marginPixel), spriteBgTop.transform.localScale.y, 1);
		spriteBgBottomTop.transform.localScale = new Vector3(orthoCameraSize * Screen.width - timeGaugeWidth - (2*marginPixel), spriteBgBottomTop.transform.localScale.y, 1);
		
		//calbezo box setting
		spriteTopTmp.transform.localScale = new Vector3(orthoCameraSize * Screen.width - timeGaugeWidth - (2*marginPixel), spriteTopTmp.transform.localScale.y, 1);
		spriteBottomTmp.transform.localScale = new Vector3(orthoCameraSize * Screen.width - timeGaugeWidth - (2*marginPixel), spriteBottomTmp.transform.localScale.y, 1);
		SpeakingWordObjectTop.transform.localScale = new Vector3(spriteBgTop.transform.localScale.x - 185f, SpeakingWordObjectTop.transform.localScale.y, SpeakingWordObjectTop.transform.localScale.z);
		BottomCalbezoWidth.transform.localScale = SpeakingWordObjectTop.transform.localScale;
		txt_contents.lineWidth = (int)spriteBgTop.transform.localScale.x - 125;
		txt_contents_bottom.lineWidth = (int)spriteBgTop.transform.localScale.x - 125;
		
		
		// Computed from the top background's width before and after scaling; every later x shift
		// in this method adds it.
		leftMove = -((spriteBgTop.transform.localScale.x - orgSizeX) / 2.0f);
		//영어 말풍선 이동
		txt_contents.transform.localPosition = new Vector3(txt_contents.transform.localPosition.x + leftMove, txt_contents.transform.localPosition.y, txt_contents.transform.localPosition.z);
		//영어 말풍선 이동
		txt_contents_bottom.transform.localPosition = new Vector3(txt_contents_bottom.transform.localPosition.x + leftMove, txt_contents_bottom.transform.localPosition.y, txt_contents_bottom.transform.localPosition.z);
float tmp;
		
		
		//대화버튼 이동
		conversation_icon_a = GameObject.Find("btn_conversation_a");
		conversation_icon_b = GameObject.Find("btn_conversation_b");
		// Adding and then removing 90 leaves ScrollBarBackScaleX, the bar background width without
		// conversation icons.
		float btn_conver_scale = 90f + ScrollBarBackScaleX - 90f;
		float btn_conver_all_scale = spriteBgTop.transform.localScale.x;
		// Centres the icons in the space left of the bar and then pulls them 40 units further; for
		// example, bg 710 and bar 500 give 105 − 40 = 65.
		tmp = (btn_conver_all_scale - btn_conver_scale) / 2 - 40;
		conversation_icon_a.transform.localPosition = new Vector3(conversation_icon_a.transform.localPosition.x + leftMove + tmp, conversation_icon_a.transform.localPosition.y, conversation_icon_a.transform.localPosition.z);
		conversation_icon_b.transform.localPosition = new Vector3(conversation_icon_b.transform.localPosition.x + leftMove + tmp, conversation_icon_b.transform.localPosition.y, conversation_icon_b.transform.localPosition.z);
		conversation_icon_a.SetActive(false);
		conversation_icon_b.SetActive(false);
		
		//button right setting
		float bg_scale = ScrollBarBackScaleX + 90f;
		float bg_all_scale = spriteBgTop.transform.localScale.x;
		// Here the bar background is counted with its 90-unit button area, so bg 710 and bar 500
		// give (710 − 590) / 2 = 60.
		tmp = (bg_all_scale - bg_scale) / 2;
		btn_read_show_x = GameObject.Find("btn_read_show").transform.localPosition.x;
		GameObject.Find("btn_read_show").transform.localPosition = new Vector3(btn_read_show_x + leftMove + tmp, GameObject.Find("btn_read_show").transform.localPosition.y, GameObject.Find("btn_read_show").transform.localPosition.z);
		btn_sentence_show_x = GameObject.Find("btn_sentence_show").transform.localPosition.x;
		GameObject.Find("btn_sentence_show").transform.localPosition = new Vector3(btn_sentence_show_x + leftMove + tmp, GameObject.Find("btn_sentence_show").transform.localPosition.y, GameObject.Find("btn_sentence_show").transform.localPosition.z);
		// Keeps the life markers 30 units left of the read-show button's new position, so they
		// follow it on wide screens.
		GameObject.Find("SpeakingLifeMinus").transform.localPosition = new Vector3(GameObject.Find("btn_read_show").transform.localPosition.x - 30, GameObject.Find("SpeakingLifeMinus").transform.localPosition.y, GameObject.Find("SpeakingLifeMinus").transform.localPosition.z);
	}
	
	//================================================================================================================================
    // 게임 레코드 타임 게이지 설정
    //================================================================================================================================
	private void RecordTimeGaguageStart()
    {
        // The gauge manager's events are static. Each handler is added once here and removed in
        // OnDestroy, so repeated scene loads do not stack handlers.
        Study_TimeGauage_Manager.OnClickPause += new EventHandler(this.OnClickPause);
        Study_TimeGauage_Manager.OnClickPauseExit += new EventHandler(this.OnClickPauseExit);
        Study_TimeGauage_Manager.OnClickReplay += new EventHandler(this.OnClickReplay);
        Study_TimeGauage_Manager.OnClickHome += new EventHandler(this.OnClickHome);
        Study_TimeGauage_Manager.OnClickList += new EventHandler(this.OnClickList);
        Study_TimeGauage_Manager.OnClickTutorial += new EventHandler(this.OnClickTutorial);
        Study_TimeGauage_Manager.TimeGauageOver += new EventHandler(this.TimeGauageOver);
        Study_TimeGauage_Manager.TimeGauageLifeCount += new EventHandler(this.TimeGauageLifeCount);

        // Replaced by the real recording length in ContentsRecordingSoundPlay before the gauge
        // counts down for a take.
        Study_TimeGauage_Manager.fTotalTime = 100; // 전체 게이지 타임 설정
        Study_TimeGauage_Manager.isItemState = true; // 아이템 사용유무
        TryAgainListStart();
    }
    /// <summary>
    /// 최종 리스트 데이타
    /// </summary>
    private void TryAgainListStart()
    {
        // Try-again popup buttons: list, replay the current sentence, or next sentence.
        Study_TryAgain_Manager.TryAgain_List += new EventHandler(this.TryAgain_List);
        Study_TryAgain_Manager.TryAgain_Replay += new EventHandler(this.TryAgain_Replay);
        Study_TryAgain_Manager.TryAgain_Next += new EventHandler(this.TryAgain_Next);
        Mp3PlayerEvent();
    }

    /// <summary>
    /// Removing before adding means the repeated calls from setSentenceData leave exactly one
    /// subscription per handler, because removing a handler that is not subscribed does nothing.
    /// </summary>
    private void Mp3PlayerEvent()
    {
        MP3Player.OnPlayFinished -= new EventHandler(this.OnPlayFinished);
        MP3Player.OnOpenFinished -= new EventHandler(this.OnOpenFinished);
        MP3Player.OnPlayError -= new EventHandler(this.OnPlayError);

        MP3Player.OnPlayFinished += new EventHandler(this.OnPlayFinished);
        MP3Player.OnOpenFinished += new EventHandler(this.OnOpenFinished);
        MP3Player.OnPlayError += new EventHandler(this.OnPlayError);
    }

	//================================================================================================================================
    // 게임 시작
    //================================================================================================================================
    private void GameStart()
    {
		if(!(interfase_IMicrophoneHelper.GetMicCheck())) {
			NoMic();
			return;
		}
		tutorialMode = false;
		_runtime = new StudyRunTimeCalculator();
		SpeakingInit();
    	getSentenceData();
    }
    /// <summary>
    /// Returns the scene to the state before a sample plays: gauge reset and paused, audio and
    /// recording stopped, coroutines stopped, bars at their minimum, timer at 00.0, life markers
    /// hidden, all three buttons enabled and every text panel hidden.
    /// </summary>
    private void SpeakingInit()
    {
        soundFlag = false; // 음악 실행유무
        if(TimeGaugeController != null)
        {
        	TimeGaugeController.SendMessage("TimeGauageInit"); // 게이지 리셋
            TimeGaugeController.SendMessage("PauseTimeGauage"); // 게이지 멈춤
        }
        MP3Player.Stop(); // 음악 미리듣기 멈춤
        interfase_IMicrophoneHelper.coroutineStop();
        // Also stops coroutines started by name elsewhere in this class, so calling this while a
        // countdown, recording timer or save wait is running cancels it.
        StopAllCoroutines();// CoroutineManager에 쓰지 않고,Coroutine을 사용한것은 모두 중지한다.
        progressbarValue = 0;
        ServerErrorCnt = 0;
        // With progressbarValue at 0 the fill is 0.03, the bar's floor.
        float fill = Mathf.Lerp(0.03f, 1.0f, progressbarValue);
        if(scrollBarConversation != null && scrollBarConversation.activeSelf == true)
        {
			scrollBarConversation.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill); // 바
			scrollBarConversation.transform.Find("ProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill); // 바위에 있는 아이콘
        }
		if(scrollBar != null && scrollBar.activeSelf == true)
		{
			scrollBar.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill); // 바
			scrollBar.transform.Find("ProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill); // 바위에 있는 아이콘
		}

		txt_game_timer_sec.text = "00";
		txt_game_timer_mile.text = "0";

		for(int i = 0; i < SpeakingLife.Length; i++) // 라이프 없앰
		{
			SpeakingLife[i].enabled = false;
		}
		GameObject.Find("btn_read_show").collider.enabled = true;
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = true;

		GameObject.Find("btn_sentence_show").collider.enabled = true;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;

		GameObject.Find("btn_play").collider.enabled = true;
		GameObject.Find("btn_play").GetComponentInChildren<UISprite>().enabled = true;

		ListenExplain.SetActive(true);
		txt_contents.enabled = false;
		SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
		txt_contents_bottom.enabled = false;
		SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
		SpeakingStart.enabled = false;
		ListenExplain.SetActive(false);
        
		GameObject tempObject1 = GameObject.Find("ScrollBarBackTop");
		GameObject tempObject2 = GameObject.Find("ScrollBarBackBottom");
		// Conversation layout: both bar backgrounds shrink by 90 to make room for the speaker
		// icons, and the moving objects shift 45 further right. For example, width 500, background
		// 710 and leftMove −55 give x = 45 − 55 − 24 + 105 = 71; the normal layout gives 0 − 55 −
		// 24 + 60 = −19.
		if(ConversationMode == "1")
		{
			scrollBarConversation.SetActive(true);
			scrollBar.SetActive(false);
			tempObject1.transform.localScale = new Vector3(ScrollBarBackScaleX-90f, tempObject1.transform.localScale.y, GameObject.Find("ScrollBarBackTop").transform.localScale.z);
			tempObject2.transform.localScale = new Vector3(ScrollBarBackScaleX-90f, tempObject2.transform.localScale.y, GameObject.Find("ScrollBarBackBottom").transform.localScale.z);
			float bg_scale = 90f + tempObject1.transform.localScale.x;
			float bg_all_scale = spriteBgTop.transform.localScale.x;
			float tmp = (bg_all_scale - bg_scale) / 2;
			GameObject.Find("object_top_move").transform.localPosition = new Vector3(45f + leftMove - 24f + tmp, GameObject.Find("object_top_move").transform.localPosition.y, GameObject.Find("object_top_move").transform.localPosition.z);
			GameObject.Find("object_bottom_move").transform.localPosition = new Vector3(45f + leftMove - 24f + tmp, GameObject.Find("object_bottom_move").transform.localPosition.y, GameObject.Find("object_bottom_move").transform.localPosition.z);
		}
		else
		{
			scrollBarConversation.SetActive(false);
			scrollBar.SetActive(true);
			tempObject1.transform.localScale = new Vector3(ScrollBarBackScaleX, tempObject1.transform.localScale.y, GameObject.Find("ScrollBarBackTop").transform.localScale.z);
			tempObject2.transform.localScale = new Vector3(ScrollBarBackScaleX, tempObject2.transform.localScale.y, GameObject.Find("ScrollBarBackBottom").transform.localScale.z);
			float bg_scale = 90f + tempObject1.transform.localScale.x;
			float bg_all_scale = spriteBgTop.transform.localScale.x;
			float tmp = (bg_all_scale - bg_scale) / 2;
			GameObject.Find("object_top_move").transform.localPosition = new Vector3(0f + leftMove - 24f + tmp, GameObject.Find("object_top_move").transform.localPosition.y, GameObject.Find("object_top_move").transform.localPosition.z);
			GameObject.Find("object_bottom_move").transform.localPosition = new Vector3(0f + leftMove - 24f + tmp, GameObject.Find("object_bottom_move").transform.localPosition.y, GameObject.Find("object_bottom_move").transform.localPosition.z);
		}
		
		BackgroundBottomHidden.SetActive(false);
        BackgroundTopHidden.SetActive(false);
        // Type "A" swaps the heights of the two right-side objects, so the learner's side is
        // always placed in the same screen position.
        if (ConversationType == "A")
        {
            GameObject.Find("object_right_top").transform.localPosition = new Vector3(GameObject.Find("object_right_top").transform.localPosition.x, ConversationBottomY, GameObject.Find("object_right_top").transform.localPosition.z);
            GameObject.Find("object_right_bottom").transform.localPosition = new Vector3(GameObject.Find("object_right_bottom").transform.localPosition.x, ConversationTopY, GameObject.Find("object_right_bottom").transform.localPosition.z);
        }
        else
        {
            GameObject.Find("object_right_top").transform.localPosition = new Vector3(GameObject.Find("object_right_top").transform.localPosition.x, ConversationTopY, GameObject.Find("object_right_top").transform.localPosition.z);
            GameObject.Find("object_right_bottom").transform.localPosition = new Vector3(GameObject.Find("object_right_bottom").transform.localPosition.x, ConversationBottomY, GameObject.Find("object_right_bottom").transform.localPosition.z);
        }
        
		//================================ Gauge Setting
        scrollBarConversation.GetComponent<UISlider>().sliderValue = 0f;
        scrollBar.GetComponent<UISlider>().sliderValue = 0f;
		//================================ Gauge End
		
		read_show_state = false;
        sentence_show_state = false;

        // Resets the popup buttons before GameSetting refreshes the toggle sprites from
        // preferences.
        GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("DestroyPopWindowInit"); // 버튼 초기화
        GameSetting();
    }
    /// <summary>
    /// 데이터를 불러온다
    /// </summary>
    private void getSentenceData()
    {
        // Started by name so that StopAllCoroutines in SpeakingInit and elsewhere can cancel a
        // pending request.
        StartCoroutine("initSceneData");
    }

    /// <summary>
    /// Requests tp4001 with goods, chapter, country and, for missions, mission_seq. A "0000" result
    /// stores the chapter info and profile and hands the list to SetDataList.
    /// </summary>
    IEnumerator initSceneData()
    {
        StartCoroutine("StartIndicator");
		// Set before the request, so ContentsSoundPlay shows the ReadyGo intro if it runs before
		// the list has been handled.
		ReadyGoStatus = true;
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", goods_code);
        ht_input.Add("chapter_code", chapter_code);
        ht_input.Add("country_code",ValueManager.getInstance.OnCountryCode);
		if(MissionYN.Equals("Y"))
		{
        	ht_input.Add("mission_seq", mission_seq);
		}
        WWW www = WWWFactory.create("tp4001", ht_input); // 프로토콜 입력
		WWWRetry wwwRetry = new WWWRetry(www, "tp4001", ht_input); // 프로토콜
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
		// After the retry wrapper finishes, its WWW is the request whose outcome is checked below.
		www = wwwRetry.WWW;

        if (!String.IsNullOrEmpty(www.error))
        {
        	StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
			// The popup is shown first; the throw then ends this coroutine, so no list is
			// processed.
			throw new Exception(www.error);
		}
		StartCoroutine("StopIndicator");
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

		if(ht_output["result_code"].ToString().Equals("0000"))
		{
			htChapterInfo = (Hashtable)ht_output["chapter_info"];
			if(ht_output["profile"]!=null)
			{
				htMyProfile = (Hashtable)ht_output["profile"];
                if (htMyProfile["member_image"] != null)
                {
                    GameObject.Find("member_image").BroadcastMessage("LoadTextureFromFileOrWWW", htMyProfile);
                }
			}
			if(ht_output["list"]!=null)
			{
                // Only when the saved language is Arabic is each translation converted in place; a
                // missing value becomes an empty string before conversion.
                if(PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
                {
                    foreach (Hashtable ht in ht_output["list"] as IList)
                    {
                        ht["l_trans_sent_kr"] = (ht.getObject("l_trans_sent_kr", string.Empty) ?? string.Empty).ToString().ConvertToArabic();
                    }
                }
				// SendMessage calls SetDataList at once, within this same frame.
				this.SendMessage("SetDataList", ht_output["list"]);
			}
		}
		else
		{
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
		}
    }
    /// <summary>
    /// 데이터 리스트 셋팅
    /// </summary>
    /// <param name="list"></param>
    private void SetDataList(IList list)
    {
    	if(list.Count == 0)
    	{
    		OnShowPopupNoData("COM_MSG_CONTENTS_ERROR");
    		return;
    	}
    	
        question_idx = 0;
        int iCount = 0;
    	bool checkNowcode = false; // 비활성화
        ArrData = new ArrayList();
        
        string interactive = "A"; // 대화모둗 인격을 바꾸어가며 진행한다.
        ConversationMode = "0";
        ConversationType = "";
        
        //mission yn
        if(MissionYN.Equals("Y"))
        {
        	// Missions keep only entries with pass_yn "N". When none are left, the mission counts
        	// as cleared and the full list is replayed.
        	ArrayList nomalList = new ArrayList();
        	foreach (Hashtable ht in list)
			{
				if(ht["pass_yn"].ToString().Equals("N"))
				{
					// list[iCount] is the same entry as ht, because iCount tracks the loop
					// position.
					nomalList.Add(list[iCount] as Hashtable);
				}
				iCount++;
			}
			IList tmp_missionlist;
			if(nomalList.Count == 0)
			{
				missionClear = true;
				tmp_missionlist = list;
			}
			else
			{
				tmp_missionlist = nomalList;
			}
			iCount = 0;
			foreach (Hashtable ht in tmp_missionlist)
			{
				ArrData.Add(tmp_missionlist[iCount] as Hashtable);
                // The start index is the first entry whose chap_sent_cd matches the selected
                // sentence_code, or, without one, the first not yet passed or completed. If
                // nothing matches, the index stays 0; for example, complete_yn of Y, Y, N, N
                // starts at 2.
                if (sentence_code == string.Empty)
                {
                    if (checkNowcode == false && ht["pass_yn"].ToString() == "N")
                    {
                    	question_idx = iCount; // 클리어 안한 정답을 할당
                        checkNowcode = true;
                    }
                }
                else
                {
                    if (checkNowcode == false && ht["chap_sent_cd"].ToString() == sentence_code)
                    {
                        question_idx = iCount; // 클리어 안한 정답을 할당
                        checkNowcode = true;
                    }
                }
                iCount++;
			}
        }
        else
        {
			foreach (Hashtable ht in list) // TP-4010 LIST가 몇개인지를 리턴수만큼 돌린다.
			{
				ArrData.Add(list[iCount] as Hashtable);
	            if (sentence_code == string.Empty) 
	            {
	                if (checkNowcode == false && ht["complete_yn"].ToString() == "N")
	                {
	                	question_idx = iCount; // 클리어 안한 정답을 할당
	                    checkNowcode = true;
	                }
	            }
	            else
	            {
	                if (checkNowcode == false && ht["chap_sent_cd"].ToString() == sentence_code)
	                {
	                    question_idx = iCount; // 클리어 안한 정답을 할당
	                    checkNowcode = true;
	                }
	            }
	            // Only non-mission lists are checked for an interactive "B" entry, so missions
	            // never enter conversation mode.
	            if(ht.getObject("interactive","A").ToString() == "B")
	            {
	            	interactive = "B";
	            }
	            iCount++;
			}
        }

        if (interactive == "B")
        {
            ConversationMode = "1";
        }

        if (ConversationMode == "1")
        {
            conversation_icon_a.SetActive(true);
        	conversation_icon_b.SetActive(true);
        	
            int getTime = 0;
			// HashData is still the entry from before this list was stored, because
			// setSentenceData assigns it afterwards. The seconds passed here follow that entry's
			// upload_mp3_yn.
			if(HashData.get("upload_mp3_yn", "N").Equals("Y"))
			{
				// For example, LimitSecond 40 gives (int)(60 × 1.3 / 10) = (int)7.8 = 7 seconds.
				getTime = (int)(((LimitSecond+20f) * 1.3f) / 10f);
			}
			else
			{
				getTime = (int)((LimitSecond * 1.3f) / 10f);
			}
            GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowConversationWindow", getTime);
        }
        else
        {
            ReadyGoObject = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
            // The label uses whatever chapter_no currently holds.
            ReadyGoObject.GetComponent<ReadyGoInit>().setLabel(chapter_no, htChapterInfo.getObject("chapter_name", string.Empty).ToString());
			// Cleared so the next ContentsSoundPlay plays the sample directly instead of creating
			// another intro.
			ReadyGoStatus = false;
        }
    }

    /// <summary>
    /// Fired when the ReadyGo intro finishes: removes the intro and starts the current sentence.
    /// </summary>
    private void ReadyGoEnd(object sender, System.EventArgs e)
    {
        if (ReadyGoObject != null)
        {
            Destroy(ReadyGoObject);
            ReadyGoObject = null;
        }
        setSentenceData();
    }

    /// <summary>
    /// Starts the sentence at question_idx, or finishes the run when the index has passed the end
    /// of ArrData.
    /// </summary>
    private void setSentenceData()
    {
    	_runtime.Start();
    	MP3Player.Stop();
    	// Re-attaches the MP3Player handlers that SpeechSaveComplete removes after a pass.
    	Mp3PlayerEvent();
        if (ArrData.Count <= question_idx)
        {
        	// At the end of a mission that is not yet cleared, the list is fetched again, and the
        	// pass_yn filter brings back only the sentences still unpassed. For example, 3
        	// unpassed sentences of which 2 were passed reload as a list of 1.
        	if(MissionYN.Equals("Y"))
        	{
	        	if(missionClear.Equals(true))
	        	{
	        		CommonFunction.MissionChapterListGo();
	        	}
	        	else
	        	{
	        		missionRestart = true;
	        		getSentenceData();
	        	}
        	}
        	else
        	{
        		// At the end of an ordinary run, control goes to the chapter-clear screen.
        		_commonFunction.ChapterClearGo();
        	}
        	return;
        }
		//================================ Gauge Setting
        scrollBarConversation.GetComponent<UISlider>().sliderValue = 0f;
        scrollBar.GetComponent<UISlider>().sliderValue = 0f;
		//================================ Gauge End
		RecordCount = 1; // 초기화
        progressbarValue = 0f;
        // setSentenceData uses TimeGaugeController without the null check that SpeakingInit
        // applies.
        TimeGaugeController.SendMessage("ReStartTimeGauage"); // 리셋
        HashData = ArrData[question_idx] as Hashtable;
        
        GameDataSetting();

		txt_contents.enabled = false;
		SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
		txt_contents_bottom.enabled = false;
		SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
		// Every panel is hidden before SpeakingWordPanelAdd decides how this sentence starts.
		SpeakingWordPanelAdd();
    }

    /// <summary>
    /// Missions always label the intro "1"; other runs use chapter_number, defaulting to "1". Any
    /// existing intro object is destroyed first, so only one exists at a time.
    /// </summary>
    private void SetDataChapterInfo(Hashtable data)
    {
    	if(MissionYN.Equals("Y"))
		{
	        chapter_no = "1";
		}
		else
		{
        	chapter_no = htChapterInfo.getObject("chapter_number", "1").ToString();
		}
        if (ReadyGoObject != null)
        {
            Destroy(ReadyGoObject);
            ReadyGoObject = null;
        }
        ReadyGoObject = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
        ReadyGoObject.GetComponent<ReadyGoInit>().setLabel(chapter_no, htChapterInfo.getObject("chapter_name", string.Empty).ToString());
    }
    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));//부드럽게 동작
    }
    private void StopIndicator()
    {
        LoadingManager.IndicatorStop();
	}
	/// <summary>
	/// The alert's OK sends GotoLibrary to this object.
	/// </summary>
	void OnShowPopupNoData(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name" , "Prefabs/AlertWindowController",
            "Event_OK_Target" , this.gameObject,
            "Event_OK_Message", "GotoLibrary",
            "Set_Label", msg
        ));
    }
    private void GotoLibrary()
    {
    	if(SceneManager.getInstance() != null)
    	{
    		SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
    	}
    }
    /// <summary>
    /// 현재의 데이터를 가지고 있는다.
    /// </summary>
    private void GameDataSetting()
    {
        Hashtable ht = new Hashtable();
        ht["GameName"] = "Listening & Speaking";
        ht["NowChapterNumber"] = (question_idx + 1).ToString();
        ht["TotalChapterNumber"] = ArrData.Count.ToString();
        ht["ChapterName"] = goods_name;
        ht["GameMode"] = "Basic";

        ht["chapter_code"] = chapter_code; // 전체교재코드
        ht["chap_serv_type"] = "3"; // 서비스 번호
        ht["goods_code"] = goods_code; // 교재코드
        ht["chap_sent_cd"] = HashData["chap_sent_cd"].ToString(); // 챕터 문장 코드
        Study_TimeGauage_Manager.ht_label_setting = ht;
    }
    /// <summary>
    /// 버튼 설정
    /// </summary>
    private void GameSetting()
    {
        string PlayerPrefsVar = PlayerPrefs.GetString("read_show");
        UISprite UISpriteName = (GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>()) as UISprite;
        if (PlayerPrefsVar == "0")
        {
            UISpriteName.spriteName = UISpriteName.spriteName.Replace("_on","_off");
        }
        else
        {
        	UISpriteName.spriteName = UISpriteName.spriteName.Replace("_off", "_on");
        }

        PlayerPrefsVar = PlayerPrefs.GetString("sentence_show");
        UISpriteName = (GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>()) as UISprite;
        if (PlayerPrefsVar == "0")
        {
            UISpriteName.spriteName = UISpriteName.spriteName.Replace("_on", "_off");
        }
        else
        {
            UISpriteName.spriteName = UISpriteName.spriteName.Replace("_off", "_on");
        }
    }
    /// <summary>
    /// 영어 대사와 해석을 보여준다.
    /// </summary>
    private void SpeakingReadShow()
    {
        StartCoroutine("CoroutineSpeakingReadShow");
    }

    /// <summary>
    /// Places the English sentence in both labels, then decides which panels to show. The top panel
    /// and label belong to lines the learner hears. The bottom panel and label belong to the
    /// learner's own line and show only once isSoundPlayEnd is true, after the countdown.
    /// </summary>
    IEnumerator CoroutineSpeakingReadShow()
    {
        GameSetting();

        GameObject.Find("btn_play").collider.enabled = false;
        GameObject.Find("btn_play").GetComponentInChildren<UISprite>().enabled = false;

        ListenExplain.SetActive(false);
        txt_contents.enabled = false;
        SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
        txt_contents_bottom.enabled = false;
        SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
        txt_contents.text = HashData["eng_sentence"].ToString();
        txt_contents_bottom.text = HashData["eng_sentence"].ToString();

        if (PlayerPrefs.GetString("read_show") == "1")
        {
            read_show_state = true;
            if (ConversationMode == "1")
            {
                // For example, with ConversationType "B", a "B" entry (the learner's line) reveals
                // the bottom translation only after the countdown, while an "A" entry shows the
                // top translation at once.
                if (ConversationType == "B")
                {
                    if (HashData["interactive"].ToString() == "B")//상대방
                    {
                        if (isSoundPlayEnd)
                        {
                            SpeakingWordPanel.GetComponent<UIPanel>().enabled = true;
                        }
                    }
                    else
                    {
                        SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = true;
                    }
                }
                else if (ConversationType == "A")
                {
                    if (HashData["interactive"].ToString() == "A")//상대방
                    {
                        if (isSoundPlayEnd)
                        {
                            SpeakingWordPanel.GetComponent<UIPanel>().enabled = true;
                        }
                    }
                    else
                    {
                        SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = true;
                    }
                }
            }
            else
            {
                SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = true;
            }
        }

        if (PlayerPrefs.GetString("sentence_show") == "1")
        {
            sentence_show_state = true;
            if (ConversationMode == "1")
            {
                if (ConversationType == "B")
                {
                    if (HashData["interactive"].ToString() == "B")//상대방
                    {
                        if (isSoundPlayEnd)
                        {
                            txt_contents_bottom.enabled = true;
                        }
                    }
                    else
                    {
                        txt_contents.enabled = true;
                    }
                }
                else if (ConversationType == "A")
                {
                    if (HashData["interactive"].ToString() == "A")//상대방
                    {
                        if (isSoundPlayEnd)
                        {
                            txt_contents_bottom.enabled = true;
                        }
                    }
                    else
                    {
                        txt_contents.enabled = true;
                    }
                }
            }
            else
            {
                // Outside conversation mode the sentence is always shown on top, and the bottom
                // copy appears only after the countdown.
                txt_contents.enabled = true;
	            if(isSoundPlayEnd)
	            {
	                txt_contents_bottom.enabled = true;
	            }
            }
        }
        // In the tutorial, the top sentence label is replaced by localized tutorial text whenever
        // the translation toggle is on.
        if(tutorialMode && PlayerPrefs.GetString("read_show") == "1")
		{
			UILocalize lcTutoTexts = txt_contents.GetComponent<UILocalize>();
	        lcTutoTexts.key = "TUTO_LNS_MSG_CONTENTS";
	        lcTutoTexts.Localize();
		}
        yield return null;
    }
    /// <summary>
    /// 사운드 플레이(OnComplete에서 호출 됨), 녹음안하고 테스트는 여기서 확인
    /// </summary>
    private void ContentsSoundPlay()
    {
    	try
    	{
	        interfase_IMicrophoneHelper.RecordingStop(); //pitch 문제로 안들리는 문제
	        _commonFunction.SpeakingSoundStop();     // 만일을 대비해서
	
	        if (ReadyGoStatus)
	        {
				if(MissionYN.Equals("Y"))
				{
			        chapter_no = "1";
				}
				else
				{
		        	chapter_no = htChapterInfo.getObject("chapter_number", "1").ToString();
	        	}
	            if (ReadyGoObject != null)
	            {
	                Destroy(ReadyGoObject);
	                ReadyGoObject = null;
	            }
	            ReadyGoObject = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
	            ReadyGoObject.GetComponent<ReadyGoInit>().setLabel(chapter_no, htChapterInfo.getObject("chapter_name", string.Empty).ToString());
	            ReadyGoStatus = false;
	        }
	        else
	        {
	        	ContentsSoundPlayGO();
	        }
    	}
    	catch (Exception) { }
    }
    
    /// <summary>
    /// Resets the scene, builds the sample's local path and either reports a missing file or starts
    /// playback. Non-tutorial playback continues in OnOpenFinished once MP3Player has opened the
    /// file.
    /// </summary>
    private void ContentsSoundPlayGO()
    {
    	SpeakingInit(); // 샘플1 시간 추가
        SoundPlayFlag = true;
        string tmpSoundNM = Path.GetFileName(HashData["sound_nm"].ToString()); // 경로에서 파일명 빼기
        // Only the file name of sound_nm is kept; for example, "dir/x.mp3" with goods_code "G1"
        // resolves to contentsRootPath + "G1" + separator + "x.mp3".
        string strFullPath = Consts.contentsRootPath + goods_code + Path.DirectorySeparatorChar + tmpSoundNM;
		if(tutorialMode)
		{
		}
		else if(!File.Exists(strFullPath))//오프라인인 경우
		{
			// The popup's OK sends OnSoundErrorNextPlay, which reports the missing file and
			// returns to the library.
			OnShowPopup("COM_MSG_MP3_ERROR"); // mp3 가 존재하지 않을 경우 다시 시도해 볼까요? 다음으로 넘어갈까요?
			return;
		}
		
		SpeakingReadShow();
        // In conversation mode, the line whose interactive equals ConversationType is the
        // learner's, so it is not played, and the side being recorded is covered by a hidden
        // background.
        if (ConversationMode == "1")
        {
            if (ConversationType == "B")
            {
                if (HashData["interactive"].ToString() == "B")
                {
                    SoundPlayFlag = false;
                    BackgroundTopHidden.SetActive(true);
                }
                else
                {
                    SoundPlayFlag = true;
                    BackgroundBottomHidden.SetActive(true);
                }
            }
            else
            {
                if (HashData["interactive"].ToString() == "A")
                {
                    SoundPlayFlag = false;
                    BackgroundBottomHidden.SetActive(true);
                }
                else
                {
                    SoundPlayFlag = true;
                    BackgroundTopHidden.SetActive(true);
                }
            }
        }

		if(tutorialMode)
		{
            SampleSource = SoundManager.PlaySound(Sound.TUT_LS_DICT);
			if(SampleSource != null)
			{
				// The built-in tutorial clip sets LimitSecond to its length × 10 + 10; for
				// example, a 3 s clip gives 40, so the progress loop runs for 4 s.
				LimitSecond = SampleSource.clip.length * 10+10;
				SampleSource.Play(); // 샘플 출력
			}
            
			UISprite soundBackground = (GameObject.Find("btn_sound_Background").GetComponent<UISprite>()) as UISprite;
			if (soundFlag == false)
			{
				soundFlag = true;
				soundBackground.spriteName = soundBackground.spriteName.Replace("_off", "_on");
			}
			else if(soundFlag == true)
			{
				soundFlag = false;
				soundBackground.spriteName = soundBackground.spriteName.Replace("_on", "_off");
				ContentsSoundStop();
				return;
			}
			StartCoroutine("PlayingMpSampleSoundAndSetting");
		}
		else
		{
			MP3Player.Open(strFullPath);
		}
	}
	/// <summary>
	/// 튜토리얼 단계
	/// </summary>
	/// <returns></returns>
	IEnumerator PlayingMpSampleSoundAndSetting()
    {
    	ListenTime = (LimitSecond / 10);
    	nowTime = 0;
    	float fill = 0f;
    	while(nowTime < ListenTime)
    	{
    		fill = Mathf.Lerp(0.03f, 1.0f, nowTime / ListenTime);
        	nowTime += Time.deltaTime;

			scrollBarConversation.SetActive(false);
			scrollBar.SetActive(true);
			scrollBar.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
			scrollBar.transform.Find("ProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
            yield return null;
        }
        GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("SetMessage");
    }
    /// <summary>
    /// 샘플 재생
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayingMpSoundAndSetting()
    {
    	ListenTime = MP3Player.Length; //샘플 재생
    	nowTime = 0;
    	float fill = 0f;
    	while(nowTime < ListenTime)
    	{
    		fill = Mathf.Lerp(0.03f, 1.0f, nowTime / ListenTime);
        	nowTime += Time.deltaTime;
        	
        	if(ConversationMode == "1")
        	{
				scrollBarConversation.SetActive(true);
				scrollBar.SetActive(false);
				scrollBarConversation.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
				scrollBarConversation.transform.Find("ProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
        	}
        	else
        	{
				scrollBarConversation.SetActive(false);
				scrollBar.SetActive(true);
				scrollBar.GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
				scrollBar.transform.Find("ProgressbarIcon").GetComponent<Progressbar>().SendMessage("UpdateProgressbar", fill);
        	}
            yield return null;
        }
       	if(ConversationMode == "1")
       	{
       		question_idx++;
       		progressbarValue = 0f;
        	setSentenceData();
       	}
        else
        {
        	if(tutorialMode == false)
        	{
        		StartCoroutine("RecordStart");
        	}
        	else
        	{
			    GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("SetMessage");
        	}
        }
    }
    
    /// <summary>
    /// Sets the sound button back to off, clears the recording timer and begins the countdown
    /// coroutine.
    /// </summary>
    private void RecordStart()
    {
        UISprite soundBackground = (GameObject.Find("btn_sound_Background").GetComponent<UISprite>()) as UISprite;
        soundFlag = false;
        soundBackground.spriteName = soundBackground.spriteName.Replace("_on", "_off");

    	fNowTime = 0;
    	StartCoroutine("SpeakingNumberStartGo"); // 불릴 곳 여기
    }

    /// <summary>
    /// Waits 0.5 s, covers the top panel outside conversation mode, shows 3, 2 and 1 for 0.45 s
    /// each, and starts recording one second later, about 2.85 s after the start.
    /// </summary>
    IEnumerator SpeakingNumberStartGo()
    {
        yield return new WaitForSeconds(0.5f);
        if (ConversationMode != "1")
        {
            BackgroundTopHidden.SetActive(true);
            BackgroundBottomHidden.SetActive(false);
        }
        
        Sound_EFF_STU_SP_STRT_BEE = SoundManager.PlaySound(Sound.EFF_STU_SP_3_2_1);
        for (int i = 3; i > 0; i--)
        {
            SpeakingStart.enabled = true; // 3,2,1 고
            SpeakingStart.spriteName = "img_text_" + i.ToString();
            SpeakingStart.MakePixelPerfect();
            yield return new WaitForSeconds(0.45f);
            SpeakingStart.enabled = false; // 3,2,1 고
        }
        // Set before the final second, so text tied to the learner's line can show as recording
        // begins.
        isSoundPlayEnd = true;
        yield return new WaitForSeconds(1.0f);
        SpeechRecordStart(); // 녹음 시작
    }
    
    /// <summary>
	/// 스피치 레코드 시작
	/// </summary>
	private void SpeechRecordStart()
    {
        RecordPlayCompleteFlag = false;
        if (interfase_IMicrophoneHelper.GetMicCheck())
        {
        	int getTime = 0;
			if(HashData.get("upload_mp3_yn", "N").Equals("Y")) // 마이 팝 녹음용 1.3:10초 LimitSecond 40:400초 // 여기가 게이지
			{
				getTime = (int)(((LimitSecond+20f) * 1.3f) / 10f);
			}
			else
			{
				getTime = (int)((LimitSecond * 1.3f) / 10f);
			}
			interfase_IMicrophoneHelper.Recording(getTime); // Recording
        }
        ContentsRecordingSoundPlay();
    }

    /// <summary>
    /// 사운드 플레이(OnComplete에서 호출 됨) // 녹음
    /// </summary>
    private void ContentsRecordingSoundPlay()
    {
    	
		if (HashData.get("upload_mp3_yn", "N").Equals("Y")) // 마이 팝 녹음용 1.3:10초 LimitSecond 40:400초
		{
        	Study_TimeGauage_Manager.fTotalTime = ((LimitSecond+20f) * 1.3f) / 10f;
		}
		else
		{
			Study_TimeGauage_Manager.fTotalTime = (LimitSecond * 1.3f) / 10f;
		}
    	
        TimeGaugeController.SendMessage("JustDeclineTimeGauage"); // 게이지 타임
        //=======================================
        progressbarValue = 0f;
		
		if (PlayerPrefs.GetString("sentence_show") == "1")
        {
            txt_contents_bottom.enabled = true;
        }
		// In conversation mode the bottom translation also appears for the take when its toggle is
		// on.
		if (ConversationMode == "1" && PlayerPrefs.GetString("read_show") == "1")
        {
            SpeakingWordPanel.GetComponent<UIPanel>().enabled = true;
        }
	
        if (HashData.get("upload_mp3_yn", "N").Equals("Y")) // 마이 팝 녹음용 1.3:10초 LimitSecond 40:400초
		{
        	fNowTime = ((LimitSecond+20f) * 1.3f) / 10f;
		}
		else
		{
			fNowTime = (LimitSecond * 1.3f) / 10f;
		}
		
        StartCoroutine("RecordingTimeStart"); // 게이지 타임
    }
    /// <summary>
    /// 녹음 이후 타임 게이지
    /// </summary>
    /// <returns></returns>
    IEnumerator RecordingTimeStart()
    {
        // Counts down from the recording length set in ContentsRecordingSoundPlay.
        while (fNowTime > 0)
        {
            fNowTime -= Time.deltaTime;
            // Seconds come from the integer part of the float, so 12.7 shows as "12"
            // (after setYearDate formatting) and the tenths label shows "7".
            txt_game_timer_sec.text = _commonFunction.setYearDate((int)fNowTime);
            txt_game_timer_mile.text = ((int)(Mathf.Abs(fNowTime) * 10f) % 10).ToString();
            yield return null;
        }
        // When the countdown passes zero, the loading indicator is shown while the take is saved
        // and judged. The tenths label uses the absolute value so a last frame such as −0.016
        // still shows 0.
        StartCoroutine("StartIndicator");
    }
    /// <summary>
    /// 녹음 실패
    /// </summary>
    /// <returns></returns>
    IEnumerator FunctionLifeMinus()
    {
        GameObject.Find("btn_read_show").collider.enabled = false;
        GameObject.Find("btn_sentence_show").collider.enabled = false;
        GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = false;
        GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = false;
        if (Study_TimeGauage_Manager.iLifeCount > 1)
        {
            GameObject M_Life = Instantiate(Resources.Load("Prefabs/Study_Time_Gauage_Minus_Life")) as GameObject;
            GameObject MLifeParent = GameObject.Find("SpeakingLifeMinus");
            M_Life.transform.parent = MLifeParent.transform;
            M_Life.transform.localScale = Vector3.one;
            M_Life.transform.localPosition = new Vector3(0, 0, -2);
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
        }
        yield return new WaitForSeconds(2.0f);
        if(tutorialMode == true)
		{
			SpeakingInit();
        	GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("tutorialRecordRestart");
		}
		else
		{
	        GameObject.Find("btn_read_show").collider.enabled = true;
	        GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = true;
	        GameObject.Find("btn_sentence_show").collider.enabled = true;
	        GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;
	        ConversationModeAStart();
		}
    }
    /// <summary>
    /// 녹음 파일 저장
    /// </summary>
    private void SpeechRecordSave()
    {
		// Looks the indicator up by name, so a second one is not started when one is already
		// showing.
		if(GameObject.Find("LoadingIndicatorController") == null) // 로딩창이 업으면 실행
		{
			StartCoroutine("StartIndicator");
		}
		// Plays the take back for the same whole-second length it was recorded with.
		// SpeechRecordPlayComplete later reports the end of playback.
		if(interfase_IMicrophoneHelper.GetMicCheck()) // 마이크 녹음 종료
		{
			if(HashData.get("upload_mp3_yn","N").Equals("Y")) // 마이 팝 녹음용 1.3:10초 LimitSecond 40:400초
			{
				interfase_IMicrophoneHelper.Recording_Play((int)(((LimitSecond+20f) * 1.3f) / 10f)); // RecordingPlay
			}
			else
			{
				interfase_IMicrophoneHelper.Recording_Play((int)((LimitSecond * 1.3f) / 10f)); // RecordingPlay
			}
		}
		string folder = "record";
		string record_path = Consts.contentsRootPath + folder;
		if (!Directory.Exists(record_path))
		{
			Directory.CreateDirectory(record_path);
		}
		string record_file = HashData["chap_sent_cd"].ToString()+"_";
		record_file += String.Concat(DateTime.Now.Year);
		record_file += _commonFunction.setYearDate(DateTime.Now.Month);
		record_file += _commonFunction.setYearDate(DateTime.Now.Day);
		record_file += _commonFunction.setYearDate(DateTime.Now.Hour);
		record_file += _commonFunction.setYearDate(DateTime.Now.Minute);
		record_file += _commonFunction.setYearDate(DateTime.Now.Second);
		// The name is chap_sent_cd and "_", then the year followed by month, day, hour, minute and
		// second, each passed through setYearDate, then "_", RecordCount and ".wav".
		record_file = record_file + "_" + RecordCount.ToString() + ".wav";
		
		WaveHelper.MicToWaveSave(record_path, record_file, interfase_IMicrophoneHelper.SilenceGapAudioClip(), true);
		string _WAV_FilePath = record_path + Path.DirectorySeparatorChar + record_file;
		// Nothing is posted unless WaveHelper actually wrote the file.
		if(File.Exists(_WAV_FilePath)) //WWW가 없어 파일에서 로드 후 사용
		{
			string strSentenceShow = "y"; // 대사 유무에 사용 (y/n*다른 파일명도 있음:로그로 확인하자)
			string strReadShow = "y"; // 번역 유무에 사용 (y/n*다른 파일명도 있음:로그로 확인하자)
	        if (sentence_show_state == false)
	        {
	            strSentenceShow = "N";
	        }
	        if (read_show_state == false)
	        {
	            strReadShow = "N";
	        }
	        
			// The whole file is read into memory and attached as the form's "file" field.
			FileStream fileStream = new FileStream(record_path + Path.DirectorySeparatorChar + record_file, FileMode.Open, FileAccess.Read);
			byte[] byteTexture = new byte[fileStream.Length];
			fileStream.Read(byteTexture, 0, byteTexture.Length);	
			fileStream.Close();
			
			WWWForm postParameters = new WWWForm();
            postParameters.AddField("filename", record_file);
            postParameters.AddField("fileformat", "zip");
            postParameters.AddBinaryData("file", byteTexture, record_file, "sound/wav");
            // The tutorial posts fixed codes; the chap_sent_cd sent here is the same value
            // setToturialData stores in its single entry.
            if(tutorialMode)
            {
            	postParameters.AddField("goods_code", "P000000039");
            	postParameters.AddField("chapter_code", "C000003844");
            	postParameters.AddField("chap_sent_cd", "C000003848");
            }
            else
            {
            	postParameters.AddField("goods_code", goods_code);
            	postParameters.AddField("chapter_code", chapter_code);
            	postParameters.AddField("chap_sent_cd", HashData["chap_sent_cd"].ToString());
				if(MissionYN.Equals("Y"))
				{
	           		postParameters.AddField("mission_seq", mission_seq);
           		}
            }
            postParameters.AddField("hint_yn", strSentenceShow);
            postParameters.AddField("explain_yn", strReadShow);
			// Stopping the calculator here fixes the study time reported for this take.
			postParameters.AddField("run_time", _runtime.Stop());
            
            StartCoroutine("SpeechSaveComplete", postParameters); // FilePath를 받음
       	}
    }
    /// <summary>
    /// Posts the take, then waits until playback of the recording has finished before acting on the
    /// result. That wait polls every 0.2 s for up to 10,000 rounds, about 2,000 s.
    /// </summary>
    IEnumerator SpeechSaveComplete(WWWForm postParameters)
	{
		WWW www = WWWFactory.createRecord("tp4020", postParameters);
		WWWRetry wwwRetry = new WWWRetry(www, "tp4020", postParameters);
		yield return StartCoroutine(WWWFactory.isCreateRecordResult(wwwRetry));
		www = wwwRetry.WWW;

        if (!String.IsNullOrEmpty(www.error))
        {
        	StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
			// As in initSceneData, the popup is shown and the throw ends this coroutine.
			throw new Exception(www.error);
		}
		hashResult = JSonUtils.JSONStringToHashtable(www.text);
		
		for (int i = 0; i < 10000; i++)
		{
			// On a server retry the flag is still set from the first playback, so this loop exits
			// immediately.
			if (RecordPlayCompleteFlag)
			{
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		
		isSoundPlayEnd = false;
		StartCoroutine("StopIndicator");
		string result = "N";
		if( hashResult["result_code"].ToString() == "0000" )
		{
			result = hashResult["result_yn"].ToString();
			// A failed take costs a life and a gauge penalty of "-" plus remove_point, or "0" when
			// the response has no remove_point.
			if (result == "N")
			{
				RecordCount++;

				StartCoroutine("FunctionLifeMinus");
				string remove_point = "0";
				if(hashResult["remove_point"]!=null)
				{
					remove_point = "-"+hashResult["remove_point"].ToString();
				}
				TimeGaugeController.SendMessage("JustLostLifeTimeGauage", remove_point);
			}
			else
			{
	            question_idx++;
				// Cancels the gauge timer and other named coroutines. The rest of this step still
				// runs, because nothing yields before the method ends.
				StopAllCoroutines();
				string strFileName = Path.GetFileName(HashData["sound_nm"].ToString());
				string strFullPath = Consts.contentsRootPath + goods_code + Path.DirectorySeparatorChar + strFileName;
		        // Hashtable.Add throws if the response already has a key of the same name, so the
		        // response must not use these keys.
		        hashResult.Add("strFullPath", strFullPath);
		        hashResult.Add("LimitSecond", LimitSecond);
		        hashResult.Add("upload_mp3_yn", HashData.get("upload_mp3_yn", "N"));
		        
		        // Detaches the MP3Player handlers so player events after a pass do not reach this
		        // scene until setSentenceData re-attaches them.
		        MP3Player.OnPlayFinished -= new EventHandler(this.OnPlayFinished);
        		MP3Player.OnOpenFinished -= new EventHandler(this.OnOpenFinished);
        		MP3Player.OnPlayError -= new EventHandler(this.OnPlayError);
		        
	            if(ConversationMode == "1")
	            {
	            	StartCoroutine("ConversationModeResult");
	            }
	            else
	            {
	            	hashResult.Add("member_image", htMyProfile.getObject("member_image", string.Empty).ToString());
	            	
					MP3Player.OnPlayFinished -= new EventHandler(this.OnPlayFinished);
			        MP3Player.OnOpenFinished -= new EventHandler(this.OnOpenFinished);
			        MP3Player.OnPlayError -= new EventHandler(this.OnPlayError);
		            GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowPopWindow", hashResult);
			    }
			    if(tutorialMode == true)
				{
		            GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("tutorialLast"); // 튜토리얼이 마지막으로 갔을 때 수행
				}

			}   
		}
		else
		{
			// Up to two re-saves of the same take; the third non-"0000" response shows a popup
			// whose OK goes to SpeakingSaveFail.
			if(ServerErrorCnt < 2)
			{
				ServerErrorCnt++;
				SpeechRecordSave();
			}
			else
			{
				CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "SpeakingSaveFail", this.gameObject);
			}
		}
	}
	/// <summary>
	/// 스피킹을 저장하지 못한 경우
	/// </summary>
	private void NetworkOKPressed()
	{
		// Reached from the network-failure popup shown by the list request or the save request.
		_commonFunction.NetworkFailMainGo();
	}
	/// <summary>
	/// 스피킹을 저장하지 못한 경우
	/// </summary>
	private void SpeakingSaveFail()
	{
    	// Missions return to the mission chapter list; other runs return to the chapter list.
    	if(MissionYN.Equals("Y"))
		{
	    	CommonFunction.MissionChapterListGo();
	    }
	    else
	    {
			_commonFunction.ChapterListGo();
		}
	}
    /// <summary>
    /// Shows the trimmed word_score on the bottom panel for 2 s, then starts the next sentence.
    /// question_idx was already advanced by the caller.
    /// </summary>
    IEnumerator ConversationModeResult()
    {
    	SpeakingWordPanel.GetComponent<UIPanel>().enabled = false;
        txt_contents.enabled = false;
        SpeakingWordPanelTop.GetComponent<UIPanel>().enabled = false;
        txt_contents_bottom.enabled = false;
    	GameObject.Find("SpeakingWordPanel").GetComponent<UIPanel>().enabled = true;
    	string _score = hashResult.getObject("word_score", string.Empty).ToString().Trim();
    	SpeakingWordPanel.SendMessage("setSpeakingResultLabel", _score);

        yield return new WaitForSeconds(2.0f);
        setSentenceData();
    }

    /// <summary>
    /// 스피치 녹음 파일의 재생이 끝난 이후 사용
    /// </summary>
    private void SpeechRecordPlayComplete()
    {
        // Called by name once playback of the take finishes; it releases the wait in
        // SpeechSaveComplete.
        RecordPlayCompleteFlag = true;
    }
    /// <summary>
    /// 640 * 960에 스피킹 텍스트 정렬
    /// </summary>
    private void SpeakingWordPanelAdd()
    {
    	// The pause button is disabled for the whole tutorial.
    	if(tutorialMode)
    	{
    		GameObject.Find("btnPause").GetComponentInChildren<UnityEngine.BoxCollider>().collider.enabled = false;
    	}
    	else
    	{
    		GameObject.Find("btnPause").GetComponentInChildren<UnityEngine.BoxCollider>().collider.enabled = true;
    	}
    			
		SpeakingWordPanelTop.SendMessage("setLabel", HashData["l_trans_sent_kr"].ToString());
        SpeakingWordPanel.SendMessage("setLabel", HashData["l_trans_sent_kr"].ToString());
        // In conversation mode, no sentence starts until a side is chosen; the window receives the
        // recording length in whole seconds.
        if (ConversationMode == "1" && ConversationType == "")
        {
        	SpeakingInit();
        	int getTime = 0;
			if(HashData.get("upload_mp3_yn", "N").Equals("Y")) // 마이 팝 녹음용 1.3:10초 LimitSecond 40:400초
			{
				getTime = (int)(((LimitSecond+20f) * 1.3f) / 10f);
			}
			else
			{
				getTime = (int)((LimitSecond * 1.3f) / 10f);
			}
            GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowConversationWindow", getTime);
        }
        else
        {
            ConversationModeStart(ConversationType);
        }
    }
    /// <summary>
    /// 컨버세이션모드 시작하는곳
    /// </summary>
    private void ConversationModeStart(string CType)
    {
        ConversationModeGo(CType);
    }
    /// <summary>
    /// Records the chosen side. Outside the tutorial, the sample plays automatically when the
    /// stored SpeakingDateTime is less than a whole day old; otherwise the scene is only reset and
    /// waits. For example, 20 hours gives Days 0 and autoplay, while 30 hours gives Days 1 and no
    /// autoplay. The current time is stored afterwards.
    /// </summary>
    private void ConversationModeGo(string CType)
    {
        ConversationType = CType;
		if(tutorialMode)
		{
			SpeakingInit();
			return;
		}
		else
		{
			if(PlayerPrefs.GetString("SpeakingDateTime") == null || PlayerPrefs.GetString("SpeakingDateTime") == string.Empty)
			{
				SpeakingInit();
			}
			else
			{
		        DateTime _Time = DateTime.Parse(PlayerPrefs.GetString("SpeakingDateTime"));
		        DateTime _NowTime = DateTime.Now;

		        TimeSpan timeSpan = _NowTime - _Time; //년월일.시분초
		        if( timeSpan.Days <= 0 ) //오늘인 경우
		        {
		        	ContentsSoundPlay();
		        }
		        else
		        {
		        	SpeakingInit();
		        }
			}
		}
		PlayerPrefs.SetString("SpeakingDateTime", System.DateTime.Now.ToString());
    }
    /// <summary>
    /// ContentsSoundPlayGO 다시 들을 때 사용함
    /// </summary>
    private void ContentsSoundStop()
    {
    	MP3Player.Stop();
        ContentsSoundPlay();
    }
    /// <summary>
    /// 컨버세이션A모드 시작
    /// </summary>
    private void ConversationModeAStart()
    {
        SpeakingReadShow();
        StartCoroutine("RecordStart");
    }
    /// <summary>
    /// 재생 정지
    /// </summary>
    private void OnClickPause(object sender, System.EventArgs e)
    {
        _runtime.Pause();
        MP3Player.Pause();
        Study_TimeGauage_MinusLife M_Life = GameObject.Find("SpeakingLifeMinus").GetComponentInChildren<Study_TimeGauage_MinusLife>();
        if (M_Life != null)
        {
            Destroy(M_Life.gameObject);
        }
        if(Sound_EFF_STU_SP_STRT_BEE != null)
        {
        	Sound_EFF_STU_SP_STRT_BEE.Pause();
        }
    }
    /// <summary>
    /// Resumes the study-time measurement and the sample that OnClickPause paused.
    /// </summary>
    private void OnClickPauseExit(object sender, System.EventArgs e)
    {
        _runtime.Resume();
        MP3Player.Play();
		if(Sound_EFF_STU_SP_STRT_BEE != null)
        {
        	Sound_EFF_STU_SP_STRT_BEE.Pause();
        }
    }
    private void OnClickHome(object sender, System.EventArgs e)
    {
        MP3Player.Stop();
		if(Sound_EFF_STU_SP_STRT_BEE != null)
        {
        	Sound_EFF_STU_SP_STRT_BEE.Play();
        }
    }
    private void OnClickList(object sender, System.EventArgs e)
    {
        MP3Player.Stop();
    }
    /// <summary>
    /// Restarts the current sentence; question_idx is not changed.
    /// </summary>
    private void OnClickReplay(object sender, System.EventArgs e)
    {
    	_runtime.Stop();
        StopAllCoroutines();
        setSentenceData();
    }
    private void OnClickTutorial(object sender, System.EventArgs e)
    {
    	SpeakingInit();
        GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("GameTutorialStart");
    }
    /// <summary>
    /// When the gauge runs out, the toggle sprites are shown again, playback stops and the scene is
    /// reset to wait for the learner.
    /// </summary>
    private void TimeGauageOver(object sender, System.EventArgs e)
    {
		GameObject.Find("btn_read_show").GetComponentInChildren<UISprite>().enabled = true;
		GameObject.Find("btn_sentence_show").GetComponentInChildren<UISprite>().enabled = true;
        MP3Player.Stop();
        SpeakingInit();
    }
    private void TimeGauageLifeCount(object sender, System.EventArgs e)
    {

    }
    /// <summary>
    /// 튜토리얼 데이터 셋팅
    /// </summary>
    private void setToturialData()
    {
    	conversation_icon_a.SetActive(false);
        conversation_icon_b.SetActive(false);
        ConversationMode = "0";
    	tutorialMode = true;
    	ConversationType = "";
    	TimeGaugeController.SendMessage("ReStartTimeGauage"); // 리셋
    	
    	SpeakingInit();
    	ArrData = new ArrayList();
        HashData = new Hashtable();
    	string getTuto_data = GameObject.Find("txt_tutorial_data").GetComponent<UILabel>().text;
    	HashData.Add("eng_sentence", "I am a student.");
		HashData.Add("l_trans_sent_kr", getTuto_data);
		HashData.Add("sound_nm", "sample.mp3");
		HashData.Add("chap_sent_cd", "C000003848");
		HashData.Add("goods_code", "C000000039");
		HashData.Add("chapter_code", "C000003844");
        ArrData.Add(HashData);
        BoxCollider getbox = GameObject.Find("btn_play").collider as BoxCollider;
        getbox.enabled = false;
        GameObject.Find("btn_play").GetComponentInChildren<UISprite>().enabled = false;
    	SpeakingWordPanelAdd();
    }
	private void TryAgain_Replay(object sender, System.EventArgs e)
    {
		// In the tutorial, a replay is handed to UIRootPanel instead of restarting the sentence.
		if(tutorialMode)
		{
			GameObject.FindGameObjectWithTag("UIRootPanel").SendMessage("TutorialStatus");
			return;
		}
		else
		{
	    	_runtime.Stop();
	        StopAllCoroutines();
	        setSentenceData();
        }
    }
    private void TryAgain_List(object sender, System.EventArgs e)
    {
    	if(MissionYN.Equals("Y"))
		{
	    	CommonFunction.MissionListGo();
	    }
	    else
	    {
	        _commonFunction.ChapterListGo();
        }
    }
    private void TryAgain_Next(object sender, System.EventArgs e)
    {
    	// Next from the tutorial starts the real run through GameStart; otherwise the index
    	// advances, and the end-of-list rules in setSentenceData apply.
    	if(tutorialMode)
		{
			GameStart();
		}
		else
		{
	        question_idx++;
	        setSentenceData();
		}
    }

    /// <summary>
    /// A playback error uses the same popup and report path as a missing file.
    /// </summary>
    void OnPlayError(object sender, System.EventArgs e)
    {
        OnShowPopup("COM_MSG_MP3_ERROR");
    }
    void OnShowPopup(string msg)
    {
         PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name" , "Prefabs/AlertWindowController",
            "Event_OK_Target" , this.gameObject,
            "Event_OK_Message", "OnSoundErrorNextPlay",
            "Set_Label", msg
         ));
    }

    void OnSoundErrorNextPlay()
    {
        StartCoroutine(initErrorReportSend());
    }
    /// <summary>
    /// Reports the missing sound as tp4030 with service type "SP" and an empty sentence code, then
    /// loads the library scene.
    /// </summary>
    IEnumerator initErrorReportSend()
    {
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
        ht_input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());
        ht_input.Add("chap_serv_type", "SP"); // study ks L,S,R,W,I,-,M,O,SP,IR
        ht_input.Add("chap_sent_cd", string.Empty);
        ht_input.Add("division", "S"); // 공통코드 6010 S.SPECIAL / C.CHALLENGE
        ht_input.Add("report_content", "MP3 Not found.");

        WWW www = WWWFactory.create("tp4030", ht_input);
		WWWRetry wwwRetry = new WWWRetry(www, "tp4030", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
        if (!String.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }
        if(SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
        }
    }
    /// <summary>
    /// Runs when MP3Player has opened the sample. It resets and pauses the gauge and sets
    /// LimitSecond from the length with a floor of 30; for example, 2.1 s gives 30 and 4 s gives
    /// 40. It then either goes straight to recording for the learner's line or plays the sample
    /// with its progress bar.
    /// </summary>
    void OnOpenFinished(object sender, System.EventArgs e)
    {
        TimeGauage.SendMessage("ReStartTimeGauage"); // 리셋
        TimeGauage.SendMessage("PauseTimeGauage"); // 게이지 멈춤
        LimitSecond = (MP3Player.Length*10);
        if (LimitSecond < 30.0f)
        {
            LimitSecond = 30.0f;
        }
        if (SoundPlayFlag == false)
        {
            ConversationModeAStart(); // 바로 컨버세이션 모드 시작
            return;
        }

        UISprite soundBackground = (GameObject.Find("btn_sound_Background").GetComponent<UISprite>()) as UISprite;
        if (soundFlag == false)
        {
            soundFlag = true;
            soundBackground.spriteName = soundBackground.spriteName.Replace("_off", "_on");
        }
        else
        {
			if(soundFlag == true)
			{
				soundFlag = false;
				soundBackground.spriteName = soundBackground.spriteName.Replace("_on", "_off");
				ContentsSoundStop();
				return;
			}
		}
		// Text is refreshed before playback so the top panels appear while the sample plays.
		SpeakingReadShow();
        progressbarValue = 0f;
        MP3Player.Play();
        StartCoroutine("PlayingMpSoundAndSetting");
    }
    void OnPlayFinished(object sender, System.EventArgs e)
    {

    }

	/// <summary>
	/// OK target of the NoMic popup: missions return to the mission chapter list, and other runs
	/// load the library scene.
	/// </summary>
	void OKPressed()
	{
    	if(MissionYN.Equals("Y"))
		{
	    	CommonFunction.MissionChapterListGo();
	    }
	    else
	    {
			if(SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
			}
		}
	}
	
	private void NoMic()
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name" , "Prefabs/AlertWindowController",
			"Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
			"Event_OK_Target" , this.gameObject,
			"Event_OK_Message", "OKPressed",
			"Sprite_BG", "Bg_01_SD/img_popup_type03",
			"Set_Label", "STUDY_ERROR_DEF_NOMIC" // 스피킹 학습은 마이크가 꼭 필요합니다. 확인 후 다시 시도해주세요.
		));
	}
	
	/// <summary>
	/// Steps back one sentence but never below index 0.
	/// </summary>
	private void setSentenceDataRetry()
    {
        if (question_idx > 0)
        {
            question_idx--;
        }
    }
    /// <summary>
    /// Pauses the study-time measurement, stops playback, pauses the countdown sound and stops
    /// every coroutine of this component.
    /// </summary>
    private void StopMp3()
    {
        _runtime.Pause();
        MP3Player.Stop();
		if(Sound_EFF_STU_SP_STRT_BEE != null)
        {
        	Sound_EFF_STU_SP_STRT_BEE.Pause();
        }
        StopAllCoroutines(); // CoroutineManager에 쓰지 않고 Coroutine을 사용한것은 모두 중지한다.
    }
    /// <summary>
    /// Stops audio and coroutines, then removes every static event handler this class added. The
    /// static events would otherwise keep references to this destroyed component and call it later.
    /// </summary>
    void OnDestroy()
    {
        _runtime.Stop();
        StopAllCoroutines(); // CoroutineManager에 쓰지 않고 Coroutine을 사용한것은 모두 중지한다.
        
        AudioSource m_Audio = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if (m_Audio != null)
        {
            m_Audio.Stop();
        }
        MP3Player.Stop();

        ReadyGoInit.ReadyGoEnd -= new EventHandler(this.ReadyGoEnd);
        Study_TimeGauage_Manager.OnClickPause -= new EventHandler(this.OnClickPause);
        Study_TimeGauage_Manager.OnClickPauseExit -= new EventHandler(this.OnClickPauseExit);
        Study_TimeGauage_Manager.OnClickReplay -= new EventHandler(this.OnClickReplay);
        Study_TimeGauage_Manager.OnClickHome -= new EventHandler(this.OnClickHome);
        Study_TimeGauage_Manager.OnClickList -= new EventHandler(this.OnClickList);
        Study_TimeGauage_Manager.OnClickTutorial -= new EventHandler(this.OnClickTutorial);
        Study_TimeGauage_Manager.TimeGauageOver -= new EventHandler(this.TimeGauageOver);
        Study_TimeGauage_Manager.TimeGauageLifeCount -= new EventHandler(this.TimeGauageLifeCount);

        Study_TryAgain_Manager.TryAgain_List -= new EventHandler(this.TryAgain_List);
        Study_TryAgain_Manager.TryAgain_Replay -= new EventHandler(this.TryAgain_Replay);
        Study_TryAgain_Manager.TryAgain_Next -= new EventHandler(this.TryAgain_Next);
        
        MP3Player.OnPlayFinished -= new EventHandler(this.OnPlayFinished);
        MP3Player.OnOpenFinished -= new EventHandler(this.OnOpenFinished);
        MP3Player.OnPlayError -= new EventHandler(this.OnPlayError);

		BattleSocketManager.ChangeChannelState(SessionStateType.HOME);

		// Deletes the whole record folder, so all takes saved during the scene are removed when it
		// closes.
		string record_path = Consts.contentsRootPath+"record";
		if (Directory.Exists(record_path))
		{
			CommonFunction.DeleteDirectory(record_path);
		}
    }
}

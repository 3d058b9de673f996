/*
 * Drives one vocabulary mission: LoadData fetches the word list, StartCube lays up to nine words
 * on the cubes and picks the starting word, and AutoPlay zooms the camera onto that cube and opens
 * Study03. StartStudy05 turns the cube to its meaning side and runs letter-picking rounds, then
 * randomly drawn O/X and three-button games, adding 0.5 to fStarCount per stage or game won until
 * five stars post the result. NextSeq moves nextNumber to the next unpassed word, refilling the
 * cubes nine at a time. Static-event handlers hooked in EventRegister are unhooked in OnDestroy.
 */
using System;
using System.Collections;
using UnityEngine;
using com.timecontents.tp.client;

/// <summary>
/// Lives for one scene load: Awake and Init wire up scene objects and start loading, Update feeds
/// keyboard input into the current quiz, and OnDestroy releases sound and event hooks.
/// </summary>
public class VocaMissionController : MonoBehaviour {
	// status Constant 
	private const float VOCA_SPELL_BASIC_SECOND = 0.55f;
	/// <summary>
	/// Lower bound, in seconds, for one third of the life gauge; below it SetTimegaugeTime falls
	/// back to 30 seconds times goods_level.
	/// </summary>
	private const float VOCA_SPELL_MIN_SECOND 	= 10.0f;
	/// <summary>
	/// Extra factor in the gauge length: letters × 0.55 × 13 × goods_level.
	/// </summary>
	private const int 	VOCA_MULTIPLY_NUMBER 	= 13;
	/// <summary>
	/// Seconds taken off the time gauge for a wrong letter in the three-button game; the O/X games
	/// multiply it by the word length.
	/// </summary>
	private const float TIMEGAUGE_MINUS_TIME 	= 1.0f;
	/// <summary>
	/// Duration of the cube and status-button rotation tweens; StartCube also uses it as the depth
	/// factor for a single-line Calbezo label.
	/// </summary>
	private const float CUBE_ROTATION_TIME 		= 0.35f;
	/// <summary>
	/// Game codes passed to randomGame: 1 is the three-button spelling game, 2 the O/X meaning
	/// check, 3 the O/X spelling check.
	/// </summary>
	private const int		SPELL_TYPE_01					= 1;
	private const int		SPELL_TYPE_02					= 2;
	private const int		SPELL_TYPE_03					= 3;
	
	// inspector
	public GameObject grayLayer, statusBtn;
	public UISprite statusSprite;
	public UILabel spell_mean_label, Spell_Answer_Label, Spell_Bg_Label;
	public UIPanel Answer_Panel;
	public UIButton AnswerBtn01, AnswerBtn02, AnswerBtn03;
	public UISlider starSlider;
	public UILabel synonymLabelStudy03, EngDescription, HDescription;
	
	public GameObject TimeGauage_TryAgain;
	public Texture red, yellow, brown, ivory;
	
	// Calbezo Label Top_Bottom Sprite
	public GameObject CalbezoLabelParent_St01, CalbezoMaxWidth_St01;
	public GameObject CalbezoLabelParent_St02, CalbezoMaxWidth_St02;
	public GameObject CalbezoLabelParent_St03, CalbezoMaxWidth_St03;
	public GameObject CalbezoLabelParent_St04_01 , CalbezoLabelParent_St04_02 , CalbezoLabelParent_St04_03 , CalbezoLabelParent_St04_04;
	public GameObject CalbezoMaxWidth_St04;
	public GameObject CalbezoLabelParent_St05, CalbezoMaxWidth_St05;
	public GameObject CalbezoLabelParent_St06, CalbezoMaxWidth_St06;
	
	public UIFont Calbezo_120Font;
	
	// Calbezo Label GameObject
	public GameObject CalbezoLabelParent;
	
	// inner variable
	private UITexture texture;
	/// <summary>
	/// Scene objects looked up by name or tag in Init; later code assumes each of them was found.
	/// </summary>
	private GameObject mainCamera, 
	contentPanel, MainContents, centerCube,
	Study01, Study02, Study03, Study04, Study05, Study06,
	TimeGaugeController, tryAgain;
	
	/// <summary>
	/// Index in Replace_Answer_spell of the letter the player must pick next; set back to 0
	/// whenever a word or round restarts.
	/// </summary>
	private int no;
	private UILabel Spell_Label_01, Spell_Label_02, Spell_Label_03;
	/// <summary>
	/// Answer_spell and Answer_Hangul are read from the current cube's two labels in AutoPlay;
	/// Replace_Answer_spell is Answer_spell with spaces removed, so letter indices skip spaces.
	/// </summary>
	private String Answer_spell, Replace_Answer_spell, Answer_Hangul;
	/// <summary>
	/// Type of the last random game; goRandomGame does not repeat it back to back, and starting at
	/// 1 means the first random game is type 2 or 3.
	/// </summary>
	private int preview_index;
	
	/// <summary>
	/// Camera target of the current cube, kept so StartStudy05 can zoom back after zooming out; mZ
	/// is fixed at -1.07.
	/// </summary>
	private float mX, mY, mZ;
	private GameObject targetCube;
	/// <summary>
	/// cubeIndex is the arrData index of the word on targetCube: the digit in the cube name plus
	/// cubePlusNumber, which is 9 times the page number once the list is past its first nine words.
	/// </summary>
	private int cubeIndex, cubePlusNumber;
	/// <summary>
	/// The study panel last opened by ShowGame; ignoreStep, replay and TimeGauageOver compare it
	/// with Study05.
	/// </summary>
	private GameObject currentStudy;
	
	/// <summary>
	/// nextNumber is the arrData index of the current word, calNumber its slot (0–8) on the current
	/// page, minusNumber the page offset, count the number of cubes filled at load (at most 9), and
	/// nextLength the end bound the cube refill runs up to.
	/// </summary>
	private int nextNumber, minusNumber, calNumber, nextLength, count;
	/// <summary>
	/// Set while a word's study is open, so a second AutoPlay for the same word only refreshes the
	/// gauge instead of reopening Study03; NextSeq and ignoreStep clear it.
	/// </summary>
	private bool isProcess;
	
	private string GameMode;
	
	/// <summary>
	/// Both are recomputed per word by SetTimegaugeTime; the gauge itself receives one third of
	/// TOTAL_LIFE_GAUGE.
	/// </summary>
	private float TOTAL_LIFE_GAUGE; 	// 게임의 총 목숨
	private float WORD_TOTAL_TIME;		// 게임의 단어의 총 여유시간
	
	// String
	private string 
	goods_code, chapter_code, goods_name,
	chap_sent_cd;
	
	// Int
	private int 
	correct_count, clickCount, comboCount, feverCount, 
	word_spell_count, word_count, lifeCount;
	
	// String  - Result Values
	private string mission_seq;
	
	private string sentence_code;
	
	private string chapter_number, total_chapter_count;
	
	// Float - Result Values
	private float goods_level;
	
	/// <summary>
	/// Raw list from the server; getWord copies it into arrData, and LoadData builds eng_list,
	/// trans_list and pass_yn_list from it in the same order, so one index addresses the same word
	/// in each. chapter_list takes only entries that carry chap_sent_cd.
	/// </summary>
	private IList list;
	
	// ArrayList
	private ArrayList arrData, eng_list, trans_list
	, pass_yn_list, chapter_list;
	
	private ComboManager comboManager;
		
	private AudioSource mp3Source;
	/// <summary>
	/// Created fresh per word in AutoPlay: _wordInfo tracks spelling progress through Answer_spell,
	/// _gameInfo holds the stage flags, star count, score and the O/X correctValue.
	/// </summary>
	private VocaWordInfo _wordInfo;
	private VocaGameInfo _gameInfo;
	/// <summary>
	/// Set once CubeEffectWithNextQuestion has refilled the cubes; when NextSeq runs past the last
	/// word with unpassed words left, this sends the player to the mission list instead of looping
	/// back.
	/// </summary>
	private bool isNextEffect;
	
	// 키보드 방식 추가
	private bool _isPcModeStudy5State = false;
	/// <summary>
	/// Keyboard input in Update is handled only while _isPcModeStudy5State is true; it is switched
	/// on for spelling rounds and the three-button game and off for the O/X games, pauses and
	/// timeouts. Typed characters are written into PcModeStudy5Button's label and validated as if
	/// that button had been clicked.
	/// </summary>
	public GameObject PcModeKeyboardIcon = null;
	public bool IsKeyboardPress = false;
	public GameObject PcModeStudy5Button;
	
	private int randomGame_1_count = 0;
	
	// 큐브별 카메라 줌 위치
	private float[] aX = new float[] { -0.015f, -0.52f, -0.015f, 0.492f, 0.492f, 0.492f, -0.015f, -0.52f, -0.52f };
	private float[] aY = new float[] { -0.006f, 0.5f, 0.5f, 0.5f, -0.006f, -0.514f, -0.514f, -0.514f, -0.006f };
	
	// 기본 Function 색션
	void Awake (){
		// Marks the session as in the vocabulary channel; OnDestroy switches it back to waiting.
		BattleSocketManager.ChangeChannelState(SessionStateType.CHANNELSTATE_IN_VOCA);
		
		isNextEffect 		= false;
		isProcess 			= false;
		nextNumber 			= 0;
		calNumber 			= 0;
		nextLength 			= 8;
		count 				= 0;
		cubeIndex 			= 0;
		cubePlusNumber 		= 0;
		correct_count 		= 0;
		clickCount 			= 0;
		comboCount 			= 0;
		feverCount 			= 0;
		word_spell_count 	= 0;
		word_count 			= 0;
		// Three lives; TimeGauageOver removes all three at once.
		lifeCount 			= 3;
		preview_index 		= 1;
		chapter_number 		= "1";
		total_chapter_count = "1";
		goods_level 		= 1f;
		chap_sent_cd 		= string.Empty;
		
		arrData 			= new ArrayList();
		eng_list 			= new ArrayList();
		trans_list 			= new ArrayList();
		pass_yn_list 		= new ArrayList();
		chapter_list 		= new ArrayList();
		
		// my 단어장 in 여부를 위한 설정
		if(ValueManager.getInstance != null){
			ValueManager.getInstance.hashValue["study_kind"] = "voca";
		}
		
		// Init is called from Awake, so the scene lookups and the data load begin before Start.
		Init ();
	}// End of awake
	
	void Start () {
		// Stops non-looping sounds still playing when the scene starts.
		SoundManager.StopNoLoopingSound();
	}
	
	void Init() {
		// Each lookup here is by name or tag; if a child is missing, the .gameObject access on a
		// null Transform throws and Init stops.
		contentPanel		= GameObject.Find("ContentPanel");
		mainCamera 			= GameObject.FindGameObjectWithTag("MainCamera");
		
		MainContents 		= GameObject.Find("VocaCube");
		TimeGaugeController	= GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
									
		mp3Source 			= GameObject.Find("MP3Player").GetComponent<AudioSource>();
		centerCube			= MainContents.transform.FindChild("0Cube").gameObject;
		
		Study01 			= contentPanel.transform.FindChild("01Study").gameObject;
		Study02 			= contentPanel.transform.FindChild("02Study").gameObject;
		Study03 			= contentPanel.transform.FindChild("03Study").gameObject;
		Study04 			= contentPanel.transform.FindChild("04Study").gameObject;
		Study05 			= contentPanel.transform.FindChild("05Study").gameObject;
		Study06 			= contentPanel.transform.FindChild("06Study").gameObject;
		
		// 넘어온 데이타 체크
		if (ValueManager.getInstance != null){
			// Mission identifiers handed over from the previous scene; they go into both server
			// requests and the time-gauge labels.
			goods_code 		= ValueManager.getInstance.hashValue.get ("goods_code", string.Empty);
			goods_name 		= ValueManager.getInstance.hashValue.get ("goods_name", string.Empty);
			chapter_code 	= ValueManager.getInstance.hashValue.get ("chapter_code", string.Empty);
			mission_seq 	= ValueManager.getInstance.hashValue.get ("mission_seq", string.Empty);
			sentence_code = ValueManager.getInstance.hashValue.get("sentence_code", String.Empty);
		}
		
		// Resets the gauge for this mission and disables the pause menu's question button.
		TimeGaugeController.SendMessage ("ReStartTimeGauage");
		((TimeGaugeController.transform.FindChild ("PauseMenu")).transform.FindChild ("BtnQuestion")).GetComponent<UIButton> ().Disable ();
		
		// "YES" is written by OnClickReplay before it reloads this scene: the reload then skips
		// the ReadyGo popup and resumes at sentence_code. StartCube writes "NO" back, so a normal
		// entry shows the popup.
		String restart = PlayerPrefs.GetString("VC_IS_READY_GO");
		if(restart.Equals("YES")){
			StartCoroutine("RestartGame");
		} else {
			StartCoroutine("SetReadygo");	
		}
		
		PcModeKeyboardIcon.SetActive(true);
	} // End of Init
	
	#region WWW ControllerT
	/// <summary>
	/// Requests the mission word list and fills arrData and the parallel lists; only after the
	/// request finishes does it hook the event handlers, so SetReadygo and RestartGame wait on it
	/// before GameSettings.
	/// </summary>
	private IEnumerator LoadData(String jobId){
		StartIndicator ();
		
		Hashtable args = new Hashtable();
		args.Add ("goods_code"			, goods_code);
		args.Add ("chapter_code"	, chapter_code);
		args.Add ("mission_seq"		, mission_seq);
		args.Add ("country_code"	, ValueManager.getInstance.OnCountryCode);
		// 데이타 받아오기
		WWW www = WWWFactory.create(jobId, args);
		WWWRetry retry = new WWWRetry(www, jobId, args);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;
		
		if (string.IsNullOrEmpty(www.error)) {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			String result_code = ht_output.get("result_code", string.Empty);
			
			if(result_code.Equals("0000")){
				Hashtable goods_info = ht_output.getObject("goods_info", new Hashtable()) as Hashtable;
				// Rule.GoodsLevel maps the goods grade letter (default "C") to the multiplier used
				// in SetTimegaugeTime; char.Parse throws if the value is not exactly one
				// character.
				goods_level = Rule.GoodsLevel(char.Parse(goods_info.getObject("goods_level", "C").ToString()));
				
				list = ht_output["list"] as IList;
				
				// For the Arabic UI each translation is converted by ConvertToArabic before it
				// reaches any label or list.
				if(PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString())){
					foreach(Hashtable ht in list){
						ht["l_trans_sent_kr"] = (ht.getObject("l_trans_sent_kr", string.Empty) ?? string.Empty).ToString().ConvertToArabic();
					}
				}
				
				word_count = list.Count;
				// Only nine cubes exist, so count caps the initial fill: 5 words give count 5, 12
				// words give count 9.
				count = word_count > 8 ? 9 : word_count;
				
				// The time gauge shows the word count as the chapter total.
				total_chapter_count = word_count.ToString();
				
				// getWord must run first: the loop below reads arrData, which getWord fills.
				getWord (list);
				
				for (int i=0; i<word_count; i++) {
					Hashtable hash = (Hashtable) arrData[i];
					String eng_sentence = hash.getObject("eng_sentence", string.Empty).ToString();
					String l_trans_sent_kr = hash.getObject("l_trans_sent_kr", string.Empty).ToString();
					
					eng_list.Add(eng_sentence);
					trans_list.Add(l_trans_sent_kr);
					
					pass_yn_list.Add(hash.getObject("pass_yn", "N").ToString());
				}
			} else {
				showAlert(ht_output.get("result_message", string.Empty));
			}
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		// The indicator is dismissed on each path, failures included, after the half-second delay
		// in DismissIndicator.
		StartCoroutine ("DismissIndicator");
		
		yield return new WaitForSeconds(0.2f);
		SoundManager.TweenPitchTo(mp3Source, 1.0f, 0.0f);
		// SetTimeGuageData fills the gauge's labels; EventRegister then hooks the gauge,
		// try-again, combo and score events.
		SetTimeGuageData();
		yield return StartCoroutine("EventRegister");
	} // End of LoadData
	#endregion
	
	/// <summary>
	/// Copies every server entry into arrData, writes the English sentence and translation onto the
	/// first count cubes (front Label and back HLabel), and collects chap_sent_cd codes into
	/// chapter_list for StartCube's resume lookup.
	/// </summary>
	private void getWord(IList mList) {
		foreach (Hashtable ht in mList) {
			arrData.Add(ht);
		}
		
		for(int i = 0; i < count; i++) {
			Hashtable mHash 		= (Hashtable) arrData[i];
			var eng_sentence 		= mHash.getObject("eng_sentence", string.Empty).ToString();
			var l_trans_sent_kr 	= mHash.getObject("l_trans_sent_kr", string.Empty).ToString();
			
			(MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject").FindChild("Label").GetComponent<UILabel>()).text 			= eng_sentence;
			(MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>()).text 	= l_trans_sent_kr;
		}
		for(int i = 0; i < word_count; i++) {
			Hashtable mHash = (Hashtable) arrData[i];
			
			if(mHash["chap_sent_cd"] != null) {
				var chap_sent_cd 		= mHash.get ("chap_sent_cd", string.Empty);
				
				chapter_list.Add(chap_sent_cd);
			}
		}
	}
	
	/// <summary>
	/// Starts the visible mission: pops in the nine cubes, prepares the Japanese labels, then
	/// chooses the starting word and hands it to ControlNextTable or AutoPlay.
	/// </summary>
	private IEnumerator StartCube() {
		// Clears the replay flag so the next normal entry shows the ReadyGo popup again.
		PlayerPrefs.SetString("VC_IS_READY_GO", "NO");
		if (count > 0) {
			// All nine cubes are shown 0.1 s apart even when fewer than nine words were loaded.
			for (int i=0; i<9; i++) {
				yield return new WaitForSeconds(0.1f);
				(MainContents.transform.FindChild(""+i+"Cube")).gameObject.SetActive(true);
			}
			
			String eng_sentence = string.Empty, 
			l_trans_sent_kr 	= string.Empty;
			
			GameObject parentCubeLabel = null;
			
			for (int i = 0; i < count; i++) {
				Hashtable mHash 		= (Hashtable) arrData[i];
				
				eng_sentence 			= mHash.getObject("eng_sentence", string.Empty).ToString();
				l_trans_sent_kr 	= mHash.getObject("l_trans_sent_kr", string.Empty).ToString();
				
				// In the JP build the translation side shows a Calbezo label, and the plain HLabel
				// is hidden by a fully transparent color.
				if(ValueManager.getInstance.OnCountryCode == "JP") {
					(MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>()).color 	= Vector4.zero;	// 일본은 HLabel 숨기고 CalbezoLabelParent 로 대체
					
					// Each cube has its own CalbezoLabelParent_Cube_N on the translation side,
					// filled with the translation, turned 270° about Y, moved to DiceLayer and
					// given the Calbezo font.
					parentCubeLabel = (MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_"+i.ToString()).gameObject);
					
					parentCubeLabel.SetActive(true);
					parentCubeLabel.SendMessage("setLabel", l_trans_sent_kr);
					
					parentCubeLabel.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 270, 0));
					
					// 레이어를 주사위 전용 레이어로 바꿔주기
					ChangeLayersRecursively(parentCubeLabel.transform, "DiceLayer");
					OnCalbezoCubeLabelSetting(parentCubeLabel.transform);
					
					// Placement: a single-line label sits at y -0.3 with depth -CalbezoWordLength
					// × 0.35; a wrapped one is raised 0.5 per line break at depth -1.9, so 2
					// breaks give y 0.7.
					int lineCount = parentCubeLabel.GetComponent<Calbezo_Explain>().LineChangeCount;
					if(lineCount == 0) {
						parentCubeLabel.transform.localPosition = new Vector3(0, -0.3f, -parentCubeLabel.GetComponent<Calbezo_Explain>().CalbezoWordLength * CUBE_ROTATION_TIME);
					} else {
						parentCubeLabel.transform.localPosition = new Vector3(0, -0.3f + lineCount * 0.5f, -1.9f);
					}
					// Stays hidden until StartStudy05 turns this cube to its meaning side.
					parentCubeLabel.SetActive(false);
				}
			}
			
			yield return new WaitForSeconds(1.0f);
			
			// Starting word: when every word is passed, or a sentence_code was handed over,
			// nextNumber is that code's position in chapter_list (chapter_list.Count if it is
			// absent); otherwise it is the first word whose pass_yn is "N".
			if(isPassYn()) {
				int index = 0;
				
				foreach(String chapter_code in chapter_list) {
					if(chapter_code.Equals(sentence_code)) {
						break;
					}
					index++;
				}
				nextNumber = index;
				
				StartCoroutine("ControlNextTable");
			} else {
				int index 		= 0;
				bool isPass 	= true;
				if(!sentence_code.Equals(String.Empty)) {
					foreach(String chapter_code in chapter_list) {
						if(chapter_code.Equals(sentence_code)) {
							break;
						}
						index++;
					}
					nextNumber = index;
					
					StartCoroutine("ControlNextTable");
				}
				else {
					foreach(String pass_yn in pass_yn_list) {
						if(pass_yn.Equals("N")) {
							isPass = false;
							break;
						}
						index++;
					}
					
					if(isPass) {
						StartCoroutine ("AutoPlay", centerCube);
					} else {
						nextNumber = index;
						StartCoroutine("ControlNextTable");
					}
				}
			}
			
			// The gauge shows a 1-based word number: nextNumber 0 appears as "1".
			chapter_number = (nextNumber+1).ToString();
		} else {
			// No words loaded: the alert's OK button calls MoveToMission.
			showAlert("COM_MSG_CONTENTS_ERROR", "MoveToMission");
		}
	}
	
	/// <summary>
	/// Routes the starting word: indices 0–8 zoom straight to their cube; from 9 on, the page of
	/// nine is refilled first. For nextNumber 20, GetMultipleValue gives 2, so cubePlusNumber is 18
	/// and calNumber is 2, and cube 2 shows word 20.
	/// </summary>
	private IEnumerator ControlNextTable() {
		if(nextNumber >= 9) {
			int su 			= GetMultipleValue();
			
			cubePlusNumber 	= 9 * su;
			minusNumber 	= 9 * su;
			calNumber 		= nextNumber - minusNumber;
			
			// 큐브를 움직이는 기능
			if(calNumber >= 0) {
				yield return StartCoroutine("CubeEffectWithNextQuestion");
				yield return StartCoroutine("NextCube");
			}
		} else {
			StartCoroutine ("AutoPlay", (MainContents.transform.FindChild(""+nextNumber+"Cube")).gameObject);
		}
	}
	
	/// <summary>
	/// Opens the study for the word on target. The first call for a word sets targetCube,
	/// cubeIndex, the camera, the answer strings and fresh word and game info, then opens Study03;
	/// each call, including a repeat while isProcess is true, refreshes the sentence code, chapter
	/// number and time gauge for cubeIndex.
	/// </summary>
	private IEnumerator AutoPlay(GameObject target) {
		if (! isProcess) {		// 중복 실행이 되지 않게
			targetCube 			= target;
			// Cube names are "<slot>Cube", so "3Cube" on the second page (cubePlusNumber 9) gives
			// cubeIndex 12.
			cubeIndex 			= int.Parse(targetCube.name.Replace("Cube", string.Empty));
			cubeIndex 			+= cubePlusNumber;
			
			// Clamped so a slot past the end of a short last page still addresses the last word.
			if(cubeIndex >= list.Count) {
				cubeIndex 		= list.Count - 1;
			}
			
			setCubeColor(targetCube);
			
			// From index 9 on, the slot is calNumber rather than nextNumber, which keeps the aX/aY
			// index within 0..8.
			if(nextNumber > 8) {
				mX 			= aX[calNumber];
				mY 			= aY[calNumber];
			} else {
				mX 			= aX[nextNumber];
				mY 			= aY[nextNumber];					
			}
			
			mZ 				= -1.07f;
			
			ZoomIn(mX, mY, mZ);
			
			Answer_spell 		= ((targetCube.transform.FindChild ("ScaleObject").FindChild("Label")).GetComponent<UILabel>()).text;
			Answer_Hangul 		= ((targetCube.transform.FindChild ("ScaleObject02").FindChild("HLabel")).GetComponent<UILabel>()).text;
			
			Replace_Answer_spell = Answer_spell.Replace(" ", string.Empty); // 문장 단어의 개수를 구하기 편하게 하기 위해 미리 해당 단어에 대한 문자열에 스페이스를 제거합니다
			_wordInfo = new VocaWordInfo(Answer_spell);
			_gameInfo = new VocaGameInfo(Answer_spell, Answer_Hangul);
		}
		// Read from arrData by cubeIndex; sentence_code tracks the current word so OnClickReplay
		// can resume at it.
		Hashtable hash 		= (Hashtable) arrData[cubeIndex];
		
		chap_sent_cd 		= hash.getObject("chap_sent_cd", string.Empty).ToString();
		sentence_code 		= chap_sent_cd;
		chapter_number 		= (nextNumber+1).ToString();
		
		TimeGaugeController.SendMessage("ReStartTimeGauage");
		
		SetTimeGuageData();
		// The gauge length depends on this word's letter count; see SetTimegaugeTime.
		SetTimegaugeTime(cubeIndex);
		
		if (! isProcess) {
			isProcess 		= true;
			
			// Spelling starts at the first letter of the new word.
			no 				= 0;
			
			StartStudy03();
		}
		
		yield return new WaitForSeconds(0.2f);
		SoundManager.TweenPitchTo(mp3Source, 1.0f, 0.0f);
	}
	
	/// <summary>
	/// Opens a study panel with a 0.15 s pop from 1% scale, remembers it as currentStudy, and
	/// writes Answer_spell into its Label child when it has one.
	/// </summary>
	private void ShowGame(GameObject target) {
		currentStudy 		= target;
		target.SetActive(true);
		
		if(target.transform.FindChild("Label") != null) {
			(target.transform.FindChild("Label").GetComponent<UILabel>()).text = Answer_spell;
		}
		
		target.transform.localScale = Vector3.one * 0.01f;
		
		TweenScale.Begin (target, 0.15f, Vector3.one);
	}
	
	/// <summary>
	/// Resets the spelling panel to the two-button layout: answer buttons shifted right by 85,
	/// third button hidden, answer label left-aligned and empty, both labels unwrapped (lineWidth
	/// 0). In the Japanese build the meaning is shown by CalbezoLabelParent_St05 in place of
	/// spell_mean_label.
	/// </summary>
	private void spellStudyInit() {
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			CalbezoLabelParent_St05.SetActive(true);
			spell_mean_label.gameObject.SetActive(false);		// 고슈판 UI를 일본어로 표현하기 위해 추가했습니다.
		} else {
			CalbezoLabelParent_St05.SetActive(false);
			spell_mean_label.gameObject.SetActive(true);
		}
		
		Spell_Answer_Label.gameObject.SetActive(true);
		
		CalbezoLabelParent.SetActive(false);
		
		// The button labels are re-fetched here because the validation methods reassign these
		// fields to tag-shuffled labels.
		Spell_Label_01 		= Answer_Panel.transform.FindChild ("AnswerBtn01").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_02 		= Answer_Panel.transform.FindChild ("AnswerBtn02").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_03 		= Answer_Panel.transform.FindChild ("AnswerBtn03").transform.FindChild("Label").GetComponent<UILabel>();
		
		Answer_Panel.transform.localPosition 			= new Vector3(85.0f, 0.0f, 0.0f);
		spell3rdBtnHidden();	// panel의 위치를 변경한 뒤 비활성화
		
		Spell_Answer_Label.pivot 					= UIWidget.Pivot.Left;
		Spell_Answer_Label.text 					= String.Empty;
		
		Spell_Bg_Label.lineWidth 					= 0;
		Spell_Answer_Label.lineWidth 				= 0;
		
		Spell_Bg_Label.gameObject.SetActive(true);
		Spell_Answer_Label.gameObject.SetActive(true);
		
		randomGame_1_count = 0;
	}
	
	/// <summary>
	/// Leaves the current word and starts the next: resets stars, game info and buttons, marks the
	/// old cube, then advances nextNumber past passed words and opens it, or, past the last word,
	/// either returns to the mission list or loops back to the first unpassed word.
	/// </summary>
	private IEnumerator NextSeq() {
		initStar();
		_gameInfo.init();
		spellCheckSeq1();
		
		currentStudy.SetActive(false);
		
		isProcess = false;
		
		setCubeColor(targetCube);
		ChangeSprite("icon_sound");
		
		nextNumber++;
		
		// Skips passed words: with pass_yn Y,N,Y,Y and nextNumber moving to 2, the forward search
		// finds no "N", so the wrap-around search picks index 1. If no "N" exists anywhere,
		// nextNumber keeps its value.
		int pass_count = pass_yn_list.Count - 1;
		if(pass_count >= nextNumber) {
			String pass_yn 		= pass_yn_list[nextNumber].ToString();
			bool isPass 			= true;
			
			if(pass_yn.Equals("Y")) {
				for(int i = nextNumber; i < pass_yn_list.Count; i++) {
					pass_yn = pass_yn_list[i].ToString();
					
					if(pass_yn.Equals("N")) {
						nextNumber 	= i;
						isPass 		= false;
						break;
					}
				}
				
				if(isPass) {
					for(int i = 0; i < pass_yn_list.Count; i++) {
						String pass 	= pass_yn_list[i].ToString();
				
						if(pass.Equals("N")) {
							nextNumber 	= i;
							break;
						}
					}
				}
			}
		}
		
		if(nextNumber < arrData.Count){
			if(nextNumber < 9) {
				
				yield return StartCoroutine ("AutoPlay", (MainContents.transform.FindChild(""+nextNumber+"Cube")).gameObject);
				
			} else if (nextNumber >= 9) {
				// Page change check: going from 17 to 18, shownPlusNumber is 9 and cubePlusNumber
				// becomes 18, so the cubes are refilled and spun; going from 18 to 19 they only
				// zoom. Moving from 8 to 9 refills too, since cubePlusNumber was 0.
				int su 			= GetMultipleValue();
				int shownPlusNumber = cubePlusNumber;
				cubePlusNumber 	= 9 * su;
				minusNumber 	= 9 * su;
				calNumber 		= nextNumber - minusNumber;
				
				// 큐브를 움직이는 기능
				if(calNumber >= 0) {
					// Only the first row shown from a new page refills and spins the cubes. Later
					// rows on the same page just zoom to their slot.
					if(nextNumber % 9 == 0 || shownPlusNumber != cubePlusNumber)
						yield return StartCoroutine("CubeEffectWithNextQuestion");	// if you want to move cube with question, fire this method.
					
					yield return StartCoroutine("NextCube");
				}
			}
		} else {
			// Past the last word: the gauge is paused while the outcome is decided.
			TimeGaugeController.SendMessage("PauseTimeGauage");
			
			yield return new WaitForSeconds(0.2f);
			
			bool isPass_Yn 			= true;
			var maxLength 				= arrData.Count;
			
			// nextNumber is set one below the first unpassed index because the NextSeq started
			// below increments it first: a first "N" at 1 gives nextNumber 0, then 1.
			if(maxLength == nextNumber) {
				for(int i = 0; i < pass_yn_list.Count; i++) {
					String pass_yn 		= pass_yn_list[i].ToString();
					if(pass_yn.Equals("N")) {
						nextNumber 		= i - 1;
						isPass_Yn 		= false;
						break;
					}
				}
			}
			
			// All words passed, or the cubes were already refilled for a later page: the mission
			// list scene is loaded.
			if(isPass_Yn) {
				if (SceneManager.getInstance() != null) {
	            	SceneManager.getInstance ().LoadScene (Scene.SC_MISSION_LIST.Attribute(), true);
				}
			} else if(isNextEffect) {
				if (SceneManager.getInstance() != null) {
	            	SceneManager.getInstance ().LoadScene (Scene.SC_MISSION_LIST.Attribute(), true);
				}
			} else {
				StartCoroutine("NextSeq");	// start again
			}
		}
	}
	
	/// <summary>
	/// Page number for nextNumber, with page 0 reported as 1: 9–17 give 1, 18–26 give 2. Callers
	/// here only use it when nextNumber is 9 or more.
	/// </summary>
	private int GetMultipleValue() {
		double result 	= Math.Truncate((double)nextNumber / 9);
		int value 		= Convert.ToInt32(result);
		
		if(value == 0)
			value = 1;
		
		return value;
	}

	/// <summary>
	/// Shows the StepClear result popup. GameScore_Multiscreen.ht_Score_Setting is static and must
	/// be filled before SetScore is sent; starcount is fStarCount floored, so 4.5 becomes 4.
	/// </summary>
	private void WordResult(String highScore, Hashtable mission_info) {
		GameObject 		replay	= Instantiate(Resources.Load("Prefabs/StepClear")) as GameObject;
		replay.transform.localPosition		= new Vector3(0f, 0f, 0f);
		replay.transform.localScale			= new Vector3(1f,1f, 1f);
		
		Hashtable ht 										= new Hashtable();
		
		ht["add_point"]										= "0";
		ht["plus_point"]									= "0";
		ht["high_score"]									= highScore;
		ht["score"]											= _gameInfo.score.ToString();
		ht["starcount"]										= Mathf.FloorToInt(_gameInfo.fStarCount).ToString();
		ht["mission_info"]									= mission_info;
		GameScore_Multiscreen.ht_Score_Setting				= ht;
		replay.SendMessage("SetScore", true);
	}
	
	/// <summary>
	/// Shows the chapter-clear popup and passes it the server's hash.
	/// </summary>
	private void MissionChapterClear(Hashtable ht) {
		GameObject result = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
		result.SendMessage("setMissionChapterClear", ht);
	}
	
	/**
	 * 미션 결과 보내기
	 **/
	private IEnumerator VocaMissionSave(String jobId) {
		// Posts the finished word's score and floored star count with the current chap_sent_cd,
		// then records the returned pass_yn in pass_yn_list and shows the result popup.
		TimeGaugeController.SendMessage("PauseTimeGauage");

		StartIndicator();
		
		Hashtable args = new Hashtable();
		args.Add ("mission_seq", mission_seq);
		args.Add ("goods_code", goods_code);
		args.Add ("chapter_code", chapter_code);	// 챕터 코드
		
		args.Add ("chap_sent_cd", chap_sent_cd); // 문장코드
		
		args.Add ("score", _gameInfo.score);
		args.Add ("starcount", Mathf.FloorToInt(_gameInfo.fStarCount));
		
		// 데이타 받아오기
		WWW www = WWWFactory.create(jobId, args);
		WWWRetry retry = new WWWRetry(www, jobId, args);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;
		
		if (string.IsNullOrEmpty(www.error)) {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			
			if(ht_output != null) {
				String result_code = ht_output.get("result_code", string.Empty);
				String result_message = ht_output.get("result_message", string.Empty);
				String high_score = ht_output.get("high_score", string.Empty);
				
				Hashtable mission_info = ht_output.getObject("mission_info", null) as Hashtable;
				if(mission_info != null) {
					String chap_pass_yn = mission_info.get("chap_pass_yn", string.Empty);
					String pass_yn = mission_info.get("pass_yn", "N");
					
					// Replaces the entry for the current word in place, so NextSeq's skip logic
					// sees the new pass state.
					pass_yn_list.RemoveAt(nextNumber);
					pass_yn_list.Insert(nextNumber, pass_yn);
					
					if(result_code.Equals("0000")){
						yield return new WaitForSeconds(0.5f);
						
						WordResult(high_score, mission_info);
					} else {
						showAlert(result_message);
					}
				} else {
					// A reply without mission_info sends the player back to the mission screen
					// through the alert's OK button.
					showAlert("COM_MSG_SYSTEM_FAILURE", "MoveToMission");
				}
			}
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		StartCoroutine ("DismissIndicator");
	} // End of VocaMissionSave
	
	/// <summary>
	/// True when cubes 1 to count-1 all carry the brown texture setCubeColor gives a closed cube;
	/// with count 1 the loop is empty and it returns true.
	/// </summary>
	private bool isNextTable() {
		bool isNext 	= true;
		
		for(int i = 1; i < count; i++) {
			if((MainContents.transform.FindChild(""+i+"Cube")).renderer.material.mainTexture != brown) {
				isNext 	= false;
				break;
			}
		}
		
		return isNext;
	}
	
	/// <summary>
	/// Opens the Study03 panel for the current word and passes it the word's hash; the synonym and
	/// translation are written beside it, the translation through the Calbezo label in the Japanese
	/// build.
	/// </summary>
	private void StartStudy03() {
		statusBtn.SetActive(false);
		
		ShowGame(Study03);
		
		Hashtable hash = (Hashtable) arrData[cubeIndex];
		
		if (hash != null) {
			Study03.SendMessage("Init", hash);
		}
		
		synonymLabelStudy03.text = hash.getObject("synonym", string.Empty).ToString();
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			OnCalbezoLabelSetting(CalbezoLabelParent_St03, CalbezoMaxWidth_St03, hash["l_trans_sent_kr"].ToString());
		} else {
			(Study03.transform.FindChild("Description").GetComponent<UILabel>()).text	= hash.getObject("l_trans_sent_kr", string.Empty).ToString();
		}
	}
	
	/// <summary>
	/// Switches from Study03 to the spelling quiz: pauses the gauge, zooms out and spins the status
	/// button, turns the cube to its meaning side, then zooms back in, restarts the gauge and opens
	/// Study05 at spelling stage 1.
	/// </summary>
	private IEnumerator StartStudy05() {
		currentStudy.SetActive(false);
		ComboManager.getInstance.Init();
		
		TimeGaugeController.SendMessage("PauseTimeGauage");
		
		ChangeSprite("icon_spelling");
		
		statusBtn.SetActive(true);	// 퀴즈가 났을 때 다시 보이게
		ZoomOut();
		
		StartCoroutine ("RotationStatusButton");
		
		int cubeNum = 0;
		
		// From index 9 on the cube slot is calNumber, matching the slot AutoPlay zoomed to.
		if(nextNumber > 8) {
			cubeNum = calNumber;
		} else {
			cubeNum = nextNumber;
		}
		
		(MainContents.transform.FindChild(""+cubeNum+"Cube").FindChild("ScaleObject02").FindChild("HLabel")).gameObject.SetActive(true);
		(MainContents.transform.FindChild(""+cubeNum+"Cube").FindChild("ScaleObject").FindChild("Label")).gameObject.SetActive(false);
		(MainContents.transform.FindChild(""+cubeNum+"Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_"+cubeNum)).gameObject.SetActive(true);
		
		// Rotates the cube 90° about Y so the meaning face shows, and waits the rotation time
		// before continuing.
		yield return StartCoroutine("SwipeHangul", (MainContents.transform.FindChild(""+cubeNum+"Cube")).gameObject);	// 한글뜻(swipe)
		
		yield return new WaitForSeconds(1f);
		
		// Zooms back to the position AutoPlay stored for this cube.
		ZoomIn(mX, mY, mZ);
		
		TimeGaugeController.SendMessage("StartTimeGauage");
		
		ShowGame(Study05);
		
		setEnableStudy05Btn(true);
		
		// spellCheckSeq1 runs spellStudyInit, which sets the answer label's left pivot that
		// labelPositionInit relies on below.
		spellCheckSeq1();
		
		Hashtable mHash = (Hashtable) arrData[cubeIndex];
		
		if (mHash != null) {
			Study05.SendMessage("Init", mHash);
		}

		labelPositionInit();
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			spell_mean_label.text = String.Empty;
			CalbezoLabelParent_St05.SetActive(true);
			OnCalbezoLabelSetting(CalbezoLabelParent_St05, CalbezoMaxWidth_St05, Answer_Hangul);
		}
		
		// Keyboard input is accepted from here on.
		_isPcModeStudy5State = true;
		PcModeKeyboardIcon.SetActive(true);
	}
	
	/// <summary>
	/// Writes the meaning and the full word as a background guide, then left-aligns the typing
	/// label over the guide's start: with relativeSize.x 4 and font size 30, half is 60, so the
	/// label sits at x -60.
	/// </summary>
	private void labelPositionInit() {
		spell_mean_label.text = Answer_Hangul;
		Spell_Bg_Label.text = Answer_spell;
		var length = Spell_Bg_Label.relativeSize.x;
		var size = Spell_Bg_Label.font.size;
		var half = (length * size) / 2.0f;
		Spell_Answer_Label.transform.localPosition 	= new Vector3(-half, -4.0f, 0f);
	}
	
	private void spell3rdBtnHidden() {
		AnswerBtn01.gameObject.SetActive(true);
		AnswerBtn02.gameObject.SetActive(true);
		AnswerBtn03.gameObject.SetActive(false);
	}
	
	private void spellBtnAllVisible() {
		AnswerBtn01.gameObject.SetActive(true);
		AnswerBtn02.gameObject.SetActive(true);
		AnswerBtn03.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Picks the index of a wrong letter for a button. The integer Random.Range excludes its upper
	/// bound, so draws fall in 0..length-1.
	/// </summary>
	private int getRandomNumber() {
		var length 			= Replace_Answer_spell.Length;
		int randomNumber 	= 0;
		
		// For words longer than two letters, draws until it hits an index that differs from no and
		// holds a different letter: in "apple" with no 1, indices 1 and 2 (both 'p') are rejected.
		if(length > 2) {
			while(true) {
				randomNumber 	= UnityEngine.Random.Range(0, length);
				if(no != randomNumber) {
					if(!(Replace_Answer_spell[no].ToString().Equals(Replace_Answer_spell[randomNumber].ToString())))
						break;
				}
			}
		} else if(length == 1){
			// A one-letter word has no other letter, so the distractor repeats it.
			randomNumber = 0;
		} else {
			// Two letters: the distractor is the other index.
			if(no == 0)
				randomNumber 	= 1;
			else
				randomNumber 	= 0;
		}
		
		return randomNumber;
	}
	
	/// <summary>
	/// Polls typed characters each frame and forwards them to the active quiz through
	/// PcModeStudy5Button.
	/// </summary>
	private void Update() {
		
		if(!String.IsNullOrEmpty(Input.inputString) && _isPcModeStudy5State){
			
			// Enter, keypad Enter and Space are not treated as letters.
			if (	     Input.GetKey(KeyCode.Return)
				      || Input.GetKey(KeyCode.KeypadEnter)
				      || Input.GetKey(KeyCode.Space)
				) {
					return;
			}

			
			IsKeyboardPress = true;
			// Input.inputString holds every character typed this frame, so two keys in one frame
			// reach the validator as one two-character label.
			PcModeStudy5Button.transform.FindChild("Label").GetComponent<UILabel>().text = Input.inputString;
			StartCoroutine(bridgeValidation(PcModeStudy5Button));
			
		}
	}
	
	/// <summary>
	/// Routes one click or key to the validator for the current stage: spelling stage 1, stage 2,
	/// or in stage 3 the meaning, spelling or three-button game chosen by randomGame.
	/// </summary>
	private IEnumerator bridgeValidation(GameObject obj){
		
		if(_gameInfo.isSequence01)
				StartCoroutine("ValidationSpellType1", obj);
		else if(_gameInfo.isSequence02)
				StartCoroutine("ValidationSpellType2", obj);
		else if(_gameInfo.isSequence03){
			if(_gameInfo.isMeanGame)
				StartCoroutine("ValidationMean", obj);
			else if(_gameInfo.isSpellGame)
				StartCoroutine("ValidationEnWord", obj);
			else if(_gameInfo.is3btnSpellGame)
				StartCoroutine("ValidationSpellCheck", obj);
		}
	
		yield return null;
	}
	
	// 스펠링 1형식 체크
	private IEnumerator ValidationSpellType1(GameObject obj) {
		// Stage 1 check with two buttons. A wrong letter only shows the X mark; a right one
		// appends the next displayed letter to the answer label and, unless the word is done,
		// re-deals the two buttons for the next letter.
		++clickCount;
		
		var length 			 	= Replace_Answer_spell.Length;
		var randomNumber 	 	= 0;
		var labelNumber01 		= 0;
		var labelNumber02 	 	= 0;
		var spell 						= obj.GetComponentInChildren<UILabel>().text;
		
		// Hides any O or X marks left on buttons 1 and 2 before showing the new one.
		for(int i = 1; i < 3; i++) {
			TweenAlpha.Begin ((GameObject.Find ("AnswerBtn0"+i).transform.FindChild ("o")).gameObject, 0f, 0f);
			TweenAlpha.Begin ((GameObject.Find ("AnswerBtn0"+i).transform.FindChild ("x")).gameObject, 0f, 0f);
		}
		
		if(!_wordInfo.EqualsChar(spell)) {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin ((obj.transform.FindChild ("x")).gameObject, 0.5f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
		} else {
			// At index 0 the label may still hold text from the previous round, so it is cleared
			// before the first letter is appended.
			if(_wordInfo.GetCurrentIndex() == 0){
				Spell_Answer_Label.GetComponent<UILabel>().text = string.Empty;	
			}	
			_wordInfo.NextChar();
			Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();
			if(!_wordInfo.IsCompleted())
				SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			TweenAlpha.Begin ((obj.transform.FindChild ("o")).gameObject, 0.3f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			if(_wordInfo.IsCompleted()) {
				SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
				
				word_spell_count 		+= _wordInfo._correctWord.Length;
				setEnableStudy05Btn(false);
				
				// Waits before scoring; if the try-again overlay has opened meanwhile, the
				// coroutine ends without scoring.
				yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
				
				if(!tryAgain.activeSelf) {
					var realComboCount = ComboManager.getInstance.comboCount;
					
					comboCount					+= realComboCount;
					Spell_Answer_Label.text = string.Empty;
					
					_wordInfo.Reset();
					no = 0;
					_gameInfo.sequence_1_count += 1;
					
					// Two completed spellings finish stage 1: half a star, 10 points, and the
					// three-button stage 2 begins; otherwise the word is dealt again at stage 1.
					if(_gameInfo.sequence_1_count == 2) {	// 별갯수 하나 추가
						_gameInfo.isSequence01 = false;
						_gameInfo.isSequence02 = true;
						
						_gameInfo.fStarCount += 0.5f;
						
						_gameInfo.score += 10;
						
						setStar();
						spellCheckSeq2();
					} else {
						spellCheckSeq1();
					}
					
					yield break;
				}
				
				yield break;
			}
			
			// no stops at the last letter index, so it stays a valid index.
			if(no < length - 1) {
				no++;	
			}
			randomNumber = getRandomNumber();
			while(true) {
				// Two distinct draws from 1..2 decide which tagged label gets the right letter and
				// which the distractor.
				labelNumber01 		= UnityEngine.Random.Range(1, 3);
				labelNumber02 		= UnityEngine.Random.Range(1, 3);
				
				if(labelNumber01 != labelNumber02)
					break;
			}
			
			Spell_Label_01 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber01).GetComponent<UILabel>();
			Spell_Label_02 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber02).GetComponent<UILabel>();
			
			Spell_Label_01.text 	= Replace_Answer_spell[no] + string.Empty;
			Spell_Label_02.text 	= Replace_Answer_spell[randomNumber] + string.Empty;
		}
	}
	
	// 스펠링 2형식
	private IEnumerator ValidationSpellType2(GameObject obj) {
		// Stage 2: as stage 1 but with three buttons and two distractors from
		// getRandomNumberThreeButton.
		++clickCount;
		var length = Replace_Answer_spell.Length;
		
		var spell 						= obj.GetComponentInChildren<UILabel>().text;
		
		for(int i = 1; i < 4; i++) {
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("o")).gameObject, 0f, 0f);
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("x")).gameObject, 0f, 0f);
		}
		
		if(!_wordInfo.EqualsChar(spell)) {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin ((obj.transform.FindChild ("x")).gameObject, 0.5f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
		} else {
			if(_wordInfo.GetCurrentIndex() == 0){
				Spell_Answer_Label.GetComponent<UILabel>().text = string.Empty;	
			}	
			_wordInfo.NextChar();
			Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();			
			if(!_wordInfo.IsCompleted())
				SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			TweenAlpha.Begin ((obj.transform.FindChild ("o")).gameObject, 0.3f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			if(_wordInfo.IsCompleted()) {
				SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
				
				setEnableStudy05Btn(false);
				
				yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
				
				if(!tryAgain.activeSelf) {
					var realComboCount = ComboManager.getInstance.comboCount;
					comboCount					+= realComboCount;
					
					Spell_Answer_Label.text = string.Empty;
					
					_wordInfo.Reset();
					no = 0;
					_gameInfo.sequence_2_count += 1;
					
					// Three completed spellings at stage 2 add half a star and 10 points, stop
					// Study05, and move to stage 3, whose games are drawn by goRandomGame.
					if(_gameInfo.sequence_2_count == 3) {	// 별 갯수
						_gameInfo.isSequence01 = false;
						_gameInfo.isSequence02 = false;
						_gameInfo.isSequence03 = true;
						
						_gameInfo.fStarCount += 0.5f;
						
						_gameInfo.score += 10;
						
						setStar();
						
						Study05.SendMessage("Stop");
						goRandomGame();
					} else {
						spellCheckSeq2();
					}
					
					yield break;
				}
				
				yield break;
			}
			
			if(no < length - 1) {
				no++;
			}
			var randomArray 	= getRandomNumberThreeButton();
			var labelNumber01 	= 0;
			var labelNumber02 	= 0;
			var labelNumber03 	= 0;
			
			// Redraws until the three values are a permutation of 1..3, so each button gets one of
			// the three letters.
			while(true) {
				labelNumber01 	= UnityEngine.Random.Range(1, 4);
				labelNumber02 	= UnityEngine.Random.Range(1, 4);
				labelNumber03 	= UnityEngine.Random.Range(1, 4);
				
				if(labelNumber01 != labelNumber02 && labelNumber01 != labelNumber03 && labelNumber02 != labelNumber03)
					break;
			}
			
			Spell_Label_01 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber01).GetComponent<UILabel>();
			Spell_Label_02 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber02).GetComponent<UILabel>();
			Spell_Label_03 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber03).GetComponent<UILabel>();
			
			
			Spell_Label_01.text 	= Replace_Answer_spell[no] + string.Empty;
			Spell_Label_02.text 	= Replace_Answer_spell[randomArray[0]] + string.Empty;
			Spell_Label_03.text 	= Replace_Answer_spell[randomArray[1]] + string.Empty;
		}
	}
	
	/// <summary>
	/// Picks a random game type from 1..3 other than the last one played.
	/// </summary>
	private void goRandomGame() {
		int rand;
		while(true)
		{
			rand = UnityEngine.Random.Range(1, 4);
			if(rand != preview_index)
				break;				
		}
		preview_index = rand;
		
		randomGame(rand);
	}
	
	// 스펠링 3형식
	private IEnumerator ValidationSpellCheck(GameObject obj) {
		// Stage 3 three-button spelling game: like stage 2, but each wrong letter also costs a
		// second of gauge time, and a completed word adds half a star directly.
		++clickCount;
		var length = Replace_Answer_spell.Length;
		
		var spell = obj.GetComponentInChildren<UILabel>().text;
		
		for(int i = 1; i < 4; i++) {
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("o")).gameObject, 0f, 0f);
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("x")).gameObject, 0f, 0f);
		}
		
		if(!_wordInfo.EqualsChar(spell)) {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin ((obj.transform.FindChild ("x")).gameObject, 0.5f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			MinusTime(TIMEGAUGE_MINUS_TIME);
		} else {
			if(_wordInfo.GetCurrentIndex() == 0){
				Spell_Answer_Label.GetComponent<UILabel>().text = string.Empty;	
			}	
			_wordInfo.NextChar();
			Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();
			
			if(!_wordInfo.IsCompleted())
				SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			TweenAlpha.Begin ((obj.transform.FindChild ("o")).gameObject, 0.3f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			if(_wordInfo.IsCompleted()) {
				SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
				
				setEnableStudy05Btn(false);
				
				yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
				
				if(!tryAgain.activeSelf) {
					var realComboCount = ComboManager.getInstance.comboCount;
					comboCount					+= realComboCount;
					
					Spell_Answer_Label.text = string.Empty;
					
					_gameInfo.fStarCount += 0.5f;
					_gameInfo.score += 10;
					
					setStar();
					
					// Each won game adds 0.5; once fStarCount reaches 5 the result is posted with
					// job tp4026 instead of drawing another game.
					if(_gameInfo.fStarCount < 5) {	// 별갯수 다섯개 모으면 미션 끝
						_wordInfo.Reset();
						no = 0;
						goRandomGame();
					} else {
						// 완료 체크
						StartCoroutine("VocaMissionSave", "tp4026");
					}
					
					yield break;
				}
				
				yield break;
			}
			
			if(no < length - 1) {
				no++;
			}
			int[] randomArray 	= getRandomNumberThreeButton();
			int labelNumber01 	= 0;
			int labelNumber02 	= 0;
			int labelNumber03 	= 0;
			
			while(true) {
				labelNumber01 	= UnityEngine.Random.Range(1, 4);
				labelNumber02 	= UnityEngine.Random.Range(1, 4);
				labelNumber03 	= UnityEngine.Random.Range(1, 4);
				
				if(labelNumber01 != labelNumber02 && labelNumber01 != labelNumber03 && labelNumber02 != labelNumber03)
					break;
			}
			
			Spell_Label_01 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber01).GetComponent<UILabel>();
			Spell_Label_02 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber02).GetComponent<UILabel>();
			Spell_Label_03 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber03).GetComponent<UILabel>();
			
			Spell_Label_01.text 	= Replace_Answer_spell[no] + string.Empty;
			Spell_Label_02.text 	= Replace_Answer_spell[randomArray[0]] + string.Empty;
			Spell_Label_03.text 	= Replace_Answer_spell[randomArray[1]] + string.Empty;
		}
	}
	
	/// <summary>
	/// O/X meaning game: the pressed label ("O" or "X") is compared with the correctValue set by
	/// randomGame.
	/// </summary>
	private IEnumerator ValidationMean(GameObject obj) {
		++clickCount;
		var length = Replace_Answer_spell.Length;
		
		var value = obj.GetComponentInChildren<UILabel>().text;
		
		for(int i = 1; i < 3; i++) {
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("o")).gameObject, 0f, 0f);
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("x")).gameObject, 0f, 0f);
		}
		
		if(value.Equals(_gameInfo.correctValue)) {
			// 정답일 때
			SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
			TweenAlpha.Begin ((obj.transform.FindChild ("o")).gameObject, 0.3f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			setEnableStudy05Btn(false);
			yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
			
			if(!tryAgain.activeSelf) {
				var realComboCount = ComboManager.getInstance.comboCount;
				comboCount					+= realComboCount;
				
				_gameInfo.fStarCount += 0.5f;
				_gameInfo.score += 10;
				
				setStar();
				
				if(_gameInfo.fStarCount < 5) {	// 별갯수 다섯개 모으면 미션 끝
					goRandomGame();
				} else {
					// 완료 체크
					StartCoroutine("VocaMissionSave", "tp4026");
				}
				
				yield break;
			}
		} else {
			// 오답일 때
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin ((obj.transform.FindChild ("x")).gameObject, 0.5f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			// A wrong answer costs one second per character of _gameInfo.getWord(), then after
			// half a second a different game type is drawn.
			MinusTime(_gameInfo.getWord().Length * TIMEGAUGE_MINUS_TIME);
			
			yield return new WaitForSeconds(0.5f);
			
			goRandomGame();
		}
	}
	
	/// <summary>
	/// O/X spelling game; it scores and penalises the same way as ValidationMean.
	/// </summary>
	private IEnumerator ValidationEnWord(GameObject obj) {
		++clickCount;
		var length = Replace_Answer_spell.Length;
		
		var value = obj.GetComponentInChildren<UILabel>().text;
		
		for(int i = 1; i < 3; i++) {
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("o")).gameObject, 0f, 0f);
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("x")).gameObject, 0f, 0f);
		}
		
		if(value.Equals(_gameInfo.correctValue)) {
			// 정답일 때
			SoundManager.PlaySound(Sound.EFF_MIS_VO_COR);
			TweenAlpha.Begin ((obj.transform.FindChild ("o")).gameObject, 0.3f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			setEnableStudy05Btn(false);
			yield return new WaitForSeconds(VOCA_SPELL_BASIC_SECOND);
			
			if(!tryAgain.activeSelf) {
				var realComboCount = ComboManager.getInstance.comboCount;
				comboCount					+= realComboCount;
				
				_gameInfo.fStarCount += 0.5f;
				
				_gameInfo.score += 10;
				setStar();
				
				if(_gameInfo.fStarCount < 5) {	// 별갯수 다섯개 모으면 미션 끝
					goRandomGame();
				} else {
					// 완료 체크
					StartCoroutine("VocaMissionSave", "tp4026");
				}
				
				yield break;
			}
		} else {
			// 오답일 때
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin ((obj.transform.FindChild ("x")).gameObject, 0.5f, 1.0f);
			StartCoroutine("hiddenOX2", obj);
			
			MinusTime(_gameInfo.getWord().Length * TIMEGAUGE_MINUS_TIME);
			
			yield return new WaitForSeconds(0.5f);
			
			goRandomGame();
		}
	}
	
	/// <summary>
	/// The slider moves 0.1 per half star, so five stars fill it to 1.0 from the 0 set by initStar.
	/// </summary>
	private void setStar()
	{
		starSlider.sliderValue += 0.1f;
	}
	
	/// <summary>
	/// Sets the slider straight from the integer star count: 1 gives 0.1, 3 gives 0.6; 0 or less
	/// leaves it as it is.
	/// </summary>
	private void addStarCount() {
		int starCount 	= _gameInfo.starCount;
		
		if(starCount == 1) {
			starSlider.sliderValue =0.1f;
		} else if(starCount > 1) {
			starSlider.sliderValue = starCount * (1f / 5f);
		}
	}
	
	private void initStar() {
		starSlider.sliderValue = 0f;
	}
	
	// 스펠링 1형식
	private void spellCheckSeq1() {
		
		// Deals stage 1: resets the panel to two buttons, then puts the expected letter on button
		// 1 and a distractor on button 2.
		setEnableStudy05Btn(true);
		
		spellStudyInit();
		
		int randomNumber 	= getRandomNumber();
		
		Spell_Label_01.text 	= Replace_Answer_spell[no] + string.Empty;
		Spell_Label_02.text 	= Replace_Answer_spell[randomNumber] + string.Empty;
	}
	
	// 스펠링 2형식
	private void spellCheckSeq2() {
		
		// Deals stage 2 with three buttons.
		setEnableStudy05Btn(true);
		spellCheckWith3Button();		
	}
	
	/// <summary>
	/// Shows all three buttons, hides one whose label is neither of the two chosen, and writes the
	/// expected letter and one distractor on those two tagged labels.
	/// </summary>
	private void shakeButton() {
		var randomNumber 	= getRandomNumber();
		
		var labelNumber01 	= 0;
		var labelNumber02 	= 0;
		var labelNumber03 	= 0;
		
		while(true) {
			labelNumber01 	= UnityEngine.Random.Range(1, 4);
			labelNumber02 	= UnityEngine.Random.Range(1, 4);
			labelNumber03 	= UnityEngine.Random.Range(1, 4);
			
			if(labelNumber01 != labelNumber02 && labelNumber01 != labelNumber03)
				break;
		}
		
		var labelNumber04 	= 0;
		
		while(true) {
			labelNumber04 	= UnityEngine.Random.Range(1, 4);
			
			if(labelNumber04 != labelNumber01 && labelNumber04 != labelNumber03)
				break;
		}
		
		spellBtnAllVisible();
		
		( Answer_Panel.transform.FindChild ("AnswerBtn0"+labelNumber04).gameObject).gameObject.SetActive(false);
		
		Spell_Label_01 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber01).GetComponent<UILabel>();
		Spell_Label_03 		= GameObject.FindGameObjectWithTag("spell_label_0"+labelNumber03).GetComponent<UILabel>();
		
		Spell_Label_01.text 	= Replace_Answer_spell[no] + string.Empty;
		Spell_Label_03.text 	= Replace_Answer_spell[randomNumber] + string.Empty;
	}
	
	/// <summary>
	/// Centres the answer panel, shows three buttons and writes the expected letter on button 1 and
	/// two distractors on buttons 2 and 3.
	/// </summary>
	private void spellCheckWith3Button() {
		Answer_Panel.transform.localPosition 	= new Vector3(0f, 0f, 0f);
		Spell_Answer_Label.text 				= String.Empty;
		Spell_Answer_Label.lineWidth 			= 0;	// 버튼 퀴즈가 나갈 때 넘치지 않게하기 위해
		
		Spell_Label_01 							= Answer_Panel.transform.FindChild ("AnswerBtn01").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_02 							= Answer_Panel.transform.FindChild ("AnswerBtn02").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_03 							= Answer_Panel.transform.FindChild ("AnswerBtn03").transform.FindChild("Label").GetComponent<UILabel>();
		
		spellBtnAllVisible();
		
		int[] randomArray 						= getRandomNumberThreeButton();
		
		Spell_Label_01.text 					= Replace_Answer_spell[no] + string.Empty;
		Spell_Label_02.text 					= Replace_Answer_spell[randomArray[0]] + string.Empty;
		Spell_Label_03.text 					= Replace_Answer_spell[randomArray[1]] + string.Empty;
	}
	
	/// <summary>
	/// Turns the panel into O/X mode: keyboard off, panel shifted right by 85, third button hidden,
	/// the statement label wrapped at 480 so a full sentence fits, and the buttons labelled O and
	/// X.
	/// </summary>
	private void spellCheckOX() {
		_isPcModeStudy5State 					= false;
		PcModeKeyboardIcon.SetActive(false);
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			CalbezoLabelParent_St05.SetActive(false);
		}
		
		Answer_Panel.transform.localPosition 	= new Vector3(85.0f, 0.0f, 0.0f);
		Spell_Answer_Label.lineWidth 			= 480;
		
		Spell_Label_01 							= Answer_Panel.transform.FindChild ("AnswerBtn01").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_02 							= Answer_Panel.transform.FindChild ("AnswerBtn02").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_03 							= Answer_Panel.transform.FindChild ("AnswerBtn03").transform.FindChild("Label").GetComponent<UILabel>();
		
		spell3rdBtnHidden();
		
		Spell_Label_01.text 					= "O";
		Spell_Label_02.text 					= "X";
	}
	
	/// <summary>
	/// Sets up one stage 3 game and the _gameInfo flags that bridgeValidation dispatches on.
	/// </summary>
	private void randomGame(int type) {
		Spell_Bg_Label.gameObject.SetActive(false);
		setEnableStudy05Btn(true);
		
		if(type == SPELL_TYPE_01) {		// 버튼 3개 정답 하나
			_isPcModeStudy5State 					= true;
			PcModeKeyboardIcon.SetActive(true);
			
			spellCheckWith3Button();
			
			_gameInfo.isMeanGame 					= false;
			_gameInfo.isSpellGame 					= false;
			_gameInfo.is3btnSpellGame 				= true;
			
			if(ValueManager.getInstance.OnCountryCode == "JP") {
				CalbezoLabelParent_St05.SetActive(true);
				spell_mean_label.gameObject.SetActive(false);
			}
			
			CalbezoLabelParent.gameObject.SetActive(false);
			Spell_Answer_Label.gameObject.SetActive(true);
			
			Spell_Answer_Label.pivot 				= UIWidget.Pivot.Center;
			Spell_Answer_Label.transform.localPosition 	= new Vector3(0f, -4.0f, 0f);
			spell_mean_label.text 					= Answer_Hangul;
		} else if (type == SPELL_TYPE_02) {	// ox을 이용한 뜻 고르기
			PcModeKeyboardIcon.SetActive(false);
			
			spellCheckOX();
			
			_gameInfo.isMeanGame 					= true;
			_gameInfo.isSpellGame 					= false;
			_gameInfo.is3btnSpellGame 				= false;
			
			string chooseValue;
			
			// Half the time the real meaning is shown; otherwise a random entry of trans_list,
			// which can itself be this word's meaning, so correctValue is decided by comparing
			// strings rather than by this branch.
			if(isCorrect()) {
				chooseValue 						= Answer_Hangul;
			} else {
				var count 							= trans_list.Count;
				int randomNumber 					= UnityEngine.Random.Range(0, count);
				chooseValue 						= trans_list[randomNumber].ToString();
			}
			
			spell_mean_label.gameObject.SetActive(true);
			spell_mean_label.text 					= Answer_spell;
			
			if(ValueManager.getInstance.OnCountryCode == "JP") {
				Spell_Answer_Label.gameObject.SetActive(false);
				
				CalbezoLabelParent.transform.localPosition 	= new Vector3(15f, 70f, -1f);
				CalbezoLabelParent.transform.localScale 	= Vector3.one;
				
				CalbezoLabelParent.SetActive(true);
				CalbezoLabelParent.SendMessage("setMeanLabel", true);
				CalbezoLabelParent.SendMessage("SetLabel", chooseValue);
			} else {
				CalbezoLabelParent.SetActive(false);
				Spell_Answer_Label.gameObject.SetActive(true);
				
				Spell_Answer_Label.text = chooseValue;
			}
			
			if(chooseValue.Equals(Answer_Hangul)) {
				_gameInfo.correctValue 				= "O";
			} else {
				_gameInfo.correctValue 				= "X";
			}
			
			Spell_Answer_Label.pivot 				= UIWidget.Pivot.Center;
			
			Spell_Answer_Label.transform.localPosition 	= new Vector3(0f, -4.0f, 0f);
		} else if (type == SPELL_TYPE_03) {	// ox을 이용한 스펠 고르기
			spellCheckOX();
			
			_gameInfo.isMeanGame 					= false;
			_gameInfo.isSpellGame 					= true;
			_gameInfo.is3btnSpellGame 				= false;
			
			string chooseValue;

			if(isCorrect()) {
				chooseValue 						= Answer_spell;
			} else {
				var count 							= eng_list.Count;
				int randomNumber 					= UnityEngine.Random.Range(0, count);
				chooseValue 						= eng_list[randomNumber].ToString();
			}
			
			Spell_Answer_Label.gameObject.SetActive(true);
			Spell_Answer_Label.text 				= chooseValue;
			
			if(ValueManager.getInstance.OnCountryCode == "JP") {
				spell_mean_label.gameObject.SetActive(false);
				
				CalbezoLabelParent.transform.localPosition 	= new Vector3(15f, 240f, -1f);
				CalbezoLabelParent.transform.localScale 	= new Vector3(1.5f, 1.5f, 1.5f);

				CalbezoLabelParent.SetActive(true);
				CalbezoLabelParent.SendMessage("setMeanLabel", false);
				CalbezoLabelParent.SendMessage("SetLabel", Answer_Hangul);
			} else {
				CalbezoLabelParent.SetActive(false);
				
				spell_mean_label.gameObject.SetActive(true);
				spell_mean_label.text 			= Answer_Hangul;
			}
			
			if(chooseValue.Equals(Answer_spell)) {
				_gameInfo.correctValue 				= "O";
			} else {
				_gameInfo.correctValue 				= "X";
			}
			
			Spell_Answer_Label.pivot 				= UIWidget.Pivot.Center;
			Spell_Answer_Label.transform.localPosition 	= new Vector3(0f, -4.0f, 0f);
		}
	}
	
	/// <summary>
	/// Fifty-fifty draw: only the last of the ten draws counts.
	/// </summary>
	private bool isCorrect() {
		bool result;
		int randomNumber 		= 0;

		for(int i = 0; i < 10; i++) {
			randomNumber 		= UnityEngine.Random.Range(0, 2);
		}

		if(randomNumber == 0) {
			result 				= true;
		} else {
			result 				= false;
		}
		
		return result;
	}
	
	/// <summary>
	/// Left-aligns Spell_Answer_Label so it starts where a centred copy of its current text would
	/// start, with the same math as labelPositionInit.
	/// </summary>
	private void setLabelPosition(UILabel label) {
		var length 			= Spell_Answer_Label.relativeSize.x;
		var size 			= Spell_Answer_Label.font.size;
		var half 			= (length * size) / 2.0f;
		
		Spell_Answer_Label.pivot 					= UIWidget.Pivot.Left;
		Spell_Answer_Label.transform.localPosition 	= new Vector3(-half, -4.0f, 0f);			
	}
	
	/// <summary>
	/// Two distractor indices for the three-button games. From four letters up, two distinct
	/// indices in 0..length-2 that both differ from no; for "house" with no 0 they come from 1–3.
	/// </summary>
	private int[] getRandomNumberThreeButton() {
		var length 				= Replace_Answer_spell.Length;
		var randomNumbers 		= new int[2];
		int randomNumber01 		= 0, randomNumber02 = 0;
		
		if(length >= 4) {
			while(true) {
				randomNumber01 	= UnityEngine.Random.Range(0, length - 1);
				randomNumber02 	= UnityEngine.Random.Range(0, length - 1);
				
				if(randomNumber01 != randomNumber02) {
					if(no != randomNumber01 && no != randomNumber02) {
						randomNumbers[0] 	= randomNumber01;
						randomNumbers[1] 	= randomNumber02;
						break;
					}
				}
			}
		} else if (length < 4) {
			// Two letters: indices 0 and 1, one of which is the expected letter.
			if(length == 2) {
				randomNumbers[0] 		= 0;
				randomNumbers[1] 		= 1;
			} else if(length == 3) {
				while(true) {
					randomNumber01 	= UnityEngine.Random.Range(0, length - 1);
					randomNumber02 	= UnityEngine.Random.Range(0, length - 1);
					
					if(randomNumber01 != randomNumber02) {
						randomNumbers[0] 	= randomNumber01;
						randomNumbers[1] 	= randomNumber02;
						break;
					}
				}
			} else {
				// Zero or one letter: both distractors use index 0.
				randomNumbers[0] 		= 0;
				randomNumbers[1] 		= 0;
			}
		}
		
		return randomNumbers;
	}
	
	/// <summary>
	/// Turns the three answer buttons' colliders on or off and whitens them over 0.1 s when
	/// enabling; nothing happens while Study05 is inactive.
	/// </summary>
	private void setEnableStudy05Btn(bool isCollider) {
		if(Study05.activeSelf) {	// 활성화되어있을 경우에만 버튼인식을 끄도록 함
			for(int i = 1; i < 4; i++) {
				(Answer_Panel.transform.FindChild ("AnswerBtn0"+i)).collider.enabled 	= isCollider;
				
				if(isCollider) {
					TweenColor.Begin((Answer_Panel.transform.FindChild ("AnswerBtn0"+i)).gameObject, 0.1f, Color.white);
				}
			}
		}
	}
	
	/// <summary>
	/// Fades the O and X marks out 0.2 s after they appear.
	/// </summary>
	private IEnumerator hiddenOX2(GameObject obj) {
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin ((obj.transform.FindChild ("o")).gameObject, 0.2f, 0f);
		TweenAlpha.Begin ((obj.transform.FindChild ("x")).gameObject, 0.2f, 0f);
	}
	
	/// <summary>
	/// Swaps the status icon and resizes it to the sprite's pixel size.
	/// </summary>
	private void ChangeSprite(string mSpriteName) {
		statusSprite.spriteName = mSpriteName;
		statusSprite.MakePixelPerfect ();
	}
	
	#region 튜토리얼 로직 (Tutorial Logic)
	/// <summary>
	/// Skips the current word after a try-again: lowers the BGM volume, unmarks the cube, and in
	/// the spelling quiz stops Study05 and turns the nine cubes back to their English face before
	/// NextSeq moves on.
	/// </summary>
	private IEnumerator ignoreStep() {
		AudioSource source 	= SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if(source != null) {
			SoundManager.TweenVolumeTo(source, 0.3f, 0.0f);
		}
		
		isProcess 		= false;
		
		setCubeColor(targetCube);
		ChangeSprite("icon_sound");
		
		if(currentStudy == Study05) {
			Study05.SendMessage("Stop");
			_wordInfo.Reset();					// 스펠 넘버
			no = 0;							// 스펠 넘버
			
			Spell_Answer_Label.text = String.Empty;	// 스펠 넘버
			
			for (int i=0; i<9; i++) {
				(MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject02").FindChild("HLabel")).gameObject.SetActive(false);
				(MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject").FindChild("Label")).gameObject.SetActive(true);
				(MainContents.transform.FindChild(""+i+"Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_"+i)).gameObject.SetActive(false);
				TweenRotation.Begin((MainContents.transform.FindChild(""+i+"Cube")).gameObject, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0, 0, 0)));
			}
		}
		
		ZoomOut();
		
		currentStudy.SetActive(false);
		
		StartCoroutine("NextSeq");
		yield return null;
	}
	
	/// <summary>
	/// Refills the cubes for the page holding nextNumber and spins each into view 0.2 s apart, from
	/// -90° back to 0°, with the ivory texture. For 22 words and nextNumber 18, words 18–21 go onto
	/// cubes 0–3; cubes 4–8 keep what they showed.
	/// </summary>
	private IEnumerator CubeEffectWithNextQuestion() {
		ZoomOut();
		
		isNextEffect 	= true;
		
		int startNumber = 0;
		
		// Below index 9 startNumber stays 0 and nextLength keeps its previous value.
		if(nextNumber >= 9) {
			int su 			= GetMultipleValue();
			startNumber 	= su * 9;
			
			nextLength 		= startNumber + 9;
			
			if(nextLength > arrData.Count) {
				nextLength = arrData.Count;
			}
		}
		
		int num 			= 0;
		String eng_sentence 	= string.Empty, 
		l_trans_sent_kr 	= string.Empty;
		
		for (int i=startNumber; i<nextLength; i++) {
			
			Hashtable mHash 		= (Hashtable) arrData[i];
			
			eng_sentence 			= mHash.get("eng_sentence", string.Empty);
			l_trans_sent_kr 		= mHash.get("l_trans_sent_kr", string.Empty);
			
			(MainContents.transform.FindChild(""+num+"Cube").FindChild("ScaleObject").FindChild("Label")).gameObject.SetActive(true);
			(MainContents.transform.FindChild(""+num+"Cube").FindChild("ScaleObject").FindChild("Label").GetComponent<UILabel>()).text 	= eng_sentence;
			(MainContents.transform.FindChild(""+num+"Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>()).text 	= l_trans_sent_kr;
			
			GameObject mCube = (MainContents.transform.FindChild(""+num+"Cube")).gameObject;
			
			mCube.transform.localRotation 	= Quaternion.Euler(new Vector3(0, -90, 0));
			
			mCube.renderer.material.mainTexture = ivory;
			TweenRotation.Begin(mCube, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0, 0, 0)));
			
			yield return new WaitForSeconds(0.2f);
			num++;
		}
	}
	
	/// <summary>
	/// Extends nextLength by up to eight, then fills cubes from 1 upward with the words from
	/// nextNumber through nextLength inclusive, spinning each in the same way as
	/// CubeEffectWithNextQuestion.
	/// </summary>
	private IEnumerator CubeEffect() {
		ZoomOut();
		
		if((arrData.Count - nextNumber) > 8) {
			nextLength += 8;
		} else {
			nextLength += arrData.Count - nextNumber;
		}
		
		int num 			= 0;
		String eng_sentence 	= string.Empty, 
		l_trans_sent_kr 	= string.Empty;
		
		for (int i=nextNumber; i<=nextLength; i++) {
			num++;
			
			Hashtable mHash 		= (Hashtable) arrData[i];
			eng_sentence 			= mHash.getObject("eng_sentence", string.Empty).ToString();
			l_trans_sent_kr 		= mHash.getObject("l_trans_sent_kr", string.Empty).ToString();
			
			(MainContents.transform.FindChild(""+num+"Cube").FindChild("ScaleObject").FindChild("Label")).gameObject.SetActive(true);
			(MainContents.transform.FindChild(""+num+"Cube").FindChild("ScaleObject").FindChild("Label").GetComponent<UILabel>()).text 	= eng_sentence;
			(MainContents.transform.FindChild(""+num+"Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>()).text 	= l_trans_sent_kr;
			
			GameObject mCube = (MainContents.transform.FindChild(""+num+"Cube")).gameObject;
			
			mCube.transform.localRotation 	= Quaternion.Euler(new Vector3(0, -90, 0));
			
			mCube.renderer.material.mainTexture = ivory;
			TweenRotation.Begin (mCube, CUBE_ROTATION_TIME, Quaternion.Euler(new Vector3(0, 0, 0)));
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Short delay, then AutoPlay on the cube in slot calNumber.
	/// </summary>
	private IEnumerator NextCube() {
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("AutoPlay", (MainContents.transform.FindChild(""+calNumber+"Cube")).gameObject);
	}
	
	/// <summary>
	/// Sets targetCube's texture from isProcess: yellow while a study is open, brown once it is
	/// closed; the cube argument is only checked for null.
	/// </summary>
	private void setCubeColor(GameObject cube) {
		if(cube != null) {
			if(isProcess) {
				targetCube.renderer.material.mainTexture 		= yellow;
			} else {
				targetCube.renderer.material.mainTexture 		= brown;
			}
		}
	}
	
	private IEnumerator SwipeHangul(GameObject cube) {
		TweenRotation.Begin(cube, CUBE_ROTATION_TIME, Quaternion.Euler (new Vector3 (0, 90, 0)));
		
		yield return new WaitForSeconds(CUBE_ROTATION_TIME);
	}
	
	private IEnumerator SwipeEnglish(GameObject cube) {
		TweenRotation.Begin(cube, CUBE_ROTATION_TIME, Quaternion.Euler (new Vector3 (0, 0, 0)));
		
		yield return new WaitForSeconds(CUBE_ROTATION_TIME);
	}
	
	/// <summary>
	/// Four 90° steps 0.25 s apart, stopping when the angle reaches 360.
	/// </summary>
	private IEnumerator RotationStatusButton() {
		float angle = 0.0f;
		while(true) {
			angle += 90.0f;
			TweenRotation.Begin(this.statusBtn, CUBE_ROTATION_TIME, Quaternion.Euler (new Vector3 (0, angle, 0)));
			yield return new WaitForSeconds(0.25f);
			
			if(angle == 360.0f)
				break;
		}
	}
	
	private void MinusTime(float time) {
		TimeGaugeController.SendMessage("MinusTimeGauage", time);
	}
	
	/// <summary>
	/// With exactly one word still unpassed, the current word is replayed; otherwise NextSeq moves
	/// on, and at the last word nextNumber is first set one below the first unpassed index so
	/// NextSeq lands on it.
	/// </summary>
	private void TimeOverNext() {
		if(pass_yn_list != null) {
			int isPassCount 		= 0;
			
			foreach(String pass_yn in pass_yn_list) {
				if(pass_yn.Equals("N")) {
					isPassCount++;
				}
			}
			
			if(isPassCount == 1) {
				replay();
			} else {
				int value 						= arrData.Count - 1;
				
				if(value == nextNumber) {
					for(int i = 0; i < pass_yn_list.Count; i++) {
						String pass_yn 			= pass_yn_list[i].ToString();
						if(pass_yn.Equals("N")) {
							nextNumber 		= i - 1;
							break;
						}
					}
				}
				
				StartCoroutine("NextSeq");
			}
		}
	}
	#endregion		// 퀴즈 없이 넘어가기 시
	
	#region [ Network - 재도전 ] : Network - Try Again ==========
	/**
	 * 미션 결과 보내기
	 **/
	private IEnumerator TryAgainMissionSave(String jobId) {
		
		// Posts the score after a timeout with the same fields as VocaMissionSave, then shows the
		// result popup.
		StartIndicator();
		
		Hashtable args = new Hashtable();
		args.Add ("mission_seq", mission_seq);
		args.Add ("goods_code", goods_code);
		args.Add ("chapter_code", chapter_code);	// 챕터 코드
		
		args.Add ("chap_sent_cd", chap_sent_cd); // 문장코드
		
		args.Add ("score", _gameInfo.score);
		args.Add ("starcount", Mathf.FloorToInt(_gameInfo.fStarCount));
		
		// 데이타 받아오기
		WWW www = WWWFactory.create(jobId, args);
		WWWRetry retry = new WWWRetry(www, jobId, args);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;
		
		if (string.IsNullOrEmpty(www.error)) {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			
			if(ht_output != null) {
				String result_code = ht_output.get("result_code", string.Empty);
				String result_message = ht_output.get("result_message", string.Empty);
				String high_score = ht_output.get("high_score", string.Empty);
				
				Hashtable mission_info = ht_output.getObject("mission_info", null) as Hashtable;
				String chap_pass_yn = mission_info.get("chap_pass_yn", string.Empty);
				String pass_yn = mission_info.get("pass_yn", "N");
				
				// pass_yn_list is only updated while some word is still unpassed.
				if(!isPassYn()) {
					pass_yn_list.RemoveAt(nextNumber);
					pass_yn_list.Insert(nextNumber, pass_yn);
				}
				
				if(result_code.Equals("0000")){
					yield return new WaitForSeconds(0.5f);
					
					WordResult(high_score, mission_info);
				} else {
					showAlert(result_message);
				}
			}
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		StartCoroutine ("DismissIndicator");
	} // End of TryAgainMissionSave
	
	/// <summary>
	/// True only when no word has pass_yn "N"; an empty list counts as all passed.
	/// </summary>
	private bool isPassYn() {
		bool isPassYn = true;
		foreach(String pass_yn in pass_yn_list) {
			if(pass_yn.Equals("N")) {
				isPassYn = false;
			}
		}
		
		return isPassYn;
	}
	
	/**
	 * 다시 보기 버튼
	 **/
	private void OnClickReplay(object sender, System.EventArgs e) {
		// Replays this word by reloading the scene: the flag makes Init skip ReadyGo, and
		// sentence_code lets StartCube resume here.
		_isPcModeStudy5State = true;
		PcModeKeyboardIcon.SetActive(true);
		
		PlayerPrefs.SetString("VC_IS_READY_GO", "YES");
		ValueManager.getInstance.hashValue["sentence_code"] = sentence_code;
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_VC_MISSION.Attribute(), true);
		}
	}
	
	/**
	 * 다음 버튼
	 **/
	private void OnClickItem(object sender, System.EventArgs e) {
		
	}
	
	/**
	 * 닫기(원상복귀) 버튼
	 **/
	private void OnClickMode(object sender, System.EventArgs e) {
		
	}
	
	/**
	 * 튜토리얼 버튼
	 **/
	private void OnClickTutorial(object sender, System.EventArgs e) {
	}
	
	/**
	 * 타임게이지가 종료되었다
	 **/
	private void TimeGauageOver(object sender, System.EventArgs e) {
		// Time ran out: StopAllCoroutines ends every coroutine of this component, including any
		// validation still waiting to score; then all three lives are removed, the quiz buttons
		// frozen and the score posted.
		_isPcModeStudy5State 						= false;
		
		StopAllCoroutines();

		lifeCount -= 3;
		
		if(currentStudy == Study05) {
			for(int i = 1; i < 4; i++) {
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("o")).gameObject, 0f, 0f);
			TweenAlpha.Begin ((Answer_Panel.transform.FindChild ("AnswerBtn0"+i).transform.FindChild ("x")).gameObject, 0f, 0f);
			}
			
			setEnableStudy05Btn(false);
			
			
			if(Study05.activeSelf) {
				Study05.SendMessage("Stop");
			}
		}
		
		StartCoroutine("TryAgainMissionSave", "tp4026");
		
	}
	
	/**
	 * 타임 게이지 초기화를 위한 함수
	 **/
	private void SetTimeGuageData() {
		// Label data the time gauge reads; the field is static, so it is refilled per word and on
		// pause so the gauge shows the current word.
		Hashtable ht 								= new Hashtable();
		ht["GameName"]								= "Vocabulary";
		ht["NowChapterNumber"]						= chapter_number;
		ht["TotalChapterNumber"]					= total_chapter_count;
		ht["ChapterName"]							= goods_name;
		ht["chapter_code"]							= chapter_code;
		ht["chap_serv_type"]						= "VO";
		ht["goods_code"]							= goods_code;
		ht["chap_sent_cd"]							= chap_sent_cd;
		Study_TimeGauage_Manager.ht_label_setting	= ht;
	}
	
	/**
	 * 일시정지
	 **/
	private void OnClickPause(object sender, System.EventArgs e) {
		SetTimeGuageData();
		
		// Pausing forwards to whichever study is open; keyboard input stops while the spelling
		// panel is paused and resumes on exit.
		if(Study03 != null && Study03.activeSelf) {
			Study03.SendMessage("SetPause", true);
		} 
		
		if(Study05 != null && Study05.activeSelf){ 
			_isPcModeStudy5State = false;
			Study05.SendMessage("SetPause", true);
		}
	}
	
	/**
	 * 일시정지 해제
	 **/
	private void OnClickPauseExit(object sender, System.EventArgs e) {
		
		if(Study03 != null && Study03.activeSelf) {
			Study03.SendMessage("SetPause", false);
		} 
		
		if(Study05 != null && Study05.activeSelf){
			_isPcModeStudy5State = true;
			Study05.SendMessage("SetPause", false);
		}
	}
	
	/**
	 * timeGauge time을 계산
	 * 스펠을 기준으로 timeGauge 값을 계산한다.
	 * 계산된 시간이 최소 시간보다 짧으면 기본 시간으로 설정한다.
	*/		 		
	private void SetTimegaugeTime(int index) {
		// Gauge time from the word's letters without spaces: "apple" at goods_level 1 gives 5 ×
		// 0.55 × 13 = 35.75, whose third is 11.92 s. "cat" gives 21.45, whose third 7.15 is under
		// 10, so the total becomes 30 and the gauge gets 10 s.
		Hashtable hash = (Hashtable) arrData[index];
		int length = hash.get("eng_sentence", string.Empty).Replace(" ", string.Empty).Length;
		
		TOTAL_LIFE_GAUGE = length * VOCA_SPELL_BASIC_SECOND * VOCA_MULTIPLY_NUMBER * goods_level;
		
		float time = TOTAL_LIFE_GAUGE / 3f;
		
		if(time < VOCA_SPELL_MIN_SECOND)
		{
			TOTAL_LIFE_GAUGE 	= 30.0f * goods_level;
		}
		
		time = TOTAL_LIFE_GAUGE / 3f;
		
		Study_TimeGauage_Manager.fTotalTime 	= time;
		
		WORD_TOTAL_TIME 	= TOTAL_LIFE_GAUGE;
	}
	
	/**
	 * Front 화면에서 다시 보기 버튼
	 **/
	private void TryAgainReplay(object sender, System.EventArgs e) {
		replay();
	} // End of TryAgainReplay
	
	/**
	 * Front 화면에서 넘김 버튼
	 **/
	private void TryAgainNext(object sender, System.EventArgs e) {
		// Try-again Next: with one unpassed word left it replays; at the last word it jumps back
		// through NextSeq to the first unpassed one; elsewhere ignoreStep closes this word and
		// moves on.
		if(pass_yn_list != null) {
			int isPassCount 		= 0;
			
			foreach(String pass_yn in pass_yn_list) {
				if(pass_yn.Equals("N")) {
					isPassCount++;
				}
			}
			
			if(isPassCount == 1) {
				replay();
			} else {
				int value 						= arrData.Count - 1;
				
				if(value == nextNumber) {
					for(int i = 0; i < pass_yn_list.Count; i++) {
						String pass_yn 			= pass_yn_list[i].ToString();
						if(pass_yn.Equals("N")) {
							nextNumber 		= i - 1;
							break;
						}
					}
					
					StartCoroutine("NextSeq");
				} else {
					StartCoroutine(ignoreStep());
				}
			}
		}
	} // End of TryAgainNext
	#endregion
	
	#region 준비 및 끝내기 (Ready Go & Finish)
	// 준비하기 버튼을 눌렀을 때
	private void ReadyGoEnd(object sender, System.EventArgs e) {
		GameSettings();
	}// End of ReadyGoEnd
	
	// 게임 세팅
	private void GameSettings() {
		// Starts the BGM, caches the try-again object under the time gauge, and lays out the
		// cubes; the try-again clone must exist by now or the lookup throws.
		SoundManager.PlayBGSound(Sound.BGM_STU_VC, true);
		tryAgain = (TimeGaugeController.transform.FindChild ("Study_TryAgain(Clone)")).gameObject;
		StartCoroutine("StartCube");
	}
	
	// 재수강하기
	private IEnumerator RestartGame() {
		// Replay path: loads the data and starts at once without the ReadyGo popup.
		yield return StartCoroutine ("LoadData", "tp4004");
		
		GameSettings();
	}
	#endregion
	
	#region COMBO & FEVER
	private void ComboFinished(object sender, System.EventArgs e) {
	}

	private void FeverStart(object sender, System.EventArgs e) {
	}
	#endregion
	
	#region Common Function ( 재사용 함수 )
	private void ZoomIn (float x, float y, float z) {
		// Moves the camera over 0.15 s; ZoomOut returns it to (0, 0, -2).
		iTween.MoveTo(mainCamera, iTween.Hash("x", x, "y", y, "z", z, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
	}
	
	private void ZoomOut () {
		iTween.MoveTo(mainCamera, iTween.Hash("x", 0f, "y", 0f, "z", -2.0f, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
	}
	
	// 알림창 출력
	private void showAlert(string msg) {
		PopupManager.AlertWindow (PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		));
	}
	
	// 알림창 출력
	private void showAlert(string msg, string event_ok) {
		// event_ok names a method on this object that the alert's OK button calls, such as
		// "MoveToMission".
		PopupManager.AlertWindow (PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", event_ok,
			"Set_Label", msg
		));
	}
	
	// 마이북으로 가기
	private void MoveToMy() {
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance ().LoadScene (Scene.SC_LIB_MAIN.Attribute ());
		}
	}
	
	// 미션으로 가기
	private void MoveToMission() {
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance ().LoadScene (Scene.SC_MISSION.Attribute ());
		}
	}
	
	// 통신중 표시
	private void StartIndicator() {
		LoadingManager.IndicatorStart (LoadingManager.Hash (
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}
	
	// 통신중 비표시
	private IEnumerator DismissIndicator() {
		// Keeps the indicator up half a second longer before hiding it.
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop ();
	}
	
	#region StepClear Event  ( 재도전 후 돌아왔을 때, 스텝 결과 창에서의 이벤트들 )
	// Next Vocabulary after StepScrore finished
	private void StepScoreEnd(object sender, System.EventArgs e) {
		// From the step result popup: Next continues with NextSeq, Replay restarts the spelling
		// quiz.
		StartCoroutine("NextSeq");
	}
	
	// Replay Vocabulary after StepScrore finished
	private void StepScoreReplay(object sender, System.EventArgs e) {
		replay();
	}
	#endregion
	
	#region CalbezoLabelParent
	
	/// <summary>
	/// Fills a Calbezo label and places it: single-line text is centred by its width, so width 200
	/// at scale 1 puts it at x -85 (half the width to the left, plus 15); wrapped text starts at
	/// minus half the width object's x scale. Font and outline follow.
	/// </summary>
	private void OnCalbezoLabelSetting(GameObject parent, GameObject width, string str) {
		parent.SendMessage("setLabel", str);
		int lineCount = parent.GetComponent<Calbezo_Explain>().LineChangeCount;
		
		if(lineCount == 0) {
			float mWidth = parent.GetComponent<Calbezo_Explain>().CalbezoTotalWordLength;
			parent.transform.localPosition = new Vector3(-mWidth * parent.transform.localScale.x / 2 + 15, parent.transform.localPosition.y, -1f);
		} else {
			parent.transform.localPosition = new Vector3(-width.transform.localScale.x / 2, parent.transform.localPosition.y, parent.transform.localPosition.z);
		}
		
		OnCalbezoCubeLabelSetting(parent.transform);
	}
	
	#endregion
	
	private IEnumerator SavePlayingLog(Hashtable ht_input) {
		// Posts a study log with job tp1053 and raises an exception if the request fails.
		WWW www = WWWFactory.create("tp1053", ht_input);	// 학습로그 저장하기																	
		
		// 네트워크 코드 중 재시도 코드 및 로딩창 처리
		WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty (www.error)) {
			throw new Exception (www.error);
		}
	}
	
	
	// 모든 자식 오브젝트의 레이어를 바꾸는 함수
	private void ChangeLayersRecursively(Transform trans, string name) {
		// Sets the layer on the object and on every descendant.
		trans.gameObject.layer = LayerMask.NameToLayer(name);
		foreach (Transform child in trans) {
			ChangeLayersRecursively (child, name);
		}
	}
	
	/**
	 * Calbezo 라벨의 Font를 일괄적으로 바꾸는 함수
	 * @param Transform trans : 고카쇼 오브젝트의 최상위 오브젝트(트랜스폼)
	 **/
	private void OnCalbezoCubeLabelSetting(Transform trans) {
		
		// On a cube label root, every label below it is made opaque black with the 120 font.
		if(trans.name.Contains("CalbezoLabelParent_Cube_")) {
			UILabel calbezoLabel1st = (((trans.FindChild("CalbezoWord(Clone)")).transform.FindChild("Label_1")).GetComponent<UILabel>() as UILabel);
			UILabel calbezoLabel2nd = (((trans.FindChild("CalbezoWord(Clone)")).transform.FindChild("Label_2")).GetComponent<UILabel>() as UILabel);
			calbezoLabel1st.color 	= new Vector4(0f, 0f, 0f, 1f);
			calbezoLabel1st.font 		= Calbezo_120Font;
			calbezoLabel2nd.color 	= new Vector4(0f, 0f, 0f, 1f);
			calbezoLabel2nd.font 		= Calbezo_120Font;
			
			UILabel[] mLabels = trans.gameObject.GetComponentsInChildren<UILabel>();
			foreach(UILabel mLabel in mLabels) {
				mLabel.color 	= new Vector4(0f, 0f, 0f, 1f);
				mLabel.font 	= Calbezo_120Font;
			}
		}
		
		// GetComponentInChildren includes the node itself, so each level of the recursion outlines
		// the first label found at or below it.
		if(trans.GetComponentInChildren<UILabel>() != null) {
			trans.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Outline;
		}
		
		foreach (Transform child in trans) {
			OnCalbezoCubeLabelSetting(child);
		}
	}
	
	// 다시보기 함수
	private void replay() {
		// Restarts the spelling quiz for the same word from stage 1 with empty stars and a running
		// gauge; outside the spelling panel it does nothing.
		if(currentStudy == Study05) {
			_isPcModeStudy5State = true;
			ComboManager.getInstance.Init();
			_wordInfo.Reset();	// 스펠 넘버
			no = 0;				// 스펠 넘버
			initStar();	// 별 숨김
			_gameInfo.init();
			spellCheckSeq1();	// 스펠 퀴즈 1형식
			labelPositionInit();
			
			setEnableStudy05Btn(true);
			Study05.SendMessage("initVariable");	// 스펠링 관련 변수 초기화
			Study05.SendMessage("soundPlay");	// 스펠 재생
			TimeGaugeController.SendMessage("StartTimeGauage");
		}
	}
	
	/// <summary>
	/// Hooks this controller to static events of the gauge, try-again, combo and score managers;
	/// static events keep their subscribers, so OnDestroy removes each one.
	/// </summary>
	private IEnumerator EventRegister() {
		// General TimeGaugeController Register
		Study_TimeGauage_Manager.OnClickReplay 				+= OnClickReplay;
		Study_TimeGauage_Manager.OnClickItem 				+= OnClickItem;
		Study_TimeGauage_Manager.OnClickMode 				+= OnClickMode;
		Study_TimeGauage_Manager.OnClickTutorial			+= OnClickTutorial;
		Study_TimeGauage_Manager.TimeGauageOver 			+= TimeGauageOver;
		Study_TimeGauage_Manager.OnClickPause				+= OnClickPause;
		Study_TimeGauage_Manager.OnClickPauseExit			+= OnClickPauseExit;
		
		Study_TryAgain_Manager.TryAgain_Next				+= TryAgainNext;
		Study_TryAgain_Manager.TryAgain_Replay				+= TryAgainReplay;
		
		ComboManager.ComboFinished 							+= ComboFinished;
		ComboManager.FeverStart 							+= FeverStart;
		
		GameScore_Multiscreen.StepScoreEnd 					+= StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay 				+= StepScoreReplay;
		
		Study_TimeGauage_Manager.isItemState				= true;
		
		yield return null;
	}
	
	/// <summary>
	/// Normal entry: loads the data, then shows the ReadyGo popup with the chapter number and name;
	/// its ReadyGoEnd event starts the game through GameSettings.
	/// </summary>
	private IEnumerator SetReadygo() {
		yield return StartCoroutine ("LoadData", "tp4004");
		
		GameObject go = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
		
		ReadyGoInit readygo = go.GetComponent<ReadyGoInit>();
		
		readygo.setLabel (ValueManager.getInstance.hashValue.getObject("chapter_no", "1").ToString(), ValueManager.getInstance.hashValue.getObject("chapter_name", string.Empty).ToString());
		ReadyGoInit.ReadyGoEnd 	+= ReadyGoEnd;
	}
	
	/// <summary>
	/// Restores the waiting channel, stops BGM and MP3 playback, and unhooks every static handler
	/// added in EventRegister and SetReadygo.
	/// </summary>
	void OnDestroy () 
	{
		BattleSocketManager.ChangeChannelState(SessionStateType.CHANNELSTATE_IN_WAITING);
		
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;
		if(source != null) {
			source.Stop ();
		}
		
		if(mp3Source != null) {
			mp3Source.Stop ();
			mp3Source.clip = null;
		}
		
		MP3Player.Stop ();
		
		SoundManager.TweenPitchTo(mp3Source, 1.0f, 0.0f);
		
		Study_TimeGauage_Manager.OnClickReplay 			-= OnClickReplay;
		Study_TimeGauage_Manager.OnClickItem 			-= OnClickItem;
		Study_TimeGauage_Manager.OnClickMode 			-= OnClickMode;
		Study_TimeGauage_Manager.OnClickTutorial		-= OnClickTutorial;
		Study_TimeGauage_Manager.TimeGauageOver 		-= TimeGauageOver;
		Study_TimeGauage_Manager.OnClickPause			-= OnClickPause;
		Study_TimeGauage_Manager.OnClickPauseExit		-= OnClickPauseExit;
		
		Study_TryAgain_Manager.TryAgain_Next			-= TryAgainNext;
		Study_TryAgain_Manager.TryAgain_Replay			-= TryAgainReplay;
		
		ReadyGoInit.ReadyGoEnd 							-= ReadyGoEnd;
		
		ComboManager.ComboFinished 						-= ComboFinished;
		ComboManager.FeverStart 						-= FeverStart;
		
		GameScore_Multiscreen.StepScoreReplay 			-= StepScoreReplay;
		GameScore_Multiscreen.StepScoreEnd 				-= StepScoreEnd;
	}

	#endregion
}

/*
 * Runs a vocabulary study round: it fetches a chapter's word list from a server job, writes up to
 * nine words onto cubes, and takes each word in turn through a chain of study panels before
 * posting the round's scores. Control moves through coroutines. StartCube leads to AutoPlay, which
 * opens the word's audio, and the MP3 open callback starts StartStudy01. StartStudy01 branches to
 * the root-word, example, meaning, quiz, spelling and speaking panels, and the step handlers end
 * in NextSeq, which either plays the next word or sends the result. Panel objects, static events
 * and Unity messages call back into the handlers. Fields such as nextNumber, calNumber, cubeIndex
 * and isProcess carry the current word across these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using com.timecontents.tp.client;

public class VocaWindowController : MonoBehaviour {
	const float VOCA_MIN_SECOND = 1.5f;
	/// <summary>
	/// Seconds allowed per character of a word. SetTimegaugeTime multiplies this by goods_level,
	/// using the BASIC value in BASIC mode and the EXPERT value in EXPERT mode.
	/// </summary>
	const float VOCA_SPELL_BASIC_SECOND = 1.5f;
	const float VOCA_SPELL_EXPERT_SECOND = 1f;

	public GameObject grayLayer;
	public GameObject statusBtn;
	public UISprite statusSprite;
	public UILabel Spell_Answer_Label;
	public UILabel originLabel;
	public UILabel synonymLabel;
	public UILabel synonymLabelStudy03;
	public UILabel EngDescription;
	public UILabel HDescription;
	public GameObject TimeGauage_TryAgain;
    public UISprite S6_RESULT_LABEL_IMAGE;

    public GameObject CalbezoLabelParent_St01;
    public GameObject CalbezoMaxWidth_St01;
    public GameObject CalbezoLabelParent_St02;
    public GameObject CalbezoMaxWidth_St02;
    public GameObject CalbezoLabelParent_St03;
    public GameObject CalbezoMaxWidth_St03;
    public GameObject CalbezoLabelParent_St04_01;
    public GameObject CalbezoLabelParent_St04_02;
    public GameObject CalbezoLabelParent_St04_03;
    public GameObject CalbezoLabelParent_St04_04;
    public GameObject CalbezoMaxWidth_St04;
    public GameObject CalbezoLabelParent_St05;
    public GameObject CalbezoMaxWidth_St05;
    public GameObject CalbezoLabelParent_St06;
    public GameObject CalbezoMaxWidth_St06;
    public UIFont Calbezo_120Font;

	UITexture texture;
	UILabel Spell_Label_01, Spell_Label_02;

	GameObject mainCamera;
	GameObject contentPanel;
	GameObject MainContents;
	GameObject centerCube;

	GameObject Study01;
	GameObject Study02;
	GameObject Study03;
	GameObject Study04;
	GameObject Study05;
	GameObject Study06;
	GameObject TimeGaugeController;
	GameObject tryAgain;

	/// <summary>
	/// A shuffled order of 1..4 set by getRandomLabelNumber. Each value names a quiz button group,
	/// and random02 is the group that holds the correct answer.
	/// </summary>
	int random01, random02, random03, random04;
	/// <summary>
	/// Translations of other words, shown as wrong choices in the quiz.
	/// </summary>
	string Study04_Str_01;
	string Study04_Str_02;
	string Study04_Str_03;

	/// <summary>
	/// Index into Replace_Answer_spell of the letter the spelling step currently expects. It is
	/// kept within 0..length-1.
	/// </summary>
	int no;
	/// <summary>
	/// Answer_spell is the English text of the target cube, Replace_Answer_spell is the same text
	/// with spaces removed, and Answer_Hangul is the cube's translation text.
	/// </summary>
	string Answer_spell;
	string Replace_Answer_spell;
	string Answer_Hangul;
	
	/// <summary>
	/// Camera position for the current cube, set in OnOpenFinished and reused by every later ZoomIn
	/// for the same word.
	/// </summary>
	float mX;
	float mY;
	float mZ;
	
	float[] aX = { -0.015f, -0.52f, -0.015f, 0.492f, 0.492f, 0.492f, -0.015f, -0.52f, -0.52f }; // 제시어 Study01 카메라 x 좌표
	float[] aY = { -0.006f, 0.5f, 0.5f, 0.5f, -0.006f, -0.514f, -0.514f, -0.514f, -0.006f }; // 제시어 Study01 카메라 y 좌표
	
	/// <summary>
	/// Length of cube and button rotation tweens. The swipe coroutines wait the same 0.35 s so the
	/// flip finishes before they return.
	/// </summary>
	float durationTime = 0.35f;
	
	/// <summary>
	/// targetCube is the cube being studied. cubeIndex is that cube's number plus cubePlusNumber,
	/// and it indexes both list and arrData.
	/// </summary>
	GameObject targetCube;
	int cubeIndex;
	int cubePlusNumber;
	GameObject currentStudy;
	
	/// <summary>
	/// nextNumber is the index of the word being played. Once it passes 8, calNumber (nextNumber
	/// minus minusNumber) is its cube slot. nextLength is the last word index CubeEffect has
	/// written onto cubes. count is how many cubes the first table fills, at most 9.
	/// </summary>
	int nextNumber;
	int minusNumber;
	int calNumber;
	int nextLength;
	int count;
	
	/// <summary>
	/// isProcess is true while one word's study steps run, so repeated audio callbacks don't
	/// re-read the target. isAutoPlay lets NextSeq advance on its own. isWordRoot is true when any
	/// word has a non-empty origin; in that case the centre cube stays red and holds the root.
	/// </summary>
	bool isProcess;
	bool isAutoPlay;
	bool isWordRoot;
	
	/// <summary>
	/// Cube face colours that mark state: red for the root cube, yellow while a word is in
	/// progress, brown when it is done, ivory when it is freshly refilled. isNextTable compares
	/// these textures directly.
	/// </summary>
	public Texture red;
	public Texture yellow;
	public Texture brown;
	public Texture ivory;
	
	string GameMode;
	/// <summary>
	/// TOTAL_LIFE_GAUGE is the gauge length in seconds for one life of the current word.
	/// WORD_TOTAL_TIME covers all three lives.
	/// </summary>
	float TOTAL_LIFE_GAUGE;
	float WORD_TOTAL_TIME;
	
	string goods_code;
	string chapter_code;
	string goods_name;
	/// <summary>
	/// Comma-joined chap_sent_cd values of every word, sent with each result request.
	/// </summary>
	string chap_sent_cd;
	string chap_sent_cd_list;

	/// <summary>
	/// s4_score sums one percentage per finished spelling step. NextSeq divides it by the word
	/// count into s4_score_avg.
	/// </summary>
	float s4_score = 0;
	string s4_score_avg;
	int correct_count;
	int clickCount;
	int comboCount;
	int feverCount;
	int word_spell_count;
	int word_count;

	/// <summary>
	/// Sum of avg_score values returned by the speaking step, averaged at the end into
	/// s6_score_avg.
	/// </summary>
	int s6_score;
	string s6_score_avg;

	string level_mode;
	/// <summary>
	/// Starting life count, combined with the lives used when the result is reported.
	/// </summary>
	int lifeCount;
	string chapter_number;
	string _chapter_name;
	string total_chapter_count;
    /// <summary>
    /// Difficulty multiplier from Rule.GoodsLevel, applied to the per-character time.
    /// </summary>
    float goods_level;
	/// <summary>
	/// list holds the raw server entries and arrData holds copies of the same entries in the same
	/// order, so the same index addresses one word in both.
	/// </summary>
	IList list;
	ArrayList arrData;
	
	ComboManager comboManager;
	AudioSource mp3Source;

	/// <summary>
	/// Tracks progress through the letters of the current answer during spelling.
	/// </summary>
	VocaWordInfo _wordInfo;

	/// <summary>
	/// While true, Update forwards typed characters to ValidationSpell.
	/// </summary>
	bool _isPcModeStudy5State;

	public GameObject PcModeKeyboardIcon;

	/// <summary>
	/// Set by Update when input came from the keyboard. While true, ValidationSpell skips the o/x
	/// flash on the letter buttons.
	/// </summary>
	public bool IsKeyboardPress;

	#region Run Time Calculator
	/// <summary>
	/// Per-word counts of quiz time-outs and fever starts. NextSeq resets them when it moves to
	/// another word, and uses them as 0.8x and 1.1x factors on the final quiz score.
	/// </summary>
	int _s4TryagainCount;
	int _s4FeverCount;
	StudyRunTimeCalculator _runtime;
	#endregion
	
	/// <summary>
	/// Switches the battle socket to the STUDY state, which OnDestroy puts back to LOBBY, and
	/// zeroes all counters before Start runs.
	/// </summary>
	void Awake() {
		BattleSocketManager.ChangeChannelState (SessionStateType.STUDY);

		isProcess = false;
		isAutoPlay = false;
		isWordRoot = false;
		nextNumber = 0;
		calNumber = 0;
		nextLength = 8;
		count = 0;
		cubeIndex = 0;
		cubePlusNumber = 0;
		correct_count = 0;
		clickCount = 0;
		comboCount = 0;
		feverCount = 0;
		word_spell_count = 0;
		word_count = 0;
		s6_score = 0;
		s4_score = 0;
		s6_score_avg = "0";
		level_mode = string.Empty;
		lifeCount = 3;
		chapter_number = string.Empty;
		total_chapter_count = string.Empty;
		chap_sent_cd = string.Empty;
        goods_level = 0;

		PcModeKeyboardIcon.SetActive (false);

		arrData = new ArrayList();

		if(ValueManager.getInstance != null) {
			ValueManager.getInstance.hashValue["study_kind"] = "voca";
		}
	}

	/// <summary>
	/// Starts the run-time clock whose Stop value is reported as run_time, silences leftover
	/// one-shot sounds, and looks up the scene.
	/// </summary>
	void Start() {
		_runtime = new StudyRunTimeCalculator();
		_runtime.Start();

		SoundManager.StopNoLoopingSound();
		Init();
	}
	
	/// <summary>
	/// Finds the scene objects by name or tag, so the scene must contain ContentPanel, VocaCube,
	/// MP3Player and the panels 01Study to 06Study. Goods and chapter codes are read from
	/// ValueManager, which must already hold them.
	/// </summary>
	void Init () {
		contentPanel = GameObject.Find("ContentPanel");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		MainContents = GameObject.Find("VocaCube");
		TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();

		centerCube = MainContents.transform.FindChild("0Cube").gameObject;
		Study01 = contentPanel.transform.FindChild("01Study").gameObject;
		Study02 = contentPanel.transform.FindChild("02Study").gameObject;
		Study03 = contentPanel.transform.FindChild("03Study").gameObject;
		Study04 = contentPanel.transform.FindChild("04Study").gameObject;
		Study05 = contentPanel.transform.FindChild("05Study").gameObject;
		Study06 = contentPanel.transform.FindChild("06Study").gameObject;
		Spell_Label_01 = Study05.transform.FindChild("AnswerBtn01").transform.FindChild("Label").GetComponent<UILabel>();
		Spell_Label_02 = Study05.transform.FindChild("AnswerBtn02").transform.FindChild("Label").GetComponent<UILabel>();

		_isPcModeStudy5State = false;

		PcModeKeyboardIcon.SetActive (false);
		
		goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
		goods_name = ValueManager.getInstance.hashValue["goods_name"].ToString();
		chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
		level_mode = PlayerPrefs.GetString("VOCA_MODE");

		TimeGaugeController.SendMessage("ReStartTimeGauage");
	}
	
	/// <summary>
	/// Subscribes to the static events of the gauge, try-again, combo and mission managers.
	/// OnDestroy removes each one again. The label table handed to the gauge uses chapter data, so
	/// this runs at the end of LoadData.
	/// </summary>
	IEnumerator EventRegister() {
		Study_TimeGauage_Manager.OnClickReplay += OnClickReplay;
		Study_TimeGauage_Manager.OnClickItem += OnClickItem;
		Study_TimeGauage_Manager.OnClickMode += OnClickMode;
		Study_TimeGauage_Manager.OnClickTutorial += OnClickTutorial;
		Study_TimeGauage_Manager.TimeGauageOver += TimeGauageOver; 
		Study_TimeGauage_Manager.OnClickPause += OnClickPause;
		Study_TimeGauage_Manager.OnClickPauseExit += OnClickPauseExit;
		Study_TryAgain_Manager.TryAgain_Next += TryAgainNext;
		Study_TryAgain_Manager.TryAgain_Replay += TryAgainReplay;
		ComboManager.ComboFinished += ComboFinished;
		ComboManager.FeverStart += FeverStart;
		MissionReward.MissionRewardEnd += MissionRewardEnd;

		// 타임게이지 라벨 레이어 변수값 셋팅
		Hashtable ht = new Hashtable();
		
		ht["GameName"] = "Vocabulary";
		ht["NowChapterNumber"] = chapter_number;
		ht["TotalChapterNumber"] = total_chapter_count;
		ht["ChapterName"] = goods_name;
		ht["GameMode"] = level_mode;
		ht["chapter_code"] = chapter_code;
		ht["chap_serv_type"] = "VO";
		ht["goods_code"] = goods_code;
		ht["chap_sent_cd"] = chap_sent_cd;
	
		
		Study_TimeGauage_Manager.ht_label_setting = ht;
		Study_TimeGauage_Manager.isItemState = true;

		yield return null;
	}

	/// <summary>
	/// Waits for the word list, then shows the ready-go intro. Its ReadyGoEnd event leads to
	/// GameSettings, which starts the cubes.
	/// </summary>
	IEnumerator SetReadygo() {
		yield return StartCoroutine("LoadData", "tp4004");

		GameObject go = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
		ReadyGoInit readygo = go.GetComponent<ReadyGoInit>();
		readygo.setLabel(chapter_number, _chapter_name);
		ReadyGoInit.ReadyGoEnd += ReadyGoEnd;
	}
	
	/// <summary>
	/// Requests the chapter's words with job tp4004. On result code 0000 it stores the chapter
	/// info, goods level and word list, and fills the cubes; any other code or a network error
	/// shows an alert. In every case the indicator closes, MP3 pitch resets and events are
	/// registered.
	/// </summary>
	IEnumerator LoadData(string jobId) {
		StartIndicator();
		
		Hashtable args = new Hashtable() {
			{"goods_code", goods_code},
			{"chapter_code", chapter_code},
			{"country_code", ValueManager.getInstance.OnCountryCode}
		};
		
		WWW www = WWWFactory.create (jobId, args);
		WWWRetry retry = new WWWRetry(www, jobId, args);
    	yield return StartCoroutine(WWWFactory.isResult(retry));
    	www = retry.WWW;

		if (string.IsNullOrEmpty (www.error)) {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable (www.text);

			string result_code = ht_output.@get ("result_code", string.Empty).ToString ();
			if (result_code.Equals ("0000")) {
				Hashtable chapter_info = (Hashtable)ht_output ["chapter_info"];	
				chapter_number = chapter_info.getObject ("chapter_number", "1").ToString ();
				_chapter_name = chapter_info.getObject ("chapter_name", string.Empty).ToString ();
				total_chapter_count = chapter_info.getObject ("total_chapter_count", string.Empty).ToString ();

				Hashtable goods_info = ht_output.getObject("goods_info", new Hashtable()) as Hashtable;
				// char.Parse needs a string of exactly one character. A missing goods_level falls
				// back to "C".
				goods_level = Rule.GoodsLevel (char.Parse (goods_info.getObject ("goods_level", "C").ToString ()));

				list = ht_output ["list"] as IList;
                                // For Arabic, translations are converted once here, so every later
                                // read of l_trans_sent_kr already holds the converted text.
                                if(PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString())) {
                                    foreach (Hashtable ht in list) {
                                            ht["l_trans_sent_kr"] = (ht.getObject("l_trans_sent_kr", string.Empty) ?? string.Empty).ToString().ConvertToArabic();
                                    }
                    }
				word_count = list.Count;
				
				// Nine cubes form one table. With 20 words count becomes 9; with 5 words it is 5.
				if (word_count > 8) {
					count = 9;
				} else {
					count = word_count;
				}

				checkWordRoot ();
				getWord (list);
			} else {
				showAlert (ht_output.@get ("result_message", string.Empty).ToString ());
			}
		} else {
			showAlert ("COM_MSG_SYSTEM_FAILURE");
		}

		StartCoroutine("DismissIndicator");

        yield return new WaitForSeconds(0.2f);
        SoundManager.TweenPitchTo(mp3Source, 1, 0);

		yield return StartCoroutine("EventRegister");
	}
	
	/// <summary>
	/// Sets isWordRoot as soon as one entry has a non-empty origin, and stops searching there.
	/// Nothing here sets it back to false.
	/// </summary>
	void checkWordRoot() {
		for (int i = 0; i < list.Count; i++) {
			Hashtable ht = (Hashtable)list[i];
			
			if (!ht.getObject("origin", string.Empty).ToString().Equals(string.Empty)) {
				isWordRoot = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Appends every entry to arrData, writes the English and translation text of the first count
	/// words onto cubes "0Cube" to "8Cube", and builds chap_sent_cd_list.
	/// </summary>
	void getWord(IList mList) {
		foreach (Hashtable hash in mList) {
			arrData.Add(hash);
		}
		
		Hashtable item;
		string eng = string.Empty;
		string hangul = string.Empty;
		
		for (int i = 0; i < count; i++) {
			item = (Hashtable)arrData[i];
			eng = item.getObject("eng_sentence", string.Empty).ToString();
			hangul = item.getObject("l_trans_sent_kr", string.Empty).ToString();
			
			MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject").FindChild("Label").GetComponent<UILabel>().text = eng;
			MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>().text = hangul;
		}

		// Entries with a chap_sent_cd are joined with commas, with no comma after the last index:
		// codes A, B, C give "A,B,C". The list starts null, and C# concatenation treats null as
		// empty.
		for (int i = 0; i < word_count; i++) {
			Hashtable item_chap_sent = (Hashtable)arrData [i];
			
			if (item_chap_sent ["chap_sent_cd"] != null) {
				if(i == word_count - 1) {
					chap_sent_cd_list += item_chap_sent.getObject ("chap_sent_cd", string.Empty).ToString ();
				} else {
					chap_sent_cd_list += item_chap_sent.getObject ("chap_sent_cd", string.Empty).ToString () + ",";
				}
			}
		}
	}
	
	/// <summary>
	/// Marks ready-go as played, pops in all nine cubes 0.1 s apart, prepares Japanese labels, then
	/// after one second turns on auto play and plays the centre cube. With no words it shows an
	/// error whose OK calls MoveToMy.
	/// </summary>
	IEnumerator StartCube() {
		PlayerPrefs.SetString("VC_IS_READY_GO", "NO");

		if(count > 0) {
			for (int i = 0; i < 9; i++) {
				yield return new WaitForSeconds(.1f);
				MainContents.transform.FindChild(i + "Cube").gameObject.SetActive(true);
				if(isWordRoot) centerCube.renderer.material.mainTexture = red;
			}
			
			string eng_sentence = string.Empty;
			string l_trans_sent_kr = string.Empty;

            GameObject parentCubeLabel = null;

			for (int i = 0; i < count; i++) {
				Hashtable mHash = (Hashtable)arrData[i];
				eng_sentence = mHash.getObject("eng_sentence", string.Empty).ToString();
				l_trans_sent_kr = mHash.getObject("l_trans_sent_kr", string.Empty).ToString();

                if (ValueManager.getInstance.OnCountryCode == "JP")
                {
                    // In Japanese mode the plain translation label is made fully transparent and
                    // replaced by the Calbezo label, turned 270 degrees to sit on the translation
                    // face.
                    MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>().color = Vector4.zero;
                    // Each cube carries its own label parent named by its slot. It is configured
                    // here and hidden again at the end; StartStudy05 shows it when the cube flips.
                    parentCubeLabel = MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_" + i).gameObject;
                    parentCubeLabel.SetActive (true);
                    parentCubeLabel.SendMessage ("setLabel", l_trans_sent_kr);

                    parentCubeLabel.gameObject.transform.localRotation = Quaternion.Euler (new Vector3 (0, 270, 0));
                    ChangeLayersRecursively (parentCubeLabel.transform, "DiceLayer");

                    // 라벨 사이즈및 컬러 셋팅
                    OnCalbezoCubeLabelSetting (parentCubeLabel.transform);

                    // Position
                    int lineCount = parentCubeLabel.GetComponent<Calbezo_Explain> ().LineChangeCount;
                    // A one-line label is pushed back along z by 0.35 per unit of word length. A
                    // wrapped label rises 0.5 per extra line: two extra lines give y = 0.7 at z =
                    // -1.9.
                    if (lineCount == 0) {
                        parentCubeLabel.transform.localPosition = new Vector3 (0, -0.3f, -parentCubeLabel.GetComponent<Calbezo_Explain> ().CalbezoWordLength * 0.35f);
                    } else {
                        parentCubeLabel.transform.localPosition = new Vector3 (0, -0.3f + lineCount * 0.5f, -1.9f);
                    }

                    parentCubeLabel.SetActive (false);
                }
			}
			
			yield return new WaitForSeconds(1f);
			
			isAutoPlay = true;
			StartCoroutine("AutoPlay", centerCube);
		} else {
				showAlert("COM_MSG_CONTENTS_ERROR", "MoveToMy");
		}
	}

    /// <summary>
    /// Moves the transform and all its descendants, depth first, to the named layer.
    /// </summary>
    void ChangeLayersRecursively(Transform trans, string name)        
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }

    /// <summary>
    /// Walks the tree recursively. Cube label parents get black text and the Calbezo font on every
    /// label, which requires a CalbezoWord(Clone) child with Label_1 and Label_2. Every node gives
    /// the first UILabel in its subtree an outline. Panel parents from StartStudy04 and
    /// OnCalbezoLabelSetting receive only the outline.
    /// </summary>
    void OnCalbezoCubeLabelSetting(Transform trans)
    {
        if (trans.name.Contains("CalbezoLabelParent_Cube_"))       // 큐브 라벨 구별위해
        {
            UILabel firstLabel = trans.FindChild("CalbezoWord(Clone)").transform.FindChild("Label_1").GetComponent<UILabel>();
            UILabel secondLabel = trans.FindChild("CalbezoWord(Clone)").transform.FindChild("Label_2").GetComponent<UILabel>();
            firstLabel.color = new Vector4(0, 0, 0, 1);
            firstLabel.font = Calbezo_120Font;
            secondLabel.color = new Vector4(0, 0, 0, 1);
            secondLabel.font = Calbezo_120Font;

            UILabel[] labels = trans.gameObject.GetComponentsInChildren<UILabel>();
            foreach(UILabel label in labels)
            {
                label.color = new Vector4(0, 0, 0, 1);
                label.font = Calbezo_120Font;
            }
        }

        if (trans.GetComponentInChildren<UILabel>() != null)
        {
            trans.GetComponentInChildren<UILabel>().effectStyle = UILabel.Effect.Outline;
        }
        
        foreach (Transform child in trans)
        {
            OnCalbezoCubeLabelSetting(child);
        }
    }

    /// <summary>
    /// Runs once the word's MP3 is open. Both handlers are removed first because AutoPlay adds them
    /// again for every word. While isProcess is false this locks in the target cube, camera spot
    /// and answer; after that it restarts the gauge for the word and starts the first study step
    /// only once.
    /// </summary>
    void OnOpenFinished(object sender, EventArgs e) {
        MP3Player.OnPlayError -= OnPlayError;
        MP3Player.OnOpenFinished -= OnOpenFinished;
        
		if(!isProcess) {
			// Cube names are "<slot>Cube", so "3Cube" gives slot 3. After one refill
			// cubePlusNumber is 8, giving word 11.
			cubeIndex = int.Parse(targetCube.name.Replace("Cube", string.Empty));
			cubeIndex = cubeIndex + cubePlusNumber;
			// isProcess is still false here, so the cube is painted brown, except a red root
			// centre cube, which setCubeColor leaves alone.
			setCubeColor(targetCube);
			if (nextNumber > 8) {
				mX = aX[calNumber];
				mY = aY[calNumber];
			} else {
				mX = aX[nextNumber];
				mY = aY[nextNumber];
			}
			mZ = -1.07f;
			ZoomIn(mX, mY, mZ);

			Answer_spell = targetCube.transform.FindChild("ScaleObject").FindChild("Label").GetComponent<UILabel>().text;

			Replace_Answer_spell = Answer_spell.Replace(" ", string.Empty); // 단어 사이에 space를 제거한 string
			Answer_Hangul = targetCube.transform.FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>().text;

			_wordInfo = new VocaWordInfo(Answer_spell);
		}
		
		TimeGaugeController.SendMessage("ReStartTimeGauage");
		
		SetTimegaugeTime(cubeIndex);
		
		if(!isProcess) {
			isProcess = true;
			no = 0;
			
			StartCoroutine("StartStudy01");
		}

		SoundManager.TweenPitchTo(mp3Source, 1, 0);
	}
	
	/// <summary>
	/// Stops listening for this open attempt and shows the MP3 error popup, whose OK sends an error
	/// report.
	/// </summary>
	void OnPlayError(object sender, EventArgs e) {
		MP3Player.OnPlayError -= OnPlayError;
		MP3Player.OnOpenFinished -= OnOpenFinished;

		OnShowPopup ("COM_MSG_MP3_ERROR");

	}
	
	/// <summary>
	/// Alert whose OK button sends OnSoundErrorNextPlay back to this object.
	/// </summary>
	void OnShowPopup(string msg) {
		PopupManager.AlertWindow (
			PopupManager.Hash (
				"Controller_Name", "Prefabs/AlertWindowController",
				"Event_OK_Target", this.gameObject, 
				"Event_OK_Message", "OnSoundErrorNextPlay", 
				"Set_Label", msg)
		);
	}

	void OnSoundErrorNextPlay() {
		StartCoroutine (initErrorReportSend ());
	}

	/// <summary>
	/// Reports a missing MP3 with job tp4030, then returns to the library main scene. A request
	/// error throws before the scene change.
	/// </summary>
	IEnumerator initErrorReportSend() {
		Hashtable ht_input = new Hashtable ();
		ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString()); 
		ht_input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString()); 
		ht_input.Add("chap_serv_type", "VO"); 	
		ht_input.Add("chap_sent_cd_list", string.Empty); 
		ht_input.Add("division", "S"); 
		ht_input.Add ("report_content", "MP3 Not found.");

		WWW www = WWWFactory.create("tp4030", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4030", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

		if (!string.IsNullOrEmpty (www.error)) {
			throw new Exception (www.error);
		}

		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
		}
	}
	
	/// <summary>
	/// Plays the audio of word nextNumber. The cube is only replaced when no word is in progress.
	/// The file is looked up at contentsRootPath/goods_code/sound_nm, and success continues in
	/// OnOpenFinished.
	/// </summary>
	IEnumerator AutoPlay(GameObject target) {		
		if(!isProcess) targetCube = target;
		
		Hashtable ht = (Hashtable) list[nextNumber];
		if(ht != null) {
			MP3Player.OnPlayError += OnPlayError;
			MP3Player.OnOpenFinished += OnOpenFinished;

			string folderName = string.Empty;
			
			if (ValueManager.getInstance != null) {
				folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
			}
			
			string fileName = ht.getObject("sound_nm", string.Empty).ToString();
			
			string fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar + fileName;

			if(File.Exists(fullPath)) {
				MP3Player.Open(fullPath);
			} else {
				OnShowPopup("COM_MSG_MP3_ERROR");
			}
			
		} else {
			OnShowPopup("COM_MSG_MP3_ERROR");
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Shows a study panel and records it in currentStudy, which the time-out, skip and replay
	/// handlers use to know the current step. The BGM is muted for the speaking panel, and the
	/// panel pops from 1% to full scale in 0.15 s.
	/// </summary>
	void ShowGame(GameObject target) {
		target.SetActive(true);
		
		currentStudy = target;
		
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;

		if (target == Study06 && source != null) {
			SoundManager.TweenVolumeTo(source, 0, 0);
		}
		
		if(target.transform.FindChild("Label") != null) {
				target.transform.FindChild("Label").GetComponent<UILabel>().text = Answer_spell;
		}

		target.transform.localScale = Vector3.one * 0.01f;
		TweenScale.Begin(target, 0.15f, Vector3.one);
	}
	
	/// <summary>
	/// First step for a word. The root cube shows the root panel with the first origin and synonym
	/// found. Otherwise BASIC mode shows the example panel, or the meaning panel after 0.25 s when
	/// both example fields are blank, and EXPERT mode goes straight to the quiz. Any other mode
	/// string starts no step.
	/// </summary>
	IEnumerator StartStudy01() {
		statusBtn.SetActive(false);

		if(targetCube == centerCube && isWordRoot) {
				
			ShowGame(Study01);
			
			if(ValueManager.getInstance.OnCountryCode == "JP") {
				// 일본의 경우 한자처리
                Study01.transform.FindChild("Description").GetComponent<UILabel>().text = string.Empty;
                OnCalbezoLabelSetting(CalbezoLabelParent_St01, CalbezoMaxWidth_St01, Answer_Hangul);
			} else {
                Study01.transform.FindChild("Description").GetComponent<UILabel>().text = Answer_Hangul;
            }    

			Hashtable ht = (Hashtable) list[cubeIndex];
			if(ht != null) {
				Study01.SendMessage("Init", ht.getObject("sound_nm", string.Empty).ToString());
			}
			
			for (int i = 0; i < arrData.Count; i++) {
				Hashtable mHash = (Hashtable) arrData[i];
				if(mHash["origin"] != null) {
					originLabel.text = mHash.getObject("origin", string.Empty).ToString();
					synonymLabel.text = mHash.getObject("synonym", string.Empty).ToString();
					break;
				}
			}
		} else {
			Hashtable ht = (Hashtable) arrData[cubeIndex];
			
			string exam = ht.getObject("exam", string.Empty).ToString();
			string exam_trans = ht.getObject("exam_trans", string.Empty).ToString();

			if(level_mode.Equals("BASIC")) {
				if(exam.Trim().Equals(string.Empty) && exam_trans.Trim().Equals(string.Empty)) {
					ZoomIn(mX, mY, mZ);
					
					yield return new WaitForSeconds(0.25f);
					StartStudy03();
				} else {
					StartStudy02(ht);
				}
			} else if(level_mode.Equals("EXPERT")) {
				StartCoroutine(StartStudy04());
			}
		}
	}
	
	/// <summary>
	/// Ends the root step and moves on. With auto play off, NextSeq runs only when the whole table
	/// is finished.
	/// </summary>
	void bridgeToNext() {
		Study01.SetActive(false);
		ZoomOut();
		
		isProcess = false;
		
		if (isAutoPlay)
			StartCoroutine("NextSeq");
		else if (isNextTable())
			StartCoroutine("NextSeq");
	}
	
	/// <summary>
	/// Moves from the example panel to the meaning panel.
	/// </summary>
	void bridgeToStudy03() {
		Study02.SetActive(false);
		StartStudy03();
	}
	
	/// <summary>
	/// Example panel: the panel loads the image and example sound named by the entry, and shows the
	/// example and its translation, the latter through the Calbezo label in Japanese mode.
	/// </summary>
	void StartStudy02(Hashtable hash) {
		statusBtn.SetActive(false);
		ShowGame(Study02);
		
		Hashtable ht = hash;
		
		Study02.BroadcastMessage("LoadTextureFromFile", ht.getObject("image_nm", string.Empty).ToString());
		
		if(ht != null) { 
			Study02.SendMessage("Init", ht.getObject("exam_sound", string.Empty).ToString());
		}
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			EngDescription.text = ht.getObject("exam", string.Empty).ToString();
            OnCalbezoLabelSetting(CalbezoLabelParent_St02, CalbezoMaxWidth_St02, ht.getObject("exam_trans", string.Empty).ToString());
		} else {
			EngDescription.text = ht.getObject("exam", string.Empty).ToString();
			HDescription.text = ht.getObject("exam_trans", string.Empty).ToString();
		}
	}
	
	/// <summary>
	/// Meaning panel for word cubeIndex: the panel receives the whole entry, and the translation
	/// and synonym are shown.
	/// </summary>
	void StartStudy03() {
		statusBtn.SetActive(false);
		ShowGame(Study03);
		
		Hashtable ht = (Hashtable)arrData[cubeIndex];
		if(ht != null) { Study03.SendMessage("Init",  ht); }

		synonymLabelStudy03.text = ht.getObject("synonym", string.Empty).ToString();

		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			// 일본의 경우 한자처리
            OnCalbezoLabelSetting(CalbezoLabelParent_St03, CalbezoMaxWidth_St03, ht["l_trans_sent_kr"].ToString());
		} else {
			// 아랍 - 아랍어식 숫자로 변형되어서 내려온다.
			Study03.transform.FindChild("Description").GetComponent<UILabel>().text = ht.getObject("l_trans_sent_kr", string.Empty).ToString();
		}
	}
	
	/// <summary>
	/// Fills four slots with distinct values 1..4 by redrawing any repeat; Random.Range(1, 5) never
	/// returns 5. The fields are set before the only yield, so a StartCoroutine call has them ready
	/// when it returns.
	/// </summary>
	IEnumerator getRandomLabelNumber() {
		int[] nan = new int[4];
		int su = 0;
		bool isSame = false;
		
		for (int i = 0; i < 4; i++) {
			isSame = true;
			
			while(isSame) {
				su = UnityEngine.Random.Range(1, 5);
				isSame = false;
				for (int j = 0; j < i; j++) {
					if(nan[j] == su) {
						isSame = true;
						break;
					}
				}
			}
			nan[i] = su;
		}
		random01 = nan[0];
		random02 = nan[1];
		random03 = nan[2];
		random04 = nan[3];
		
		yield return null;
	}
	
	/// <summary>
	/// Four-choice quiz: the English word against its translation and three translations of other
	/// words. The gauge starts 0.3 s after the button spins.
	/// </summary>
	IEnumerator StartStudy04() {
		ChangeSprite("icon_quiz");
		statusBtn.SetActive(true);
		StartCoroutine("RotationStatusButton");

		yield return new WaitForSeconds(0.3f);
		TimeGaugeController.SendMessage("StartTimeGauage");

		StartCoroutine("getRandomLabelNumber");
		ArrayList mArray = new ArrayList();
		
		// Collects every filled cube index except the current word. Indices 3, 2 and 1 of this
		// list are read, so it needs at least four entries. With count 9 and cubeIndex 2 the list
		// is 0,1,3,4,… and the wrong choices come from words 4, 3 and 1.
		for (int i = 0; i < count; i++) {
			if(i != cubeIndex) {
				mArray.Add(i);
			}
		}
		
		Study04_Str_01 = ((Hashtable)arrData[(int)mArray[3]])["l_trans_sent_kr"].ToString();
		Study04_Str_02 = ((Hashtable)arrData[(int)mArray[2]])["l_trans_sent_kr"].ToString();
		Study04_Str_03 = ((Hashtable)arrData[(int)mArray[1]])["l_trans_sent_kr"].ToString();
		ShowGame(Study04);
		setEnableStudy04Btn(true);
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {

            ArrayList arrCalbezoParent = new ArrayList ();
            arrCalbezoParent.Add (CalbezoLabelParent_St04_01);
            arrCalbezoParent.Add (CalbezoLabelParent_St04_02);
            arrCalbezoParent.Add (CalbezoLabelParent_St04_03);
            arrCalbezoParent.Add (CalbezoLabelParent_St04_04);

            (arrCalbezoParent [random02 - 1] as GameObject).SendMessage ("setLabel", Answer_Hangul);
            OnCalbezoCubeLabelSetting ((arrCalbezoParent [random02 - 1] as GameObject).transform);
            arrCalbezoParent.RemoveAt (random02 - 1);

            (arrCalbezoParent [0] as GameObject).SendMessage ("setLabel", Study04_Str_01);
            (arrCalbezoParent [1] as GameObject).SendMessage ("setLabel", Study04_Str_02);
            (arrCalbezoParent [2] as GameObject).SendMessage ("setLabel", Study04_Str_03);

            for (int i = 0; i < arrCalbezoParent.Count; i++) {
                OnCalbezoCubeLabelSetting ((arrCalbezoParent [i] as GameObject).transform);
            }
        } else {
			// Group numbers come from the shuffle, and the answer sits in Group0{random02}, which
			// ValidationAnswer compares against.
			Study04.transform.FindChild("_ButtonArea").FindChild("Group0" + random01).FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = Study04_Str_01;
			Study04.transform.FindChild("_ButtonArea").FindChild("Group0" + random02).FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = Answer_Hangul;
			Study04.transform.FindChild("_ButtonArea").FindChild("Group0" + random03).FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = Study04_Str_02;
			Study04.transform.FindChild("_ButtonArea").FindChild("Group0" + random04).FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = Study04_Str_03;
		}
				
		Hashtable mHash = (Hashtable)arrData[cubeIndex];
		Study04.transform.FindChild("Label").GetComponent<UILabel>().text = mHash.getObject("eng_sentence", string.Empty).ToString();
	}
	
	/// <summary>
	/// Spelling step: the cube flips to its translation side, and after a pause the panel offers
	/// two letters, the expected one and a decoy, and turns on keyboard input.
	/// </summary>
	IEnumerator StartStudy05() {
		currentStudy.SetActive(false);
		ComboManager.getInstance.Init();
		TimeGaugeController.SendMessage("PauseTimeGauage");
		ChangeSprite("icon_spelling");
		statusBtn.SetActive(true);
		ZoomOut();
		
		StartCoroutine("RotationStatusButton");
		
		int cubeNum = 0;
		
		// Words past the first table sit in slot calNumber, not nextNumber.
		if (nextNumber > 8) {
			cubeNum = calNumber;
		} else {
			cubeNum = nextNumber;
		}
		
		MainContents.transform.FindChild(cubeNum + "Cube").FindChild("ScaleObject02").FindChild("HLabel").gameObject.SetActive(true);
		MainContents.transform.FindChild(cubeNum + "Cube").FindChild("ScaleObject").FindChild("Label").gameObject.SetActive(false);

		// 일본의 경우 중간 뜰때 한자 HLabel변경
        MainContents.transform.FindChild(cubeNum + "Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_" + cubeNum).gameObject.SetActive(true);

		yield return StartCoroutine("SwipeHangul", MainContents.transform.FindChild(cubeNum + "Cube").gameObject);
		yield return new WaitForSeconds(1.0f);

		ZoomIn(mX, mY, mZ);
		TimeGaugeController.SendMessage("StartTimeGauage");
		ShowGame(Study05);
		setEnableStudy05Btn(true);
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			Study05.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
            OnCalbezoLabelSetting(CalbezoLabelParent_St05, CalbezoMaxWidth_St05, Answer_Hangul);
		} else {
			Study05.transform.FindChild("Label").GetComponent<UILabel>().text = Answer_Hangul;
		}
		
		int rNum = getRandomNumber();
		
		Spell_Label_01.text = Replace_Answer_spell[no].ToString();
		Spell_Label_02.text = Replace_Answer_spell[rNum].ToString();

		_isPcModeStudy5State = true;
		PcModeKeyboardIcon.SetActive (true);
	}
	
	/// <summary>
	/// Picks a decoy letter index for the spelling step that differs from the current index no and
	/// holds a different letter. Random.Range(0, ln) can return any index, the last one too.
	/// </summary>
	int getRandomNumber() {
		int ln = Replace_Answer_spell.Length;
		int rNum = 0;

		// For "go" with no = 0 the two-letter branch returns 1, the only other index.
		if(ln > 2) {
			while (true) {
			    rNum = UnityEngine.Random.Range(0, ln);
					
				if (no != rNum)
				{
					if (!Replace_Answer_spell[no].ToString().Equals(Replace_Answer_spell[rNum].ToString()))
						break;
				};
	    	}
		} else if (ln == 1) {
			rNum = 0; // 배열 인덱스 초과 방지
		} else {
			if (no == 0)
				rNum = 1;
			else
				rNum = 0;
		}
		return rNum;
	}
	
	/// <summary>
	/// Scores the spelling time, flips the cube back to English and opens the speaking panel.
	/// </summary>
	IEnumerator StartStudy06() {
		_isPcModeStudy5State = false;
		PcModeKeyboardIcon.SetActive (false);

		TimeGaugeController.SendMessage("PauseTimeGauage");
		float wordRemainTime = 0;
		float lifeRemainTime = 0;

		// Each life left adds one full gauge. With TOTAL_LIFE_GAUGE 10, three lives and fNowTime
		// 4: 10 - 4 + 20 = 26 of WORD_TOTAL_TIME 30, adding 86.7 to s4_score.
		if(Study_TimeGauage_Manager.iLifeCount == 2) {
			lifeRemainTime = TOTAL_LIFE_GAUGE;
		} else if (Study_TimeGauage_Manager.iLifeCount == 3) {
			lifeRemainTime = TOTAL_LIFE_GAUGE + TOTAL_LIFE_GAUGE;
		}

		wordRemainTime = TOTAL_LIFE_GAUGE - Study_TimeGauage_Manager.fNowTime + lifeRemainTime;
		s4_score += (wordRemainTime / WORD_TOTAL_TIME) * 100;
		
		Study05.SetActive(false);
		
		ChangeSprite("icon_mike");
		statusBtn.SetActive(true);
		
		StartCoroutine("RotationStatusButton");
		
		ZoomOut();
		
		int cubeNum = 0;
		
		if (nextNumber > 8) {
			cubeNum = calNumber;
		} else {
			cubeNum = nextNumber;
		}
		
		MainContents.transform.FindChild(cubeNum + "Cube").FindChild("ScaleObject02").FindChild("HLabel").gameObject.SetActive(false);
		MainContents.transform.FindChild(cubeNum + "Cube").FindChild("ScaleObject").FindChild("Label").gameObject.SetActive(true);

		// 해당 단어 가쿠쇼 비활성화
        MainContents.transform.FindChild(cubeNum + "Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_" + cubeNum).gameObject.SetActive(false);

		yield return StartCoroutine("SwipeEnglish", MainContents.transform.FindChild(cubeNum + "Cube").gameObject);
		yield return new WaitForSeconds(1.5f);
		ZoomIn(mX, mY, mZ);
		ShowGame(Study06);
		HideBottom();

		Hashtable ht = (Hashtable) list[cubeIndex];
		
		Study06.SendMessage("Init", ht);
		Study06.transform.FindChild("Contents").FindChild("Label").GetComponent<UILabel>().text = Answer_spell;
		
		if(ValueManager.getInstance.OnCountryCode == "JP") {
			Study06.transform.FindChild("Contents").FindChild("Description").GetComponent<UILabel>().text = string.Empty;
            OnCalbezoLabelSetting(CalbezoLabelParent_St06, CalbezoMaxWidth_St06, Answer_Hangul);
		} else {
			Study06.transform.FindChild("Contents").FindChild("Description").GetComponent<UILabel>().text = Answer_Hangul;
		}

		yield return null;
	}
	
	/// <summary>
	/// Advances to the next word. The first nine play on their own cubes; later words reuse cubes
	/// in groups of eight, refilled by CubeEffect. After the last word it finishes the scores and
	/// sends the result.
	/// </summary>
	IEnumerator NextSeq() {
		if (isAutoPlay)
			nextNumber = nextNumber + 1;
		
		if (nextNumber < arrData.Count) {
			_s4TryagainCount = 0;
			_s4FeverCount = 0;

			if (nextNumber < 9) {
				yield return StartCoroutine("AutoPlay", MainContents.transform.FindChild(nextNumber + "Cube").gameObject);
		   	} else if (nextNumber >= 9) {
				// Words 9, 17, 25… start a new group, so both offsets grow by 8. Word 9 gets slot
				// 1, and word 12 gets slot 4 with cubeIndex 4 + 8 = 12.
				if ((nextNumber - 1) % 8 == 0) {
					cubePlusNumber = cubePlusNumber + 8;
					minusNumber = minusNumber + 8;
				}
				calNumber = nextNumber - minusNumber;
				if (calNumber >= 0) {
					if (isNextTable())
						yield return StartCoroutine("CubeEffect");
					if (isAutoPlay)
						yield return StartCoroutine("NextCube");
				}
			}
		} else {
			// The root word has no spelling step, so it is left out of the averages.
			float real_word_count = !isWordRoot ? word_count : word_count - 1;

			// With s4_score 270, one time-out and three counted words: 270 × 0.8 / 3 = 72.
			for (int i = 0; i < _s4TryagainCount; i++) {
				s4_score = s4_score * 0.8f;
			}
			for (int i = 0; i < _s4FeverCount; i++) {
				s4_score = s4_score * 1.1f;
			}

			s4_score_avg = (s4_score / real_word_count).ToString();

			if(Convert.ToSingle(s4_score_avg) > 100) {
				s4_score_avg = "100";
			}

			s6_score_avg = (s6_score / real_word_count).ToString();
			
		    StartCoroutine("VocaSendResult", "tp4021");
		}
	}
	
	/// <summary>
	/// Sends the finished round with job tp4021. Missions shown in the reply open a popup that
	/// later clears the chapter. Otherwise result_yn Y clears the chapter and N opens the try-again
	/// panel showing the points lost.
	/// </summary>
	IEnumerator VocaSendResult(string jobId) {
		StartIndicator();
		
		// Fever is reported as at least 1.
		int fCount = ComboManager.getInstance.feverCount;
		fCount = (fCount == 0) ? 1 : fCount;
		int remainLifeCount = Study_TimeGauage_Manager.iLifeCount;
		int useLifeCount = 0;
		
		// Lives used are counted as a negative number: two lives left gives -1, so totLifeCount
		// becomes lifeCount - 1.
		if(remainLifeCount == 3) {
			useLifeCount = 0;
		} else {
			useLifeCount = -3 + remainLifeCount;
		}
		
		int totLifeCount = lifeCount + useLifeCount;
		
		Hashtable args = new Hashtable() {
			{"goods_code", goods_code},
			{"chapter_code", chapter_code},
			{"chap_sent_cd_list", chap_sent_cd_list},
			{"word_count", word_count},
			{"run_time", _runtime.Stop()},
			{"remain_time", (Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime).ToString()},
			{"remain_life", totLifeCount},
			{"remain_life_dp", remainLifeCount},
			{"combo", comboCount},
			{"fever", fCount},
			{"s4_score", s4_score_avg},
			{"correct_count", correct_count},
			{"s5click_count", clickCount},
			{"s5spell_count", word_spell_count},
			{"s6_score", s6_score_avg},
			{"complete_yn", "Y"}
		};

		WWW www = WWWFactory.create(jobId, args);
		WWWRetry retry = new WWWRetry(www, jobId, args);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
		
		if(string.IsNullOrEmpty(www.error)) {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			
			string result_code = string.Empty;
			string result_message = string.Empty;
			string remove_point = string.Empty;
			string result_yn = string.Empty;
			IList mission_list = null;
			
			if(ht_output != null) {
				result_code = ht_output.getObject("result_code", string.Empty).ToString();
				result_message = ht_output.getObject("result_message", string.Empty).ToString();
				result_yn = ht_output.getObject("result_yn", "N").ToString();
				remove_point = ht_output.getObject("remove_point", "0").ToString();
				mission_list = ht_output.getObject("mission_clear_list", new ArrayList()) as IList;

				if(mission_list.Count > 0) {
					MissionClearPopup(mission_list);
				} else {
					if(result_code.Equals("0000")) {
						if(result_yn.Equals("Y")) {
							yield return new WaitForSeconds(0.5f);
							ChapterClear();
						} else if(result_yn.Equals("N")) {
							Study_TimeGauage_Manager tryagainTimeGauage = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>();
							GameObject TryObj = tryagainTimeGauage.TryAgain;
							TryObj.SetActive(true);
							TryObj.GetComponent<Study_TryAgain_Manager>().label.text = "-" + remove_point;
						}
					} else {
						showAlert(result_message);
					}
				}
			}
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		
		StartCoroutine("DismissIndicator");
	}
	
	/// <summary>
	/// True when cubes 1..count-1 are brown and the centre cube is red (root) or brown, meaning
	/// every cube on the table has been studied.
	/// </summary>
	bool isNextTable() {
		bool isBoolean = true;
		for (int i = 1; i < count; i++) {
			if(MainContents.transform.FindChild(i + "Cube").renderer.material.mainTexture != brown) {
				isBoolean = false;
				break;
			}
		}
		
		if(isWordRoot) { 
			if(MainContents.transform.FindChild("0Cube").renderer.material.mainTexture != red) 
				isBoolean = false; 
		} else {
			if(MainContents.transform.FindChild("0Cube").renderer.material.mainTexture != brown) 
				isBoolean = false;
		}
		
		return isBoolean;
	}

	/// <summary>
	/// Writes the next group of up to eight words onto cubes 1..8, flipping each from -90° to front
	/// on an ivory face. With 20 words the first refill takes words 9-16 and the second takes 17-19
	/// on cubes 1-3.
	/// </summary>
	IEnumerator CubeEffect() {
		ZoomOut();
		
		if(arrData.Count - nextNumber > 8) {
			nextLength = nextLength + 8;
		} else {
			nextLength = nextLength + (arrData.Count - nextNumber);
		}
		
		int num = 0;
		string eng_sentence = string.Empty;
		string l_trans_sent_kr = string.Empty;
		
		for (int i = nextNumber; i <= nextLength; i++) {
			num++;
            		
			Hashtable mHash = (Hashtable) arrData[i];
			eng_sentence = mHash.getObject("eng_sentence", string.Empty).ToString();
			l_trans_sent_kr = mHash.getObject("l_trans_sent_kr", string.Empty).ToString();
			
			MainContents.transform.FindChild(num + "Cube").FindChild("ScaleObject").FindChild("Label").GetComponent<UILabel>().text = eng_sentence;
			MainContents.transform.FindChild(num + "Cube").FindChild("ScaleObject02").FindChild("HLabel").GetComponent<UILabel>().text = l_trans_sent_kr;
			
			GameObject mCube = MainContents.transform.FindChild(num + "Cube").gameObject;
			mCube.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
			mCube.renderer.material.mainTexture = ivory;
			TweenRotation.Begin(mCube, durationTime, Quaternion.Euler(new Vector3(0, 0, 0)));
			
			yield return new WaitForSeconds(.2f);
		}
	}
	
	/// <summary>
	/// Plays the word in slot calNumber after a short delay so the refill settles.
	/// </summary>
	IEnumerator NextCube() {
		yield return new WaitForSeconds(.1f);
		StartCoroutine("AutoPlay", MainContents.transform.FindChild(calNumber + "Cube").gameObject);
	}
	
	/// <summary>
	/// Paints targetCube, not the argument: yellow while a step runs, brown afterwards. A root
	/// centre cube is never repainted and stays red.
	/// </summary>
	void setCubeColor(GameObject cube) {
		if(cube != null) {
			if(cube == centerCube) {
				if(!isWordRoot) {
					if(isProcess) {
						targetCube.renderer.material.mainTexture = yellow;
					} else {
						targetCube.renderer.material.mainTexture = brown;
					}
				}
			} else {
				if(isProcess) {
					targetCube.renderer.material.mainTexture = yellow;
				} else {
					targetCube.renderer.material.mainTexture = brown;
				}
			}
		}
	}
	
	/// <summary>
	/// Rotating to 90° shows the translation face; SwipeEnglish turns it back to 0°.
	/// </summary>
	IEnumerator SwipeHangul(GameObject cube) {
		TweenRotation.Begin(cube, durationTime, Quaternion.Euler(new Vector3(0, 90, 0)));
		yield return new WaitForSeconds(0.35f);
	}
	
	IEnumerator SwipeEnglish(GameObject cube) {
		TweenRotation.Begin(cube, durationTime, Quaternion.Euler(new Vector3(0, 0, 0)));
		yield return new WaitForSeconds(0.35f);
	}
	
	/// <summary>
	/// Spins the status button in four quarter turns, 0.25 s apart, and stops after one full turn.
	/// </summary>
	IEnumerator RotationStatusButton() {
		float angle = 0;
		
		while (true) {
			angle = angle + 90;
			
			TweenRotation.Begin(statusBtn, durationTime, Quaternion.Euler(new Vector3(0, angle, 0)));
			yield return new WaitForSeconds(0.25f);
			
			if (angle == 360) break;
		}
	}
	
	/// <summary>
	/// Handles a quiz choice, with idx as the group number "1".."4". Marks are cleared and buttons
	/// locked before the answer is judged against random02.
	/// </summary>
	void ValidationAnswer(string idx) {
		
		int index = int.Parse(idx);
		
		TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_AnswerImg").gameObject, 0, 0);
		TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_IncorrectImg").gameObject, 0, 0);
		setEnableStudy04Btn(false);
		
		if (index == random02){
			SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_AnswerImg").gameObject, 0.3f, 1);
			StartCoroutine("hiddenO");
		} else {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_IncorrectImg").gameObject, 0.3f, 1);
			StartCoroutine("hiddenX");
		}
	}
	
	/// <summary>
	/// Changes colliders only while the quiz panel is active. Enabling also tweens the buttons back
	/// to white.
	/// </summary>
	void setEnableStudy04Btn(bool isCollider) {
		if(Study04.activeSelf) {
			for (int i = 1; i < 5; i++) {
				Study04.transform.FindChild("_ButtonArea").FindChild("Group0" + i).FindChild("Button").collider.enabled = isCollider;
				if(isCollider)
					TweenColor.Begin(Study04.transform.FindChild("_ButtonArea").FindChild("Group0" + i).FindChild("Button").gameObject, 0.1f, Color.white);
			}
		}
	}
	
	void MinusTime(float t) {
		TimeGaugeController.SendMessage("MinusTimeGauage", t);
	}
	
	/// <summary>
	/// After the O mark fades, moves to spelling unless the try-again panel is up.
	/// </summary>
	IEnumerator hiddenO() {
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_AnswerImg").gameObject, 0.2f, 0);
		yield return new WaitForSeconds(0.5f);
		
		if(!tryAgain.activeSelf) {
			yield return StartCoroutine("StartStudy05");
		}
	}
	
	/// <summary>
	/// A wrong quiz answer costs 6 seconds and sends the learner back to the example panel, or the
	/// meaning panel when there is no example.
	/// </summary>
	IEnumerator hiddenX() {
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_IncorrectImg").gameObject, 0.2f, 0);
		MinusTime(6);
		
		TimeGaugeController.SendMessage("PauseTimeGauage");
		
		yield return new WaitForSeconds(0.5f);
		if(!tryAgain.activeSelf) {
			currentStudy.SetActive(false);
			Hashtable ht = (Hashtable)arrData[cubeIndex];
			
			string exam = ht.getObject("exam", string.Empty).ToString();
			string exam_trans = ht.getObject("exam_trans", string.Empty).ToString();

			if(exam.Trim().Equals(string.Empty) && exam_trans.Trim().Equals(string.Empty)) {
				StartStudy03();
			} else {
				StartStudy02(ht);
			}
		}
	}
		
	/// <summary>
	/// Input.inputString holds the characters typed this frame, and all of them go to
	/// ValidationSpell at once. Frames with Enter held are ignored.
	/// </summary>
	void Update() {
		// On PC Study5 Mode Listner Action
		if (!string.IsNullOrEmpty (Input.inputString) && _isPcModeStudy5State) {
			if (Input.GetKey (KeyCode.Return) || Input.GetKey (KeyCode.KeypadEnter)) {
				return;
			} else {
				IsKeyboardPress = true;
				StartCoroutine (ValidationSpell (Input.inputString));
			}
		}
	}

	/// <summary>
	/// Checks one spelling answer against _wordInfo. A wrong letter breaks the combo and costs 4
	/// seconds. A right letter extends the shown answer; a finished word goes on to speaking;
	/// otherwise the next pair of letters is set up.
	/// </summary>
	IEnumerator ValidationSpell(string spell) {
		clickCount++;
		int len = Replace_Answer_spell.Length;
		int randomNumber = 0;
		
		for (int i = 1; i < 3; i++) {
			TweenAlpha.Begin(UnityEngine.GameObject.Find("AnswerBtn0" + i).transform.FindChild("o").gameObject, 0, 0);
			TweenAlpha.Begin(UnityEngine.GameObject.Find("AnswerBtn0" + i).transform.FindChild("x").gameObject, 0, 0);
		}
		
		// 라벨1 라벨2 중 어느 라벨에 정답을 넣느냐...
		int labelNumber01 = 0;
		int labelNumber02 = 0;
		
        // Answer Failed
        if (!_wordInfo.EqualsChar(spell)) {
			ComboManager.getInstance.IncorrectAnswer();
			
			if(!IsKeyboardPress) {
				TweenAlpha.Begin(Spell_Label_02.transform.parent.FindChild("x").gameObject, 0.5f, 1);
			}

			StartCoroutine("hiddenOX2");
			MinusTime(4);
		} 
		// Answer Success
		else {
			ComboManager.getInstance.CorrectAnswer();

			if(!IsKeyboardPress) {
				TweenAlpha.Begin(Spell_Label_01.transform.parent.FindChild("o").gameObject, 0.3f, 1);
			}
            
            // 처음 입력한 문자면 집어넣는다.
            if(_wordInfo.GetCurrentIndex() == 0) {
                Spell_Answer_Label.GetComponent<UILabel>().text = string.Empty;
            }
            // 다음 글자 리드
            _wordInfo.NextChar();
            Spell_Answer_Label.GetComponent<UILabel>().text += _wordInfo.NextDp();

			StartCoroutine("hiddenOX2");
			
			if(_wordInfo.IsCompleted()) {
				_isPcModeStudy5State = false;
				// Adds the full word length to the spelled-letter total sent with the result.
				word_spell_count += _wordInfo._correctWord.Length;

				setEnableStudy05Btn(false);
				yield return new WaitForSeconds(0.55f);
				
				if(!tryAgain.activeSelf) {
					int realComboCount = ComboManager.getInstance.comboCount;
					comboCount += realComboCount;					
					
					Spell_Answer_Label.text = "";
					StartCoroutine("StartStudy06");
					yield break;
				} else {
					yield break;
				}
			} else {
				if (no < (len - 1)) {
					no++;
				}
			}
			
			randomNumber = getRandomNumber();
			// 난수 뽑기
			while (true)
			{
			  // Draws until the two slots differ, giving either 1 and 2 or 2 and 1, so the correct
			  // letter lands on a random button.
			  labelNumber01 = UnityEngine.Random.Range(1,3);
			  labelNumber02 = UnityEngine.Random.Range(1,3);
			  
			  if (labelNumber01 != labelNumber02)
			    break;
			}
			
			
			// Labels are looked up again by tag because the slot roles change; Spell_Label_01
			// always ends up holding the correct letter.
			Spell_Label_01 = GameObject.FindGameObjectWithTag("spell_label_0" + labelNumber01.ToString()).GetComponent<UILabel>();
			Spell_Label_02 = GameObject.FindGameObjectWithTag("spell_label_0" + labelNumber02.ToString()).GetComponent<UILabel>();
			
			Spell_Label_01.text = Replace_Answer_spell[no].ToString();
			Spell_Label_02.text = Replace_Answer_spell[randomNumber].ToString();
		}
	}
	
	/// <summary>
	/// Spelling counterpart of setEnableStudy04Btn for the two letter buttons.
	/// </summary>
	void setEnableStudy05Btn(bool isCollider) {
		if(Study05.activeSelf) {
			for (int i = 1; i < 3; i++) {
				Study05.transform.FindChild("AnswerBtn0" + i).collider.enabled = isCollider;
				if(isCollider)
					TweenColor.Begin(Study05.transform.FindChild("AnswerBtn0" + i).gameObject, 0.1f, Color.white);
			}
		}
	}
	
	/// <summary>
	/// Fades out both o/x marks on both letter buttons after 0.2 s.
	/// </summary>
	IEnumerator hiddenOX2() {
		yield return new WaitForSeconds(0.2f);
		TweenAlpha.Begin(Spell_Label_01.transform.parent.FindChild("o").gameObject, 0.2f, 0);
		TweenAlpha.Begin(Spell_Label_01.transform.parent.FindChild("x").gameObject, 0.2f, 0);
		TweenAlpha.Begin(Spell_Label_02.transform.parent.FindChild("o").gameObject, 0.2f, 0);
		TweenAlpha.Begin(Spell_Label_02.transform.parent.FindChild("x").gameObject, 0.2f, 0);
	}
	
	#region Change Sprite
	void ChangeSprite(string mSpriteName) {
		statusSprite.spriteName = mSpriteName;
		statusSprite.MakePixelPerfect();
	}
	#endregion
	
	void S6TitleImageSetting() {
		Study06.transform.FindChild("Contents").localPosition = new Vector3(0, 100, 0);
		Study06.transform.FindChild("Hidden").gameObject.SetActive(true);
		S6_RESULT_LABEL_IMAGE.spriteName = "h5_title_nexttime";
	}
	
	/// <summary>
	/// Shows the speaking result: avg_score (0 when ht is null) is added to s6_score and picks a
	/// title. 90+ gives 01, 80-89 gives 02, 70-79 gives 03, 60-69 gives 04, and anything lower
	/// gives 05. After three seconds it closes the panel and moves on.
	/// </summary>
	IEnumerator showBottom(Hashtable ht) {
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;

		if (source != null) {
			SoundManager.TweenVolumeTo(source, 0.3f, 0);
		}

		int score = (ht == null) ? 0 : int.Parse(ht.getObject("avg_score", "0").ToString());
		s6_score += score;
		
		Study06.transform.FindChild("Contents").FindChild("Slider").gameObject.SetActive(false);
		Study06.transform.FindChild("Hidden").gameObject.SetActive(true);
		
		if(score >= 90) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_01";
		} else if(score >= 80 && score < 90) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_02";
		} else if(score >= 70 && score < 80) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_03";
		} else if(score >= 60 && score < 70) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_04";
		} else if(score >= 50 && score < 60) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		} else if(score >= 0 && score < 50) {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		} else {
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}
		
		S6_RESULT_LABEL_IMAGE.MakePixelPerfect();
		
		S6_RESULT_LABEL_IMAGE.transform.localScale = new Vector3(S6_RESULT_LABEL_IMAGE.transform.localScale.x * 0.9f, S6_RESULT_LABEL_IMAGE.transform.localScale.y * 0.9f, 1);
		yield return new WaitForSeconds(3f);
		Study06.SetActive(false);
		
		isProcess = false;
		setCubeColor(targetCube);
		ChangeSprite("icon_sound");
		if (isAutoPlay) {
			StartCoroutine("NextSeq");
		} else if (isNextTable()) {
			StartCoroutine("NextSeq");
		}
	}
	
	/// <summary>
	/// Closes the speaking panel with no score and continues to the next word.
	/// </summary>
	void noMicrophoneWithNextSeq() {
		Study06.SetActive(false);
		
		isProcess = false;
		setCubeColor(targetCube);
		ChangeSprite("icon_sound");
		
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;

		if (source != null) {
			SoundManager.TweenVolumeTo(source, 0.3f, 0);
		}
		
		if (isAutoPlay) {
			StartCoroutine("NextSeq");
		} else if (isNextTable()) {
			StartCoroutine("NextSeq");
		}
	}
	
	/// <summary>
	/// Shows the recording slider and hides the result area for a new attempt.
	/// </summary>
	void HideBottom() {
		Study06.transform.FindChild("Contents").FindChild("Slider").gameObject.SetActive(true);
		Study06.transform.FindChild("Hidden").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Skips the rest of the current word. Quiz marks are hidden; spelling state is reset and all
	/// nine cubes are turned back to English; a running StartRec coroutine is stopped. Then it
	/// continues.
	/// </summary>
	IEnumerator ignoreStep() {
		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;

		if (source != null) {
			SoundManager.TweenVolumeTo(source, 0.3f, 0);
		}

		isProcess = false;
		setCubeColor(targetCube);
		ChangeSprite("icon_sound");
		
		if(currentStudy == Study04) {
			TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_IncorrectImg").gameObject, 0, 0);
		}
		
		if(currentStudy == Study05) {
			_wordInfo.Reset();
			no = 0;
			Spell_Answer_Label.text = string.Empty;

			// Every cube is turned back to its English side and its Calbezo label hidden, since
			// the spelling step may have turned one.
			for (int i = 0; i < 9; i++) {
				MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject02").FindChild("HLabel").gameObject.SetActive(false);
				MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject").FindChild("Label").gameObject.SetActive(true);

				// 비활성화한다.
                MainContents.transform.FindChild(i + "Cube").FindChild("ScaleObject02").FindChild("CalbezoLabelParent_Cube_" + i).gameObject.SetActive(false);

                TweenRotation.Begin(MainContents.transform.FindChild(i + "Cube").gameObject, durationTime, Quaternion.Euler(new Vector3(0, 0, 0)));
			}
		}
		
		if(currentStudy == Study06) {
			StopCoroutine("StartRec");
		}
		
		ZoomOut();
		
		currentStudy.SetActive(false);
 
		if (isAutoPlay) {
			StartCoroutine("NextSeq");
		} else if(isNextTable()) {
			StartCoroutine("NextSeq");
		}
		yield return null;
	}
	
	/// <summary>
	/// Reports an unfinished round with job tp4021 and complete_yn N and zero scores, then opens
	/// the try-again panel showing the returned penalty.
	/// </summary>
	IEnumerator getRemovePoint(string jobId) {
		int fCount = ComboManager.getInstance.feverCount;
		fCount = (fCount == 0) ? 1 : fCount;

		Hashtable args = new Hashtable() {
			{"goods_code", goods_code},
			{"chapter_code", chapter_code},
			{"chap_sent_cd_list", chap_sent_cd_list},
			{"word_count", word_count},
			{"run_time", _runtime.Stop()},
			{"remain_time", 0},
			{"remain_life", 0},
			{"remain_life_dp", 0},
			{"combo", comboCount},
			{"fever", fCount},
			{"s4_score", "0"},
			{"correct_count", 0},
			{"s5click_count", clickCount},
			{"s5spell_count", word_spell_count},
			{"s6_score", s6_score_avg},
			{"complete_yn", "N"}
		};
		
		WWW www = WWWFactory.create(jobId, args);
		WWWRetry retry = new WWWRetry(www, jobId, args);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
		
		if(string.IsNullOrEmpty(www.error)) {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			
			if(ht_output != null) {
				string remove_point = ht_output.getObject("remove_point", "0").ToString();
				GameObject TryObj = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().TryAgain;
				TryObj.SetActive(true);
				TryObj.GetComponent<Study_TryAgain_Manager>().label.text = "-" + remove_point;
			}
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
	}

	#region Event Method
	/// <summary>
	/// Reloads the study scene with ready-go marked to play again.
	/// </summary>
	void OnClickReplay(object sender, EventArgs e) {
		PlayerPrefs.SetString("VC_IS_READY_GO", "YES");

		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_VC.Attribute(), true);
		}
	}
	
	void OnClickItem(object sender, EventArgs e) {}
	
	/// <summary>
	/// Switches between BASIC and EXPERT, logs the choice with job tp1053 and reloads. Any other
	/// mode leaves the saved mode as it is.
	/// </summary>
	void OnClickMode(object sender, EventArgs e) {

		Hashtable ht_input = new Hashtable();

		if (level_mode.Equals("BASIC")) {
			PlayerPrefs.SetString ("VOCA_MODE", "EXPERT");
			ht_input.Add ("vo_game_type", "EXPERT");
		} else if (level_mode.Equals("EXPERT")) {
			PlayerPrefs.SetString ("VOCA_MODE", "BASIC");
			ht_input.Add ("vo_game_type", "BASIC");
		}
		
		StartCoroutine(SavePlayingLog(ht_input));
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_VC.Attribute(), true);
		}
	}
	
	void OnClickTutorial(object sender, EventArgs e) {
		if(ValueManager.getInstance != null) {
			ValueManager.getInstance.strValues = "TutorialAgain";
		}

		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_VC_TUT.Attribute(), true);
		}
	}
	
	/// <summary>
	/// Gauge ran out: stops every coroutine on this object, cleans up the current step (a quiz
	/// time-out counts toward the 0.8 penalty), and asks the server for the penalty.
	/// </summary>
	void TimeGauageOver(object sender, EventArgs e) {
		_runtime.Pause();

		if(tryAgain.activeSelf) {
			StopAllCoroutines();
		}
		
		StopAllCoroutines();
		
		if(currentStudy == Study04) {
			_s4TryagainCount++;
			
			TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_AnswerImg").gameObject, 0, 0);
			TweenAlpha.Begin(UnityEngine.GameObject.Find("04Study").transform.FindChild("_IncorrectImg").gameObject, 0, 0);
			setEnableStudy04Btn(false);
		} else if(currentStudy == Study05) {
			_isPcModeStudy5State = false;
			TweenAlpha.Begin(Spell_Label_01.transform.parent.FindChild("o").gameObject, 0, 0);
			TweenAlpha.Begin(Spell_Label_01.transform.parent.FindChild("x").gameObject, 0, 0);
			TweenAlpha.Begin(Spell_Label_02.transform.parent.FindChild("o").gameObject, 0, 0);
			TweenAlpha.Begin(Spell_Label_02.transform.parent.FindChild("x").gameObject, 0, 0);
			setEnableStudy05Btn(false);
		} else if(currentStudy == Study06) {
			if(Study_TimeGauage_Manager.iLifeCount == 3) {
				StopAllCoroutines();
			}
		}

		StartCoroutine ("getRemovePoint", "tp4021");
	}
	
	/// <summary>
	/// Freezes run time and keyboard input, and tells the active example, meaning or speaking panel
	/// to pause.
	/// </summary>
	void OnClickPause(object sender, EventArgs e) {
		_runtime.Pause();
		_isPcModeStudy5State = false;

		Hashtable ht = (Hashtable) list[cubeIndex];
		
		chap_sent_cd = ht.getObject(string.Empty, string.Empty).ToString();
		
		if(Study02 != null && Study02.activeSelf) {
			Study02.SendMessage("SetPause", true);
		}
		if(Study03 != null && Study03.activeSelf) {
			Study03.SendMessage("SetPause", true);
		}
		if(Study06 != null && Study06.activeSelf) {
			Study06.SendMessage("SetPause", true);
		}
	}
	
	/// <summary>
	/// Resumes run time, turns keyboard input back on and unpauses the open panel.
	/// </summary>
	void OnClickPauseExit(object sender, EventArgs e) {
		_runtime.Resume();
		_isPcModeStudy5State = true;

		if(Study02 != null && Study02.activeSelf) {
			Study02.SendMessage("SetPause", false);
		}
		if(Study03 != null && Study03.activeSelf) {
			Study03.SendMessage("SetPause", false);
		}
		if(Study06 != null && Study06.activeSelf) {
			Study06.SendMessage("SetPause", false);
		}
	}

	/// <summary>
	/// Sets the gauge for one word from its English length, spaces included. For "apple" in BASIC
	/// with goods_level 1: 5 × 1.5 × 1 + 3 = 10.5 s per life, 31.5 s for three. Any other mode
	/// keeps the previous value.
	/// </summary>
	void SetTimegaugeTime(int index) {
		Hashtable ht_current_word = (Hashtable)arrData [index];
		
		int word_cut_count = ht_current_word.getObject ("eng_sentence", "0").ToString ().Length;
		float stu06_avg = 0;
		
		if (level_mode.Equals ("BASIC")) {
			TOTAL_LIFE_GAUGE = word_cut_count * VOCA_SPELL_BASIC_SECOND * goods_level + 3;
			stu06_avg = word_cut_count * VOCA_SPELL_BASIC_SECOND * goods_level;
			Study_TimeGauage_Manager.fTotalTime = TOTAL_LIFE_GAUGE;
		} else if (level_mode.Equals ("EXPERT")) {
			TOTAL_LIFE_GAUGE = word_cut_count * VOCA_SPELL_EXPERT_SECOND * goods_level + 3;
			stu06_avg = word_cut_count * VOCA_SPELL_EXPERT_SECOND * goods_level;
			Study_TimeGauage_Manager.fTotalTime = TOTAL_LIFE_GAUGE;
		}
		
		WORD_TOTAL_TIME = TOTAL_LIFE_GAUGE * 3;
	}
	
	/// <summary>
	/// Retries the current step: quiz buttons return, the spelling step starts again from the first
	/// letter, and the speaking panel is rebuilt.
	/// </summary>
	void TryAgainReplay(object sender, EventArgs e) {
		_runtime.Resume();

		if(currentStudy == Study04) {
			setEnableStudy04Btn(true);
			TimeGaugeController.SendMessage("StartTimeGauage");
		} else if(currentStudy == Study05) {
			_isPcModeStudy5State = true;
			setEnableStudy05Btn(true);
			ComboManager.getInstance.Init();
			
			_wordInfo.Reset();
			no = 0;
			Spell_Answer_Label.text = string.Empty;

			int rNum = getRandomNumber();
			Spell_Label_01.text = Replace_Answer_spell[no].ToString();
			Spell_Label_02.text = Replace_Answer_spell[rNum].ToString();

			TimeGaugeController.SendMessage("StartTimeGauage");
		} else if(currentStudy == Study06) {
			TimeGaugeController.SendMessage("ReStartTimeGauage");
			Study06.SendMessage("DestroyVocaItem");
			HideBottom();
			Study06.SendMessage("ReInit");
		}
	}
	
	/// <summary>
	/// Leaves the try-again panel by skipping the word.
	/// </summary>
	void TryAgainNext(object sender, EventArgs e) {
		_runtime.Resume();
		StartCoroutine(ignoreStep());
	}
	
	void ReadyGoEnd(object sender, EventArgs e) {
		GameSettings();
	}

	/// <summary>
	/// Starts the BGM and finds the try-again clone under the gauge. hiddenO, hiddenX and
	/// ValidationSpell check it, so it must exist before any step runs.
	/// </summary>
	void GameSettings() {
		SoundManager.PlayBGSound(Sound.BGM_STU_VC, true);

		tryAgain = TimeGaugeController.transform.FindChild("Study_TryAgain(Clone)").gameObject;

		StartCoroutine("StartCube");
	}

	/// <summary>
	/// Reloads the word list and starts the cubes again.
	/// </summary>
	IEnumerator RestartGame() {
		yield return StartCoroutine ("LoadData", "tp4004");
		GameSettings();
	}

	void ComboFinished(object sender, EventArgs e) {}
	
	/// <summary>
	/// sender must be a boxed int giving the fever amount; the cast throws otherwise.
	/// </summary>
	void FeverStart(object sender, EventArgs e) {
		_s4FeverCount++;
		
		feverCount += (int) sender;
	}
	#endregion 

	/// <summary>
	/// Moves the camera toward a cube in 0.15 s; ZoomOut returns it to the whole-table view at (0,
	/// 0, -2).
	/// </summary>
	void ZoomIn(float x, float y, float z) {
		iTween.MoveTo(mainCamera, iTween.Hash("x", x, "y", y, "z", z, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
	}
	
	void ZoomOut() {
		iTween.MoveTo(mainCamera, iTween.Hash("x", 0f, "y", 0f, "z", -2f, "easeType", iTween.EaseType.easeInExpo, "time", 0.15f));
	}
	
	void showAlert(string msg) {
		PopupManager.AlertWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Set_Label", msg)
		);
	}
	
	/// <summary>
	/// Alert whose OK sends event_ok to this object, as StartCube does with MoveToMy.
	/// </summary>
	void showAlert(string msg, string event_ok) {
		PopupManager.AlertWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Event_OK_Target", this.gameObject, 
				"Event_OK_Message", event_ok, 
				"Set_Label", msg)
		);
	}
	
	void MoveToMy () {
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
		}
	}

	#region Loading Indicator
	void StartIndicator() {
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	/// <summary>
	/// Closes the loading indicator after half a second.
	/// </summary>
	IEnumerator DismissIndicator() {
		yield return new WaitForSeconds(0.5f); 
		LoadingManager.IndicatorStop();
	}
	#endregion

	#region MISSION CLEAR POPUP
	/// <summary>
	/// Spawns the mission popup. Its MissionRewardEnd event leads to ChapterClear.
	/// </summary>
	void MissionClearPopup(IList list) {
		GameObject go = Instantiate(Resources.Load("Prefabs/MissionClear")) as GameObject;
		go.SendMessage("MissionClearReward", list);
	}
	
	void MissionRewardEnd(object sender, EventArgs e) {
		ChapterClear();
	}
	#endregion

    /// <summary>
    /// Places a panel's Calbezo label. A one-line label is centred from its total width: with width
    /// 200 and scale 0.5, x = -50 + 15 = -35. A wrapped label is left-aligned to half the width
    /// object's x scale.
    /// </summary>
    void OnCalbezoLabelSetting(GameObject parent, GameObject width, string str)
    {
        parent.SendMessage ("setLabel", str);

        int lineCount = parent.GetComponent<Calbezo_Explain> ().LineChangeCount;
        if (lineCount == 0) {
            float totalLength = parent.GetComponent<Calbezo_Explain> ().CalbezoTotalWordLength;
            parent.transform.localPosition = new Vector3 (-totalLength * parent.transform.localScale.x / 2f + 15f, parent.transform.localPosition.y, -1);
        } else {
            parent.transform.localPosition = new Vector3 (-width.transform.localScale.x / 2f, parent.transform.localPosition.y, parent.transform.localPosition.z);
        }
            

        OnCalbezoCubeLabelSetting (parent.transform);
    }

	void ChapterClear () {
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_CLEAR.Attribute(), true);
		}
	}
	
	#region Event Register/Remove
	/// <summary>
	/// Stops run time, audio and the MP3 player, returns the socket to LOBBY and removes every
	/// static event handler, since static events would otherwise keep calling this destroyed
	/// object.
	/// </summary>
	void OnDestroy() {
		_runtime.Stop();

		BattleSocketManager.ChangeChannelState (SessionStateType.LOBBY);

		AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_VC.Name()] as AudioSource;

		if (source != null) {
			source.Stop();
		}

		if(mp3Source != null) {
            mp3Source.Stop();
            mp3Source.clip = null;
		}

        MP3Player.Stop();

		SoundManager.TweenPitchTo(mp3Source, 1, 0);
		
		Study_TimeGauage_Manager.OnClickReplay -= OnClickReplay;
		Study_TimeGauage_Manager.OnClickItem -= OnClickItem;
		Study_TimeGauage_Manager.OnClickMode -= OnClickMode;
		Study_TimeGauage_Manager.OnClickTutorial -= OnClickTutorial;
		Study_TimeGauage_Manager.TimeGauageOver -= TimeGauageOver; 
		Study_TimeGauage_Manager.OnClickPause -= OnClickPause;
		Study_TimeGauage_Manager.OnClickPauseExit -= OnClickPauseExit;
		Study_TryAgain_Manager.TryAgain_Next -= TryAgainNext;
		Study_TryAgain_Manager.TryAgain_Replay -= TryAgainReplay;
		
		ReadyGoInit.ReadyGoEnd -= ReadyGoEnd;
		
		ComboManager.ComboFinished -= ComboFinished;
		ComboManager.FeverStart -= FeverStart;
		MissionReward.MissionRewardEnd -= MissionRewardEnd;

		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayError -= OnPlayError;
	}
	#endregion
	
	/// <summary>
	/// Logs a mode change with job tp1053; a request error throws.
	/// </summary>
	IEnumerator SavePlayingLog(Hashtable ht_input) {
		WWW www = WWWFactory.create("tp1053", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
		
		if (!string.IsNullOrEmpty (www.error)) {
			throw new Exception (www.error);
		}
	}
}

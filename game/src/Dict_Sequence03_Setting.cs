/*
 * Runs one dictation round: a sentence is laid out word by word, words whose flag is not "true"
 * are hidden behind underlines, and the player spells each hidden word in turn. InitData sizes the
 * panels from the camera and screen width and clears old objects. MakeExampleSentence then builds
 * the labels, collects the hidden words and sets the time gauge, and MakeRandomSequenceButton
 * prepares the letters of the current hidden word. Outside the "JP" country code, letters come
 * from the keyboard through Update; under "JP", sorted letter buttons are built instead.
 * BtnLabelToInputText checks each letter, reveals finished words, moves to the next one and
 * reports clears, combos and penalties; set_label and set_label_state must supply words and flags
 * before InitData runs.
 */
using UnityEngine;
using System;
using System.Text;
using System.Text.RegularExpressions;

using System.Collections;

using System.Collections.Generic;

public class Dict_Sequence03_Setting : MonoBehaviour
{
	//레이블 프리팹
	public GameObject Prefab_Label;
	//버튼 프리팹
	public GameObject Prefab_Button;
	//레이블 폭 정리(예문 배치를 위한 체크)
	public GameObject Label_Width;

	//예문 부모 클래스
	public GameObject parent_Ex_Sentence;
	
	//버튼 부모 클래스
	public GameObject parent_Ex_Button;
	//정답 보여주는 박스
	public GameObject InputBox;
	//카메라 
	public Camera cameraOthSize;
	//예문과 정답 label을 보여주는 box
	public GameObject TopLabelBG;
	//알파 벳들을 보여주는 box
	public GameObject BottomBG;
	//타이머
	public GameObject TimeGauage;
	//게임 성공이나 실패 여부 체크
	public GameObject StepScoreEvent;
	//pc 커서
	public GameObject PCMODE_Image;
	//pc 커서 label
    public GameObject CursorLabel;
    //mp3 버튼
    public GameObject Mp3Button;
    
    /// <summary>
    /// Characters of the hidden word currently being spelled, after punctuation other than
    /// apostrophes is removed; BtnLabelToInputText compares each entered character against it by
    /// index.
    /// </summary>
    private string strChar = System.String.Empty;
	/// <summary>
	/// The same characters as an array; under "JP" it is sorted and one button is built per entry.
	/// </summary>
	private char[] alphabet;
	//각 label의 x 위치
	private float fLabelPosition_x = 0;
	//각 label의 y 위치
	private float fLabelPosition_y = 0;
	//버튼 위치 X
	private float fBtnPosition_x = 0;
	//버튼 위치 Y
	private float fBtnPosition_y = 0;

	//앞 뒤로 문장구성할 시 마진 값
	private float fLabel_word_Margin = 40.0f;
	//라인 개행시 마진 값
	private float fLabel_line_Margin = 10.0f;
	//문장 구성시 최대값(화면 사이즈에 따라 값 바뀜)
	private float fMaxWidth = 1000.0f;

	/// <summary>
	/// Word labels in sentence order; a hidden word's label stays inactive until spelled, and the
	/// first inactive one is revealed on completion, so hidden words are answered left to right.
	/// </summary>
	private ArrayList listLabelObj;
	/// <summary>
	/// Per-word flags aligned by index with arrExSentenceWords; only the string "true" shows a
	/// word, and any other value hides it.
	/// </summary>
	private ArrayList arrLabelState;
	private ArrayList listButtonObj;

	private ArrayList listBGLCR;
	/// <summary>
	/// Underline objects made by MakeEmptyLabelBG, one per hidden word.
	/// </summary>
	private ArrayList listBGUL;

	/// <summary>
	/// Index of the next character expected in strChar; it returns to 0 when a word is completed.
	/// </summary>
	private int iLoopCount = 0;
	/// <summary>
	/// Index into arrActiveFalseWords of the word being spelled.
	/// </summary>
	private int iLoopWords = 0;

	private string[] arrExSentenceWords;

	/// <summary>
	/// Hidden words in sentence order, stored as given with punctuation kept; their total length
	/// drives the time limit.
	/// </summary>
	private ArrayList arrActiveFalseWords;

	private string strSentence = System.String.Empty;
	private UILabel ipbLabel;

	/// <summary>
	/// Set after a word is finished, so the next entered character first clears the input box
	/// before it is shown.
	/// </summary>
	private bool _isMakeWordState = false;
	/// <summary>
	/// Keeps the cursor blink coroutine looping; it is cleared on the first accepted key.
	/// </summary>
	private bool _isCorsorState = false;

	private GameObject _dictation_soundTimeGauage = null;
	/// <summary>
	/// Cleared while an alert is open or after the last word, which makes Update ignore keys;
	/// event_ok sets it again.
	/// </summary>
	bool _isShowPopupState = true;

	/// <summary>
	/// Input text with the NGUI color tags removed, used to tell whether a grey hint apostrophe is
	/// already showing.
	/// </summary>
	private string _removeSpecialString = System.String.Empty;
    /// <summary>
    /// Depth used for sentence labels placed by the main layout branches.
    /// </summary>
    private float _itemLocalPositionZ = -3;

    /// <summary>
    /// Turns IME composition off so keys arrive as raw characters for the ASCII check in Update.
    /// </summary>
    void Awake(){
        _dictation_soundTimeGauage  = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
        Input.imeCompositionMode = IMECompositionMode.Off;
    }

    /// <summary>
    /// Keyboard input runs only outside "JP": each frame's typed text goes to BtnLabelToInputText
    /// when it is a printable ASCII character. Anything else opens a keyboard-type alert, and keys
    /// are ignored until event_ok runs.
    /// </summary>
    void Update() {
        if (ValueManager.getInstance.OnCountryCode != "JP") {
            if (Input.inputString != null && !string.IsNullOrEmpty(Input.inputString) && _isShowPopupState) {
                if (IsKeyboardStateEnglish(Input.inputString)) {
                    _isCorsorState = false;
                    StopCoroutine (OnPcModeCursor ());
                    BtnLabelToInputText (Input.inputString);
                } else {
                    _isShowPopupState = false;
                    showPopup ("STUDY_DICTATION_KEYBOARDTYPE_ERROR");
                }
            }
        }
    }

    private string _soundPath = string.Empty;

    public void SetSoundPath(string path){
        _soundPath = path;
    }

    /// <summary>
    /// Handlers are attached on each press and detached in OnPlayFinished, so they cover one
    /// open-and-play cycle.
    /// </summary>
    public void Mp3PlayButtonEvent() {
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.OnPlayFinished += OnPlayFinished;

        MP3Player.Open(_soundPath);
    }

    /// <summary>
    /// Disables the play button while audio plays so it cannot be reopened mid-playback.
    /// </summary>
    private void OnOpenFinished(object sender, EventArgs e){
        MP3Player.Play();

        Mp3Button.transform.FindChild("Mp3PlayButton").GetComponent<UIButton>().Disable();
    }

    /// <summary>
    /// Re-enables the button and detaches both handlers so the next press does not attach them a
    /// second time.
    /// </summary>
    private void OnPlayFinished(object sender, EventArgs e){
        Mp3Button.transform.FindChild("Mp3PlayButton").GetComponent<UIButton>().Enable();

        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.OnPlayFinished -= OnPlayFinished;
    }

    void set_label(string[] arrList)
    {
        arrExSentenceWords = arrList;

        for(int i=0; i<arrExSentenceWords.Length; i++)
        {
            if (i == 0)
            { strSentence += arrExSentenceWords[i]; }
            else
            { strSentence = strSentence + " " + arrExSentenceWords[i]; }
        }
    }

    /// <summary>
    /// Uses the caller's list as the visibility flags; it needs at least one entry per word, since
    /// MakeExampleSentence indexes it by word position.
    /// </summary>
    void set_label_state(ArrayList arrList)
    {
        arrLabelState = new ArrayList();
        arrLabelState = arrList;        
    }

	/// <summary>
	/// Resets and rebuilds the round. Order matters: old objects are destroyed before
	/// MakeExampleSentence replaces the lists that track them, and MakeRandomSequenceButton reads
	/// the hidden-word list that MakeExampleSentence fills, which must hold at least one word.
	/// </summary>
	void InitData()
	{
        // Drops handlers left from a playback that never reached OnPlayFinished; removing an
        // unattached handler does nothing.
        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.OnPlayFinished -= OnPlayFinished;

		Mp3Button.transform.FindChild("Mp3PlayButton").GetComponent<UIButton>().Enable();

        _isShowPopupState = true;
		ComboManager.getInstance.Init();

		//현재 진행되고 있는 Count 초기화
		iLoopWords = 0;
		//배치된 라벨 갯수만큼 라벨
		ipbLabel = InputBox.transform.FindChild("Label").GetComponent<UILabel>();
		ipbLabel.text = string.Empty;
		//예문과 정답 label을 보여주는 box
        TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 95, 285, 0);
		// Panel sizes and offsets derive from orthographicSize times Screen.width, so the layout
		// stretches with screen width; the constants are margins in local units. The sentence wrap
		// width is later taken as TopLabelBG's width less 50.
		TopLabelBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 20 - 95, 150, 1);
		//알파 벳들을 보여주는 box
		BottomBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 70, -233, 1);
		BottomBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 70, 255, 1);
		//정답 보여주는 박스		
		InputBox.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize*Screen.width/2 + 100 + 80, -19 ,0);
		InputBox.transform.FindChild ("Background").transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 100 - 160,114, 0);
		InputBox.transform.FindChild ("Label").transform.localPosition = new Vector3(InputBox.transform.FindChild ("Background").transform.localScale.x/2,0, -2);
		//pc cursor
		CursorLabel.transform.localPosition = InputBox.transform.FindChild ("Label").transform.localPosition;
		//최대 넓이 사이즈 설정
		fMaxWidth = TopLabelBG.transform.localScale.x - 50;

        //mp3 button
        Mp3Button.transform.localPosition = new Vector3(TopLabelBG.transform.localPosition.x + 50, TopLabelBG.transform.localPosition.y - BottomBG.transform.localScale.y/2, TopLabelBG.transform.localPosition.z);

        //pc cursor setting
        if (ValueManager.getInstance.OnCountryCode != "JP") {
            // Keyboard mode shows the blinking text cursor and hides the letter panel, since no
            // buttons are built outside "JP".
            PCMODE_Image.SetActive(true);
            BottomBG.SetActive (false);
            _isCorsorState = true;
            StartCoroutine (OnPcModeCursor ());
        }
		//레이블의 폭 체크를 위해 사용됐던 레이블
		UILabel _tmpLabel = Label_Width.GetComponent<UILabel>();
		_tmpLabel.text = strSentence;
		//구성 되어 있는 레이블 삭제
		DeleteLabelObject();
		//예문 문장 생성
		MakeExampleSentence();
		//정답에 해당되는 라벨 생성
		MakeRandomSequenceButton();
	}

	/// <summary>
	/// Toggles the cursor label every 0.4 s while _isCorsorState holds; once the flag clears, the
	/// loop ends at its next check and the cursor is hidden.
	/// </summary>
	IEnumerator OnPcModeCursor()
	{	
        while (_isCorsorState) {
            if (!CursorLabel.activeSelf)
                CursorLabel.SetActive (true);
            yield return new WaitForSeconds(0.4f);

            if (CursorLabel.activeSelf)
                CursorLabel.SetActive (false);
            yield return new WaitForSeconds(0.4f);
        }
        CursorLabel.SetActive(false);
	}

	/// <summary>
	/// Destroys the objects from the previous build; each list may still be null before the first
	/// build.
	/// </summary>
	public void DeleteLabelObject()
	{
		//레이블 리스트 삭제
		if(listLabelObj != null)
		{
			foreach(GameObject obj in listLabelObj)
			{
				NGUITools.Destroy(obj);
			}
		}
		//라벨 배경 리스트 삭제
		if(listBGLCR != null)
		{
			foreach(GameObject obj in listBGLCR)
			{
				NGUITools.Destroy(obj);
			}
		}
		//라벨 하단 라인 BG 리스트 삭제
		if(listBGUL != null)
		{
			foreach(GameObject obj in listBGUL)
			{
				NGUITools.Destroy(obj);
			}
		}
		//버튼 삭제
		if(listButtonObj != null)
		{
			foreach(GameObject obj in listButtonObj)
			{
				NGUITools.Destroy(obj);
			}
		}
	}

	/// <summary>
	/// The first pass measures the sentence with throwaway labels: each word's printed width (glyph
	/// size times font size) plus 40 for each of the n−1 gaps. If the total is under fMaxWidth,
	/// lines start at y 0, otherwise at y 40 to leave room for extra lines. The second pass places
	/// each word at its running x, offset by −fMaxWidth/2 + 40, and wraps when the running x passes
	/// fMaxWidth.
	/// </summary>
	void MakeExampleSentence()
	{
		//라벨 리스트
		listLabelObj = new ArrayList();
		//false로 된 단어(알파(서열)/단어 문제에서 나와야 하는 단어)
		arrActiveFalseWords = new ArrayList();
		//위치
		fLabelPosition_x = 0;
		fLabelPosition_y = 0;

		listBGLCR = new ArrayList();
		listBGUL = new ArrayList();
 
		//테스트 영역
		float fTestWidth = (arrExSentenceWords.Length - 1) * fLabel_word_Margin;

		for(int i=0; i<arrExSentenceWords.Length; i++)
		{
			GameObject LabelObj = Instantiate (Prefab_Label) as GameObject;
			LabelObj.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
			LabelObj.transform.parent = parent_Ex_Sentence.transform;
			LabelObj.GetComponent<UILabel>().MakePixelPerfect();
			Vector3 vctLabelSize = LabelObj.GetComponent<UILabel>().font.CalculatePrintedSize(LabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * LabelObj.GetComponent<UILabel>().font.size;
			fTestWidth += vctLabelSize.x;
			NGUITools.Destroy(LabelObj);

		}

		if(fTestWidth < fMaxWidth)
		{
			for(int i=0; i<arrExSentenceWords.Length; i++)
			{
				GameObject LabelObj = Instantiate (Prefab_Label) as GameObject;
				listLabelObj.Add(LabelObj);
				LabelObj.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
				LabelObj.transform.parent = parent_Ex_Sentence.transform;
				LabelObj.GetComponent<UILabel>().MakePixelPerfect();
				
				Vector3 vctLabelSize = LabelObj.GetComponent<UILabel>().font.CalculatePrintedSize(LabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * LabelObj.GetComponent<UILabel>().font.size;
				//위치 지정
				LabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth / 2 + fLabel_word_Margin, fLabelPosition_y, _itemLocalPositionZ);
				// Wrap example: fMaxWidth 900, running x 800, word width 120 gives 800+120+40 =
				// 960 > 900. The word moves down by its height plus 10, starts at x 0, and leaves
				// the running x at 160.
				fLabelPosition_x = fLabelPosition_x + vctLabelSize.x + fLabel_word_Margin;
				
				//마진값 + 현재 위치 값(x) 넓이 초과 시 Y값 재배치
				if(fLabelPosition_x > fMaxWidth)
				{
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y - vctLabelSize.y - fLabel_line_Margin;
					LabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth / 2 + fLabel_word_Margin, fLabelPosition_y, _itemLocalPositionZ);
					fLabelPosition_x = fLabelPosition_x + vctLabelSize.x + fLabel_word_Margin;
				}
				
				// Hidden words stay inactive, are queued in arrActiveFalseWords, and get an
				// underline marking the gap.
				if(arrLabelState[i].ToString() == "true")
				{
					LabelObj.SetActive(true);
				}
				else
				{
					LabelObj.SetActive(false);
					
					//false인 단어가 저장되는 곳
					arrActiveFalseWords.Add(arrExSentenceWords[i].ToString());
					
					//BG 만들기	
					MakeEmptyLabelBG(LabelObj, vctLabelSize);
				}			
			}
		}
		else
		{
			
			fLabelPosition_y = 40;
			
			for(int i=0; i<arrExSentenceWords.Length; i++)
			{
				GameObject LabelObj = Instantiate (Prefab_Label) as GameObject;
				listLabelObj.Add(LabelObj);
				LabelObj.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
				LabelObj.transform.parent = parent_Ex_Sentence.transform;
				LabelObj.GetComponent<UILabel>().MakePixelPerfect();
				
				Vector3 vctLabelSize = LabelObj.GetComponent<UILabel>().font.CalculatePrintedSize(LabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * LabelObj.GetComponent<UILabel>().font.size;
				
				// A running x already past fMaxWidth occurs when a wrapped word is itself wider
				// than the limit; the next word then goes straight to a new line.
				if(fLabelPosition_x <= fMaxWidth)
				{

					//위치 지정
					LabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth / 2 + fLabel_word_Margin, fLabelPosition_y, _itemLocalPositionZ);
					fLabelPosition_x = fLabelPosition_x + vctLabelSize.x + fLabel_word_Margin;			
					//마진값 + 현재 위치 값(x) 넓이 초과 시 Y값 재배치
					if(fLabelPosition_x > fMaxWidth)
					{
						fLabelPosition_x = 0;
						fLabelPosition_y = fLabelPosition_y - vctLabelSize.y - fLabel_line_Margin;
						//넓이 넘어가면 xy값 넣어줌
						LabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth / 2 + fLabel_word_Margin, fLabelPosition_y, _itemLocalPositionZ);
						fLabelPosition_x = fLabelPosition_x + vctLabelSize.x + fLabel_word_Margin;
					}
					
					if(arrLabelState[i].ToString() == "true")
					{
						LabelObj.SetActive(true);
					}
					else
					{
						LabelObj.SetActive(false);
						
						//false인 단어가 저장되는 곳
						arrActiveFalseWords.Add(arrExSentenceWords[i].ToString());
						
						//BG 만들기
						MakeEmptyLabelBG(LabelObj, vctLabelSize);
					}
				}
				else
				{
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y - vctLabelSize.y - fLabel_line_Margin;
					//넓이 넘어가면 xy값 넣어줌
					LabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth / 2 + fLabel_word_Margin, fLabelPosition_y,-1);
					
					if(arrLabelState[i].ToString() == "true")
					{
						LabelObj.SetActive(true);
					}
					else
					{
						LabelObj.SetActive(false);
						
						//false인 단어가 저장되는 곳
						arrActiveFalseWords.Add(arrExSentenceWords[i].ToString());
						
						//BG 만들기
						MakeEmptyLabelBG(LabelObj, vctLabelSize);
					}
					
					fLabelPosition_x = fLabelPosition_x + vctLabelSize.x + fLabel_word_Margin;
					
				}
			}	
		}

        // Joins the hidden words as stored, so punctuation counts toward the length saved as
        // DICT_SE03_SPELL_COUNT and used for time.
        string _spellCountStr = string.Empty;
        foreach(string strWord in arrActiveFalseWords)
        {
            _spellCountStr += strWord;
        }

        PlayerPrefs.SetInt("DICT_SE03_SPELL_COUNT", _spellCountStr.Length);

        // time gauage setting
        // -----------------------------------------------
        float _KOR_requireTimes = 1.3f;
        float _JP_requireTimes = 1.0f;

        if (ValueManager.getInstance.OnCountryCode == "JP")
        {
            _KOR_requireTimes = 0.9f;
            _JP_requireTimes = 0.7f;
        }

        Study_TimeGauage_Manager.fNowTime = 0f;
			
        // The time limit is characters × rate × Dict_sound_progress.fDifficulty × 1.3, with rate
        // 1.3 in BASIC mode and 1.0 otherwise, or 0.9 and 0.7 under "JP". Example: 10 characters,
        // BASIC, not JP, difficulty 1 gives 10 × 1.3 × 1 × 1.3 = 16.9, handed to the progress bar
        // as 16900.
        if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
        {
            Study_TimeGauage_Manager.fTotalTime = _spellCountStr.Length * _KOR_requireTimes * Dict_sound_progress.fDifficulty * 1.3f;
        }
        else
        {
            Study_TimeGauage_Manager.fTotalTime = _spellCountStr.Length * _JP_requireTimes * Dict_sound_progress.fDifficulty * 1.3f;
        }

        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes = Study_TimeGauage_Manager.fTotalTime * 1000;
    }
		
	/// <summary>
	/// Reads the label's current position, so it must run after the label is placed. It draws a
	/// 3-unit-high underline from Resources that is 10 units wider than the word, shifted 5 left
	/// and set at the label's bottom edge plus 3.
	/// </summary>
	void MakeEmptyLabelBG(GameObject Obj, Vector3 size)
	{
		float x_Pos = 0;
		float y_Pos = 0;
		float lb_size = 0;
		
		GameObject lb_ul = null;
		
		Vector3 _local_pos = Obj.transform.localPosition;
		
		x_Pos = _local_pos.x;
		y_Pos = Obj.transform.localPosition.y;
		lb_size = size.x;
		
		lb_ul = Instantiate(Resources.Load("Prefabs/Dict_Label_BgUnderLine") as GameObject) as GameObject;
		listBGUL.Add(lb_ul);
		lb_ul.transform.parent = parent_Ex_Sentence.transform;
		lb_ul.transform.localScale = new Vector3(lb_size + 10,3,1);
		lb_ul.transform.localPosition = new Vector3(x_Pos-5, y_Pos-(size.y/2)+3, 0);
	}

	/// <summary>
	/// Prepares the word at iLoopWords: the regex keeps only ASCII letters, digits and apostrophes,
	/// then one leading and one trailing apostrophe are dropped. For example "don't," becomes
	/// "don't" and "'cause" becomes "cause". Outside "JP" it stops there, and typed keys are
	/// checked against strChar.
	/// </summary>
	void MakeRandomSequenceButton()
	{
		//버튼
		listButtonObj = new ArrayList();

		fBtnPosition_x = 0;
		fBtnPosition_y = 72; 
		
		iLoopCount = 0;

		strChar = System.String.Empty;		
		
		strChar = arrActiveFalseWords[iLoopWords].ToString().Trim().Replace(" ", string.Empty);

        strChar = Regex.Replace(arrActiveFalseWords[iLoopWords].ToString(), @"[^a-zA-Z0-9\']", string.Empty, RegexOptions.None);

        if (strChar.StartsWith("'"))
        {
            strChar = strChar.Substring(1, strChar.Length - 1);
        }

        if (strChar.EndsWith("'"))
        {
            strChar = strChar.Substring(0, strChar.Length - 1);
        }

        alphabet = strChar.ToCharArray();
		
		//알파벳 별 버튼 뿌려줌
		if(ValueManager.getInstance.OnCountryCode != "JP")
			return;

		// Buttons appear in character-code order rather than spelling order; uppercase sorts
		// before lowercase, e.g. "Apple" gives A e l p p.
		Array.Sort(alphabet);

		// Up to 8 characters fit in one row at BottomBG's vertical position.
		if(alphabet.Length <= 8)
		{
			fBtnPosition_x = BottomBG.transform.localPosition.x + BottomBG.transform.localScale.x / 2;
			fBtnPosition_y = BottomBG.transform.localPosition.y;
			
			if(alphabet.Length != 1)
			{
				// The row shifts left by n×53 − 1 + (n−1) − 60 from BottomBG's x plus half its
				// width; for 5 characters that is 265 − 1 + 4 − 60 = 208. A single character skips
				// the shift.
				fBtnPosition_x = BottomBG.transform.localPosition.x + BottomBG.transform.localScale.x / 2 - ((alphabet.Length * 53 - 1 + (1 * (alphabet.Length -1))) - 60);
			}

			for(int i=0; i<alphabet.Length; i++)
			{
				GameObject ButtonObj = Instantiate (Prefab_Button) as GameObject;
				listButtonObj.Add(ButtonObj);
				ButtonObj.transform.FindChild("Label").GetComponent<UILabel>().text = alphabet[i].ToString();
				ButtonObj.transform.parent = parent_Ex_Button.transform;
				ButtonObj.transform.localScale = Vector3.one;

				ButtonObj.transform.localPosition = new Vector3(fBtnPosition_x, fBtnPosition_y, 0);
				
				// Each next button starts 2 units past this one's background width.
				fBtnPosition_x = fBtnPosition_x + ButtonObj.transform.FindChild("Background").transform.localScale.x + 2;


				int calculateDepth = NGUITools.CalculateNextDepth(ButtonObj);
				Bounds calculateBounds = NGUIMath.CalculateRelativeWidgetBounds(ButtonObj.transform);
				
				// Fits the collider to the widget bounds and moves its centre along −z by depth ×
				// 0.25.
				ButtonObj.GetComponent<BoxCollider>().center = calculateBounds.center + (Vector3.back * (calculateDepth * 0.25f));
				ButtonObj.GetComponent<BoxCollider>().size = new Vector3(calculateBounds.size.x, calculateBounds.size.y, 0);
			}


		}
		else
		{
			
			fBtnPosition_x = BottomBG.transform.localPosition.x + 53  + 15;
			fBtnPosition_y = BottomBG.transform.localPosition.y + 50;


			for(int i=0; i<alphabet.Length; i++)
			{
				
				GameObject ButtonObj = Instantiate (Prefab_Button) as GameObject;
				listButtonObj.Add(ButtonObj);
				ButtonObj.transform.FindChild("Label").GetComponent<UILabel>().text = alphabet[i].ToString();
				ButtonObj.transform.parent = parent_Ex_Button.transform;
				ButtonObj.transform.localScale = Vector3.one;

				// Rows of 8: every eighth button returns x to the row start and drops y by the
				// background height plus 7.
				if(i % 8 == 0 && i != 0)
				{
					fBtnPosition_x = BottomBG.transform.localPosition.x + 53 + 15;
					fBtnPosition_y = fBtnPosition_y - ButtonObj.transform.FindChild("Background").transform.localScale.y - 7;
				}

				ButtonObj.transform.localPosition = new Vector3(fBtnPosition_x, fBtnPosition_y, 0);
				
				fBtnPosition_x = fBtnPosition_x + ButtonObj.transform.FindChild("Background").transform.localScale.x + 2;

				
				int calculateDepth = NGUITools.CalculateNextDepth(ButtonObj);
				Bounds calculateBounds = NGUIMath.CalculateRelativeWidgetBounds(ButtonObj.transform);
				
				ButtonObj.GetComponent<BoxCollider>().center = calculateBounds.center + (Vector3.back * (calculateDepth * 0.25f));
				ButtonObj.GetComponent<BoxCollider>().size = new Vector3(calculateBounds.size.x, calculateBounds.size.y, 0);
				
				
			}
		}
	}

	/// <summary>
	/// Handles one entered character, either a typed key or a button label. It counts the click,
	/// refreshes the remaining time on the progress bar, and advances iLoopCount when the character
	/// matches strChar at that index. The result goes to DICT_SE03_BTN_STATE ("N" right, "Y"
	/// wrong), which chooses the combo call at the end.
	/// </summary>
	void BtnLabelToInputText(string strText)
	{
		int iClickCount = PlayerPrefs.GetInt ("DICT_SE03_CLICK_COUNT");
		iClickCount += 1;
		PlayerPrefs.SetInt ("DICT_SE03_CLICK_COUNT", iClickCount);

		//버튼을 눌렀을때 만들어지는 글자는 input 박스에 보여주지 않음
		if(_isMakeWordState)
		{
			_isMakeWordState = false;

			ipbLabel.text = string.Empty;

		}

        //incorrect 10percentage deduction
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime = Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;
		
		//순서맞게 버튼 눌렀는지 체크
		if(iLoopCount < strChar.Length)
		{
			char s = strChar[iLoopCount];
			if(s.ToString() == strText)
			{
				//정답
				PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "N");

                // Apostrophe example for "don't": after n, the text shows as white "don" plus a
                // grey "'" hint. Typing "'" then finds the plain text ending in "'", strips the
                // tags and rewraps "don'" in white instead of adding a second apostrophe.
                if (strText == "'" && _removeSpecialString.EndsWith("'")){

                    ipbLabel.text = ipbLabel.text.Replace("[ffffff]", string.Empty).Replace("[-]", string.Empty).Replace("[808080]", string.Empty);
                    ipbLabel.text = "[ffffff]" + ipbLabel.text + "[-]";
                    
                   
                }else{
                     ipbLabel.text += strText;
                }

                // Shows an upcoming apostrophe in grey ([808080]) before the player types it.
                if (iLoopCount + 1 < strChar.Length){
                    if (strChar[iLoopCount+1].ToString() == "'")
                    {
                        ipbLabel.text = "[ffffff]" + ipbLabel.text + "[-][808080]'[-]";
                    }
                }

                // Plain copy of the text, checked when the next apostrophe arrives.
                _removeSpecialString = ipbLabel.text.Replace("[ffffff]", string.Empty).Replace("[-]", string.Empty).Replace("[808080]", string.Empty);

                
				iLoopCount++;
			}
			else
			{
				//오답
				PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "Y");
			}
		}

		//버튼을 다누르면 레이블 활성화
		if(iLoopCount == strChar.Length)
		{
			iLoopCount = 0;
			//배치된 라벨 중 비활성화 되어있는 라벨을 찾아 정답 보여줌
			foreach(GameObject obj in listLabelObj)
			{
				
				if(obj.activeSelf == false)
				{
					obj.SetActive(true);
					//활성화된 후 피봇을 가운데로 수정
					obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
					ipbLabel.text = System.String.Empty;
					break;
				}
			}
			
			//버튼 지워 줌
			foreach(GameObject obj in listButtonObj)
			{
				NGUITools.Destroy(obj);
			}
			
			//현재 보여주고 있는 단어가 마지막 문제 인지 체크
			if(arrActiveFalseWords.Count-1 == iLoopWords)
			{
                _isShowPopupState = false;
				//마지막 문제가 맞음 초기화
				iLoopWords = 0;
				
				if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT"))
				{
					PlayerPrefs.SetString("DICT_CHAPTER_CLEAR", "Y");
					TimeGauage.SendMessage("PauseTimeGauage");
					StepScoreEvent.SendMessage("StepClear");
				}
				else
				{
					//다음 보기가 있음
					if(listBGLCR != null)
					{
						foreach(GameObject obj in listBGLCR)
						{
							Destroy(obj);
						}
					}		
					
					if(listBGUL != null)
					{
						foreach(GameObject obj in listBGUL)
						{
							Destroy(obj);
						}
					}		
					
					PlayerPrefs.SetString("DICT_CHAPTER_CLEAR", "N");
					TimeGauage.SendMessage("PauseTimeGauage");
					StepScoreEvent.SendMessage("StepClear");
				}
			}
			else
			{
                // More words remain: flags that the next character clears the input box, moves to
                // the next word and rebuilds its letters.
                _isMakeWordState = true;
				//다음 문제 나와야 함				
				//보여줘야 하는 단어가 끝나지 않음(다음문제)
				iLoopWords++;

				alphabet = null;
				strChar = null;
			
                MakeRandomSequenceButton();
			}
        }

		// A right letter raises the combo. A wrong one breaks it and, in GAME mode, sends a gauge
		// penalty of 0.9 in BASIC mode and 0.7 otherwise.
		if(PlayerPrefs.GetString("DICT_SE03_BTN_STATE").ToString() == "N")
		{
			ComboManager.getInstance.CorrectAnswer();	
		}
		else
		{
			ComboManager.getInstance.IncorrectAnswer();

			if(PlayerPrefs.GetString("DICT_GAME_MODE").ToString() == "GAME")
			{
				if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
                {
					TimeGauage.SendMessage("MinusTimeGauage",0.9f);
                }
                else
                {
					TimeGauage.SendMessage("MinusTimeGauage",0.7f);

                } 
			}
		}			
	
	}

	//key check
	bool IsKeyboardStateEnglish(string str)
    {
        // Reads the text as one character and accepts codes 33 to 126, which is printable ASCII
        // without space; any non-ASCII character fails and leads to the alert in Update.
        int iChar = System.Convert.ToInt32(char.Parse(str));

		if (33 <= iChar && iChar <= 126)
            return true;            
        return false;
	}

	/// <summary>
	/// Pauses the gauge and opens an alert whose OK button calls event_ok on this object.
	/// </summary>
	void showPopup(string msg){
		TimeGauage.SendMessage("PauseTimeGauage");

        Hashtable _popH = PopupManager.Hash(new object[]
        {
            "Controller_Name","Prefabs/AlertWindowController",
            "Event_OK_Target",this.gameObject,
            "Event_OK_Message","event_ok",
            "Set_Label",msg});
        
        PopupManager.AlertWindow(_popH);

	}

    /// <summary>
    /// Re-allows keyboard input and resumes the gauge once the alert is dismissed.
    /// </summary>
    void event_ok(){
        _isShowPopupState = true;
		TimeGauage.SendMessage("StartTimeGauage");
	}

    /// <summary>
    /// Stops the cursor blink and any playing sound when this object is destroyed.
    /// </summary>
    void OnDestroy(){
        StopAllCoroutines();

        MP3Player.Stop();
    }
}

/*
 * Runs the basic sentence-making tutorial, in which the player rebuilds one fixed sentence from
 * shuffled word buttons while guided messages appear. Start lays out every panel from the camera's
 * orthographic size times the screen width and starts a blink effect on the next buttons.
 * MentNextButton builds the puzzle, and word buttons report each pick through ButtonEvent.
 * strTutoKey drives MainMentNext as a small state machine that ends by loading another scene. A
 * static flag tells the shared word-button script that the tutorial is running.
 */
using UnityEngine;
using System.Collections;

public class Sentence_LM_Tutorial : MonoBehaviour {
	//문장만들기 LM 튜토리얼
	private string strCorrectSentence = string.Empty;//문장정답을 위한 문장
	private string[] arrExSentenceWords;//정답문장을 완성시킬 각단어들의 배열
	private string[] arrButtonWords;//문제에 대한 버튼의 단어들
	/// <summary>
	/// Holds the hidden answer labels in sentence order. ButtonEvent reveals them front to back, so
	/// the list order is the order in which words must be picked.
	/// </summary>
	private ArrayList listLabelObj = null;//생성된 Label들을 관리할 리스트
	private ArrayList listButtonObj = null;//생성된 Button들을 관리할 리스트
	private float fLabelPosition_x = 0.0f;
	private float fLabelPosition_y = 0.0f;
	private float fBtnPosition_x = 0.0f;
	private float fBtnPosition_y = 0.0f;
	/// <summary>
	/// Start overwrites this with the top bar width minus 37, and both the label rows and the
	/// button rows wrap against it.
	/// </summary>
	private float fMaxWidth = 1000.0f;
	private float fButton_Default_Width = 106.0f;
	private float fButton_Default_Height = 75.0f;
	private float fButton_In_Label_Margin = 40.0f;//Label 텍스트가 너무 짧아질경우 지정해준 사이즈로 고정하기위한 라벨의 좌우 여백값 설정
	private float fButton_width = 0.0f;
	public UnityEngine.Camera cameraOthSize;
	public GameObject TopLabelBG;
	public GameObject TopLabelBG1;
	public GameObject TopLabelQuestSprite;
	public GameObject LabelCorrectSentence;
	public GameObject LabelAnswer;
	public GameObject parent_Ex_Sentence;
	public GameObject parent_Ex_Button;
	public GameObject Prefab_Label;
	public GameObject Prefab_Button;
	public GameObject MentBG;
	public GameObject MentCharactor;//튜토리얼 인트로 화면 캐릭터 포지션
	public GameObject MentBtnSkip;
	public GameObject MentBtnNext;
	public GameObject MentLabel;
	public GameObject MainMent;//메인 튜토리얼 멘트
	public GameObject MainMentBG;
	public GameObject MainMentCharactor;//튜토리얼 인트로 화면 캐릭터 포지션
	public GameObject MainMentBtnSkip;
	public GameObject MainMentBtnNext;
	public GameObject MainMentLabel;
	public GameObject NonCharMentBG;
	public GameObject NonCharMentLabel;
	public GameObject NoncharMentBtnNext;
	/// <summary>
	/// Current step of the MainMentNext state machine. MentNextButton, ButtonEvent and
	/// PlayCorrectSount set it, and MainMentNext advances it.
	/// </summary>
	private string strTutoKey = string.Empty;
	/// <summary>
	/// Turns true after the first correct pick, so only that pick shows the correct-answer message.
	/// </summary>
	private bool isCorrOk = false;
	/// <summary>
	/// Sentence_NM_MK_Button reads this to skip the gauge penalty. It is true from Start until
	/// OnDestroy.
	/// </summary>
	public static bool isSentenceMakingBasicTutorialMode = false;
	
	void Start () 
	{
		BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.CHALLENGE);
		isSentenceMakingBasicTutorialMode = true;
		isCorrOk = false;

		SoundManager.PlayBGSound(Sound.BGM_STU_TT, true);
		// Subscribes an empty handler to the static StepScoreEnd event. OnDestroy removes it with
		// a new delegate, which matches because delegates compare by target and method.
		GameScore_Multiscreen.StepScoreEnd += new System.EventHandler(StepScoreEnd);

		// Widths come from orthographicSize times Screen.width, and positions start at minus half
		// of that plus a fixed inset, so the bars sit at the left edge and stretch to the right.
		TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize*Screen.width/2 + 75f, 311f, 0);
		TopLabelBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 75f, 98.0f, 1);
		TopLabelBG1.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize*Screen.width/2 + 75f, 207f, 0);
		TopLabelBG1.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 75f, 112.0f, 1);

		TopLabelQuestSprite.transform.localPosition = new Vector3(TopLabelBG.transform.localPosition.x + 48f, TopLabelBG.transform.localPosition.y, -2f);
		LabelCorrectSentence.transform.localPosition = new Vector3(TopLabelBG.transform.localPosition.x + 82f, TopLabelBG.transform.localPosition.y, -2f);
		LabelAnswer.transform.localPosition = new Vector3(TopLabelBG1.transform.localPosition.x + 37f, TopLabelBG1.transform.localPosition.y + 10, -2f);
		LabelAnswer.GetComponent<UILabel>().lineWidth = (int)TopLabelBG.transform.localScale.x - 45;//Trasition Label Auto Resize
		LabelAnswer.GetComponent<UILabel>().text = string.Empty;
		// Example: if that product is 1200, TopLabelBG is 1125 wide and fMaxWidth becomes 1088.
		fMaxWidth = TopLabelBG.transform.localScale.x - 37f;
		LabelCorrectSentence.GetComponent<UILabel>().lineWidth = (int)TopLabelBG.transform.localScale.x - 90;//Trasition Label Auto Resize

		// The main message, the non-character panel and the main skip button start hidden;
		// MentNextButton and MainMentNext show them later.
		MainMent.SetActive(false);
		NonCharMentBG.transform.parent.gameObject.SetActive(false);
		MainMentBtnSkip.SetActive(false);

		MentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize*Screen.width/2 + 110f, -66, 1f);
		MentBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 220, 180, 0.0f);

		MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0);
		MentBtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75f, -248, 0);
		MentBtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.transform.localScale.x - 55f, -248, 0);
		MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.transform.localScale.x + 20.0f, -10, 0);
		// The intro text wraps inside the background minus the character's width and a 50 margin.
		MentLabel.GetComponent<UILabel>().lineWidth = (int)(MentBG.transform.localScale.x - MentCharactor.transform.localScale.x - 50);//Trasition Label Auto Resize

		//튜토리얼 메인 멘트 설정
		MainMentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize*Screen.width/2 + 20f, 90f, 1);
		MainMentBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 40f, 180, 0.0f);
		MainMentCharactor.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x, 128, 0f);
		MainMentBtnSkip.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*Screen.width/2 - 100f, cameraOthSize.orthographicSize*Screen.height/2 - 100f, -2f);
		MainMentBtnNext.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x + MainMentBG.transform.localScale.x - 106f, MainMentBG.transform.localPosition.y, -3f);
		MainMentLabel.transform.localPosition = new Vector3(MainMentCharactor.transform.localPosition.x + MainMentCharactor.transform.localScale.x + 20.0f, MainMentBG.transform.localScale.y/2f + 50, 0);
		// The extra 130 leaves room on the right, where MainMentBtnNext sits 106 in from the
		// background's right edge.
		MainMentLabel.GetComponent<UILabel>().lineWidth = (int)(MainMentBG.transform.localScale.x - MainMentCharactor.transform.localScale.x - 50 - 130);//Trasition Label Auto Resize

		//튜토리얼 Non캐릭터 멘트 설정(캐릭터 등장하지 않는 멘트)
		NonCharMentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize*Screen.width/2 + 20f, 90f, -2f);
		NonCharMentBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - 40f, 180, 0.0f);
		NonCharMentLabel.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + 40f, NonCharMentBG.transform.localScale.y/2f + 50, -3);
		NonCharMentLabel.GetComponent<UILabel>().lineWidth = (int)(cameraOthSize.orthographicSize*Screen.width) - 250;//Trasition Label Auto Resize
		NoncharMentBtnNext.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + NonCharMentBG.transform.localScale.x - 106f, NonCharMentBG.transform.localPosition.y, -2.5f);
		// Started by name, this coroutine loops with no exit and ends only when Unity stops it,
		// for example when this object is destroyed.
		StartCoroutine("EffectButton");
	}



	#region 튜토리얼 모드
	//데이터 및 오브젝트 초기화
	void SettingArrData()
	{
		// Resets the combo, clears the typed answer and rebuilds the whole puzzle from one fixed
		// sentence.
		ComboManager.getInstance.Init();
		LabelAnswer.GetComponent<UILabel>().text = string.Empty;
		strCorrectSentence = "I like you.";
		// Splitting on spaces keeps punctuation attached, so the sentence gives the three words I,
		// like and "you.". The two Split calls produce separate arrays, so shuffling the button
		// words leaves the labels in order.
		arrButtonWords = strCorrectSentence.Split(' ');
		arrExSentenceWords = strCorrectSentence.Split(' ');
		RandomIndexNumber(arrButtonWords.Length);
		// Destroys the old labels and buttons before the next two calls replace both lists with
		// new ones.
		DeleteLabelObject();
		MakeExampleSentence();
		MakeRandomSequenceButton();
	}

	//이미 만들어진 Label 오브젝트들이 존재하면 파괴
	void DeleteLabelObject()
	{
		// Both lists are null before the first build. The lists are not emptied here, because the
		// build methods assign new ones.
		if(listLabelObj != null)
		{
			foreach(GameObject obj in listLabelObj)
			{
				NGUITools.Destroy(obj);
			}
		}
		
		if(listButtonObj != null)
		{
			foreach(GameObject obj in listButtonObj)
			{
				NGUITools.Destroy(obj);
			}
		}
	}

	//문제를 Re-generation하기위한 정답문장의 단어들을 Label로 만들어서 정렬할수 있도록 제작
	void MakeExampleSentence()
	{
		listLabelObj = new ArrayList();
		fLabelPosition_x = 0.0f;
		fLabelPosition_y = 0.0f;
		// A first pass measures each word with a throwaway label and sums the widths plus 10 per
		// gap, so for three words the sum starts at 20.
		float fTotalWidth = (arrExSentenceWords.Length -1) * 10;//Label 사이의 간격을 고려해서 10을 더함

		for(int i = 0; i < arrExSentenceWords.Length; i++)
		{
			GameObject objLabel = Instantiate(Prefab_Label) as GameObject;
			objLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
			objLabel.transform.parent = parent_Ex_Sentence.transform;
			objLabel.GetComponent<UILabel>().MakePixelPerfect();
			// Multiplying the printed size by the font size gives the width used for layout.
			Vector3 uiLabelSize = objLabel.GetComponent<UILabel>().font.CalculatePrintedSize(objLabel.GetComponent<UILabel>().text,false,UIFont.SymbolStyle.None) * objLabel.GetComponent<UILabel>().font.size;
			fTotalWidth += uiLabelSize.x;
			NGUITools.Destroy(objLabel);
		}

		// If the sentence fits on one row, the labels go left to right at y 0, starting 40 in from
		// the left end of the fMaxWidth span, and each label starts hidden.
		if(fTotalWidth < fMaxWidth)//Create Label Game Object
		{	
				
			for(int i = 0; i < arrExSentenceWords.Length; i++)
			{
				GameObject objLabel = Instantiate(Prefab_Label) as GameObject;
				listLabelObj.Add(objLabel);
				objLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
				objLabel.transform.parent = parent_Ex_Sentence.transform;
				objLabel.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 uiLabelSize = objLabel.GetComponent<UILabel>().font.CalculatePrintedSize(objLabel.GetComponent<UILabel>().text,false,UIFont.SymbolStyle.None) * objLabel.GetComponent<UILabel>().font.size;
				objLabel.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2 + 40, 0, -1);
				objLabel.SetActive(false);

				fLabelPosition_x = (fLabelPosition_x + uiLabelSize.x + 10);
			}
		}
		else
		{
			int iRowNumber_Label = 0;
			int iMargin = 0;
			// Otherwise rows is ceil(total / fMaxWidth), and the first row is raised by
			// (rows-1)*30/2 + (rows-1)*5 in integer math, so two rows start at y 20 and three rows
			// at 40.
			iRowNumber_Label = Mathf.CeilToInt(fTotalWidth/fMaxWidth);
			iMargin = (iRowNumber_Label - 1) * 30 /2 + ((iRowNumber_Label - 1) * 5);//Operation for Multi2 Label Position
			fLabelPosition_y = iMargin;
			for(int i = 0; i < arrExSentenceWords.Length; i++)
			{
				GameObject objLabel = Instantiate(Prefab_Label) as GameObject;
				listLabelObj.Add(objLabel);
				objLabel.GetComponent<UILabel>().text = arrExSentenceWords[i].ToString();
				objLabel.transform.parent = parent_Ex_Sentence.transform;
				objLabel.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 uiLabelSize = objLabel.GetComponent<UILabel>().font.CalculatePrintedSize(objLabel.GetComponent<UILabel>().text,false,UIFont.SymbolStyle.None) * objLabel.GetComponent<UILabel>().font.size;

				// Each label goes at the current x. If that pushes x past fMaxWidth, the label
				// moves to the start of a new row that is one label height plus 10 lower, and x
				// restarts after it.
				if(fLabelPosition_x <= fMaxWidth)
				{
					objLabel.transform.localPosition = new Vector3(fLabelPosition_x -fMaxWidth/2 + 40, fLabelPosition_y, -1);	
					objLabel.SetActive(false);
					fLabelPosition_x += uiLabelSize.x + 10;

					if(fLabelPosition_x > fMaxWidth)
					{
						fLabelPosition_x = 0;
						fLabelPosition_y -= uiLabelSize.y + 10;//Operation for Multi2 Label Position
						objLabel.transform.localPosition = new Vector3(fLabelPosition_x -fMaxWidth/2 + 40 , fLabelPosition_y ,-1);
						fLabelPosition_x += uiLabelSize.x + 10;
					}
				}
				else
				{
					fLabelPosition_x = 0;
					fLabelPosition_y -= uiLabelSize.y + 10;//Operation Multi2 Label Position
					objLabel.transform.localPosition = new Vector3(fLabelPosition_x  -fMaxWidth/2 + 40, fLabelPosition_y, -1);
					objLabel.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + uiLabelSize.x + 10;
				}
			}
		}
	}

	//랜덤으로 배열된 버튼들을 만들어서 정렬
	void MakeRandomSequenceButton()
	{
		// Lays out one button per shuffled word, wrapping against fMaxWidth with rows spaced by
		// the default height plus 10. Unlike the labels, these buttons start active.
		listButtonObj = new ArrayList();
		fBtnPosition_x = 0.0f;
		fBtnPosition_y = 0.0f;

		for(int i = 0; i < arrButtonWords.Length; i++)
		{
			GameObject objButton = Instantiate(Prefab_Button) as GameObject;
			listButtonObj.Add(objButton);
			objButton.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text = arrButtonWords[i].ToString();
			objButton.transform.parent = parent_Ex_Button.transform;
			objButton.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().MakePixelPerfect();
			Vector3 uiLabelSize = objButton.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.CalculatePrintedSize(objButton.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text,false,UIFont.SymbolStyle.None) * objButton.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.size;

			//위치
			if(fBtnPosition_x < fMaxWidth){}
			else 
			{
				fBtnPosition_x = 0;
				fBtnPosition_y -= fButton_Default_Height + 10;
			}
			objButton.transform.localPosition = new Vector3(fBtnPosition_x-fMaxWidth/2, fBtnPosition_y, -1);
			objButton.transform.localScale = Vector3.one;

			//사이즈
			if(uiLabelSize.x + fButton_In_Label_Margin + 40 < fButton_Default_Width)
			{
				fButton_width = 75f;
			}
			else
			{
				fButton_width = uiLabelSize.x + fButton_In_Label_Margin;
			}
			objButton.transform.FindChild("Background").transform.localScale = new Vector3(fButton_width,fButton_Default_Height,1);
			// Shifts the text by half of the spare width inside the resized background.
			objButton.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().transform.localPosition = new Vector3((fButton_width-uiLabelSize.x)/2,0,-1);

			//콜라이더
			int depth = NGUITools.CalculateNextDepth(objButton);
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(objButton.transform);
			var center = bounds.center + Vector3.back * (depth * 0.25f);
			objButton.GetComponent<BoxCollider>().center = new Vector3(center.x, 0f, 0f);
			objButton.GetComponent<BoxCollider>().size = new Vector3(bounds.size.x, bounds.size.y, 0f);

			objButton.SetActive(true);
			// After placing a button, x moves on by the background width plus 10. If that passes
			// fMaxWidth, the button moves to the start of the next row.
			fBtnPosition_x = fBtnPosition_x + objButton.transform.FindChild("Background").transform.localScale.x + 10;
			if(fBtnPosition_x > fMaxWidth)
			{
				fBtnPosition_x = 0;
				fBtnPosition_y -= fButton_Default_Height + 10;
				objButton.transform.localPosition = new Vector3(fBtnPosition_x-fMaxWidth/2, fBtnPosition_y, -1);
				fBtnPosition_x = fBtnPosition_x + objButton.transform.FindChild("Background").transform.localScale.x + 10;
			}
		}
	}

	//문장을 만들기위해 배열된 버튼들을 랜덤으로 배열하기위해
	void RandomIndexNumber(int iMaxNumber)
	{
		// Only the button words are reordered; arrExSentenceWords is a separate array and keeps
		// sentence order.
		arrButtonWords.ShuffleArray();
	}
	
	void ButtonEvent(GameObject ButtonObj)
	{
		int idx = 0;
		string btnString = ButtonObj.transform.FindChild("Label").GetComponent<UILabel>().text;
		foreach(GameObject labelObj in listLabelObj)
		{
			if(labelObj.activeSelf == false)
			{
				if(labelObj.GetComponent<UILabel>().text == btnString)
				{
					labelObj.SetActive(true);
					labelObj.GetComponent<UILabel>().pivot=UIWidget.Pivot.Center;
					// N tells the calling button, once SendMessage returns, that the pick matched,
					// so it scores a correct answer and hides itself.
					PlayerPrefs.SetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE" , "N");
					LabelAnswer.GetComponent<UILabel>().text = LabelAnswer.GetComponent<UILabel>().text + " " + btnString;
					// Only the first correct pick moves the tutorial message on, because
					// MainMentNext sets isCorrOk in that step.
					if(!isCorrOk)
					{
						strTutoKey = "TUT_CORRECT";//튜토리얼 정답버튼 찾았음
						MainMentNext();
					}
				}
				else
				{
					// A wrong pick reveals nothing and jumps to the incorrect-answer message,
					// replacing whatever step was current.
					strTutoKey = "TUT_INCORRECT_WAIT";//튜토리얼 오답 상황 전체버튼 정리
					MainMentNext();
				}
				// Stops at the first hidden label, whether it matched or not.
				break;
			}
		}
		
		// When no hidden labels remain, the sentence is complete and the completion coroutine
		// starts.
		foreach(GameObject futureActiveObj in listLabelObj)
		{
			if(futureActiveObj.activeSelf == false)
			{
				idx ++;
			}
		}
		if(idx == 0)
		{
			StartCoroutine("PlayCorrectSount");
		}
	}

	IEnumerator PlayCorrectSount()
	{
		// Fades the tutorial music to 0 over 0.6 seconds, plays the success effect, waits 2
		// seconds and fades back to 0.3. It then sets TUT_GAME_END and shows the closing message.
		AudioSource bgmSource = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if(bgmSource != null)
		{
			SoundManager.TweenVolumeTo(bgmSource,0f,0.6f);
		}
		SoundManager.PlaySound(Sound.TUT_WR);
		yield return new WaitForSeconds(2.0f);
		SoundManager.TweenVolumeTo(bgmSource,0.3f,0.6f);

		strTutoKey = "TUT_GAME_END";
		MainMentNext();
	}

	IEnumerator EffectButton()
	{
		while(true)
		{
			// Every 0.4 seconds the three next buttons tween between magenta and white, which
			// gives a 0.8-second blink cycle.
			TweenColor.Begin(MainMentBtnNext,0.4f,Color.magenta);
			TweenColor.Begin(MentBtnNext,0.4f,Color.magenta);
			TweenColor.Begin(NoncharMentBtnNext,0.4f,Color.magenta);			
			yield return new WaitForSeconds(0.4f);
			TweenColor.Begin(MainMentBtnNext,0.4f,Color.white);
			TweenColor.Begin(MentBtnNext,0.4f,Color.white);
			TweenColor.Begin(NoncharMentBtnNext,0.4f,Color.white);	
			yield return new WaitForSeconds(0.4f);
		}
	}

	void MentNextButton()
	{
		// Builds the puzzle first, then hides the intro panel two levels above its background and
		// shows the main message with TUT_01 as the next step.
		SettingArrData();
		strTutoKey = "TUT_01";
		MentBG.transform.parent.transform.parent.gameObject.SetActive(false);
		MainMent.SetActive(true);
		MainMentBtnSkip.SetActive(true);
		UILocalize uiLocal = MainMentLabel.GetComponent<UILocalize>();
		uiLocal.key = "TUTO_SENT_BASIC_2";
		uiLocal.Localize();
	}

	void MentSkipButton()
	{
		// Stops the tutorial music, then loads SC_SM_BAS; if no SceneManager instance exists,
		// nothing is loaded.
		AudioSource bgmSource = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if(bgmSource != null)
		{
			bgmSource.Stop ();
		}
		
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SM_BAS.Attribute(), true);
		}
	}

	void MainMentNext()
	{
		// The next buttons, ButtonEvent and PlayCorrectSount all call this method. The branch for
		// the current key shows a message and usually sets the next key, and an unknown key does
		// nothing.
		if(strTutoKey == "TUT_01")
		{
			MainMent.SetActive(false);
			NonCharMentBG.transform.parent.gameObject.SetActive(true);
			UILocalize uiLocal = NonCharMentLabel.GetComponent<UILocalize>();
			uiLocal.key = "TUTO_SENT_BASIC_3";
			uiLocal.Localize();
			strTutoKey = "TUT_02";
		}
		else if(strTutoKey == "TUT_02")
		{
			// TUT_02 keeps its key, so further presses only hide the panel again while the player
			// picks words.
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
		}	
		else if(strTutoKey == "TUT_INCORRECT_WAIT")
		{
			MainMent.SetActive(true);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			UILocalize uiLocal = MainMentLabel.GetComponent<UILocalize>();
			uiLocal.key = "TUTO_SENT_BASIC_4";
			uiLocal.Localize();
			// The next press on this step closes the message and hands control back to the word
			// buttons.
			strTutoKey = "TUT_INCORRECT";
		}
		else if(strTutoKey == "TUT_INCORRECT")
		{
			MainMent.SetActive(false);
		}
		else if(strTutoKey == "TUT_CORRECT")
		{
			// Set before any later pick, so further correct picks skip the TUT_CORRECT step.
			isCorrOk = true;
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			MainMent.SetActive(true);
			UILocalize uiLocal = MainMentLabel.GetComponent<UILocalize>();
			uiLocal.key = "TUTO_SENT_BASIC_5";
			uiLocal.Localize();
			strTutoKey = "TUT_CORRECT_CONTINUE";
		}
		else if(strTutoKey == "TUT_CORRECT_CONTINUE")
		{
			NonCharMentBG.transform.parent.gameObject.SetActive(true);
			MainMent.SetActive(false);
			UILocalize uiLocal = NonCharMentLabel.GetComponent<UILocalize>();
			uiLocal.key = "TUTO_SENT_BASIC_6";
			uiLocal.Localize();
			strTutoKey = "TUT_CORRECT_HIDE_NON";
		}
		else if(strTutoKey == "TUT_CORRECT_HIDE_NON")
		{
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
		}
		else if(strTutoKey == "TUT_GAME_END")
		{
			MainMent.SetActive(true);
			// Hides the non-character panel through the label's parent, and SKIP makes the next
			// press leave the tutorial.
			NonCharMentLabel.transform.parent.gameObject.SetActive(false);
			UILocalize uiLocal = MainMentLabel.GetComponent<UILocalize>();
			uiLocal.key = "TUTO_SENT_BASIC_5";
			uiLocal.Localize();
			strTutoKey = "SKIP";
		}
		else if(strTutoKey == "SKIP") //튜토리얼이 다끝나고 게임을 맞췄을 때
		{
			// Leaves through MentSkipButton, then destroys the generated labels and buttons.
			MentSkipButton();
			DeleteLabelObject();//생성된 오브젝트 초기화
		}
	}

	#endregion
	/// <summary>
	/// Empty handler that stays subscribed to GameScore_Multiscreen.StepScoreEnd from Start until
	/// OnDestroy.
	/// </summary>
	void StepScoreEnd(object sender, System.EventArgs e)
	{
	}
	
	void OnDestroy()
	{
		// Clearing the flag brings back the gauge penalty in Sentence_NM_MK_Button for play
		// outside the tutorial.
		isSentenceMakingBasicTutorialMode = false;

		AudioSource bgmSource = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if(bgmSource != null)
		{
			bgmSource.Stop ();
		}
		GameScore_Multiscreen.StepScoreEnd -= new System.EventHandler(StepScoreEnd);
	}
}

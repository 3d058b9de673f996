using UnityEngine;
using System.Collections;

public class DictTuto_Seq03_Setting : MonoBehaviour {

	private ArrayList listLabelObj = null;
	/// <summary>
	/// Parallel to arrExSentenceWords: "true" shows the word, and "false" hides it and makes it a
	/// spelling target.
	/// </summary>
	private ArrayList arrLabelState = null;
	private ArrayList listButtonObj = null;
	private ArrayList listBGLCR = null;
	
	private string[] arrExSentenceWords = null;
	/// <summary>
	/// Hidden words in sentence order; iLoopWords indexes the one being spelled.
	/// </summary>
	private ArrayList arrActiveFalseWords = null;

	public GameObject Prefab_Label;
	public GameObject Prefab_Button;
	string strSentence = string.Empty;
	public GameObject Label_Width;
	/// <summary>
	/// The current target word in its own letter order, used to judge presses; alphabet holds the
	/// same letters sorted, used for the buttons.
	/// </summary>
	private string strChar;
	private char[] alphabet;

	private float fMaxWidth = 1000f;
	private float fLabelPosition_x = 0f;
	private float fLabelPosition_y = 0f;
	private float fBtnPosition_x = 0f;
	private float fBtnPosition_y = 0f;
	
	public GameObject parent_Ex_Sentence;
	public GameObject parent_Ex_Button;
	public GameObject InputBox;
	public Camera cameraOthSize;
	public GameObject TopLabelBG;
	public GameObject BottomBG;
	/// <summary>
	/// Index in strChar of the next expected letter; reset to 0 when the word is complete.
	/// </summary>
	private int iLoopCount = 0;
	/// <summary>
	/// Index into arrActiveFalseWords of the word being spelled.
	/// </summary>
	private int iLoopWords = 0;
	
	public GameObject TutorialMain;
	
	private void InitData () {
		ComboManager.getInstance.Init();
		
		Prefab_Label = Resources.Load("Prefabs/Dict_Make_Label") as GameObject;
		Prefab_Button = Resources.Load("Prefabs/Dict_Make_SE03_Button") as GameObject;
		
		// Only index 1, "am", is marked hidden below, so one word is spelled.
		arrExSentenceWords = new string[] {"I", "am", "a", "student"};
		strSentence = "I am a student.";
		
		arrLabelState = new ArrayList();
		arrLabelState.Add("true");
		arrLabelState.Add("false");
		arrLabelState.Add("true");
		arrLabelState.Add("true");
		
		TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2f + 95f ,285f ,0f);
		TopLabelBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 20f - 95f, 150f, 1f);
		
		
		// The bottom background and input box are stretched from the same orthographicSize ×
		// Screen.width span as the top one, and the input label's x is half the input background's
		// width.
		BottomBG.transform.localPosition =new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2f + 70f, -233f ,1f);
		BottomBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 70f,255, 1f);
		
		InputBox.transform.localPosition =new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2f +100 + 80f, -19f, 0f);
		InputBox.transform.FindChild("Background").transform.localScale =new Vector3(cameraOthSize.orthographicSize * Screen.width - 100 - 160, 114, 0f);
		InputBox.transform.FindChild("Label").transform.localPosition =new Vector3(InputBox.transform.FindChild("Background").transform.localScale.x/2, 0f, 0f);
		
		// Wrap width for the sentence labels, 50 less than the top background's width.
		fMaxWidth = TopLabelBG.transform.localScale.x - 50f;
		
		UILabel Label = Label_Width.GetComponent<UILabel>();
		Label.text = strSentence;
		
		DeleteLabelObject();
		MakeExampleSentence();
		MakeRandomSequenceButton();
	}
	
	private void DeleteLabelObject () {
		if(listLabelObj != null)
		{
			foreach(GameObject Obj in listLabelObj)
			{
				NGUITools.Destroy(Obj);	
			}
		}
		
		if(listBGLCR != null)
		{
			foreach(GameObject Obj in listBGLCR)
			{
				NGUITools.Destroy(Obj);	
			}
		}
		
		if(listButtonObj != null){
			foreach(GameObject Obj in listButtonObj)
			{
				NGUITools.Destroy(Obj);	
			}
		}
	}
	
	/// <summary>
	/// Same two-pass layout as a single row or a wrapped block, here with 30-unit gaps; shown or
	/// hidden state and the underline are applied only after each label's final position is set,
	/// because MakeEmptyLabelBG reads that position.
	/// </summary>
	private void MakeExampleSentence () {
		listLabelObj = new ArrayList();
		arrActiveFalseWords = new ArrayList();
		
		fLabelPosition_x = 0;
		fLabelPosition_y = 0;
		
		// Gap estimate: 4 words give 3 × 30 = 90 before word widths are added.
		float fWidthCalc = (arrExSentenceWords.Length - 1) * 30;
		
		for (int i = 0; i < arrExSentenceWords.Length; i++) {
			GameObject addLabelObj = Instantiate(Prefab_Label) as GameObject;
			addLabelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
			addLabelObj.transform.parent = parent_Ex_Sentence.transform;
			addLabelObj.GetComponent<UILabel>().MakePixelPerfect();
			
			Vector3 Size = addLabelObj.GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UILabel>().font.size;
			fWidthCalc += Size.x;
			NGUITools.Destroy(addLabelObj);
		}
		
		if(fWidthCalc < fMaxWidth){
			for (int i = 0; i < arrExSentenceWords.Length; i++)
			{
				GameObject addLabelObj = Instantiate(Prefab_Label) as GameObject;
				listLabelObj.Add(addLabelObj);
				addLabelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				addLabelObj.transform.parent = parent_Ex_Sentence.transform;
				addLabelObj.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 Size = addLabelObj.GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UILabel>().font.size;
				
				addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
				fLabelPosition_x = fLabelPosition_x + Size.x + 30;
				if(fLabelPosition_x > fMaxWidth){
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y - Size.y - 30;
					addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
					fLabelPosition_x = fLabelPosition_x + Size.x + 30;
				}
				
				// Hidden words are recorded in sentence order, so arrActiveFalseWords matches the
				// order of hidden labels in listLabelObj; BtnLabelToInputText relies on this when
				// it reveals the first hidden label.
				if(arrLabelState[i].ToString() == "true"){
					addLabelObj.SetActive(true);
				}else{
					addLabelObj.SetActive(false);
					arrActiveFalseWords.Add(arrExSentenceWords [i].ToString ());
					MakeEmptyLabelBG(addLabelObj, Size);
				}
			}
		}else{
			int LineLimit = 0;
			LineLimit = Mathf.CeilToInt(fWidthCalc/fMaxWidth);
			// E.g. LineLimit 2 gives a start y of 15 + 10 = 25; rows step down by label height
			// plus 20 here, against plus 30 in the single-row branch.
			fLabelPosition_y = ((LineLimit -1)*30/2)+((LineLimit -1)*10);
			for(int i = 0; i < arrExSentenceWords.Length; i++)
			{
				GameObject addLabelObj = Instantiate(Prefab_Label) as GameObject;
				listLabelObj.Add(addLabelObj);
				addLabelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				addLabelObj.transform.parent = parent_Ex_Sentence.transform;
				addLabelObj.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 Size = addLabelObj.GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UILabel>().font.size;
				if(fLabelPosition_x <= fMaxWidth){
					addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2 +40 , fLabelPosition_y, -1f);
					fLabelPosition_x = fLabelPosition_x + Size.x + 30;
					if(fLabelPosition_x > fMaxWidth){
						fLabelPosition_x = 0;
						fLabelPosition_y = fLabelPosition_y - Size.y - 20;
						addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
						fLabelPosition_x = fLabelPosition_x + Size.x + 30;
					}
					
					if(arrLabelState[i].ToString() == "true"){
						addLabelObj.SetActive(true);
					}else{
						addLabelObj.SetActive(false);
						arrActiveFalseWords.Add(arrExSentenceWords [i].ToString ());
						MakeEmptyLabelBG(addLabelObj, Size);
					}
				}else{
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y - Size.y - 20;
					addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
					if(arrLabelState[i].ToString() == "true"){
						addLabelObj.SetActive(true);
					}else{
						addLabelObj.SetActive(false);
						arrActiveFalseWords.Add(arrExSentenceWords [i].ToString ());
						MakeEmptyLabelBG(addLabelObj, Size);
					}
					fLabelPosition_x = fLabelPosition_x + Size.x + 30;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws an underline under a hidden word, 10 wider than the measured text and 3 high, placed 5
	/// left of the label's x and at the label's y minus half the text height plus 3.
	/// </summary>
	private void MakeEmptyLabelBG (GameObject Obj, Vector3 size) {
		listBGLCR = new ArrayList();
		
		float nPosX = 0;
		float nPosY = 0;
		float fBgSize = 0;
		
		GameObject BgObj;
		
		nPosX = Obj.transform.localPosition.x;
		nPosY = Obj.transform.localPosition.y;
		fBgSize = size.x;
		
		BgObj = Instantiate(Resources.Load("Prefabs/Dict_Label_BgUnderLine") as GameObject) as GameObject;
		BgObj.transform.parent = parent_Ex_Sentence.transform;
		BgObj.transform.localScale = new Vector3(fBgSize + 10, 3f, 1f);
		BgObj.transform.localPosition =  new Vector3(nPosX -5 , nPosY-(size.y/2)+3, 0f);
	}
	
	private void MakeRandomSequenceButton () {
		listButtonObj = new ArrayList();
		
		fBtnPosition_x = 0;
		fBtnPosition_y = 72;
		
		strChar = arrActiveFalseWords[iLoopWords].ToString();
		alphabet = strChar.ToCharArray();
		// Buttons show letters in character order, not word order; e.g. "student" gives
		// d,e,n,s,t,t,u while presses must still follow s,t,u,d,e,n,t.
		System.Array.Sort(alphabet);
		
		// Up to 8 letters share one row at the bottom background's y, starting from its x plus
		// half its width; more letters start 68 right of its x and 50 above it and wrap every 8
		// buttons.
		if(alphabet.Length <= 8) {
			fBtnPosition_x = BottomBG.transform.localPosition.x + BottomBG.transform.localScale.x/2;
			fBtnPosition_y = BottomBG.transform.localPosition.y ;
			
			if(alphabet.Length != 1)
			{
				// By operator precedence this shifts the start left by 72n - 2 and back right by
				// 60; e.g. "am" (n = 2) starts 82 left of that point, while a single letter keeps
				// the unshifted point.
				fBtnPosition_x = BottomBG.transform.localPosition.x + BottomBG.transform.localScale.x/2 -(71 * alphabet.Length - 1 + 1 * (alphabet.Length - 1)) + 60;
			}
		}else{
			fBtnPosition_x = BottomBG.transform.localPosition.x + 53 + 15;
			fBtnPosition_y = BottomBG.transform.localPosition.y + 50 ;
		}
		
		for (int i = 0; i < alphabet.Length; i++) {
			if(alphabet.Length <= 8){
				GameObject addLabelObj = Instantiate(Prefab_Button) as GameObject;
				listButtonObj.Add(addLabelObj);
				addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel> ().text = alphabet [i].ToString ();
				addLabelObj.transform.parent = parent_Ex_Button.transform;
				addLabelObj.transform.localScale = Vector3.one;
	
				addLabelObj.transform.localPosition = new Vector3(fBtnPosition_x, fBtnPosition_y, -1f);
				// Each next button sits its background width plus 2 to the right.
				fBtnPosition_x = fBtnPosition_x + addLabelObj.transform.FindChild("Background").transform.localScale.x + 2;
				
				int depth = NGUITools.CalculateNextDepth(addLabelObj);
				
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(addLabelObj.transform);
				Vector3 center = b.center + Vector3.back * (depth * 0.25f);
				
				// The collider spans the button's widget bounds, centred on their x at y 0 and
				// zero depth.
				addLabelObj.GetComponent<BoxCollider>().center = new Vector3(center.x,0f, 0f);
				addLabelObj.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0f);
			}else{
				GameObject addLabelObj = Instantiate(Prefab_Button) as GameObject;
				listButtonObj.Add(addLabelObj);
				addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel> ().text = alphabet [i].ToString ();
				addLabelObj.transform.parent = parent_Ex_Button.transform;
				addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().MakePixelPerfect();
				addLabelObj.transform.localScale = Vector3.one;
				
				// Buttons 8, 16, … start a new row, moved down by the background height plus 7;
				// e.g. 10 letters form rows of 8 and 2.
				if(i%8 == 0 && i != 0){
					fBtnPosition_x = BottomBG.transform.localPosition.x + 53 + 15;
					fBtnPosition_y =(float) fBtnPosition_y - (float)addLabelObj.transform.FindChild("Background").transform.localScale.y - 7;
				}
				
				addLabelObj.transform.localPosition = new Vector3(fBtnPosition_x, fBtnPosition_y, -1f);
				fBtnPosition_x = fBtnPosition_x + addLabelObj.transform.FindChild("Background").transform.localScale.x + 2;
				
				int depth = NGUITools.CalculateNextDepth(addLabelObj);
				
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(addLabelObj.transform);
				Vector3 center = b.center + Vector3.back * (depth * 0.25f);
				
				addLabelObj.GetComponent<BoxCollider>().center = new Vector3(center.x,0f, 0f);
				addLabelObj.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0f);
			}
		}
	}
	
	/// <summary>
	/// Compares a pressed letter with strChar at iLoopCount and either accepts it (combo credit,
	/// letter appended, index advanced) or rejects it (combo miss, SE03_INCORRECT sent) without
	/// advancing, so the same letter is expected again.
	/// </summary>
	private void BtnLabelToInputText (string strText) {
		if(iLoopCount < strChar.Length)
		{
			// A case-sensitive comparison of the expected character, as a string, with the pressed
			// text.
			if(strChar[iLoopCount].ToString() == strText)
			{
				ComboManager.getInstance.CorrectAnswer();
				PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "N");
				InputBox.GetComponent<UIInput>().text += strText;
				iLoopCount++;
			}else{
				ComboManager.getInstance.IncorrectAnswer();
				PlayerPrefs.SetString("DICT_SE03_BTN_STATE", "Y");
				PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE03_INCORRECT");
				TutorialMain.SendMessage("MainMentNext");
			}
		}
		
		// Checked after every press, but only a correct final letter brings the count up to the
		// word length.
		if(iLoopCount == strChar.Length)
		{
			iLoopCount = 0;
			InputBox.GetComponent<UIInput>().text = string.Empty;
			
			// The first hidden label is the current word, because hidden words are revealed in the
			// order they were recorded.
			foreach (GameObject obj in listLabelObj) {
				if (obj.activeSelf == false) {
					obj.SetActive(true);
		            obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
		            iTween.PunchScale(obj, iTween.Hash("x", 5, "y", 5));
					break;
				}
			}
			
			// Destroys this word's letter buttons; MakeRandomSequenceButton then replaces
			// listButtonObj with the next set.
			foreach(GameObject Obj in listButtonObj){
				NGUITools.Destroy(Obj);
			}
			
			// When the last hidden word is done, control passes to TutorialMain with SE03_END;
			// otherwise iLoopWords advances and the buttons are rebuilt from
			// arrActiveFalseWords[iLoopWords].
			if (arrActiveFalseWords.Count - 1 == iLoopWords) {
				PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE03_END");
				TutorialMain.SendMessage("MainMentNext");
			} else {
				iLoopWords++;
				alphabet = null;
				strChar = null;
				MakeRandomSequenceButton();
			}
		}
	}
}

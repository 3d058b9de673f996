/*
 * Builds a word-ordering exercise from a two-item list: item 0 is the sentence, whose words become
 * hidden labels laid out across the top area, and items 0 and 1 together supply the words on a
 * shuffled set of buttons below. InitData sizes the top background from the camera and screen
 * width and takes the wrap width fMaxWidth from it. It then shuffles the button words, clears
 * earlier objects and builds labels before buttons. ButtonEvent reveals the first hidden label
 * whose text equals the pressed button's label, and once no label is hidden it stores the SE02_END
 * key and sends MainMentNext to MaintutoSendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DictTuto_Seq02_Setting : MonoBehaviour {

	private ArrayList arrDataList = null;
	private string strMergeSentence = null;
	/// <summary>
	/// Words of the sentence alone; one hidden label is made per entry, so a repeated word yields
	/// repeated labels.
	/// </summary>
	private string[] arrExSentenceWords = null;
	/// <summary>
	/// Sentence words followed by the words of item 1, split on single spaces; a double space, or
	/// an empty item 1, yields an empty-string entry and so an empty button.
	/// </summary>
	private string[] arrButtonWords = null;
	private ArrayList listLabelObj = null;
	/// <summary>
	/// Filled only by CheckAllSetActive, with one "true" or "false" string per label in list order.
	/// </summary>
	private ArrayList ListLabelObjState = null;
	private ArrayList listButtonObj = null;
	private float fLabelPosition_x = 0;
	private float fLabelPosition_y = 0;
	private float fBtnPosition_x = 0;
	private float fBtnPosition_y = 0;
	/// <summary>
	/// Row width used for wrapping both labels and buttons; InitData replaces the 1000 default with
	/// the top background's width minus 37.
	/// </summary>
	private float fMaxWidth = 1000f;
	
	private float fButton_Default_Width = 108f;
	
	private float fButton_Default_Height = 75f;
	
	/// <summary>
	/// Scratch value holding the background width chosen for the button currently being laid out.
	/// </summary>
	private float fButton_width;

	private float fButton_In_Label_Margin = 30f;
	
	public GameObject Label_Width;
	public GameObject parent_Ex_Sentence;
	public GameObject parent_Ex_Button;
	public GameObject Prefab_Label;
	public GameObject Prefab_Button;
	public Camera cameraOthSize;
	public GameObject TopLabelBG;
	public GameObject MaintutoSendMessage;
	
	/// <summary>
	/// Records which sentence labels are revealed, then destroys every label and button, so after
	/// this call the record is the only trace of progress.
	/// </summary>
	private void CheckAllSetActive () {
		int iLoopCount = 0;
		ListLabelObjState = new ArrayList();
		foreach (GameObject Obj in listLabelObj) {
			if(Obj.activeSelf == true){
				ListLabelObjState.Add("true");
			}else{
				ListLabelObjState.Add("false");
			}
			iLoopCount++;
		}
		DeleteLabelObject();
	}

	private void InitData (ArrayList arrList) {
		ComboManager.getInstance.Init();
		
		Prefab_Label = Resources.Load("Prefabs/Dict_Make_Label") as GameObject;
		Prefab_Button = Resources.Load("Prefabs/Dict_Make_Button") as GameObject;
		
		// Places the top background's x at the left of a span of orthographicSize × Screen.width
		// and makes it that span less 115 wide; e.g. a product of 1200 gives x -505, width 1085
		// and fMaxWidth 1048.
		TopLabelBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2f + 95f ,285f ,0f);
		TopLabelBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 20f - 95f, 150f, 1f);
		fMaxWidth = TopLabelBG.transform.localScale.x - 37f;
		
		arrDataList = new ArrayList();
		// arrDataList refers to the caller's list itself, so later changes to that list are
		// visible here.
		arrDataList = arrList;
		arrExSentenceWords = arrDataList[0].ToString().Split(' ');
		strMergeSentence = arrDataList[0].ToString() + " " + arrDataList[1].ToString();
		arrButtonWords = strMergeSentence.Split(' ');
		
		UILabel Label = Label_Width.GetComponent<UILabel>();
		Label.text = arrDataList[0].ToString();
		
		// Shuffling has to follow the split above and precede MakeRandomSequenceButton, which
		// reads arrButtonWords in order.
		RandomIndexNumber(arrButtonWords.Length);
		// Destroys objects from an earlier call before the two builders replace the lists.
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
		if(listButtonObj != null){
			foreach(GameObject Obj in listButtonObj)
			{
				NGUITools.Destroy(Obj);	
			}
		}
	}
	
	/// <summary>
	/// Measures every word first with throwaway labels to choose between a single row and a
	/// vertically centred block of rows, then creates the kept labels, each hidden until
	/// ButtonEvent reveals it.
	/// </summary>
	private void MakeExampleSentence () {
		listLabelObj = new ArrayList();
		
		fLabelPosition_x = 0;
		fLabelPosition_y = 0;
		
		// The estimate starts with the 10-unit gaps between words; e.g. 5 words give 40 before any
		// word width is added.
		float fWidthCalc = (arrExSentenceWords.Length - 1) * 10;
		
		for (int i = 0; i < arrExSentenceWords.Length; i++) {
			GameObject addLabelObj = Instantiate(Prefab_Label) as GameObject;
			addLabelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
			addLabelObj.transform.parent = parent_Ex_Sentence.transform;
			addLabelObj.GetComponent<UILabel>().MakePixelPerfect();
			
			// Width is the font's printed size scaled by font.size; the same formula in both
			// passes keeps the estimate consistent with the placement.
			Vector3 Size = addLabelObj.GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UILabel>().font.size;
			fWidthCalc += Size.x;
			NGUITools.Destroy(addLabelObj);
		}
		
		// Fits on one line: words run left to right at y 0 from x = 40 - fMaxWidth/2, each
		// advancing the cursor by its width plus 10.
		if(fWidthCalc < fMaxWidth){
			for (int i = 0; i < arrExSentenceWords.Length; i++) {
				GameObject addLabelObj = Instantiate(Prefab_Label) as GameObject;
				listLabelObj.Add(addLabelObj);
				addLabelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				addLabelObj.transform.parent = parent_Ex_Sentence.transform;
				addLabelObj.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 Size = addLabelObj.GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UILabel>().font.size;
				
				addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
				addLabelObj.SetActive(false);
				fLabelPosition_x = fLabelPosition_x + Size.x + 10;
			}
		}else{
			int LineLimit = 0;
			// Row count and starting height; e.g. a total of 2500 against fMaxWidth 1000 gives
			// LineLimit 3 and a start y of 30 + 10 = 40 in integer arithmetic, so the block begins
			// above 0 and grows downward.
			LineLimit = Mathf.CeilToInt(fWidthCalc/fMaxWidth);
			fLabelPosition_y = ((LineLimit -1)*30/2)+((LineLimit -1)*5);
			
			for (int i = 0; i < arrExSentenceWords.Length; i++) {
				GameObject addLabelObj = Instantiate(Prefab_Label) as GameObject;
				listLabelObj.Add(addLabelObj);
				addLabelObj.GetComponent<UILabel> ().text = arrExSentenceWords [i].ToString ();
				addLabelObj.transform.parent = parent_Ex_Sentence.transform;
				addLabelObj.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 Size = addLabelObj.GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UILabel>().font.size;
				// The word is placed on the current row, and if that pushes the cursor past
				// fMaxWidth, the same word moves to the start of a new row one label height plus
				// 10 lower and the cursor restarts after it.
				if(fLabelPosition_x <= fMaxWidth){
					addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x - fMaxWidth/2 +40 , fLabelPosition_y, -1f);
					addLabelObj.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + Size.x + 10;
					if(fLabelPosition_x > fMaxWidth){
						fLabelPosition_x = 0;
						fLabelPosition_y = fLabelPosition_y - Size.y - 10;
						addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
						fLabelPosition_x = fLabelPosition_x + Size.x + 10;
					}
				}else{
					fLabelPosition_x = 0;
					fLabelPosition_y = fLabelPosition_y - Size.y - 10;
					addLabelObj.transform.localPosition = new Vector3(fLabelPosition_x-fMaxWidth/2+40 ,fLabelPosition_y, -1f);
					addLabelObj.SetActive(false);
					fLabelPosition_x = fLabelPosition_x + Size.x + 10;
				}
			}
		}
	}
	
	/// <summary>
	/// Lays the shuffled words out as buttons in rows starting at x = -fMaxWidth/2 and y 0, each
	/// row 85 units below the previous one.
	/// </summary>
	private void MakeRandomSequenceButton () {
		listButtonObj = new ArrayList();
		
		fBtnPosition_x = 0;
		fBtnPosition_y = 0;
		
		for (int i = 0; i < arrButtonWords.Length; i++) {
			GameObject addLabelObj = Instantiate(Prefab_Button) as GameObject;
			listButtonObj.Add(addLabelObj);
			addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel> ().text = arrButtonWords [i].ToString ();
			addLabelObj.transform.parent = parent_Ex_Button.transform;
			addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().MakePixelPerfect();
			Vector3 Size = addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.CalculatePrintedSize  (addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * addLabelObj.GetComponent<UIButton>().transform.FindChild("Label").GetComponent<UILabel>().font.size;
			// A cursor at or past fMaxWidth starts a new row before this button is placed.
			if(fBtnPosition_x < fMaxWidth){
			}else{
				fBtnPosition_x = 0;
				fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10;
			}
			
			addLabelObj.transform.localPosition = new Vector3(fBtnPosition_x-fMaxWidth/2 , fBtnPosition_y, 0f);

			addLabelObj.transform.localScale = Vector3.one;
			
			// Short words get a fixed 75-wide background: text 20 wide gives 20 + 30 + 40 = 90 <
			// 108, so 75, while text 50 wide gives 150, so 50 + 30 = 80.
			if(Size.x + fButton_In_Label_Margin + 40 < fButton_Default_Width){
				fButton_width = 75f;
			}else{
				fButton_width = Size.x + fButton_In_Label_Margin;
			}
			
			addLabelObj.transform.FindChild("Background").transform.localScale = new Vector3 (fButton_width, fButton_Default_Height, 1f);
			// Offsets the label by half the spare width inside the background.
			addLabelObj.transform.FindChild("Label").GetComponent<UILabel>().transform.localPosition = new Vector3((fButton_width - Size.x)/2,0, -1);

			int depth = NGUITools.CalculateNextDepth(addLabelObj);
			
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(addLabelObj.transform);
			Vector3 center = b.center + Vector3.back * (depth * 0.25f);
			
			// The collider spans the widget bounds of the whole button and is centred on the
			// bounds' x, at y 0 and zero depth.
			addLabelObj.GetComponent<BoxCollider>().center = new Vector3(center.x, 0, 0);
			addLabelObj.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0f);
			
			addLabelObj.SetActive(true);
			
			fBtnPosition_x = fBtnPosition_x + addLabelObj.transform.FindChild("Background").transform.localScale.x + 10;
			
			// Same wrap rule as the labels: an overflowing button moves to the start of the next
			// row and the cursor restarts after its width.
			if(fBtnPosition_x > fMaxWidth)
			{
				fBtnPosition_x = 0;
				fBtnPosition_y = fBtnPosition_y - fButton_Default_Height - 10;
				addLabelObj.transform.localPosition = new Vector3(fBtnPosition_x-fMaxWidth/2 , fBtnPosition_y, 0);
				fBtnPosition_x = fBtnPosition_x + addLabelObj.transform.FindChild("Background").transform.localScale.x + 10;
			}
		}
	}
	
	/// <summary>
	/// Draws random indices until the set holds every value from 0 to iMaxNumber - 1, so the loop
	/// runs at least iMaxNumber times and the set drops repeats.
	/// </summary>
	private void RandomIndexNumber(int iMaxNumber)
	{
		List<int> numericList = new List<int>();
		HashSet<int> set = new HashSet<int>();
		
		while(set.Count < iMaxNumber)
		{
			set.Add(Random.Range(0, iMaxNumber));
		}
		
		// The permutation is whatever order the set enumerates its values in.
		numericList = new List<int>(set);
		
		{
			// Swaps each position with the index at the same place in the list; e.g. words A,B,C
			// with list 2,0,1 become C,B,A, then B,C,A, then B,A,C.
			for (int iLoopCount = 0; iLoopCount < arrButtonWords.Length; iLoopCount++) 
			{
				string temp = arrButtonWords[iLoopCount];
				arrButtonWords[iLoopCount] = arrButtonWords[numericList[iLoopCount]];
				arrButtonWords[numericList[iLoopCount]] = temp;
			}
		}
	}
	
	/// <summary>
	/// Reveals the first still-hidden label whose text equals the pressed button's, so duplicate
	/// words fill in list order; a word that only appears in item 1 matches nothing and reveals
	/// nothing.
	/// </summary>
	private void ButtonEvent(GameObject ButtonObj)
	{
		int loopcount = 0;
		string BtnStr = ButtonObj.transform.FindChild("Label").GetComponent<UILabel>().text;
		
		foreach (GameObject obj in listLabelObj) {
			if (obj.GetComponent<UILabel>().text == BtnStr) {
				if(obj.activeSelf == false){
					obj.SetActive(true);
		            obj.GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
		            iTween.PunchScale(obj, iTween.Hash("x", 5, "y", 5));
					// Written only when a label was revealed.
					PlayerPrefs.SetString("DICT_SE02_BTN_STATE", "N");
					break;
				}
			}
		}
		
		// Counts labels still hidden; zero means every sentence word has been revealed.
		foreach (GameObject Obj in listLabelObj) {
			if(Obj.activeSelf == false){
				loopcount++;
			}
		}
		
		// Stores the next-step key before sending MainMentNext, so the receiver can read it.
		if(loopcount == 0){
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END");
			MaintutoSendMessage.SendMessage("MainMentNext");
		}
	}
}

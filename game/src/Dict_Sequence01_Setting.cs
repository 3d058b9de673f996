/*
 * Lays out three example sentences of a dictation screen as word labels, shows their words in a
 * random order over time, and judges the option the player taps. InitData is the entry point: it
 * picks the wrong-answer penalty from the stored mode, enables tapping, sizes the three
 * backgrounds and colliders from the camera and screen width, then destroys old labels, builds new
 * hidden ones and starts one reveal coroutine per sentence. The three builders share the
 * _labelPosition cursor and each leaves a random order in _indexNumberN for its reveal coroutine,
 * so building must come before revealing. CheckCorrect starts a two-second feedback coroutine; on
 * a correct answer it stops the reveals, hides this object and starts the next sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class Dict_Sequence01_Setting : MonoBehaviour {

	/// <summary>
	/// Public fields of this MonoBehaviour are scene references set in the Inspector; index N of
	/// each Parent_exN, Ex_0N_BG and Ex_0N_BG_SUB group belongs to example sentence N.
	/// </summary>
	public Camera cameraOthSize;
	public GameObject Prefab_Label;
	public GameObject Label_Width;
    
	public GameObject Parent_ex01;
	public GameObject Parent_ex02;
	public GameObject Parent_ex03;

	public GameObject Ex_01_BG, Ex_02_BG, Ex_03_BG;
	public GameObject Ex_01_BG_SUB, Ex_02_BG_SUB, Ex_03_BG_SUB;

	public GameObject Toplabel;
	public GameObject Correct_icon, Incorrect_icon;
	public GameObject mp3PlayGauage;
	public GameObject sequence_02;
	public GameObject TimeGauage;
	public GameObject tapGestureState;

	/// <summary>
	/// Holds the list passed to InitData; elements 2, 3 and 4 are the three example sentences.
	/// </summary>
	private ArrayList _arrDataList;
	/// <summary>
	/// Words of each sentence, from a split on single spaces; two spaces in a row give an empty
	/// word and an empty label.
	/// </summary>
	private string[] _arrExample01 , _arrExample02, _arrExample03;
	/// <summary>
	/// Word labels of each sentence in sentence order; null until the first build, and empty for
	/// JP, where no word labels are made.
	/// </summary>
	private ArrayList _listLabelObj01, _listLabelObj02, _listLabelObj03;
	/// <summary>
	/// Widest a row of words may grow; InitData replaces the default with the background width
	/// minus 100.
	/// </summary>
	private float _maxWidth = 1000.0f;
	/// <summary>
	/// Added to the x of each placed label so the first word sits inside the row's left edge.
	/// </summary>
	private float _labelMargin = 50.0f;

	/// <summary>
	/// Placement cursor shared by the three builders; each resets it to zero at its start and end
	/// so one sentence's layout never leaks into the next.
	/// </summary>
	private float _labelPosition_x = 0.0f , _labelPosition_y = 0.0f;
	/// <summary>
	/// _nowTimeN is the reveal clock of sentence N, advancing 2 per second, and _wordsCountTimeN
	/// its end value (the label count); CorrectInCorrectTimer sets each clock to its end to finish
	/// the reveal loops.
	/// </summary>
	private float _nowTime1, _wordsCountTime1, _nowTime2, _wordsCountTime2, _nowTime3, _wordsCountTime3;
	/// <summary>
	/// Found by tag in Awake; CheckCorrect and CorrectInCorrectTimer write the remaining time into
	/// its Dict_sound_progress component.
	/// </summary>
	private GameObject _dictation_soundTimeGauage;

	public GameObject Calbezo_MaxWidth;


	/// <summary>
	/// Random permutations of label indices, built at the end of each makeLabelObjectN and read by
	/// the matching ActiveLabelN.
	/// </summary>
	private List<int> _indexNumber1 = new List<int>();
	private List<int> _indexNumber2 = new List<int>();
	private List<int> _indexNumber3 = new List<int>();

	/// <summary>
	/// Seconds taken off the time gauge on a wrong answer; InitData sets 0.6 for BASIC mode and 0.5
	/// otherwise.
	/// </summary>
	private float _minusSecond = 0.6f;

	void Awake() {
		
		// Looked up once when the object wakes, so every later access reuses this reference.
		_dictation_soundTimeGauage = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
	}

    	/// <summary>
	/// Inits the data.
	/// </summary>
	/// <param name="arrList">Arr list.</param>
	private void InitData(ArrayList arrList)
	{

		// PlayerPrefs.GetString gives an empty string for a missing key, so a missing mode falls
		// to the 0.5 branch.
		if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
		{
			_minusSecond = 0.6f;
		}
		else
		{
			_minusSecond = 0.5f;
		}
		// Every TapRecognizer on the tap object is enabled for the new round;
		// CorrectInCorrectTimer disables them only during the feedback for a correct answer.
		TapRecognizer[] tr = tapGestureState.GetComponents<TapRecognizer> ();
		foreach (TapRecognizer tap in tr) {
			tap.enabled = true;
		}


		// Left edge and width follow the camera's orthographicSize times Screen.width. Example:
		// size 1 and width 1280 give x = -640 + 98 = -542 and a width of 1280 - 125 = 1155, with
		// height 176.
		Ex_01_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*-Screen.width/2 + 98.0f, 0,1.0f);
		Ex_01_BG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - (95.0f + 30.0f), 176, 1.0f);
		// The sub background sits 15 units left of its background, at y 68 and one unit nearer the
		// camera on z.
		Ex_01_BG_SUB.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x-15.0f, 68, -1.0f);


		// Same layout for the second example, so all three backgrounds share x and width.
		Ex_02_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*-Screen.width/2 + 98.0f, 0, 1.0f);
		Ex_02_BG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - (95.0f + 30.0f), 176, 1.0f);
		Ex_02_BG_SUB.transform.localPosition = new Vector3(Ex_02_BG.transform.localPosition.x-15.0f, 68, -1.0f);

		Ex_03_BG.transform.localPosition = new Vector3(cameraOthSize.orthographicSize*-Screen.width/2 + 98.0f, 0,1.0f);
		Ex_03_BG.transform.localScale = new Vector3(cameraOthSize.orthographicSize*Screen.width - (95.0f + 30.0f), 176, 1.0f);
		Ex_03_BG_SUB.transform.localPosition = new Vector3(Ex_03_BG.transform.localPosition.x-15.0f, 68, -1.0f);

		// Resets each background to the unselected sprite that CheckOnTap and CheckCorrect also
		// restore.
		Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";

		// The Calbezo width guide is 150 narrower than the background.
		Calbezo_MaxWidth.transform.localScale = new Vector3(Ex_01_BG.transform.localScale.x - 150, Ex_01_BG.transform.localScale.y, Ex_01_BG.transform.localScale.z);

		// Modify the BoxCollider Size
		var depth = NGUITools.CalculateNextDepth (Ex_01_BG);
		// The collider fits the widgets under Parent_ex01 and is pushed along -z by a quarter of
		// the next NGUI depth (depth 5 gives -1.25); size z is 0, so the collider is flat. Bounds
		// are taken before this round's labels are rebuilt, so they cover the children present at
		// this point.
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds (Parent_ex01.transform);
		Parent_ex01.GetComponent<BoxCollider> ().center = b.center + Vector3.back * (depth * 0.25f);
		Parent_ex01.GetComponent<BoxCollider> ().size = new Vector3 (b.size.x, b.size.y, 0.0f );

		depth = NGUITools.CalculateNextDepth (Ex_02_BG);
		// Second example uses its own bounds variable; the third reuses b.
		Bounds b2 = NGUIMath.CalculateRelativeWidgetBounds (Parent_ex02.transform);
		// The centre and the size both come from b2.
		Parent_ex02.GetComponent<BoxCollider> ().center  = b2.center + Vector3.back * (depth * 0.25f);
		Parent_ex02.GetComponent<BoxCollider> ().size = new Vector3 (b2.size.x, b2.size.y, 0.0f );

		depth = NGUITools.CalculateNextDepth (Ex_03_BG);
		b = NGUIMath.CalculateRelativeWidgetBounds (Parent_ex03.transform);
		Parent_ex03.GetComponent<BoxCollider> ().center  = b.center + Vector3.back * (depth * 0.25f);
		Parent_ex03.GetComponent<BoxCollider> ().size = new Vector3 (b.size.x, b.size.y, 0.0f );


		// Centred over the first background at y 300. Example from above: -542 + 1155 / 2 = 35.5.
		Toplabel.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.transform.localScale.x /2, 300, 0);
		// Example: a width of 1155 gives a row limit of 1055.
		_maxWidth = Ex_01_BG.transform.localScale.x - 100.0f;


		// The new ArrayList is replaced at once by the argument, so the field refers to the
		// caller's list itself; it must hold at least five elements or the index reads below
		// throw.
		_arrDataList = new ArrayList();
		_arrDataList = arrList;
		_arrExample01 = _arrDataList[2].ToString().Split(' ');
		_arrExample02 = _arrDataList[3].ToString().Split(' ');
		_arrExample03 = _arrDataList[4].ToString().Split(' ');

		UILabel obj = Label_Width.GetComponent<UILabel>() ;
		obj.text = _arrDataList[2].ToString () ;
		obj.text = _arrDataList[3].ToString () ;
		obj.text = _arrDataList[4].ToString () ;
		

		// Old labels must go before the builders replace the lists, or their references would be
		// lost and the objects left in the scene.
		DeleteLabelObject();
		makeLabelObject1();
		makeLabelObject2();
		makeLabelObject3();

		// The three reveals run side by side, each on its own clock, and each reads the order its
		// builder has just stored.
		StartCoroutine(ActiveLabel1(_listLabelObj01));
		StartCoroutine(ActiveLabel2(_listLabelObj02));
		StartCoroutine(ActiveLabel3(_listLabelObj03));
	}

	/// <summary>
	/// Destroys every label of the previous build; the null checks cover the first call, made
	/// before any list exists. The lists still refer to the destroyed objects until the next build
	/// replaces them.
	/// </summary>
	private void DeleteLabelObject(){
		#region ===================== 刪除重複的label =====================
		if(_listLabelObj01 != null)
		{
			foreach(GameObject a in _listLabelObj01){
				NGUITools.Destroy(a);
			}
		}
		
		
		if(_listLabelObj02 != null)
		{
			foreach(GameObject a in _listLabelObj02){
				NGUITools.Destroy(a);
			}
		}
		
		if(_listLabelObj03 != null)
		{
			foreach(GameObject a in _listLabelObj03){
				NGUITools.Destroy(a);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Builds hidden word labels for sentence 1 in two passes: a measuring pass sums word widths
	/// and gaps, then a placing pass lays the words on one row or wraps them over several. Ends by
	/// choosing a random reveal order.
	/// </summary>
	private void makeLabelObject1()
	{
		_labelPosition_x = 0;
		_labelPosition_y = 0;
		_listLabelObj01 = new ArrayList();
		// For JP the sentence is handed to the prebuilt Calbezo label set, and no word labels are
		// created. _listLabelObj01 stays empty, so the reveal coroutine ends at once.
		if (ValueManager.getInstance.OnCountryCode == "JP") {
			//For JP must Use Calbezo
			GameObject CalbezoObject = GameObject.Find("CalbezoLabelSet_01");
			// SendMessage calls setLabel at once, so LineChangeCount is read after the sentence
			// has been given to the Calbezo set.
			CalbezoObject.SendMessage ("setLabel", _arrDataList [2].ToString ());
			int row = CalbezoObject.GetComponent<Calbezo_Explain>().LineChangeCount;
			// The set is raised by 27 units for each line change the Calbezo label reports.
			CalbezoObject.transform.localPosition = new Vector3 (Ex_01_BG_SUB.transform.localPosition.x +80.0f, (row* 27) , CalbezoObject.transform.localPosition.z);
		} else {
			// Starts with the 20-unit gaps between words: five words give 80 before any word width
			// is added.
			float _totalWidth = (_arrExample01.Length - 1) * 20.0f;
			
			for(int i = 0;  i < _arrExample01.Length; i++)
			{
				// Instantiate the Label prefab test
				GameObject List_label = Instantiate(Prefab_Label) as GameObject;
				List_label.GetComponent<UILabel>().text = _arrExample01[i].ToString();
				List_label.transform.parent = Parent_ex01.transform;
				List_label.GetComponent<UILabel>().MakePixelPerfect();
				// Printed size times font size is taken as the word's width (x) and height (y)
				// here and in the placing pass.
				Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
				_totalWidth=  _totalWidth + CalPrintSize.x;
				// The measuring label is only needed for its size and is destroyed right away.
				NGUITools.Destroy(List_label);
			}
			
			// A sentence narrower than the row limit goes on one row at y 0; otherwise it wraps.
			if( _totalWidth < _maxWidth)
			{
				for(int i = 0;  i < _arrExample01.Length; i++)
				{
					// Instantiate the Label prefab test
					GameObject List_label = Instantiate(Prefab_Label) as GameObject;
					_listLabelObj01.Add(List_label);
					List_label.GetComponent<UILabel>().text = _arrExample01[i].ToString();
					List_label.transform.parent = Parent_ex01.transform;
					List_label.GetComponent<UILabel>().MakePixelPerfect();
					Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
					//label寬度
					List_label.GetComponent<UILabel>().lineWidth = (int)CalPrintSize.x;
					
					// Example with a limit of 1055: the first word lands at 0 - 527.5 + 50 =
					// -477.5; a word 100 wide moves the cursor to 120, so the next lands at
					// -357.5.
					List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, 0, -1.0f);
					// Labels start hidden and appear only when ActiveLabel1 reaches them.
					List_label.SetActive(false);
					_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
				}
			}
			else
			{//需要換行
				int iTemp = 0;
				
				// Row estimate: a total of 2300 over a limit of 1055 gives ceil(2.18) = 3 rows.
				iTemp = Mathf.CeilToInt(_totalWidth / _maxWidth);
				
				// Integer arithmetic gives 30 units per extra row, so 3 rows start the first row
				// at y 60 and the block grows around the middle.
				_labelPosition_y = (iTemp - 1) * 40/2 + (iTemp - 1) *10 ;
				
				for(int i = 0;  i < _arrExample01.Length; i++)
				{
					// Instantiate the Label prefab test
					GameObject List_label = Instantiate(Prefab_Label) as GameObject;
					_listLabelObj01.Add(List_label);
					List_label.GetComponent<UILabel>().text = _arrExample01[i].ToString();
					
					List_label.transform.parent = Parent_ex01.transform;
					List_label.GetComponent<UILabel>().MakePixelPerfect();
					Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
					List_label.GetComponent<UILabel>().lineWidth = (int)CalPrintSize.x;
					
					// A word is placed at the cursor; if that pushes the cursor to or past the
					// limit, the same word moves to the start of the next row. Example: cursor 950
					// and a word 120 wide give 1090, so the word drops one row and the cursor
					// becomes 140.
					if(_labelPosition_x <= _maxWidth)
					{
						List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
						List_label.SetActive(false);
						_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
						
						if(_labelPosition_x >= _maxWidth)
						{
							_labelPosition_x = 0.0f;
							// Each row step is the word's height plus 20.
							_labelPosition_y = _labelPosition_y - CalPrintSize.y - 20;
							List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
							_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
						}
					}
					else
					{
						// Reached only when the cursor is already past the limit at the start of a
						// word, which a single word wider than the limit leaves behind; the next
						// word then opens a new row.
						_labelPosition_x = 0.0f;
						_labelPosition_y = _labelPosition_y - CalPrintSize.y - 20;
						List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2, _labelPosition_y, -1.0f);
						List_label.SetActive(false);
						_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
					}
				}
			}
		}
		// Draws random indices below the label count until every one is in the set; with no labels
		// (the JP case) the loop never runs and the order is empty.
		HashSet<int> tempArr = new HashSet<int>();

		while(tempArr.Count < _listLabelObj01.Count){
			tempArr.Add(UnityEngine.Random.Range(0, _listLabelObj01.Count));
		}

		// The order is the set's enumeration order; ActiveLabel1 shows labels in this order.
		_indexNumber1 = new List<int>(tempArr);

		_labelPosition_x = 0.0f;
		_labelPosition_y = 0.0f;
    }
	
	/// <summary>
	/// Same build as makeLabelObject1 for sentence 2, using element 3, Parent_ex02,
	/// CalbezoLabelSet_02 and _indexNumber2.
	/// </summary>
	private void makeLabelObject2()
	{
		_labelPosition_x = 0;
		_labelPosition_y = 0;
		_listLabelObj02 = new ArrayList();
		if (ValueManager.getInstance.OnCountryCode == "JP") {
			//For JP must Use Calbezo
			GameObject CalbezoObject = GameObject.Find("CalbezoLabelSet_02");
			CalbezoObject.SendMessage("setLabel", _arrDataList[3].ToString());
			int row = CalbezoObject.GetComponent<Calbezo_Explain> ().LineChangeCount;
			CalbezoObject.transform.localPosition = new Vector3 (Ex_02_BG_SUB.transform.localPosition.x + 80.0f, (row * 27) ,CalbezoObject.transform.localPosition.z);
		} else {
			// Gaps first, then each measured word width, as in the first builder.
			float _totalWidth = (_arrExample02.Length - 1) * 20.0f;
			
			for(int i = 0;  i < _arrExample02.Length; i++)
			{
				// Instantiate the Label prefab test
				GameObject List_label = Instantiate(Prefab_Label) as GameObject;
				List_label.GetComponent<UILabel>().text = _arrExample02[i].ToString();
				
				List_label.transform.parent = Parent_ex02.transform;
				List_label.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
				_totalWidth=  _totalWidth + CalPrintSize.x;
				NGUITools.Destroy(List_label);
			}
			
			if( _totalWidth < _maxWidth)
			{
				for(int i = 0;  i < _arrExample02.Length; i++)
				{
					// Instantiate the Label prefab test
					GameObject List_label = Instantiate(Prefab_Label) as GameObject;
					_listLabelObj02.Add(List_label);
					List_label.GetComponent<UILabel>().text = _arrExample02[i].ToString();
					List_label.transform.parent = Parent_ex02.transform;
					List_label.GetComponent<UILabel>().MakePixelPerfect();
					Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
					List_label.GetComponent<UILabel>().lineWidth = (int)CalPrintSize.x;
					List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, 0, -1.0f);
					List_label.SetActive(false);
					_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
				}
			}
			else
			{
				int iTemp = 0;
				
				iTemp = Mathf.CeilToInt(_totalWidth / _maxWidth);
				// Same start height as before: 30 units per extra row.
				_labelPosition_y = (iTemp - 1) * 40/2 + (iTemp - 1) *10 ;
				
				for(int i = 0;  i < _arrExample02.Length; i++)
				{
					// Instantiate the Label prefab test
					GameObject List_label = Instantiate(Prefab_Label) as GameObject;
					_listLabelObj02.Add(List_label);
					List_label.GetComponent<UILabel>().text = _arrExample02[i].ToString();
					
					List_label.transform.parent = Parent_ex02.transform;
					List_label.GetComponent<UILabel>().MakePixelPerfect();
					Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
					List_label.GetComponent<UILabel>().lineWidth = (int)CalPrintSize.x;
					
					// Same wrap rule: a word that carries the cursor to or past the limit is moved
					// to the start of the next row.
					if(_labelPosition_x <= _maxWidth)
					{
						List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
						List_label.SetActive(false);
						_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
						
						if(_labelPosition_x >= _maxWidth)
						{
							_labelPosition_x = 0.0f;
							_labelPosition_y = _labelPosition_y - CalPrintSize.y - 20;
							List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
							_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
						}
					}
					else
					{
						_labelPosition_x = 0.0f;
						_labelPosition_y = _labelPosition_y - CalPrintSize.y - 20;
						List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
						List_label.SetActive(false);
						_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
					}
				}
			}
		}
		// Random permutation of sentence 2's label indices for ActiveLabel2.
		HashSet<int> tempArr = new HashSet<int>();
		
		while(tempArr.Count < _listLabelObj02.Count){
			tempArr.Add(UnityEngine.Random.Range(0, _listLabelObj02.Count));
		}
		
		_indexNumber2 = new List<int>(tempArr);
		
		_labelPosition_x = 0.0f;
		_labelPosition_y = 0.0f;
    }
	
	/// <summary>
	/// Same build for sentence 3, using element 4, Parent_ex03, CalbezoLabelSet_03 and
	/// _indexNumber3.
	/// </summary>
	private void makeLabelObject3()
	{
		_labelPosition_x = 0;
		_labelPosition_y = 0;
        _listLabelObj03 = new ArrayList();
		if (ValueManager.getInstance.OnCountryCode == "JP") {
			//For JP must Use Calbezo
			GameObject CalbezoObject = GameObject.Find("CalbezoLabelSet_03");
			CalbezoObject.SendMessage("setLabel", _arrDataList[4].ToString());
			int row = CalbezoObject.GetComponent<Calbezo_Explain> ().LineChangeCount;
			CalbezoObject.transform.localPosition = new Vector3 (Ex_03_BG_SUB.transform.localPosition.x + 80.0f, (row * 27) ,CalbezoObject.transform.localPosition.z);
		} else {
			float _totalWidth = (_arrExample03.Length - 1) * 20.0f;
			
			for(int i = 0;  i < _arrExample03.Length; i++)
			{
				// Instantiate the Label prefab test
				GameObject List_label = Instantiate(Prefab_Label) as GameObject;
				List_label.GetComponent<UILabel>().text = _arrExample03[i].ToString();
				List_label.transform.parent = Parent_ex03.transform;
				List_label.GetComponent<UILabel>().MakePixelPerfect();
				Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
				_totalWidth=  _totalWidth + CalPrintSize.x;
				NGUITools.Destroy(List_label);
			}
			
			// One row when the total fits under the limit, otherwise the wrapping pass below.
			if( _totalWidth < _maxWidth)
			{
				for(int i = 0;  i < _arrExample03.Length; i++)
				{
					// Instantiate the Label prefab test
					GameObject List_label = Instantiate(Prefab_Label) as GameObject;
					_listLabelObj03.Add(List_label);
					List_label.GetComponent<UILabel>().text = _arrExample03[i].ToString();
					List_label.transform.parent = Parent_ex03.transform;
					List_label.GetComponent<UILabel>().MakePixelPerfect();
					Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
					List_label.GetComponent<UILabel>().lineWidth = (int)CalPrintSize.x;
					
					List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, 0, -1.0f);
					List_label.SetActive(false);
					_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
				}
			}
			else
			{
				int iTemp = 0;
				
				iTemp = Mathf.CeilToInt(_totalWidth / _maxWidth);
				
				_labelPosition_y = (iTemp - 1) * 40/2 + (iTemp - 1) *10 ;
				
				for(int i = 0;  i < _arrExample03.Length; i++)
				{
					// Instantiate the Label prefab test
					GameObject List_label = Instantiate(Prefab_Label) as GameObject;
					_listLabelObj03.Add(List_label);
					List_label.GetComponent<UILabel>().text = _arrExample03[i].ToString();
					
					List_label.transform.parent = Parent_ex03.transform;
					List_label.GetComponent<UILabel>().MakePixelPerfect();
					Vector3 CalPrintSize = (List_label.GetComponent<UILabel>().font.CalculatePrintedSize(List_label.GetComponent<UILabel>().text, false, UIFont.SymbolStyle.None) * List_label.GetComponent<UILabel>().font.size);
					List_label.GetComponent<UILabel>().lineWidth = (int)CalPrintSize.x;
					
					// Wrap rule as in the other builders; the row drops by the word's height plus
					// 20.
					if(_labelPosition_x <= _maxWidth)
					{
						List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
						List_label.SetActive(false);
						_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
						
						if(_labelPosition_x >= _maxWidth)
						{
							_labelPosition_x = 0.0f;
							_labelPosition_y = _labelPosition_y - CalPrintSize.y - 20;
							List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
							_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
						}
					}
					else
					{
						_labelPosition_x = 0.0f;
						_labelPosition_y = _labelPosition_y - CalPrintSize.y - 20;
						List_label.transform.localPosition = new Vector3(_labelPosition_x - _maxWidth / 2 + _labelMargin, _labelPosition_y, -1.0f);
						List_label.SetActive(false);
						_labelPosition_x = _labelPosition_x + CalPrintSize.x + 20;
					}
				}
			}
		}

		// Random permutation of sentence 3's label indices for ActiveLabel3.
		HashSet<int> tempArr = new HashSet<int>();
		
		while(tempArr.Count < _listLabelObj03.Count){
			tempArr.Add(UnityEngine.Random.Range(0, _listLabelObj03.Count));
		}
		
		_indexNumber3 = new List<int>(tempArr);
		
		_labelPosition_x = 0.0f;
		_labelPosition_y = 0.0f;
    }
    
    /// <summary>
    /// Shows one more word of sentence 1 every half second, in _indexNumber1 order. Each frame the
    /// clock gains twice the frame time and the label at the clock's whole part is activated.
    /// Example with 4 words: at 0.5 s the second word shows, and at about 2 s the clock reaches 4
    /// and the loop ends.
    /// </summary>
    IEnumerator ActiveLabel1(ArrayList listObj)
    {
        _wordsCountTime1 = listObj.Count;
        _nowTime1 = 0;
        
        while (_nowTime1 < _wordsCountTime1)
        {
            _nowTime1 += Time.deltaTime * 2 ;
            // When the clock's whole part equals the count, the last index is used so the read
            // stays inside the list.
            if ((int)_nowTime1 == listObj.Count)
            {
                GameObject go = listObj[_indexNumber1[(int)_nowTime1 - 1]] as GameObject;
                if (!go.activeSelf)
                {
						go.SetActive(true);
                }
            }
            else
            {
               GameObject go = listObj[_indexNumber1[(int)_nowTime1]] as GameObject;
                if (!go.activeSelf)
                {
						go.SetActive(true);
                }
            }
            // Waits one frame before the clock advances again.
            yield return null;
        }
    }
    
    /// <summary>
    /// Same reveal for sentence 2 with its own clock and _indexNumber2.
    /// </summary>
    IEnumerator ActiveLabel2(ArrayList listObj)
    {
        _wordsCountTime2 = listObj.Count;
        _nowTime2 = 0;
        
        while (_nowTime2 < _wordsCountTime2)
        {
            _nowTime2 += Time.deltaTime * 2 ;
            if ((int)_nowTime2 == listObj.Count)
            {
                GameObject go = listObj[_indexNumber2[(int)_nowTime2 - 1]] as GameObject;
                if (!go.activeSelf)
                {
						go.SetActive(true);
                }
            }
            else
            {
               GameObject go = listObj[_indexNumber2[(int)_nowTime2]] as GameObject;
                if (!go.activeSelf)
                {
						go.SetActive(true);
                }
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// Same reveal for sentence 3 with its own clock and _indexNumber3.
    /// </summary>
    IEnumerator ActiveLabel3(ArrayList listObj)
    {
        _wordsCountTime3 = listObj.Count;
        _nowTime3 = 0;
        
        while (_nowTime3 < _wordsCountTime3)
        {
            _nowTime3 += Time.deltaTime * 2 ;
            if ((int)_nowTime3 == listObj.Count)
            {
                GameObject go = listObj[_indexNumber3[(int)_nowTime3 - 1]] as GameObject;
                if (!go.activeSelf)
                {
						go.SetActive(true);
                }
            }
            else
            {
                GameObject go = listObj[_indexNumber3[(int)_nowTime3]] as GameObject;
                if (!go.activeSelf)
                {
						go.SetActive(true);
                }
            }
            yield return null;
        }
    }

	/// <summary>
	/// Highlights only the chosen background after resetting all three; a number other than 1 to 3
	/// leaves none highlighted.
	/// </summary>
	void CheckOnTap(int iSelectNumber){


		Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";

		if( iSelectNumber == 1){
			Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg_on";
		}
		else if(iSelectNumber == 2){
			Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg_on";
		}
		else if(iSelectNumber == 3){
			Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg_on";
		}
	}

    /// <summary>
    /// Judges a choice: with only one list item any choice counts as correct, otherwise the choice
    /// must equal DICT_CORRECT_NUMBER. PlayerPrefs.GetInt gives 0 for a missing key, so no choice
    /// from 1 to 3 would match.
    /// </summary>
    void CheckCorrect(int iSelectNumber)
    {
		Ex_01_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_02_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
		Ex_03_BG.GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";

		if (Dict_sound_progress.iTotalListCount == 1) {
			AudioSource waringSound = SoundManager.PlaySound(Sound.EFF_STU_DT_COR);  //Sound EFF 
			// PlaySound can return null, so loop is switched off only on a real source.
			if (waringSound != null) {
				waringSound.loop = false;
			}
			// On a correct answer the time gauge pauses, and the remaining time is stored as
			// fTotalTime times 1000 minus runLifeTime.
			TimeGauage.SendMessage("PauseTimeGauage");
	        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = Study_TimeGauage_Manager.fTotalTime*1000.0f - Study_TimeGauage_Manager.runLifeTime;

			if (iSelectNumber == 1) {
				StartCoroutine (CorrectInCorrectTimer (Parent_ex01, Ex_01_BG, true, iSelectNumber));
			} else if (iSelectNumber == 2) {
				StartCoroutine (CorrectInCorrectTimer (Parent_ex02, Ex_02_BG, true, iSelectNumber));
			}else if(iSelectNumber == 3){
				StartCoroutine (CorrectInCorrectTimer (Parent_ex03, Ex_03_BG, true, iSelectNumber));
			}
		} else if ( iSelectNumber == PlayerPrefs.GetInt ("DICT_CORRECT_NUMBER")) {
			AudioSource waringSound = SoundManager.PlaySound(Sound.EFF_STU_DT_COR);  //Sound EFF 
			if (waringSound != null) {
				waringSound.loop = false;
			}
			TimeGauage.SendMessage("PauseTimeGauage");
            _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = Study_TimeGauage_Manager.fTotalTime*1000.0f - Study_TimeGauage_Manager.runLifeTime;
			  if (iSelectNumber == 1) {
				StartCoroutine (CorrectInCorrectTimer (Parent_ex01, Ex_01_BG, true, iSelectNumber));
			} else if (iSelectNumber == 2) {
				StartCoroutine (CorrectInCorrectTimer (Parent_ex02, Ex_02_BG, true, iSelectNumber));
			}else if(iSelectNumber == 3){
				StartCoroutine (CorrectInCorrectTimer (Parent_ex03, Ex_03_BG, true, iSelectNumber));
			}
            }else {
			// A wrong answer plays the warning sound and does not pause the gauge; the penalty is
			// taken in CorrectInCorrectTimer.
			AudioSource waringSound = SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);  //Sound EFF 
			if (waringSound != null) {
				waringSound.loop = false;
			}
			if (iSelectNumber == 1) {
				StartCoroutine (CorrectInCorrectTimer (Parent_ex01, Ex_01_BG, false, iSelectNumber));
			} else if (iSelectNumber == 2) {
				StartCoroutine (CorrectInCorrectTimer (Parent_ex02, Ex_02_BG, false, iSelectNumber));
			}else if(iSelectNumber == 3){
				StartCoroutine (CorrectInCorrectTimer (Parent_ex03, Ex_03_BG, false, iSelectNumber));
			}
		}
    }
    
    /// <summary>
    /// Runs the two-second feedback for one choice: colours the background, shows an icon, updates
    /// the gauge, then resets the background. On a correct answer it also ends the round and hands
    /// over to the next sequence.
    /// </summary>
    IEnumerator CorrectInCorrectTimer(GameObject parentGameObj, GameObject BackgroundObj, bool isCorrect, int iSelect)
    {
        // Writes the remaining time again, on both outcomes.
        _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = Study_TimeGauage_Manager.fTotalTime*1000.0f - Study_TimeGauage_Manager.runLifeTime;
        float fTimerCount = 0.0f;
        ArrayList iconItem = new ArrayList();
        
        #region ===================== 刪除重複的icon =====================
        if (iconItem != null)
        {
            foreach (GameObject item in iconItem)
            {
                NGUITools.Destroy(item);
            }
        }
        #endregion
        // A correct choice shows every word of its own sentence at once.
        if (iSelect == 1 && isCorrect != false) {
			foreach (GameObject item in _listLabelObj01) {
				item.SetActive (true);
			}
		} else if (iSelect == 2 && isCorrect != false) {
			foreach (GameObject item in _listLabelObj02) {
				item.SetActive (true);
			}
		} else if (iSelect == 3) {
			if (isCorrect) {
				foreach (GameObject item in _listLabelObj03) {
					item.SetActive (true);
				}
			}
		}

        if (isCorrect)
        {
            // Setting each clock to its end value makes the reveal loops stop at their next check.
            _nowTime1 = _wordsCountTime1;
            _nowTime2 = _wordsCountTime2;
			_nowTime3 = _wordsCountTime3;
            BackgroundObj.GetComponent<UISprite>().spriteName = "btn_greenh106_bg";
            GameObject CorrectIcon = Instantiate(Correct_icon) as GameObject;
            iconItem.Add(CorrectIcon);
            CorrectIcon.transform.parent = parentGameObj.transform;
            // All icons use the first background's x, which matches the others since InitData lays
            // all three out the same way; z -3 puts the icon in front of the labels.
            CorrectIcon.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.transform.localScale.x / 2, 0, -3);
            CorrectIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
        else if (!isCorrect)
        {

            BackgroundObj.GetComponent<UISprite>().spriteName = "btn_redh106_bg";
            GameObject IncorrectIcon = Instantiate(Incorrect_icon) as GameObject;
            iconItem.Add(IncorrectIcon);
            IncorrectIcon.transform.parent = parentGameObj.transform;
            IncorrectIcon.transform.localPosition = new Vector3(Ex_01_BG.transform.localPosition.x + Ex_01_BG.transform.localScale.x / 2, 0 , -3);
            IncorrectIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The penalty goes to the gauge by message, and every word of all three sentences is
            // shown.
            TimeGauage.SendMessage("MinusTimeGauage" ,_minusSecond);
			foreach (GameObject item in _listLabelObj01) {
				item.SetActive(true);
			}
			foreach (GameObject item in _listLabelObj02) {
				item.SetActive(true);
			}
			foreach (GameObject item in _listLabelObj03) {
				item.SetActive(true);
			}
        }
        // Taps are disabled only for a correct answer, so after a wrong one the player can still
        // tap another option during the feedback.
        TapRecognizer[] tr = tapGestureState.GetComponents<TapRecognizer> ();
		if (isCorrect) {
			foreach (TapRecognizer tap in tr) {
				tap.enabled = false;
			}
		}
        // Waits two seconds frame by frame; once 0.5 s has passed the icon is destroyed, so it
        // shows for about half a second while the colour stays for two.
        while (fTimerCount < 2.0f)
        {
            fTimerCount += Time.deltaTime;
            if (fTimerCount > 0.5)
            {
                #region ===================== 刪除重複的icon =====================
                if (iconItem != null)
                {
                    foreach (GameObject item in iconItem)
                    {
                        NGUITools.Destroy(item);
                    }
                }
                #endregion
            }

            yield return null;
        }
        // The background ends on the yellow sample sprite, not the unselected sprite used by
        // CheckOnTap.
        BackgroundObj.GetComponent<UISprite>().spriteName = "btn_yellowsample_bg";
        foreach (GameObject item in iconItem)
        {
            NGUITools.Destroy(item);
        }

        if (isCorrect)
        {
			// Taps are re-enabled before the object is hidden, so they are on when the object is
			// shown again.
			foreach (TapRecognizer tap in tr) {
				tap.enabled = true;
			}
			// Stops the reveal coroutines; the rest of this method still runs because no yield
			// follows.
			StopAllCoroutines();
			// Stores Y when the life count is exactly 1 and N otherwise.
			if(PlayerPrefs.GetInt("DICT_LIFE_COUNT") == 1){
				PlayerPrefs.SetString ("DICT_SE01_ONELIFE", "Y");
			}else{
				PlayerPrefs.SetString ("DICT_SE01_ONELIFE", "N");
			}
			// Labels are destroyed, this object is hidden, and the parent of mp3PlayGauage is
			// shown before it is told to play sequence 2.
			DeleteLabelObject();
			this.gameObject.SetActive(false);
			mp3PlayGauage.transform.parent.gameObject.SetActive(true);
            mp3PlayGauage.SendMessage("mp3PlaySequence02");
        }


		// Every object tagged dict_Inco is destroyed immediately after the feedback, whatever the
		// outcome.
		GameObject[] g = GameObject.FindGameObjectsWithTag("dict_Inco");
		foreach (GameObject go in g) {
			DestroyImmediate(go);
		}
    }
    
    /// <summary>
    /// Stops the coroutines and the MP3 player when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
        MP3Player.Stop();
    
    }
}

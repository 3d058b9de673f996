/*
 * Shows the result screen after a chapter of study is cleared. On Awake it requests the chapter's
 * result data from the server (job tp4080). When the data arrives it fills the title, the book
 * label, each study button's progress and completion mark, the ranking list and an animated row of
 * stars. swapArray moves completed study buttons to the front of the row, and RepositionButton
 * lays the row out with four of the six visible. leftStudyButton and rightStudyButton slide that
 * four-button window from the base position that sendPosition records, and picking a friend starts
 * a battle after a tp1053 check.
 */
using System.Collections;
using UnityEngine;

public class TP408_EducationClear : MonoBehaviour {
    public GameObject StarCount;
    public UISprite books;
	
	GameObject BookEduList;
	private string sel_chapter_code;
	
	private float fXposition;
	private System.Collections.Hashtable detailData = new System.Collections.Hashtable();
	private CommonFunction _commonfunction = new CommonFunction();
	
	ArrayList arrItem;
	/// <summary>
	/// SetDataForItems uses index 0 for recommend_yn, 1 for complete_yn and 2 for sample_yn.
	/// </summary>
	private string[] booksNames = new string[] { "library_list_book_label_recommend", "library_list_book_label_finish", "library_list_book_label_sample" };
	/// <summary>
	/// Display order of the study panels: each entry is an index into panelArr, and its position is
	/// the slot counted from the left. It starts as the identity order, and swapArray reorders it
	/// so completed studies come first.
	/// </summary>
	private int[] study_btn_array = new int[] { 0, 1, 2, 3, 4, 5 };
	private int iStarLoopCount;
	private int iTotalStarCount;
	GameObject ParentPanel;
	GameObject Stars;
	public GameObject RankingList;
	/// <summary>
	/// The list array from the tp4080 response, or an empty list, which setStarCount passes to
	/// RankingList.
	/// </summary>
	private ArrayList rankDataHolder;
	
	/// <summary>
	/// settingButton first fills studyBtn01 to studyBtn06 with the named buttons, then
	/// RepositionButton replaces them with the panels in display order; the scroll methods rely on
	/// that order.
	/// </summary>
	private GameObject studyBtn01;
	private GameObject studyBtn02;
	private GameObject studyBtn03;
	private GameObject studyBtn04;
	private GameObject studyBtn05;
	private GameObject studyBtn06;
	private UIPanel[] panelArr;
	private ArrayList panelList = new ArrayList();
	/// <summary>
	/// Current local position of BookEduList; sendPosition sets it and each scroll step moves it by
	/// 130.
	/// </summary>
	private float study_button_pos_x;
	private float study_button_pos_y;
	private float default_pos_x;
	private float max_pos_x;
	/// <summary>
	/// Scroll state from 0 to 2: how many of the leading buttons are scrolled off to the left.
	/// </summary>
	private int button_index;
	
	/// <summary>
	/// Set by FriendSelectStart; the value QUICKMATCH makes GameStart use quick matching instead of
	/// an invite.
	/// </summary>
	private string friend_member_no = string.Empty;
	
	/// <summary>
	/// SetDataForItems and RepositionButton read BookEduList and panelArr, which settingButton sets
	/// right after the request coroutine is started here.
	/// </summary>
	void Awake()
	{
		getDataStart();
		settingButton();
	}

    /// <summary>
    /// StarScore adds each star it creates to arrItem; DeleteList tolerates arrItem being null.
    /// </summary>
    void Start() {
		CommonFunction.BGMPlayStart();
		arrItem = new ArrayList();
    }
	
	/// <summary>
	/// button's setting
	/// </summary>
	void settingButton() {
		// Everything below depends on an object named ServiceClearBookEduList; passing true
		// includes inactive panels.
		BookEduList = GameObject.Find("ServiceClearBookEduList");
		
		panelArr = BookEduList.GetComponentsInChildren<UIPanel>(true);
		studyBtn01 = BookEduList.transform.FindChild("TP300_btn_voca").gameObject;
		studyBtn02 = BookEduList.transform.FindChild("TP300_btn_svoca").gameObject;
		studyBtn03 = BookEduList.transform.FindChild("TP300_btn_gram").gameObject;
		studyBtn04 = BookEduList.transform.FindChild("TP300_btn_speak").gameObject;
		studyBtn05 = BookEduList.transform.FindChild("TP300_btn_lc").gameObject;
		studyBtn06 = BookEduList.transform.FindChild("TP300_btn_dic").gameObject;
	}

    void getDataStart()
	{
		SoundManager.PlaySound(Sound.EFF_STU_CLR_COR);
		StartCoroutine("initSceneData");
	}
	
	IEnumerator initSceneData()
	{
		StartCoroutine("StartIndicator");
		
		string sel_goods_code = string.Empty;
		string chap_serv_type = string.Empty;
		// Without a ValueManager, the request goes out with an empty goods_code and
		// chap_serv_type.
		if (ValueManager.getInstance != null)
		{
			sel_goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
			sel_chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
			chap_serv_type = _commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString());
		}
		
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code", sel_goods_code);
		ht_input.Add("chap_serv_type", chap_serv_type);
		
		WWW www = WWWFactory.create("tp4080", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4080", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty(www.error)) {
			StartCoroutine("StopIndicator");
			// NetworkOKPressed is the popup's callback and returns to the main scene.
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// The indicator is stopped and the popup raised first, because the throw ends the
			// coroutine.
			throw new System.Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		// result_code 0000 means success; a missing code defaults to empty and takes the popup
		// branch.
		if (ht_output.getObject("result_code", string.Empty).Equals("0000")) {
			rankDataHolder = ht_output.getObject("list", new ArrayList()) as ArrayList;
			SetDataForItems(ht_output);
		} else {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
		
		// Reached on both the success path and the failure-code path, but not after the throw
		// above.
		StartCoroutine("StopIndicator");
	}
	
	/// <summary>
	/// NetworkOK Pressed Event
	/// </summary>
	private void NetworkOKPressed() {
		if (SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}
	
	/// <summary>
	/// Called with the whole tp4080 response, which is kept in detailData for later use by
	/// BookSelectStudyStart and setStarCount.
	/// </summary>
	void SetDataForItems(Hashtable list)
	{
		detailData = list;
		
		if (ValueManager.getInstance != null)
		{
			GameObject.Find("txt_title").GetComponent<UILabel>().text = _commonfunction.SelStudyKindName(ValueManager.getInstance.hashValue["study_kind"].ToString());
		}
		else {
			// Without a ValueManager, the title falls back to study kind 3.
			GameObject.Find("txt_title").GetComponent<UILabel>().text = _commonfunction.SelStudyKindName("3");
		}
		
		// Only one label shows: complete wins over sample and sample wins over recommend; if none
		// of them is Y, the sprite is hidden.
		if (detailData.getObject("complete_yn", "N").ToString() == "Y") {
			books.enabled = true;
			books.spriteName = booksNames[1];
		} else if (detailData.getObject("sample_yn", "N").ToString() == "Y") {
			books.enabled = true;
			books.spriteName = booksNames[2];
		} else if (detailData.getObject("recommend_yn", "N").ToString() == "Y") {
			books.enabled = true;
			books.spriteName = booksNames[0];
		} else {
			books.enabled = false;
		}
		
		// Child objects receive the whole response by message name and load their own texture and
		// text from it.
		BroadcastMessage("LoadTextureFromFileOrWWW", detailData);
        BroadcastMessage("LoadText", detailData);
		
		UIButton[] btns = BookEduList.GetComponentsInChildren<UIButton>(true);
		string btnName = string.Empty;
		string[] procCount;
		int index = 0;
		int tempIndex=0;
		for(int i=0; i<btns.Length; i++)
		{
			UISprite[] sprites = btns[i].GetComponentsInChildren<UISprite>(true);
			// The key is the third part of the parent's name split on '_'; for example,
			// TP300_btn_voca gives voca, which is read as voca_proc and voca_yn.
			btnName = btns[i].transform.parent.name.Split('_')[2].ToString();
			// Progress is a done/total string; when it is absent, 1/1 is shown and counted as
			// complete.
			procCount = detailData.getObject(btnName+"_proc", "1/1").ToString().Split('/');
			btns[i].transform.parent.Find("txt_count").GetComponent<UILabel>().text = detailData.getObject(btnName+"_proc", "1/1").ToString();
			
			if(detailData.getObject(btnName+"_yn", "N").ToString() == "Y")
			{
				btns[i].EnableButtonSprite();
				// A study counts as complete when done equals total and total is above zero, so
				// 3/3 counts but 0/0 and 2/3 do not. Its check sprite is then shown and it moves
				// to slot index, so completed studies keep their relative order at the front.
				if(int.Parse(procCount[0].ToString()) == int.Parse(procCount[1].ToString()) && int.Parse(procCount[1].ToString()) > 0)
				{
					sprites[1].enabled = true;
					tempIndex = study_btn_array[index];
					swapArray(tempIndex, index, i);
					index++;
				}else{
					sprites[1].enabled = false;
				}
			}
			else
			{
				// Studies not flagged Y are disabled and never marked complete, whatever their
				// progress.
				btns[i].DisableButtonSprite();
				sprites[1].enabled = false;
			}
		}
		
		// setStarCount needs detailData and rankDataHolder set, and RepositionButton needs the
		// order built by the loop above.
		setStarCount();
		RepositionButton();
	}
	
	/// <summary>
	/// 배열내 특정한 인덱스를 swap 하는 함수
	/// </summary>
	/// <param name='tempIndex'>
	/// 배열내 교체되고 싶은 인덱스.
	/// </param>
	/// <param name='btnIndex'>
	/// swap할 배열의 인덱스
	/// </param>
	/// <param name='currentIndex'>
	/// 현재 선택된 버튼이 교체되기를 원하는 배열의 인덱스
	/// </param>
	void swapArray(int tempIndex, int btnIndex, int currentIndex)
	{
		// Puts currentIndex at slot btnIndex, puts the displaced value into slot currentIndex,
		// then sorts every slot after btnIndex in ascending order. For example, 0,1,2,3,4,5 with
		// btnIndex 0 and currentIndex 2 gives 2,1,0,3,4,5, sorted to 2,0,1,3,4,5. Then btnIndex 1
		// with currentIndex 4 gives 2,4,1,3,0,5, sorted to 2,4,0,1,3,5.
		study_btn_array[btnIndex] = currentIndex;
		study_btn_array[currentIndex] = tempIndex;
		
		int tempIndex2 = 0;
		for(int i=btnIndex+1; i<study_btn_array.Length; i++)
		{
			for(int j=i+1; j<study_btn_array.Length; j++)
			{
				if(study_btn_array[i] > study_btn_array[j])
				{
					tempIndex2 = study_btn_array[i];
					study_btn_array[i] = study_btn_array[j];
					study_btn_array[j] = tempIndex2;	
				}	
			}
		}
	}
	
	/// <summary>
	/// 버튼 객체 순서를 재정렬하는 함수
	/// </summary>
	void RepositionButton()
	{
		// 스왑된 버튼 순서로 배열할수 있게 배열에 넣는다
		foreach (int index in study_btn_array)
		{
			panelList.Add(panelArr[index]);
		}
		
		// 스왑된 버튼 배열 순서대로 버튼객체를 위치를 재정렬시킨다.
		int orderIdx = 0;
		
		float nextButtonPos = 0;
		
		GameObject[] sortedPanelArr = new GameObject[panelArr.Length];
		
		foreach (UIPanel item in panelList)
		{
			// Panels sit 130 units apart from x 0, at 0, 130, 260 and so on, which matches the 120
			// plus 10 step of the scroll methods.
			item.transform.localPosition = new Vector3(nextButtonPos, 0, 0);
			nextButtonPos += 130f;
			sortedPanelArr[orderIdx] = item.gameObject;
			
			// Only the first four slots start visible; rightStudyButton reveals slots 4 and 5.
			if (orderIdx == 4 || orderIdx == 5)
				item.gameObject.SetActive(false);
			else
				item.gameObject.SetActive(true);

			orderIdx++;
		}
		
		// 재정렬된 버튼객체 배열로 변경시킴
		studyBtn01 = sortedPanelArr[0];
		studyBtn02 = sortedPanelArr[1];
		studyBtn03 = sortedPanelArr[2];
		studyBtn04 = sortedPanelArr[3];
		studyBtn05 = sortedPanelArr[4];
		studyBtn06 = sortedPanelArr[5];
	}
	
	void ChapterList()
	{
		_commonfunction.ChapterListGo();
	}
	
	/// <summary>
	/// start the study of the selected button
	/// </summary>
	/// <param name='targetValue'>
	/// Study kind data.
	/// </param>
	void BookSelectStudyStart(string targetValue)
	{
		if(ValueManager.getInstance != null)
		{
			// The study kind is the part of targetValue before the first '_'. Its chapter code is
			// read from kind_chapter_code in the tp4080 response, or empty if missing, and
			// sentence_code is cleared before SentenceSelectClick starts the study.
			string studyKind = targetValue.Split('_')[0].ToString();
			ValueManager.getInstance.hashValue["study_kind"] = studyKind;
			ValueManager.getInstance.hashValues["chapter_code"] = detailData.getObject(studyKind+"_chapter_code", string.Empty).ToString();
			ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
			
			CommonFunction.SentenceSelectClick();
		}
	}
	
	/// <summary>
	/// 학습을 완료한 이후 별점과 랭킹을 표시하는 함수
	/// </summary>
	void setStarCount()
	{
		// The ranking receives the list kept from tp4080.
		RankingList.SendMessage("SetChapterRank", rankDataHolder);
		
		ParentPanel = GameObject.Find("TP407_StarCount");
		Stars = Resources.Load("Prefabs/GameScoreStar") as GameObject;
		
		// Stars from an earlier run are destroyed first, so repeated calls do not stack rows.
		DeleteList();
		
		// starcount defaults to 0, which shows no stars, and becomes StarScore's loop count.
		iTotalStarCount = System.Convert.ToInt32(detailData.getObject("starcount", "0").ToString());
		iStarLoopCount = 0;
		fXposition = 0;
		
		StartCoroutine("StarScore", iTotalStarCount);
	}
	
	/// <summary>
	/// 객체 초기화
	/// </summary>
	void DeleteList()
	{
		if (arrItem != null)
		{
			foreach (GameObject go in arrItem)
			{
				NGUITools.Destroy(go);
			}
		}
	}
	
	/// <summary>
	/// 결과창 아래에 별을 채워 놓는 애니메이션
	/// </summary>
	IEnumerator StarScore(int iCount)
	{
		for (int i = 0; i < iCount; i++) {
			SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
			// Each star is a copy of the GameScoreStar prefab placed under TP407_StarCount, with
			// its sprite switched from _off to _on and its x 75 units past the previous star. For
			// example, three stars land at 0, 75 and 150, and each one is kept in arrItem for
			// DeleteList.
			GameObject starFill = Instantiate(Stars) as GameObject;
			starFill.transform.parent = ParentPanel.transform;
			
			starFill.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);
			
			starFill.transform.localPosition = new Vector3(fXposition, 0, 0);
			starFill.GetComponent<UISprite>().spriteName = starFill.GetComponent<UISprite>().spriteName.Replace("_off", "_on");
			fXposition +=  75f;
			
			starFill.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			
			// Each star shrinks from scale 160 to the prefab's scale over one second, and the next
			// one starts 0.15 seconds later, so the animations overlap.
			iTween.ScaleFrom(starFill, new Vector3(160, 160, 160), 1.0f);
			
			//Add Array
			arrItem.Add(starFill);
			
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	void FriendSelectStart(string member_no) {
		// An empty member number is ignored; any other value is kept for GameStart, which runs
		// after the tp1053 check.
		if (member_no == string.Empty) {
			return;
		}
		
		friend_member_no = member_no;
		GameStartCheck();
	}
	
	void GameStartCheck()
	{
		CommonFunction _commonFunction = new CommonFunction();
		// The battle service type and goods code are stored in ValueManagerBattle's static fields
		// and also sent as the request body.
		ValueManagerBattle.Battle_Service_Type = _commonFunction.SelStudyKindForBattle(ValueManager.getInstance.hashValue["study_kind"].ToString());
		ValueManagerBattle.Battle_Goods_Code = ValueManager.getInstance.hashValue["goods_code"].ToString();
		
		Hashtable ht_input = new Hashtable();
		ht_input.Add("battle_goods_code", ValueManagerBattle.Battle_Goods_Code);
		ht_input.Add("battle_chap_serv_type", ValueManagerBattle.Battle_Service_Type);
		
		StartCoroutine(SendData("tp1053", ht_input));
	}
	
	/// <summary>
	/// WWW Connection
	/// </summary>
	/// <param name='jobId'>
	/// Job identifier.
	/// </param>
	/// <param name='ht_input'>
	/// Ht_input.
	/// </param>
	IEnumerator SendData(string jobId, Hashtable ht_input)
	{
		WWW www = WWWFactory.create(jobId, ht_input);
		WWWRetry retry = new WWWRetry(www, jobId, ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty(www.error)) {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new System.Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		// Success starts the battle; any other code shows the same failure popup, which returns to
		// the main scene.
		if (ht_output["result_code"].ToString() == "0000")
		{
			GameStart();
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
	}
	
	/// <summary>
	/// 학습을 시작하는 함수
	/// </summary>
	void GameStart()
	{
		// The member number QUICKMATCH selects quick matching; any other value is sent as the
		// friend to invite.
		if("QUICKMATCH".Equals(friend_member_no))
		{
			BattleSocketManager.QuickMatch(friend_member_no);
		}else{
			BattleSocketManager.InviteFriends(friend_member_no);
		}
	}
	
	/// <summary>
	/// 스터디 버튼을 인터페이스로 쓰기 위해 설정하는 함수
	/// </summary>
	void sendPosition() {
		// Records the list's current position as the scroll base. TP408_MultiScreen.Start sends
		// this message by name, and the scroll methods below start from these values.
		study_button_pos_x = BookEduList.transform.localPosition.x;
		study_button_pos_y = BookEduList.transform.localPosition.y;
		
		default_pos_x = study_button_pos_x;
		max_pos_x = study_button_pos_x - 240;
	}
	
	/// <summary>
	/// 스터디 버튼을 좌측으로 이동시키는 함수
	/// </summary>
	void leftStudyButton() {
		// Scrolls back one step by moving the list 130 units right and swapping which end of the
		// four-button window shows. For example, from state 2 it shows studyBtn02 again and hides
		// studyBtn06; at state 0 it does nothing.
		if (button_index == 0) {
			return;
		} else {
			study_button_pos_x += 120f;
			if (button_index == 2) {
				studyBtn02.SetActive(true);
				studyBtn06.SetActive(false);
				study_button_pos_x += 10;
				button_index = 1;
			} else if (button_index == 1) {
				studyBtn01.SetActive(true);
				studyBtn05.SetActive(false);
				study_button_pos_x += 10;
				button_index = 0;
			}
			BookEduList.transform.localPosition = new Vector3(study_button_pos_x, study_button_pos_y, -1);
		}
	}
	
	/// <summary>
	/// 스터디 버튼을 우측으로 이동시키는 함수
	/// </summary>
	void rightStudyButton() {
		// Mirrors leftStudyButton by moving 130 units left, hiding the leftmost visible button and
		// revealing the next hidden one. State 0 shows buttons 1 to 4, state 1 shows 2 to 5 and
		// state 2 shows 3 to 6.
		if (button_index == 2) {
			return;
		} else {
			study_button_pos_x -= 120f;
			if (button_index == 0) {
				studyBtn01.SetActive(false);
				studyBtn05.SetActive(true);
				button_index = 1;
				study_button_pos_x -= 10f;
			} else if (button_index == 1) {
				studyBtn02.SetActive(false);
				studyBtn06.SetActive(true);
				button_index = 2;
				study_button_pos_x -= 10f;
			}
			BookEduList.transform.localPosition = new Vector3(study_button_pos_x, study_button_pos_y, -1);
		}
	}
	
	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]{"Controller_Name", "Prefabs/LoadingIndicatorController"}));
	}
	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
	
	void OnDestroy()
	{
		SoundManager.StopNoLoopingSound();
	}
}

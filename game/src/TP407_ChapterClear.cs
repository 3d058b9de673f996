/*
 * Builds the chapter-clear result screen from one tp4070 server response: the ranking list, earned
 * points, per-study progress buttons, and either a ranking-change popup or a star animation. Awake
 * starts the request coroutine. Because that coroutine waits on the network, Start's settingButton
 * has already found the study list by the time SetDataForItems runs. Completed study buttons are
 * moved to the front of study_btn_array, RepositionButton lays the panels out in that order with
 * four visible, and the left/right handlers scroll by one slot. Chapter navigation and scrolling
 * handlers are called by name through SendMessage from the click receivers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

//사전탐험 게임 종료. 관장님결과
public class TP407_ChapterClear : MonoBehaviour
{
	CommonFunction _commonfunction = new CommonFunction();
	
	public GameObject _HighScore;
	public GameObject RankingList;
	
	private Hashtable detailData = new Hashtable();
	private System.Collections.ArrayList rankDataHolder; 
	private GameObject BookEduList;
	
	/// <summary>
	/// An empty code means there is no neighbouring chapter in that direction.
	/// </summary>
	private string prev_chapter_code = string.Empty, next_chapter_code = string.Empty;
	private string friend_member_no = string.Empty;
	
	private Hashtable rankingMyInfo = null;				// nullチェックしてから利用
	private Hashtable rankingBeforeInfo = null;			// nullチェックしてから利用
	private float fXposition;
	private ArrayList arrItem;
	
	private int iStarLoopCount ;
	private int iTotalStarCount;
	
	private GameObject ParentPanel ;
	private GameObject Stars ;
	/// <summary>
	/// Display order of the study panels, as indices into panelArr. SetDataForItems moves completed
	/// studies to the front, and RepositionButton places the panels in this order.
	/// </summary>
	private int[] study_btn_array = new int[]{ 0,1,2,3,4,5 };
	private GameObject studyBtn01,studyBtn02,studyBtn03,studyBtn04,studyBtn05,studyBtn06;
	
	private UIPanel[] panelArr;
	private ArrayList panelList = new ArrayList();
	
	/// <summary>
	/// Current position of BookEduList. The scroll handlers shift it by 130 per step, and
	/// sendPosition seeds it from the list's actual position.
	/// </summary>
	private float study_button_pos_x=0,study_button_pos_y=0;
	
	private float default_pos_x;
	private float max_pos_x;
	
	private int button_index = 0;  // default_pos_x:0, 1 : default_pos_x+120, 2 : max_pos_x
	
	void Awake(){
		_HighScore.SetActive(false);
		getDataStart();
		// The aspect ratio picks where the high-score effect sits: above 4:3 up to 3:2 uses x 2.5,
		// 4:3 or narrower uses x 2.0, and wider screens keep the scene position.
		float resolution = (float)Screen.width/(float)Screen.height;
		if( resolution > 1.3333334F && resolution <= 1.5F ){
			_HighScore.transform.localPosition = new Vector3(2.5f,1.5f,-4.0f);
		}
		if( resolution <= 1.3333334F ){ // ipad
			_HighScore.transform.localPosition = new Vector3(2.0f,1.5f,-4.0f);
		}
	}

	// Use this for initialization
	void Start ()
	{
		CommonFunction.BGMPlayStart();		
		
		settingButton();
		
	}
	
	private void settingButton(){
		BookEduList = GameObject.Find("ChapterClearBookEduList");
		
		// Passing true includes inactive panels, so panelArr keeps every panel that
		// study_btn_array indexes.
		panelArr = BookEduList.GetComponentsInChildren<UIPanel>(true);
		
		studyBtn01 = BookEduList.transform.FindChild("TP300_btn_voca").gameObject;
		studyBtn02 = BookEduList.transform.FindChild("TP300_btn_svoca").gameObject;
		studyBtn03 = BookEduList.transform.FindChild("TP300_btn_gram").gameObject;
		studyBtn04 = BookEduList.transform.FindChild("TP300_btn_speak").gameObject;
		studyBtn05 = BookEduList.transform.FindChild("TP300_btn_lc").gameObject;
		studyBtn06 = BookEduList.transform.FindChild("TP300_btn_dic").gameObject;
	}
	
	void getDataStart(){
		StartCoroutine("initSceneData");
	}

	IEnumerator initSceneData() // tp4070
	{
		// Started by name so it can be matched by StopIndicator. A failed request stops the
		// indicator before throwing.
		StartCoroutine("StartIndicator");
		
		string sel_goods_code=string.Empty;
		string sel_chapter_code=string.Empty;
		string chap_serv_type=string.Empty;
		// Without a ValueManager, the request is sent with empty codes.
		if(ValueManager.getInstance != null){
			sel_goods_code=ValueManager.getInstance.hashValue["goods_code"].ToString();
			sel_chapter_code=ValueManager.getInstance.hashValue["chapter_code"].ToString();
			chap_serv_type = _commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString());
		}
		
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code", sel_goods_code);
		ht_input.Add("chapter_code", sel_chapter_code);
		ht_input.Add("chap_serv_type", chap_serv_type);
		
		var www = WWWFactory.create("tp4070", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4070", ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		// The response is read from retry.WWW after isResult finishes.
		www = retry.WWW;

		if( !string.IsNullOrEmpty(www.error) ) {
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// Throwing ends this coroutine, so nothing below runs and the screen receives no data.
			throw new Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		// A missing "list" sends an empty ArrayList to the ranking list.
		rankDataHolder = ExtensionMethods.getObject( ht_output, "list", new ArrayList() ) as ArrayList;
		RankingList.SendMessage("SetChapterRank", rankDataHolder);
		
		// Both ranking tables stay null when their keys are absent. SetDataForItems uses that to
		// choose between the popup and the stars.
		if(ht_output["before_info"]!=null){
			rankingBeforeInfo = ExtensionMethods.get<Hashtable>( ht_output, "before_info", new Hashtable() );
		}
		if(ht_output["my_info"]!=null){
			rankingMyInfo = ExtensionMethods.get<Hashtable>( ht_output, "my_info", new Hashtable() );
		}
	
		StartCoroutine("StopIndicator");
		// This must follow the ranking assignments above, because SetDataForItems decides popup or
		// stars from them.
		SetDataForItems(ht_output); // 실제 데이터를 화면에 출력
		
		if(ht_output["chapter_info"] != null){
			// SendMessage to this GameObject reaches the private SetDataChapterInfo by name.
			SendMessage("SetDataChapterInfo", ht_output["chapter_info"]);
		}
	}
	
	/// <summary>
	/// A null or empty code leaves the field empty, and an empty previous code disables both the
	/// sprite and the panel of btn_prev. ChapterNext treats an empty next code as the end of the
	/// chapters.
	/// </summary>
	private void SetDataChapterInfo(Hashtable ht){
		//이전, 다음 테마 받아오기
		prev_chapter_code = string.Empty;
		if(ht["prev_chapter_code"] != null && ht["prev_chapter_code"].ToString() != string.Empty){
			prev_chapter_code = ht["prev_chapter_code"].ToString();
		}
		
		next_chapter_code = string.Empty;
		if(ht["next_chapter_code"] != null && ht["next_chapter_code"].ToString() != string.Empty){
			next_chapter_code = ht["next_chapter_code"].ToString();
		}
		
		if(prev_chapter_code == string.Empty)
		{
			ExtensionFunction.DisableButtonSprite(GameObject.Find("btn_prev").GetComponent<UIButton>());
			GameObject.Find("btn_prev").GetComponent<UIPanel>().enabled = false;
		}
		else{
			ExtensionFunction.EnableButtonSprite(GameObject.Find("btn_prev").GetComponent<UIButton>());
			GameObject.Find("btn_prev").GetComponent<UIPanel>().enabled = true;
		}
	}
	
	void SetDataForItems(Hashtable list){
		detailData = list;
		
		float addScore = 0;
		// The float returned by NumberToString is used as an x offset, so the label sits at the
		// sprite's x + 25 + that value.
		addScore = GameObject.Find("MemberPlusScore").GetComponent<CommonNumberToSprite>().NumberToString(ExtensionMethods.getObject( detailData,"plus_point","0").ToString(), string.Empty);
		
		GameObject.Find("MemberPlusScore").transform.localPosition = new Vector3(GameObject.Find("Sprite_plus_point").transform.localPosition.x + 25 + addScore, Vector3.one.y, -1);
		
		addScore = GameObject.Find("MemberPointScore").GetComponent<CommonNumberToSprite>().NumberToString(ExtensionMethods.getObject( detailData,"add_point","0").ToString(), string.Empty);
		GameObject.Find("MemberPointScore").transform.localPosition = new Vector3(GameObject.Find("Sprite_point").transform.localPosition.x + 25 + addScore, Vector3.one.y, -1);
		
		addScore = GameObject.Find("TotalScore").GetComponent<CommonNumberToSprite>().NumberToString(ExtensionMethods.getObject( detailData,"score_sum","0").ToString(), string.Empty);
		
		string study_kind = string.Empty;
		// Inactive buttons are included. Loop index i is also passed to swapArray as a panel
		// position.
		UIButton[] btnArr = BookEduList.GetComponentsInChildren<UIButton>(true);
		int j = 0;
		int tempIndex = 0;
		for (var i=0; i<btnArr.Length; i++)
		{
			UISprite[] widgets = btnArr[i].GetComponentsInChildren<UISprite>(true);
			// The study kind is the third '_'-separated part of the parent's name, for example
			// "x_y_gram" gives "gram". It prefixes the _proc, _yn and _chapter_code keys.
			study_kind = btnArr[i].transform.parent.name.Split('_')[2].ToString();
			// A missing progress key defaults to "1/1", which counts as complete when the study is
			// enabled.
			string[] study_proc =  ExtensionMethods.getObject( detailData,study_kind+"_proc","1/1").ToString().Split('/');

			btnArr[i].transform.parent.Find("txt_count").GetComponent<UILabel>().text = ExtensionMethods.getObject( detailData,study_kind+"_proc","1/1").ToString();
			
			if (ExtensionMethods.getObject( detailData,study_kind+"_yn","N").ToString() == "Y")
			{
				ExtensionFunction.EnableButtonSprite(btnArr[i]);	
				// "3/3" counts as complete. "2/3" does not, and neither does "0/0" because the
				// total must be above zero. Only complete studies show the button's second sprite.
				if( int.Parse(study_proc[0].ToString()) == int.Parse(study_proc[1].ToString()) && int.Parse(study_proc[1].ToString()) > 0 )
				{
					widgets[1].enabled = true;
					// j is the number of completed studies found so far, so the completed study
					// takes slot j.
					tempIndex = study_btn_array[j];
					swapArray(tempIndex, j, i);
					j++;
				}else{
					widgets[1].enabled = false;
				}
				
			}else{
				ExtensionFunction.DisableButtonSprite(btnArr[i]);	
				widgets[1].enabled = false;
			}
		}
		// Both ranking tables present and non-empty means the ranking-change popup is shown
		// instead of the stars. Otherwise the stars are shown.
		if(rankingBeforeInfo != null && rankingMyInfo != null && rankingMyInfo.Count > 0 && rankingBeforeInfo.Count > 0){	// 학습중만족도 팝업에서 이 게임이 실행되면 호출되지 않도록
			RankingChange();
		}else{
			setStarCount();
		}
		// The layout runs after every swap so that it sees the final order.
		RepositionButton();
	}
	
	/// <summary>
	/// Puts currentIndex in slot btnIndex, moves the value displaced from slot btnIndex into slot
	/// currentIndex, then sorts the slots after btnIndex in ascending order. Example from
	/// {0,1,2,3,4,5}: completing 2 at slot 0 gives {2,0,1,3,4,5}, then completing 4 at slot 1 gives
	/// {2,4,0,1,3,5}. Because j never exceeds i, the swap only touches slots at or after btnIndex.
	/// </summary>
	private void swapArray(int tempIndex, int btnIndex, int currentIndex){
		study_btn_array[btnIndex] = currentIndex;
		study_btn_array[currentIndex] = tempIndex;
		
		int tempIndex2 = 0;
		for (int i=btnIndex+1; i<study_btn_array.Length; i++)
		{
			for (int j=i+1; j<study_btn_array.Length; j++)
			{
				if( study_btn_array[i] > study_btn_array[j] )
				{
					tempIndex2 = study_btn_array[i];
					study_btn_array[i] = study_btn_array[j];
					study_btn_array[j] = tempIndex2;
					
				}
			}
		}
	}
	
	private void RankingChange(){
		if(rankingBeforeInfo != null && rankingMyInfo != null && rankingMyInfo.Count > 0 && rankingBeforeInfo.Count > 0) {
			// The popup controller is created from Resources before its Instance is used.
			Instantiate(Resources.Load("Prefabs/RankingChangeController"));
			RankingChangeController.Instance.RankingChangeFadeIn(rankingMyInfo, rankingBeforeInfo);
		}
	}
	
	//panel
	private void RepositionButton()
	{
		// Panels are collected in display order.
		foreach(int panelIndex in study_btn_array){
			panelList.Add(panelArr[panelIndex]);
		}
		int i = 0;
		float j = 0;
		GameObject[] temp = new GameObject[panelArr.Length];
		foreach ( UIPanel item in panelList )
		{
			// Panels are spaced 130 apart: 0, 130, 260, and so on.
			item.transform.localPosition = new Vector3(j,0,0);
			j += 130;
			temp[i] = item.gameObject;
			// Slots 4 and 5 start hidden, leaving four visible. The scroll handlers bring them in.
			if(i == 4 || i == 5){
				item.gameObject.SetActive(false);
			}else{
				item.gameObject.SetActive(true);
			}
			i++;
		}
		
		// From here on, studyBtn01 to studyBtn06 hold display slots 0 to 5 rather than the buttons
		// found by name in settingButton. The scroll handlers depend on that slot order.
		studyBtn01 = temp[0];	//단어
		studyBtn02 = temp[1];	//문장
		studyBtn03 = temp[2];	//문법
		studyBtn04 = temp[3];	//구문
		studyBtn05 = temp[4];	//듣기
		studyBtn06 = temp[5];	//사전
	}
	
	
	private void ChapterPrev()
	{
		// Writes the neighbouring chapter code into ValueManager and clears sentence_code before
		// SentenceGameGo, so the game starts from the chapter's beginning.
		if(prev_chapter_code != string.Empty)
		{
			if(ValueManager.getInstance != null){
				ValueManager.getInstance.hashValue["chapter_code"] = prev_chapter_code;
				ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
				_commonfunction.SentenceGameGo(); 
			}
		}
	}
	private void ChapterNext()
	{
		if(next_chapter_code != string.Empty)
		{
			if(ValueManager.getInstance != null){
				ValueManager.getInstance.hashValue["chapter_code"] = next_chapter_code;
				ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
				_commonfunction.SentenceGameGo(); 
			}
		}else{
			// With no next chapter, SentenceClearGo runs instead of starting another chapter.
			_commonfunction.SentenceClearGo();	//엔딩 신 이동 체크
		}
	}
	
	private void ChapterList()
	{
		_commonfunction.ChapterListGo();
	}
	
	void BookSelectStudyStart(string targetValue)
	{
		if(ValueManager.getInstance != null){
			// The study kind is the part before the first '_', for example "gram_btn" gives
			// "gram". The chapter code comes from the tp4070 response key kind + "_chapter_code",
			// which defaults to empty.
			string studykind = targetValue.Split('_')[0].ToString();
			ValueManager.getInstance.hashValue["study_kind"] = studykind;
			ValueManager.getInstance.hashValues["chapter_code"] = ExtensionMethods.getObject( detailData,studykind+"_chapter_code",string.Empty).ToString();
			ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
			CommonFunction.SentenceSelectClick();
		}
	}
	
	
	// 게임결과 별 애니
	void setStarCount()
	{
		ParentPanel = GameObject.Find("TP407_StarCount") ; 
		Stars = Resources.Load("Prefabs/GameScoreStar") as GameObject;

		// Destroys the stars from an earlier run. arrItem is null the first time, so nothing is
		// removed.
		DeleteList() ; // 갯수만큼 뿌려주기 전에 배열을 모두 삭제
			
		arrItem = new ArrayList() ;

		// A missing starcount gives 0, so no stars are drawn and only the clap sound plays. A
		// non-numeric value makes Convert.ToInt32 throw.
		iTotalStarCount = System.Convert.ToInt32(ExtensionMethods.getObject( detailData,"starcount","0").ToString());
		iStarLoopCount = 0;
		fXposition = 0;
		
		StartCoroutine("StarScore", iTotalStarCount) ;

	}
	
	void DeleteList()
	{
		if(arrItem != null)
		{
			foreach( GameObject obj in arrItem )
			{
				NGUITools.Destroy(obj) ;
			}
		}
	}
	
	
	/// <summary>
	/// Adds one star per step, 75 apart and 0.15 s apart, so 3 stars sit at x 0, 75 and 150. Each
	/// star's sprite name has "_off" switched to "_on", and it scales in from 160 over one second.
	/// </summary>
	IEnumerator StarScore(int iCount)
	{
		for( int i = 0; i < iCount ; i++)
		{
			SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
				
			GameObject starFill = GameObject.Instantiate(Stars) as GameObject;
			starFill.transform.parent = ParentPanel.transform;
			starFill.transform.localScale = new Vector3(Stars.transform.localScale.x, Stars.transform.localScale.y, Stars.transform.localScale.z);
			
			starFill.transform.localPosition = new Vector3(fXposition, 0 , 0);
			starFill.GetComponent<UISprite>().spriteName = starFill.GetComponent<UISprite>().spriteName.Replace("_off", "_on");
			fXposition += 75 ;
			starFill.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			
			iTween.ScaleFrom(starFill, new Vector3(160, 160, 160), 1f);

			arrItem.Add(starFill);
			
			yield return new WaitForSeconds(.15F);
		}
		
		//짝,짝,짝!
		SoundManager.PlaySound(Sound.EFF_STU_CLR_CHP);
		
		//'신기록 기록을 경신하면 신기록 효과를 출력합니다.
		if( ExtensionMethods.getObject( detailData, "high_score_yn" , "N").ToString() == "Y" )
		{
			StartCoroutine("HighScoreEffect");
		}
	}
	
	/// <summary>
	/// Shows the high-score object for two seconds, then hides it again.
	/// </summary>
	IEnumerator HighScoreEffect(){
		SoundManager.PlaySound(Sound.EFF_STU_CLR_STO);
		_HighScore.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		_HighScore.SetActive(false);
	}
	
	private void StartIndicator() {
        LoadingManager.IndicatorStart( LoadingManager.Hash( "Controller_Name", "Prefabs/LoadingIndicatorController") );
    }
    
    private void StopIndicator() {
        LoadingManager.IndicatorStop();
    }
	
	void OnDestroy(){
		// Hides the effect if it is still showing and stops non-looping sounds, so neither
		// outlives the scene.
		if(_HighScore != null) {
			_HighScore.SetActive(false) ;
		}
		
		SoundManager.StopNoLoopingSound();
	}
	
	private void FriendSelectStart(string member_no)
	{
		// An empty member number is ignored, and no battle check is sent.
		if(member_no == string.Empty){
			return;		
		}
		friend_member_no = member_no;
		GameStartCheck();
	}
	
	//대결 게임 시작 가능 체크
	private void GameStartCheck()
	{	
		CommonFunction _commonfunction = new CommonFunction();
		
		// Stores the battle service type and goods code in ValueManagerBattle, then sends them as
		// the tp1053 request.
		ValueManagerBattle.Battle_Service_Type = _commonfunction.SelStudyKindForBattle(ValueManager.getInstance.hashValue["study_kind"].ToString());
		ValueManagerBattle.Battle_Goods_Code = ValueManager.getInstance.hashValue["goods_code"].ToString();

		Hashtable ht_input = new Hashtable();
		ht_input.Add("battle_goods_code", ValueManagerBattle.Battle_Goods_Code);
		ht_input.Add("battle_chap_serv_type", ValueManagerBattle.Battle_Service_Type);
		
		StartCoroutine(SendData("tp1053", ht_input));
	}
	
	private IEnumerator SendData(string jobId, Hashtable ht_input)
	{

		var www = WWWFactory.create(jobId, ht_input);
		WWWRetry retry = new WWWRetry(www, jobId, ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if( !string.IsNullOrEmpty(www.error) ) {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		// 게임 시작 하면 됨
		if(ht_output["result_code"].ToString() == "0000"){
			GameStart();
		}else{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
	}
	
	private void GameStart(){
		// The value "QUICKMATCH" in friend_member_no selects a quick match. Any other value is
		// treated as a friend to invite.
		if("QUICKMATCH".Equals(friend_member_no)) {
            BattleSocketManager.QuickMatch(friend_member_no);
        } else {
            BattleSocketManager.InviteFriends(friend_member_no);
        } 
	}
	
	
	/// <summary>
	/// Seeds the scroll position from BookEduList's current local position.
	/// </summary>
	private void sendPosition(){
		study_button_pos_x = BookEduList.transform.localPosition.x;
		study_button_pos_y = BookEduList.transform.localPosition.y;
		
		default_pos_x = study_button_pos_x;
		max_pos_x = study_button_pos_x - 240f;
	}
	
	/// <summary>
	/// button_index 0 is the leftmost state. Each step moves the list 130 right and undoes one
	/// swap, for example from 2: show slot 1, hide slot 5, index becomes 1.
	/// </summary>
	private void leftStudyButton(){
		if(button_index == 0){
			return;
		}
		
		study_button_pos_x += 120f;
		
		if( button_index == 2){			//svoca
			studyBtn02.SetActive(true);
			studyBtn06.SetActive(false);
			study_button_pos_x += 10f;
			button_index = 1;
		}else if( button_index == 1 ){	//word
			studyBtn01.SetActive(true);
			studyBtn05.SetActive(false);
			study_button_pos_x += 10f;
			button_index = 0;
		}
		
		BookEduList.transform.localPosition = new Vector3(study_button_pos_x, study_button_pos_y, -1 );
	}
	
	/// <summary>
	/// Mirror of leftStudyButton. From 0 it hides slot 0, shows slot 4 and moves 130 left. From 1
	/// it hides slot 1 and shows slot 5. At 2 it does nothing.
	/// </summary>
	private void rightStudyButton(){
		if(button_index == 2){
			return;
		}
		
		study_button_pos_x -= 120f;
		
		if( button_index == 0){			//listen
			studyBtn01.SetActive(false);
			studyBtn05.SetActive(true);
			button_index = 1;
			study_button_pos_x -= 10f;
		}else if( button_index == 1){	//dictionary
			studyBtn02.SetActive(false);
			studyBtn06.SetActive(true);
			button_index = 2;
			study_button_pos_x -= 10f;
		}
		
		BookEduList.transform.localPosition = new Vector3(study_button_pos_x, study_button_pos_y, -1 );
	}
}

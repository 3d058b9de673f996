/*
 * Shows the chapter list for one study kind and lets the user switch kinds with tab buttons. Start
 * resumes background music, reads the enabled study kinds into studyArr and calls getSentenceList,
 * which picks the kind, updates the tabs, clears old grid items, then hands "mov" to getMovieList
 * via SendMessage and runs initSceneData for the rest. initSceneData fetches the chapter list and,
 * by kind and login type, starts one of four builders: voca and svoca instantiate one prefab per
 * chapter, the others mark chapters and sentences and pass the list to a ListView. Chapter state
 * in the data is "Y", "N", "Z" (next to study) or "O" (opened), and the fields cnt, totalCount,
 * completeCount, chapterNum and scrollIdx carry state between these steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class TP406_ChapterList : MonoBehaviour {
	public GameObject TP406_ScrollPanel;
	public GameObject TP406_ScrollPanel_Other;
	public GameObject TP406_ScrollPanel_Scroll;
	public GameObject TP406_ScrollPanel_Other_Scroll;
	
	private GameObject panelForGrid;
	private Vector3 panelPosition;
	private Vector4 panelClippingRange;
	private GameObject PrefabItem;
	
	private GameObject TP406_SentenceMainGrid;
	private GameObject TP406_ChapterSub;
	
	/// <summary>
	/// Vertical offset for the next item placed by setSentenceDataGuest, lowered after each item.
	/// </summary>
	private float posy = 0;
	/// <summary>
	/// 1-based running item number turned into two digit sprites by getNumber; each builder resets
	/// it to 1.
	/// </summary>
	private int cnt = 1;
	private ArrayList studyArr;
	
	/// <summary>
	/// Fixed tab order; getSentenceList indexes btns[i] for every entry, so
	/// TP406_EducationTabButtons needs at least seven UIButton children.
	/// </summary>
	string[] menuArr = {"voca", "gram", "speak", "lc", "dic", "svoca", "mov"};
	
	string selStudy = string.Empty;
	
	string goods_name = string.Empty;
	
	/// <summary>
	/// Comma-separated chapter numbers or "all", taken from chapt_open; each entry other than "all"
	/// is parsed with int.Parse.
	/// </summary>
	string openChapter = "1";
	
	string voca_chapter_code = string.Empty;
	string gram_chapter_code = string.Empty;
	string speak_chapter_code = string.Empty;
	string lc_chapter_code = string.Empty;
	string dic_chapter_code = string.Empty;
	string svoca_chapter_code = string.Empty;
	
	string chap_code = string.Empty;
	
	int totalCount = 0;
	int completeCount = 0;
	/// <summary>
	/// After a marking loop this is the chapter count plus one, and setScrollBarPos divides by it.
	/// </summary>
	int chapterNum = 1;
	
	bool sentenceFlag = false;
	bool openSentenceFlag = false;
	
	private CommonFunction _commonFunction = new CommonFunction();
	
	/// <summary>
	/// 1-based chapter index that setScrollBarPos scrolls to.
	/// </summary>
	int scrollIdx = 1;
	
	UIScrollBar ScrollBarPos;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
	}
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start() {
		bgmCheck();
		// Both scrollbars stay hidden until a builder turns on the pair that matches its panel.
		TP406_ScrollPanel_Scroll.SetActive(false);
		TP406_ScrollPanel_Other_Scroll.SetActive(false);
		
		TP406_SentenceMainGrid = Resources.Load("Prefabs/TP406_SentenceMainGrid_New") as GameObject;
		TP406_ChapterSub = Resources.Load("Prefabs/TP406_ChapterSub") as GameObject;
		
		ScrollBarPos = TP406_ScrollPanel_Scroll.GetComponent<UIScrollBar>();
		
		panelForGrid = TP406_ScrollPanel;
		// Initial position and clip range are kept so getSentenceList can put the panel back on
		// every tab switch.
		panelPosition = panelForGrid.transform.localPosition;
		panelClippingRange = panelForGrid.GetComponent<UIPanel>().clipRange;
		
		// Must run before getSentenceList, which reads studyArr.
		string study_kind = settingStudy();
		
		// With only the movie kind enabled, the close button label is set to "Y".
		if(studyArr.Count == 1 && studyArr[0].ToString().Equals("mov")){
			GameObject.Find("TP_Common_btn_close_screen/txt_video_yn").GetComponent<UILabel>().text = "Y";
		}
		getSentenceList(study_kind);
	}
	
	private void bgmCheck()
	{
		bool isP = true;
		AudioSource[] audioSources = SoundManager.Instance.GetComponents<AudioSource>();
		foreach (AudioSource audioSource in audioSources)
		{
			// isP turns false if any looping source on the SoundManager object is stopped;
			// non-looping sources are ignored, and with no sources nothing is restarted.
			if (audioSource.loop && !audioSource.isPlaying)
			{
				isP = false;
			}
		}
		
		if (!isP) {
			var StoredSoundName = PlayerPrefs.GetString("StoredSoundName");
			if (!string.IsNullOrEmpty(StoredSoundName)) {
				// Looks up the sound saved by name in PlayerPrefs; if the entry is not an
				// AudioSource the cast gives null and nothing plays.
				var item = SoundManager.StoredAudioSource[StoredSoundName] as AudioSource;
				if (item != null) {
					item.Play();
				}
			} else {
				// 백그라운드 사운드가 없다면.
				SoundManager.PlayBGSoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
			}
		}
	}

	/// <summary>
	/// Returns the requested kind and fills studyArr in menuArr order; every listed hashValue key
	/// must be present because ToString is called on each value. Without ValueManager all seven
	/// kinds are enabled and "voca" is returned.
	/// </summary>
	private string settingStudy(){
		studyArr = new ArrayList();
		string btn_type = "voca";
		
		if(ValueManager.getInstance != null){
				btn_type = ValueManager.getInstance.hashValue["study_kind"].ToString();
			goods_name = ValueManager.getInstance.hashValue["goods_name"].ToString();
			
			if(ValueManager.getInstance.hashValue["voca_yn"].ToString() == "Y"){
				studyArr.Add("voca");
			}
			if(ValueManager.getInstance.hashValue["gram_yn"].ToString() == "Y"){
				studyArr.Add("gram");
			}
			if(ValueManager.getInstance.hashValue["speak_yn"].ToString() == "Y"){
				studyArr.Add("speak");
			}
			if(ValueManager.getInstance.hashValue["lc_yn"].ToString() == "Y"){
				studyArr.Add("lc");
			}
			if(ValueManager.getInstance.hashValue["dic_yn"].ToString() == "Y"){
				studyArr.Add("dic");
			}
			if(ValueManager.getInstance.hashValue["svoca_yn"].ToString() == "Y"){
				studyArr.Add("svoca");
			}
			if(ValueManager.getInstance.hashValue["mov_yn"].ToString() == "Y"){
				studyArr.Add("mov");
			}
			
		} else {
			studyArr.Add("voca");
			studyArr.Add("gram");
			studyArr.Add("speak");
			studyArr.Add("lc");
			studyArr.Add("dic");
			studyArr.Add("svoca");
			studyArr.Add("mov");
		}
		
		return btn_type;
	}
	
	private void getSentenceList(string selBtn){
		StopCoroutine("setScrollBarPos");
		UIButton[] btns = GameObject.Find("TP406_EducationTabButtons").GetComponentsInChildren<UIButton>();
		
		bool isSel = false;
		
		selStudy = string.Empty;
		// The requested kind is kept only if it is enabled; otherwise selStudy stays empty for the
		// fallback below.
		for(int i = 0 ; i < studyArr.Count ; i++){
			if(selBtn == studyArr[i].ToString() && isSel == false){
				selStudy = selBtn;
				isSel = true;
			}
		}
		
		// Every tab starts disabled, and when no kind was kept the first menuArr kind found in
		// studyArr wins. Example: request "voca" with studyArr {gram, lc} gives selStudy "gram";
		// an empty studyArr leaves it empty.
		for(int i = 0 ; i < menuArr.Length ; i++){
			BoxCollider btncol = btns[i].GetComponent<BoxCollider>();
			btns[i].DisableButtonSprite();
			btncol.enabled = false;
			
			if(selStudy == string.Empty){
				for(int j = 0 ; j < studyArr.Count ; j++){
					if(studyArr[j].ToString() == menuArr[i].ToString() && isSel == false){
						selStudy = studyArr[j].ToString();
						isSel = true;
					}
				}
			}
		}
		
		for(int i = 0 ; i < btns.Length ; i++){
			// The third '_'-separated part of each button name is compared to study kinds, so
			// every name needs at least three parts.
			string[] btn_name = btns[i].name.Split(new char[] {'_'});
			UISprite[] sprs = btns[i].GetComponentsInChildren<UISprite>();
			BoxCollider btncol = btns[i].GetComponent<BoxCollider>();
			
			// The selected tab shows its "_on" sprite but its collider is off so it cannot be
			// clicked again; other tabs get "_off" and are clickable only when their kind is in
			// studyArr.
			if(btn_name[2].Equals(selStudy)){
				sprs[0].spriteName = sprs[0].spriteName.Replace("_off", "_on");
				btns[i].EnableButtonSprite();
				btncol.enabled = false;
				
			} else {
				sprs[0].spriteName = sprs[0].spriteName.Replace("_on", "_off");
				for(int j = 0 ; j < studyArr.Count ; j++){
					if(studyArr[j].ToString().Equals(btn_name[2])){
						btns[i].EnableButtonSprite();
						btncol.enabled = true;
					}
				}
			}
		}

		GameObject.Find("txt_Study_Title").GetComponent<UILabel>().text = goods_name;
		
		// Removes the chapter items built for the previous tab before loading new data.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("TP406_SentenceMainGrid");
		
		foreach (GameObject tobj in obj)
		{
			GameObject.Destroy(tobj.gameObject);
		}
		
		// Scroll value, panel position and clip range are reset so the new list starts at the top.
		ScrollBarPos.scrollValue = 0;
		
		panelForGrid.transform.localPosition = panelPosition;
		panelForGrid.GetComponent<UIPanel>().clipRange = panelClippingRange;
		
		if(selStudy == "mov"){
			GameObject.FindGameObjectWithTag("RootChapterList").SendMessage("getMovieList");
		} else {
			StartCoroutine("initSceneData");
		}
	}
	
	private IEnumerator initSceneData() {
		StartIndicator();
		
		// Default request name, used when selStudy matches none of the kinds below.
		string tpNum = "tp4000";
		
		string goods_code = "P000001012";
		
		if(ValueManager.getInstance != null){
			goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();	
			// Writes the chosen kind back so it is remembered in ValueManager.
			ValueManager.getInstance.hashValue["study_kind"] = selStudy;
		}
		
		// Builders add to these counters, so they start from zero on each load.
		totalCount = 0;
		completeCount = 0;
		
		if(selStudy == "voca"){
			tpNum = "tp4003";
		} else if(selStudy == "gram"){
			tpNum = "tp4009";
		} else if(selStudy == "speak"){
			tpNum = "tp4000";
		} else if(selStudy == "lc"){
			tpNum = "tp4015";
		} else if(selStudy == "dic"){
			tpNum = "tp4006";
		} else if(selStudy == "svoca"){
			tpNum = "tp4017";
		}
		
		Hashtable ht_input  = new Hashtable();
		ht_input.Add("goods_code", goods_code);
		WWW www = WWWFactory.create(tpNum, ht_input);
		WWWRetry retry = new WWWRetry (www, tpNum, ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		// The retry wrapper holds the final request, so the result is read from it, not from the
		// first one.
		www = retry.WWW;
		
		// On a network error the popup's OK calls NetworkOKPressed, and the throw ends the
		// coroutine before StopIndicator runs.
		if (!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		// Only "0000" counts as success; other codes show the failure popup.
		if(ht_output.getObject("result_code", string.Empty).Equals("0000")){
			
			voca_chapter_code = ht_output.getObject("voca_chapter_code", string.Empty).ToString();
			gram_chapter_code = ht_output.getObject("gram_chapter_code", string.Empty).ToString();
			speak_chapter_code = ht_output.getObject("speak_chapter_code", string.Empty).ToString();
			lc_chapter_code = ht_output.getObject("lc_chapter_code", string.Empty).ToString();
			dic_chapter_code = ht_output.getObject("dic_chapter_code", string.Empty).ToString();
			svoca_chapter_code = ht_output.getObject("svoca_chapter_code", string.Empty).ToString();
			
			if(selStudy == "voca"){
				chap_code = voca_chapter_code;
			} else if(selStudy == "gram"){
				chap_code = gram_chapter_code;
			} else if(selStudy == "speak"){
				chap_code = speak_chapter_code;
			} else if(selStudy == "lc"){
				chap_code = lc_chapter_code;
			} else if(selStudy == "dic"){
				chap_code = dic_chapter_code;
			} else if(selStudy == "svoca"){
				chap_code = svoca_chapter_code;
			} 
			
			// Missing chapt_open opens chapter 1.
			openChapter = ht_output.getObject("chapt_open", "1").ToString();
			if(PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal")){
				if(selStudy == "voca" || selStudy == "svoca"){
					// Waiting on the builder keeps the indicator up until the list is built.
					yield return StartCoroutine("SetDataChapterForItems", ht_output["list"]);
				} else {
					yield return StartCoroutine("SetDataForItems", ht_output["list"]);
				}
			} else {
				if(selStudy == "voca" || selStudy == "svoca"){
					yield return StartCoroutine("SetDataChapterForItemsGuest", ht_output["list"]);
				} else {
					yield return StartCoroutine("SetDataForItemsGuest", ht_output["list"]);
				}
			}
			
			
		} else {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
		
		StopIndicator();
	}
	
	private IEnumerator SetDataChapterForItems(IList list) {
		
		TP406_ScrollPanel.SetActive(false);
		TP406_ScrollPanel_Scroll.SetActive(false);
		TP406_ScrollPanel_Other.SetActive(true);
		TP406_ScrollPanel_Other_Scroll.SetActive(true);
		
		string[] openChapterArr = openChapter.Split(new char[] {','});
		
		cnt = 1;
		posy = 0f;
		
		bool flag = false;
		chapterNum = 1;
		string complete = string.Empty;
		// First pass marks state: the first "N" chapter and any "N" right after a "Y" chapter
		// become "Z", then chapters listed in openChapter (or all, for "all") become "O". Example:
		// Y,N,N with chapt_open "3" ends as Y,Z,O.
		foreach (Hashtable ht in list){
			if(ht["complete_yn"].ToString() == "N" && flag == false){
				ht["complete_yn"] = "Z";
				flag = true;
			}
			
			if(ht["complete_yn"].ToString() == "N" && complete == "Y"){
				ht["complete_yn"] = "Z";
			}
			
			for(int i = 0 ; i < openChapterArr.Length ; i++){
				if(openChapter.ToLower() == "all".ToLower()){
		    		ht["complete_yn"] = "O";
				} else if(chapterNum == int.Parse(openChapterArr[i].ToString())){
					ht["complete_yn"] = "O";
				}
			}
			// The final state of this chapter decides whether the next "N" follows a "Y".
			complete = ht["complete_yn"].ToString();
			chapterNum ++;
		}

	    foreach (Hashtable ht in list) {
	    	GameObject item = Instantiate(TP406_SentenceMainGrid) as GameObject;
			
			item.transform.parent = TP406_ScrollPanel_Other.transform.FindChild("TP406_ScrollPanel_Chapter_Grid_Other").transform;
			item.transform.localScale = Vector3.one;
			item.name = ht["chapter_code"].ToString();
			
			item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel> ().text = ht["chapter_no"].ToString();
			
			UISprite[] starcnt = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => item.gameObject.name).ToArray();
			for(int i = 0 ; i < starcnt.Length ; i++){
				// Lights the first chapter_starcount stars; a count of 2 turns on indices 0 and 1.
				if(i < float.Parse(ht["chapter_starcount"].ToString())){
					starcnt[i].spriteName = starcnt[i].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			// The chapter-only view drops the sentence grid and its divider line.
			Destroy(item.transform.Find("TP406_SubGrid").gameObject);
			Destroy(item.transform.Find("TP300_Img_viewbooktitle_line").gameObject);
			
			UISprite[] spritelock = item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>();
			BoxCollider bc = (item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponent<BoxCollider>() as BoxCollider);
			UIButtonScale chap = (item.transform.Find("TP406_ChapterMain").Find("chaptermain").GetComponent<UIButtonScale>() as UIButtonScale);
			
			// Only "N" chapters are locked; "Y", "Z" and "O" all add to completeCount, so Y,Z,O
			// shows "3/3".
			if(ht["complete_yn"].ToString() == "N"){
			    UIButton[] subBtn = item.transform.Find("TP406_ChapterMain").GetComponentsInChildren<UIButton>();
			    subBtn[0].DisableButtonSprite();
			    spritelock[0].enabled = true;
			    chap.enabled = false;
			} else { 
				completeCount ++;
			    spritelock[0].enabled = false;
			    bc.enabled = false;
			    chap.enabled = true;
			}
			
			totalCount ++;
			
			GameObject.Find("txt_TotalCount").GetComponent<UILabel>().text = (completeCount).ToString() + "/" + totalCount.ToString();
			
			// Each sprite name has every "0" replaced by a digit, so cnt 7 gives "0" and "7".
			string[] rNum = getNumber(cnt);
			
			UISprite[] num = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
			num[0].spriteName = num[0].spriteName.ToString().Replace("0", rNum[0].ToString());
			num[1].spriteName = num[1].spriteName.ToString().Replace("0", rNum[1].ToString());
			
			cnt++;
	
			// One chapter item is built per frame.
			yield return null;
		}
		
		// The grid is laid out once after all items are added.
		GameObject.Find("TP406_ScrollPanel_Chapter_Grid_Other").GetComponent<UIGrid>().repositionNow = true;
	}
	
	private IEnumerator SetDataForItems(IList list) {
		TP406_ScrollPanel_Other.SetActive(false);
		TP406_ScrollPanel_Other_Scroll.SetActive(false);
		TP406_ScrollPanel.SetActive(true);
		TP406_ScrollPanel_Scroll.SetActive(true);
		
		string[] openChapterArr = openChapter.Split(new char[] {','});
		cnt = 1;
		posy = 0f;
		
		bool flag = false;
		chapterNum = 1;
		string complete = string.Empty;
		bool openflag = false;
		
		int sentenceNum = 0;
		sentenceFlag = false;
		openSentenceFlag = false;
		
		// Unlike the chapter view, "O" applies only when the chapter did not become "Z". scrollIdx
		// follows each "Z" and the first "O"; Y,N,N with chapt_open "3" gives Y,Z,O and scrollIdx
		// 3.
		foreach (Hashtable ht in list){
			//main
			if(ht["complete_yn"].ToString() == "N" && flag == false){
				ht["complete_yn"] = "Z";
				flag = true;
				scrollIdx = chapterNum;
			} else if(ht["complete_yn"].ToString() == "N" && complete == "Y"){
				ht["complete_yn"] = "Z";
				flag = true;
				scrollIdx = chapterNum;
			} else {
				for(int i = 0 ; i < openChapterArr.Length ; i++){
					if(openChapter.ToLower() == "all".ToLower()){
			    		ht["complete_yn"] = "O";
					} else if(chapterNum == int.Parse(openChapterArr[i].ToString())){
						ht["complete_yn"] = "O";
						if(!openflag){
							scrollIdx = chapterNum;
						}
						openflag = true;
					}
				}
			}
			
			complete = ht["complete_yn"].ToString();
			chapterNum ++;
			
			//sub
			IList sublist = ht["sent_list"] as IList;
			
			// Marks at most one "N" sentence per chapter as "Z". sentenceFlag carries across
			// chapters, so "N" and "Z" chapters share one mark, while "O" chapters check
			// openSentenceFlag, which is not set here.
			foreach (Hashtable subht in sublist){
				if(ht["complete_yn"].ToString() == "N"){
					if(subht["complete_yn"].ToString() == "N" && sentenceFlag == false){
						subht["complete_yn"] = "Z";
						sentenceFlag = true;
						
						break;
					}
				} else if(ht["complete_yn"].ToString() == "O"){
					if(subht["complete_yn"].ToString() == "N" && openSentenceFlag == false){
						subht["complete_yn"] = "Z";
						sentenceFlag = true;
						
						break;
					}
				} else {
					if(subht["complete_yn"].ToString() == "N" && sentenceFlag == false){
						subht["complete_yn"] = "Z";
						sentenceFlag = true;
						
						break;
					}
				}
			}
		}
		
		// Totals count sentences, not chapters, and only "Y" sentences count as done; 12 sentences
		// with 5 done show "5/12".
		totalCount = 0;
		completeCount = 0;
		
		foreach (Hashtable htM in list){
			IList slist = htM["sent_list"] as IList;
			
			foreach (Hashtable subht in slist){
				totalCount ++;
				if(subht["complete_yn"].ToString() == "Y"){
					completeCount ++;
				}
			}
		}
		
		GameObject.Find("txt_TotalCount").GetComponent<UILabel>().text = (completeCount).ToString() + "/" + totalCount.ToString();
		
		// The ListView builds the rows from the marked list.
		panelForGrid.GetComponent<ListView>().OnDataSetting(list);

		// Started without waiting, so the builder returns while the scroll waits.
		StartCoroutine(setScrollBarPos());
		
		yield return null;
	}
	
	private IEnumerator setScrollBarPos(){
		// Waits half a second before moving the scrollbar.
		yield return new WaitForSeconds(0.5f);
		
		// Scroll value is (scrollIdx - 1) / chapterNum; 4 chapters give chapterNum 5, so scrollIdx
		// 3 gives 0.4. The guest builders set neither field, so earlier values or the defaults are
		// used.
		float pos = ((float)1 / (float)chapterNum) * ((float)scrollIdx - 1);
		ScrollBarPos.GetComponent<UIScrollBar>().scrollValue = pos;
	}
	
	/// <summary>
	/// Splits a number into two digit strings: 7 gives "0","7"; 12 gives "1","2"; numbers of three
	/// or more digits keep only the first two.
	/// </summary>
	private string[] getNumber(int num){
		string[] numArr = new string[2];
		
		if(num >= 10){
			numArr[0] = num.ToString().Substring(0, 1);
			numArr[1] = num.ToString().Substring(1, 1);
		} else {
			numArr[0] = "0";
			numArr[1] = num.ToString().Substring(0, 1);
		}
		
		return numArr;
	}
	
	private void SimpleAPIMovie(){
	}
	
	///////////////////////////////////Guest///////////////////////////////////
	
	private IEnumerator SetDataChapterForItemsGuest(IList list) {
		
		TP406_ScrollPanel.SetActive(false);
		TP406_ScrollPanel_Scroll.SetActive(false);
		TP406_ScrollPanel_Other.SetActive(true);
		TP406_ScrollPanel_Other_Scroll.SetActive(true);
		
		string[] openChapterArr = openChapter.Split(new char[] {','});
		
		cnt = 1;
		posy = 0f;
		
		//all none
		foreach (Hashtable ht in list){
			ht["complete_yn"] = "N";
		}
		
		//step01
		foreach (Hashtable ht in list){
			if(ht.getObject("chapter_code", string.Empty).ToString() == chap_code){
				ht["complete_yn"] = "O";
			}
		}

	    foreach (Hashtable ht in list) {
	    	GameObject item = Instantiate(TP406_SentenceMainGrid) as GameObject;
			
			item.transform.parent = TP406_ScrollPanel_Other.transform.FindChild("TP406_ScrollPanel_Chapter_Grid_Other").transform;
			item.transform.localScale = Vector3.one;
			item.name = ht["chapter_code"].ToString();
			
			item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel> ().text = ht["chapter_no"].ToString();
			
			UISprite[] starcnt = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => item.gameObject.name).ToArray();
			for(int i = 0 ; i < starcnt.Length ; i++){
				if(i < float.Parse(ht["chapter_starcount"].ToString())){
					starcnt[i].spriteName = starcnt[i].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			Destroy(item.transform.Find("TP406_SubGrid").gameObject);
			Destroy(item.transform.Find("TP300_Img_viewbooktitle_line").gameObject);
			
			UISprite[] spritelock = item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>();
			BoxCollider bc = (item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponent<BoxCollider>() as BoxCollider);
			UIButtonScale chap = (item.transform.Find("TP406_ChapterMain").Find("chaptermain").GetComponent<UIButtonScale>() as UIButtonScale);
			
			if(ht["complete_yn"].ToString() == "N"){
			    UIButton[] subBtn = item.transform.Find("TP406_ChapterMain").GetComponentsInChildren<UIButton>();
			    subBtn[0].DisableButtonSprite();
			    spritelock[0].enabled = true;
			    // Unlike the normal view, locked guest chapters keep their lock collider enabled.
			    bc.enabled = true;
			    chap.enabled = false;
			} else { 
				completeCount ++;
			    spritelock[0].enabled = false;
			    bc.enabled = false;
			    chap.enabled = true;
			}
			
			// Counters are not reset here; initSceneData has already zeroed them.
			totalCount ++;
			
			GameObject.Find("txt_TotalCount").GetComponent<UILabel>().text = (completeCount).ToString() + "/" + totalCount.ToString();
			
			string[] rNum = getNumber(cnt);
			
			UISprite[] num = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
			num[0].spriteName = num[0].spriteName.ToString().Replace("0", rNum[0].ToString());
			num[1].spriteName = num[1].spriteName.ToString().Replace("0", rNum[1].ToString());
			
			cnt++;
	
			yield return null;
		}
		
		GameObject.Find("TP406_ScrollPanel_Chapter_Grid_Other").GetComponent<UIGrid>().repositionNow = true;
	}
	
	private IEnumerator SetDataForItemsGuest(IList list) {
		TP406_ScrollPanel_Other.SetActive(false);
		TP406_ScrollPanel_Other_Scroll.SetActive(false);
		TP406_ScrollPanel.SetActive(true);
		TP406_ScrollPanel_Scroll.SetActive(true);
		
		string[] openChapterArr = openChapter.Split(new char[] {','});
		cnt = 1;
		posy = 0f;
		
		int sentenceNum = 0;
		
		//all none
		foreach (Hashtable ht in list){
			ht["complete_yn"] = "N";
		}
		
		//step01
		foreach (Hashtable ht in list){
			if(ht.getObject("chapter_code", string.Empty).ToString() == chap_code){
				ht["complete_yn"] = "O";
			}
		}
		
		//step02
		sentenceFlag = false;		
		
		panelForGrid.GetComponent<ListView>().OnDataSetting(list);

		StartCoroutine(setScrollBarPos());
		
		yield return null;
	}
	
	/**
	 * setSentenceDataGuest
	*/
	private void setSentenceDataGuest(GameObject item, IList sublist, Hashtable mainHt){
		// Builds the sentence items of one chapter under its own TP406_SubGrid, numbering them
		// from 1 with j.
		string[] num = getNumber(cnt);
		
		// Cell height and items per line come from the first UIGrid under the first TP406_SubGrid
		// found in the scene.
		UIGrid[] subGrid = GameObject.Find("TP406_SubGrid").GetComponentsInChildren<UIGrid>();
		
		float height = subGrid[0].cellHeight;
		float rowCount = sublist.Count;
		
		int j = 1;
		bool flag = false;
		
		foreach (Hashtable ht in sublist) {
			GameObject subitem = Instantiate(TP406_ChapterSub) as GameObject;
			
			subitem.transform.parent = item.transform.Find("TP406_SubGrid").transform;
			subitem.transform.localScale = Vector3.one;
			subitem.name = ht["chap_sent_cd"].ToString();

			subitem.transform.Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = mainHt["chapter_no"].ToString();
			
			UISprite[] subrNum = subitem.transform.Find("chaptermain").Find("TP406_SubNumber").GetComponentsInChildren<UISprite>();
			string[] subnum = getNumber(Convert.ToInt32(j));
			subrNum[0].spriteName = subrNum[0].spriteName.ToString().Replace("0", subnum[0].ToString());
			subrNum[1].spriteName = subrNum[1].spriteName.ToString().Replace("0", subnum[1].ToString());
			
			UISprite[] starcnt = subitem.transform.Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => subitem.gameObject.name).ToArray();
			for(int i = 0 ; i < starcnt.Length ; i++){
				if(i < float.Parse(ht["chapter_starcount"].ToString())){
					starcnt[i].spriteName = starcnt[i].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			UISprite[] spritelock = subitem.transform.Find("chapter_lock").GetComponentsInChildren<UISprite>();
			BoxCollider[] bclocks = subitem.transform.Find("chapter_lock").GetComponentsInChildren<BoxCollider>();
			BoxCollider bclock = (bclocks[0].collider as BoxCollider);
			
		    UIButton[] subBtn = subitem.transform.Find("chaptermain").GetComponentsInChildren<UIButton>(); 
		    
		    // Every sentence starts locked before its chapter state is checked.
		    subBtn[0].DisableButtonSprite();
		    spritelock[0].enabled = true; 
			bclock.enabled = true;
		    
		    // In an "O" chapter, done sentences and the first "N" sentence are unlocked; in other
		    // chapters done sentences are only counted.
		    if(mainHt.getObject("complete_yn", string.Empty).ToString() == "O"){
		    	if(ht.getObject("complete_yn", "N").ToString() == "Y"){
		    		completeCount ++;
			    	subBtn[0].EnableButtonSprite();
				    spritelock[0].enabled = false; 
					bclock.enabled = false;
		    	}
		    	if(flag == false){
			    	if(ht.getObject("complete_yn", "N").ToString() == "N"){
			    		
				    	subBtn[0].EnableButtonSprite();
				    	spritelock[0].enabled = false; 
						bclock.enabled = false;
						
						flag = true;
			    	}
		    	}
		    } else { 
		    	if(ht["complete_yn"].ToString() == "Y"){
		    		completeCount ++;
		    	}
		    }
			
			totalCount ++;
			
			j++;
		};
		
		GameObject.Find("txt_TotalCount").GetComponent<UILabel>().text = (completeCount).ToString() + "/" + totalCount.ToString();
		
		// Rows are items divided by items per line, rounded up, with at least two rows when the
		// chapter has a movie URL.
		int rowNum = Mathf.CeilToInt(rowCount / subGrid[0].maxPerLine);
		
		if(mainHt.getObject("mov_url", string.Empty).ToString() != string.Empty){
			if(rowNum < 2){
				rowNum = 2;
			}
		}
		
		// Places the divider below the last row. Example: cell height 100, 7 items, 4 per line
		// gives 2 rows and -(50 + 100 + 5) = -155, and posy then drops by 220.
		float adjust = -((height/2) + (height * (rowNum - 1)) + 5);
		
		item.transform.Find("TP300_Img_viewbooktitle_line").localPosition = new Vector3(item.transform.Find("TP300_Img_viewbooktitle_line").localPosition.x, adjust, item.transform.Find("TP300_Img_viewbooktitle_line").localPosition.z);
		
		item.transform.Find("TP406_SubGrid").GetComponent<UIGrid>().Reposition();
		
		item.transform.localPosition = new Vector3 (0f, posy, 0f);
		posy -= ((height * rowNum) + 20);
		cnt++;
	}
	
	///////////////////////////////////Fail///////////////////////////////////
	private void NetworkOKPressed() {
		// Returns to the main scene after the failure popup is confirmed, when a SceneManager
		// exists.
		if (SceneManager.getInstance () != null) {
			SceneManager.getInstance ().LoadScene (Scene.SC_MAIN.Attribute (), false);
		}
	}
	
	private void StartIndicator() {
		// Paired with StopIndicator at the end of initSceneData.
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	private void StopIndicator() {
		LoadingManager.IndicatorStop();			
	}
}

/*
 * Routes NGUI button clicks and search-field submits by comparing the inspector-set targetName
 * with fixed button names. Most work is forwarded by SendMessage to objects found by tag (UIRoot,
 * UIRootDetail, PopupWindow, menuWindow, UIRootCategory) or by name (BookListPanel). Several
 * branches first run a guest-login check and return early when it fails. The search popup is
 * created from a prefab when no PopupWindow exists. A search started where no UIRoot exists loads
 * the library scene additively in a coroutine, then hands the query to the new UIRoot. The static
 * fields are shared by every receiver, and each receiver's Awake resets the select-all toggle.
 */
using UnityEngine;
using System.Collections;

public class TP300_ClickEventReceiver : MonoBehaviour
{
	/// <summary>
	/// OnClick compares this case-sensitively with literal button names; a value that matches none
	/// of them makes the click only play the sound.
	/// </summary>
	public string targetName;
	private static string searchItem;
	/// <summary>
	/// Static, so every receiver instance reads and writes the same table.
	/// </summary>
	public static Hashtable htSearchItem;

	// 단말기내 확인용 필터
	private static bool selectFlag;
	
	// Use this for initialization
	void Awake()
	{		
		// The null check means only the first receiver to wake adds the defaults; a second Add of
		// the same key would throw in Hashtable.
		if(htSearchItem==null){
			htSearchItem = new Hashtable();
			htSearchItem.Add("goods_level", "all");
			htSearchItem.Add("sort", "recomm");
		}
		// Runs in every receiver's Awake, so the shared select-all toggle starts unselected again
		// whenever any new receiver is created.
		selectFlag = false;
	}

	//상단 메뉴 선택 시
	void OnClick(){
		// The click sound plays before any branch, even when a guest check later returns early.
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		// The three top-menu branches record the chosen menu, close any open book detail, then ask
		// UIRoot to switch menus; without a tagged UIRoot the menu value is still stored.
		if("btn_my".Equals(targetName)){
			ValueManager.getInstance.MainSelectMenuData = "btn_my";
			BookDetailClose();
			if(GameObject.FindGameObjectWithTag("UIRoot") != null){
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl","btn_my");
			}
		}else if("btn_program".Equals(targetName)){
			ValueManager.getInstance.MainSelectMenuData = "btn_program";
			BookDetailClose();
			if(GameObject.FindGameObjectWithTag("UIRoot") != null){
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl","btn_program");
			}
		}else if("btn_category".Equals(targetName)){
			ValueManager.getInstance.MainSelectMenuData = "btn_category";
			BookDetailClose();
			if(GameObject.FindGameObjectWithTag("UIRoot") != null){
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl","btn_category");
			}
		}else if("btn_search".Equals(targetName)){
			// 게스트일 경우 로그인 페이지
			if(!CommonFunction.GuestLoginCheck("1")){
				return;
			}
			ButtonSearch();
		}else if("btn_edit".Equals(targetName)){
			// 게스트일 경우 로그인 페이지
			if(!CommonFunction.GuestLoginCheck("1")){
				return;
			}
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MyBookListEdit");
		}else if("btn_screen_close".Equals(targetName)){ //카테고리 닫기
			CategoryPopupClose();
		}else if("btn_battle_close".Equals(targetName)){ //카테고리 닫기
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
		}else if("goods_level".Equals(targetName)){ //난이도
			// Both filter buttons share SortSearchPopup, which picks the list to show from the
			// same name.
			SortSearchPopup(targetName);
		}else if("sort".Equals(targetName)){ //정렬
			SortSearchPopup(targetName);
		}else if("btn_prev_page".Equals(targetName)){ // 책장 넘기기
			// BookListPanel chooses the new page from the prev or next string.
			GameObject.Find("BookListPanel").SendMessage("setPageNextPrev","prev");
		}else if("btn_next_page".Equals(targetName)){ // 책장 넘기기
			GameObject.Find("BookListPanel").SendMessage("setPageNextPrev","next");
		}else if("btn_book_delete".Equals(targetName)){ //내서재 확인-삭제
			GameObject bookListPanel = GameObject.Find("BookListPanel");
			if(bookListPanel != null){
				bookListPanel.SendMessage("MyBookListEditSelect","del");
			}
		}else if("btn_book_download".Equals(targetName)){ //내서재 확인-다운로드
			GameObject bookListPanel = GameObject.Find("BookListPanel");
			if(bookListPanel != null){
				bookListPanel.SendMessage("MyBookListEditSelect","down");
			}
		}else if("btn_book_all".Equals(targetName)){ //내서재 확인-선택
			GameObject bookListPanel = GameObject.Find("BookListPanel");
			if(bookListPanel != null)
			{
				// Flips the shared flag and sends the new value, so clicks alternate: the first
				// click after any Awake sends true, the second false.
				if(selectFlag){
					selectFlag = false;
				}else{
					selectFlag = true;
				}
				bookListPanel.SendMessage("MyBookListEditSelectReject",selectFlag);
			}
		}else if("btn_book_finish".Equals(targetName)){ //내서재 확인-완료
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MyBookListEditFinish");
		}else if("btn_menuwindow_close".Equals(targetName)){ //메뉴창 종료
			GameObject menuwindowObject = GameObject.FindGameObjectWithTag("menuWindow");
			if(menuwindowObject != null){
				menuwindowObject.SendMessage("DestroyMenuWindowWindow");
			}
		}else if("search_btn_close".Equals(targetName)){
			SearchPopupClose();
		} else if("search_btn_search".Equals(targetName)){
			SearchPopupSearch();
		}else if("btn_detail_close".Equals(targetName)){ //상세내용 닫기
			BookDetailClose();
		}else if("btn_download".Equals(targetName)){ //다운로드
			BookDownLoad();
		}else if("btn_book_detail".Equals(targetName)){//교재소개
			BookDetailPopupWindow();
		}else if("btn_book_detail_close".Equals(targetName)){//교재소개 닫기
			BookDetailPopupWindowClose();
		}else if("btn_book_list".Equals(targetName)){//목차
			// study_kind is emptied in the shared value table before ChapterListGo is called on a
			// new CommonFunction instance.
			ValueManager.getInstance.hashValue["study_kind"]=string.Empty;
			CommonFunction bho = new CommonFunction();
			bho.ChapterListGo();
		}else if("btn_book_pdf".Equals(targetName)){ //교재 PDF
			BookPDFDown();
		}else if("btn_back".Equals(targetName)){ //책소개 닫기
			BookDetailClose();
		}else if("btn_review_write".Equals(targetName)){
			BookDetailReviewWrite();
		}else if("btn_reviewwrite".Equals(targetName)){
			BookDetailReviewWriteOK();
		}else if("btn_reviewwrite_close".Equals(targetName)){
			GameObject popupWindow = GameObject.FindGameObjectWithTag("PopupWindow");
			
			if(popupWindow != null)
			{
				popupWindow.SendMessage( "DestroyReviewWriteWindow" ) ;
			}
			
		}else if("menuGrayClose".Equals(targetName)){
			GameObject uiroot = GameObject.FindGameObjectWithTag("UIRoot");
			uiroot.SendMessage("HideMenuWindowWindow");
		}else if("btn_tip_next".Equals(targetName))
		{
			// Tip text goes to the detail root when one is tagged; otherwise the message is sent
			// to BookListPanel instead.
			GameObject UIRootObject = GameObject.FindGameObjectWithTag("UIRootDetail");
			if(UIRootObject == null)
			{
				UIRootObject = GameObject.Find("BookListPanel");
			}
			
			UIRootObject.SendMessage("setTipContents") ;
		}else if("Category_Item".Equals(targetName))
		{
			GameObject UIRootObject = GameObject.FindGameObjectWithTag("UIRootCategory");

			if(UIRootObject != null)
			{
				UIRootObject.SendMessage("setCategoryItemList",true) ;
			}
		}else if("category_btn_close".Equals(targetName))
		{
			GameObject UIRootObject = GameObject.FindGameObjectWithTag("PopupWindow");

			if(UIRootObject != null)
			{
				UIRootObject.SendMessage("CategoryWindowClose") ;
			}
		}else if("category_select_menu".Equals(targetName))
		{
			GameObject UIRootObject = GameObject.FindGameObjectWithTag("UIRootCategory");

			if(UIRootObject != null)
			{
				// The clicked object's own GameObject name is sent as the category value.
				UIRootObject.SendMessage("setCategoryData",gameObject.name) ;
			}
		}
			
	}

	// 메인화면에서 검색하기
	private void ButtonSearch(){
		// The category window is closed first. Then a PopupWindow is made to exist, created from
		// the TP300_UIRootPopup prefab if needed. Last, the search window is shown in it.
		GameObject popupWindow = GameObject.FindGameObjectWithTag("PopupWindow");
		
		if(popupWindow != null){
			popupWindow.SendMessage( "CategoryWindowCloseSearch" ) ;
		}
		
		// A popup that already existed is reused rather than instantiated a second time.
		if(GameObject.FindGameObjectWithTag("PopupWindow") == null){
			GameObject WindowPrefab = Instantiate( Resources.Load( "Prefabs/TP300_UIRootPopup" ) as GameObject ) as GameObject	;	
		}
		
		// Looked up again because the earlier variable does not hold an instance created just
		// above.
		popupWindow = GameObject.FindGameObjectWithTag("PopupWindow");
		
		if(popupWindow != null)
		{
			popupWindow.SendMessage( "ShowSearchWindow" ) ;
		}
	}

	// 검색 취소
	private void SearchPopupClose(){
		GameObject popupWindow = GameObject.FindGameObjectWithTag("PopupWindow");
		
		if(popupWindow != null)
		{
			popupWindow.SendMessage( "DestroySearchWindow" ) ;
		}
	}
	// 검색 내용 검증
	private void SearchPopupSearch(){
		GameObject root=GameObject.FindGameObjectWithTag("UIRoot");
		
		// The search type becomes the name of the first radio under TP300_RadioButtons whose
		// Checkmark sprite is enabled; with none checked it stays an empty string.
		UICheckbox[] radios = GameObject.Find("TP300_RadioButtons").GetComponentsInChildren<UICheckbox>();
		string searchItem = string.Empty;

		for(int i=0;i<radios.Length;i++){
		if(radios[i].transform.Find("Checkmark").GetComponent<UISprite>().enabled == true){
				searchItem = radios[i].name.ToString();
				break;
			}
		}
		
		string inputText = GameObject.Find("txt_search").GetComponentInChildren<UILabel>().text.ToString();
		// The placeholder label is read so that an untouched field, still showing its hint text,
		// counts as an empty search.
		string placehouder = GameObject.Find("txt_search_tmp").GetComponentInChildren<UILabel>().text.ToString();
		
		// 검색어가 없음
		if(inputText == string.Empty || inputText == placehouder){
			// Shows the empty-search message and stops, so no scene load or list search happens.
			CommonFunction.MessageBox("LIB_POPUP_MSG_SEARCH");
			return;	
		}
		
		Hashtable ht = new Hashtable();
		ht.Add("search_type",searchItem);
		ht.Add("search_word",inputText);
		
		// Any open book-detail root is destroyed before results are shown.
		GameObject detailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if(detailObject != null)
		{
			Destroy(detailObject);
		}
		
		// Without a UIRoot the library scene is loaded first and the search sent afterwards; with
		// one, the search goes straight to it and the popup is closed here.
		if(root == null){
			//라이브러리 씬으로 이동
			StartCoroutine("addLibraryScene",ht);
		}else{
			root.SendMessage("BookListSearch",ht);
			SearchPopupClose();
		}
	}
	
	/// <summary>
	/// Loads the library scene additively and waits 0.3 seconds before looking up UIRoot, so the
	/// newly loaded scene's root can be found, then sends the query and closes the popup.
	/// </summary>
	IEnumerator addLibraryScene(Hashtable ht){
		Application.LoadLevelAdditive(Scene.SC_LIB_MAIN.Attribute());
		yield return new WaitForSeconds(0.3f);
		GameObject root=GameObject.FindGameObjectWithTag("UIRoot");
		root.SendMessage("BookListSearch",ht);
		SearchPopupClose();
	}
	
	// 검색 엔터?
	void OnSubmit()
	{
		// Pressing enter in the search field runs the same validation and search as the search
		// button.
		if("txt_search".Equals(targetName)){
			SearchPopupSearch();
		}
	}
	
	// 카테고리 닫기 
	private void CategoryPopupClose(){
		// Resets the main menu to btn_my. The main scene is reloaded when a missionListDetail
		// object exists or no UIRoot is present; otherwise UIRoot closes the screen itself.
		ValueManager.getInstance.MainSelectMenuData = "btn_my";
		if(GameObject.FindGameObjectWithTag("missionListDetail") != null){
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
		}else{
			if(GameObject.FindGameObjectWithTag("UIRoot") != null){
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("ScreenCloseButtonClick");
			}else{
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),true);
			}
		}
	}
					
	//교재정보 닫기
	private void BookDetailClose(){
		// Does nothing when no detail root exists, which lets the menu branches call it
		// unconditionally.
		GameObject detailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if(detailObject != null)
		{
			detailObject.SendMessage("DestroyDetailWindow") ;
		}
	}

	//교재 다운로드
	private void BookDownLoad(){
		GameObject detailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if(detailObject != null)
		{
			detailObject.SendMessage("BookDownLoadStart") ;
		}
	}


	//상세 내용 보기
	private void BookDetailPopupWindow(){
		GameObject detailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if(detailObject != null)
		{
			detailObject.SendMessage("setBookDetail") ;
		}
	}
	
	
	
	//상세내용창 닫기
	private void BookDetailPopupWindowClose(){
		GameObject popupObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if(popupObject != null)
		{
			popupObject.SendMessage("DestroyBookDetailWindow") ;
		}
	}
	
	// PDF 다운로드
	private void BookPDFDown(){
		// 게스트일 경우 로그인 페이지
		if(!CommonFunction.GuestLoginCheck("1")){
			return;
		}
		
		GameObject detailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if(detailObject != null)
		{
			detailObject.SendMessage("getBookPDFDown") ;
		}
	}
	
	// 정렬 필터
	private void SortSearchPopup(string tName){
		// 게스트일 경우 로그인 페이지
		if(!CommonFunction.GuestLoginCheck("1")){
			return;
		}

		// The filter list opens only when a menuWindow-tagged object exists; otherwise the click
		// ends silently after the guest check.
		GameObject menuWindowObject = GameObject.FindGameObjectWithTag("menuWindow");
		if(menuWindowObject !=null){
			if( tName.Equals("goods_level") ){
				// Labels and data are parallel comma-separated lists of six items each. The Nth
				// label goes with the Nth value, so LIB_SEARCH_LEVEL_LEVEL2 pairs with elem.
				string goodsLevelLabel = "LIB_SEARCH_LEVEL_ALL, LIB_SEARCH_LEVEL_LEVEL1, LIB_SEARCH_LEVEL_LEVEL2, LIB_SEARCH_LEVEL_LEVEL3, LIB_SEARCH_LEVEL_LEVEL4, LIB_SEARCH_LEVEL_LEVEL5";
				string goodsLevelData = "all,intro,elem,inter_m,upper_m,adv";
				
				// The current choice is read from this button's LabelData child, and an empty
				// label falls back to all.
				string nowItem = gameObject.transform.Find("LabelData").GetComponent<UILabel>().text;
				
				if(nowItem.Equals(string.Empty)){
					nowItem="all";
				}

				Hashtable ht = new Hashtable();
				ht.Add("ItemLabel",	goodsLevelLabel);
				ht.Add("ItemData",	goodsLevelData);
				ht.Add("MaxCount",  "1");
				ht.Add("SelectData",nowItem );

				// The list name is stored in the static SelectMenuList before the window is shown.
				ValueManager.SelectMenuList = "Lib_Goods_Level";
				menuWindowObject.SendMessage("ShowMenuWindowWindow",  ht);
			}else if( tName.Equals("sort") ){
				string sortLabel = "LIB_SEARCH_SORT_NEW, LIB_SEARCH_SORT_BEST, LIB_SEARCH_SORT_RECOMM";
				string sortData = "new, popul, recomm";

				string nowItem = gameObject.transform.FindChild("LabelData").GetComponent<UILabel>().text;
				
				if(nowItem.Equals(string.Empty)){
					// An empty label falls back to new here, while the shared table filled in
					// Awake starts sort at recomm.
					nowItem="new";
				}

				Hashtable ht = new Hashtable();
				ht.Add("ItemLabel",	sortLabel);
				ht.Add("ItemData",	sortData);
				ht.Add("MaxCount",  "1");
				ht.Add("SelectData", nowItem);

				ValueManager.SelectMenuList = "Lib_Sort";
				menuWindowObject.SendMessage("ShowMenuWindowWindow", ht);
			}
		}
	}
		
	//리뷰 쓰기
	private void BookDetailReviewWrite(){
		// Same create-if-missing popup steps as ButtonSearch, but without closing the category
		// window first.
		GameObject popupObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if(popupObject == null)
		{
			GameObject WindowPrefab = (GameObject) Instantiate( Resources.Load( "Prefabs/TP300_UIRootPopup" ) as GameObject ) ;
		}
	
		popupObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if(popupObject != null)
		{
			popupObject.SendMessage("ShowReviewWriteWindow") ;
		}
	}
	//리뷰 쓰기 확인		
	private void BookDetailReviewWriteOK(){
		// The popup window reads the rating itself and forwards it to the detail root.
		GameObject popupObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if(popupObject != null)
		{
			popupObject.SendMessage("ReviewWriteOK") ;
		}
	}
}

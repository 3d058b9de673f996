/*
 * Runs the library screen. On wake it places the scroll bar, starts music, sets the session
 * channel, caches the scene's buttons, opens the tab stored in ValueManager and fetches the
 * category list into a static list that TP300_CategoryWindow reads. Tabs go through
 * MenuButtonControl, which either starts a book list (own books with my_yn Y, others with N) or
 * shows the program window. Every book-list path builds htSearch, then BookListCommon sends it to
 * BookListPanel and calls MyBookListEdit, which switches between the top bar and the edit buttons
 * using editFlag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.timecontents.tp.client;

public class TP300_BookMain : MonoBehaviour {

	//상/하단 메뉴 컨트롤 변수

    public Camera OthroSizeCamera;
    
    public GameObject BookListScrollBar;
    GameObject MenuButtons;
    GameObject ProgramWindow;
    GameObject BookListPanel;
    GameObject NoResult;
    GameObject menuGrayLayer;
    GameObject MenuPanel;

    GameObject btn_close;
    GameObject btn_edit;
    GameObject btn_search;
    GameObject lst_level;
    GameObject lst_sort;

    GameObject btn_book_all;
    GameObject btn_book_delete;
    GameObject btn_book_down;
    GameObject btn_book_finish;

    GameObject btn_my_button;
    GameObject btn_program_button;
    GameObject btn_category_button;

    /// <summary>
    /// Keeps search and sort keys across calls to BookListSearchItem: each call overwrites matching
    /// keys and keeps the rest.
    /// </summary>
    Hashtable htSearchSortItem = new Hashtable();
    
    /// <summary>
    /// Either "list" or "btn_program"; MyBookListEdit reads it with MyYn to decide whether the
    /// level popup may show.
    /// </summary>
    string selMenu;
    /// <summary>
    /// Y for the user's own books, N otherwise; sent as my_yn and picks delete or download in edit
    /// mode.
    /// </summary>
    string MyYn;
    Hashtable htSearch;    
    /// <summary>
    /// Read by MyBookListEdit as "enter edit mode now"; that method always sets it back to true, so
    /// a caller wanting the normal bar must set it false first.
    /// </summary>
    bool editFlag;
    bool checkFlag;
	
    /// <summary>
    /// Filled by getCategoryList and read by TP300_CategoryWindow.setCategoryData; it stays null
    /// until the request succeeds.
    /// </summary>
    public static ArrayList arrCategoryList;

    public GameObject btn_tmp_button;

    void Awake()
    {
        Vector3 tPos = this.BookListScrollBar.transform.localPosition;
        // Places the scroll bar 50 units inside the right edge; e.g. orthographicSize 1 and a
        // 1280-pixel screen give x = 1 * 1280 * 0.5 - 50 = 590.
        this.BookListScrollBar.transform.localPosition = new Vector3(OthroSizeCamera.orthographicSize * Screen.width * 0.5f - 50f, tPos.y, tPos.z);

        CommonFunction.BGMPlayStart();
        BattleSocketManager.ChangeChannelState(SessionStateType.SESSION_MAINMENU_LIBRARY);

        editFlag = true;
        checkFlag = false;

        MenuButtons = GameObject.Find("MenuButtons");

        string tMenuName = "btn_my";
        if (ValueManager.getInstance != null)
        {
            tMenuName = ValueManager.getInstance.MainSelectMenuData.ToString();
            ValueManager.getInstance.isMissionToBookDetail = false;
        }

        MyYn = "Y";

        ProgramWindow = GameObject.Find("ProgramWindow");
        BookListPanel = GameObject.Find("BookListPanel");

        NoResult = GameObject.Find("TP300_ListNoresult");

        MenuPanel = GameObject.Find("MenuPanel");			//슬라이드 메뉴
        menuGrayLayer = GameObject.Find("MenuPanelGrayLayer");//슬라이드 메뉴뒤 회색 레이어

        btn_close = GameObject.Find("btn_close");			//종료버튼
        btn_edit = GameObject.Find("btn_edit");				//수정버튼
        btn_search = GameObject.Find("btn_search");			//검색버튼
        lst_level = GameObject.Find("TP300_PopupList/goods_level");		//레벨 팝업메뉴

        btn_book_all = GameObject.Find("btn_book_all");		//전체선택
        btn_book_delete = GameObject.Find("btn_book_delete");	//삭제
        btn_book_down = GameObject.Find("btn_book_down");		//다운로드
        btn_book_finish = GameObject.Find("btn_book_finish");	//완료

        btn_book_all.SetActive(false);
        btn_book_delete.SetActive(false);
        btn_book_down.SetActive(false);
        btn_book_finish.SetActive(false);

        lst_level.SetActive(false);

        btn_my_button = GameObject.Find("btn_my");
        btn_program_button = GameObject.Find("btn_program");
        btn_category_button = GameObject.Find("btn_category");

        NoResult.SetActive(false);

        // Must run after every Find above, since it uses the cached buttons and panels.
        MenuButtonControl(tMenuName);

        // The stored tab is reset after use, so the next entry starts on my books unless something
        // sets it again.
        if (ValueManager.getInstance != null)
            ValueManager.getInstance.MainSelectMenuData = "btn_my";

        btn_my_button.SetActive(true);
        btn_program_button.SetActive(true);
        btn_category_button.SetActive(true);
        btn_edit.SetActive(selMenu != "btn_program");
        btn_search.SetActive(true);
        lst_level.SetActive(true);

        StartCoroutine("getCategoryList");
    }

    IEnumerator getCategoryList()
    {
        Hashtable ht_input = new Hashtable();

        WWW www = WWWFactory.create("tp3000", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp3000", ht_input);

        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // The popup's OK calls NetworkOKPressed on this object to return to the main scene;
            // the throw ends the coroutine, leaving arrCategoryList unchanged.
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            throw new System.Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // A reply without a list array makes the ArrayList constructor throw on null.
        arrCategoryList = new ArrayList(ht_output["list"] as IList);
    }

    void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
        }
    }

    /// <summary>
    /// Any tName other than the three tab names, including empty, only closes the detail view and
    /// hides the no-result label and edit buttons; empty then checks btn_tmp_button instead of a
    /// tab.
    /// </summary>
    void MenuButtonControl(string tName)
	{
		
        GameObject bookDetail = GameObject.FindGameObjectWithTag("UIRootDetail");
        if (bookDetail != null)
        {
            Object.Destroy(bookDetail);
        }
        
        //도서 관련 정보
        
        this.setNoResult(false);


        btn_book_all.SetActive(false);
        btn_book_delete.SetActive(false);
        btn_book_down.SetActive(false);
        btn_book_finish.SetActive(false);




        Hashtable ht = new Hashtable();


        if (tName == "btn_my")
        {

            this.selMenu = "list";
			
            MyYn = "Y";

            //초기화
            if (GameObject.Find("TP300_ItemList/goods_level/LabelData") != null)
            {
                // Puts the list's level and sort headers back to their default keys and clears
                // their values, so a new tab keeps no old filter.
                UILocalize localize = GameObject.Find("TP300_ItemList/goods_level/Label").GetComponent<UILocalize>();
                localize.key = "LIB_BTN_COM_PROGRAM";
                localize.Localize();

                GameObject.Find("TP300_ItemList/goods_level/LabelData").GetComponent<UILabel>().text = string.Empty;

                UILocalize localize2 = GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILocalize>();
                localize2.key = "LIB_BTN_COM_SORT";
                localize2.Localize();

                GameObject.Find("TP300_ItemList/sort/LabelData").GetComponent<UILabel>().text = string.Empty;
            }

            btn_my_button.GetComponent<UICheckbox>().isChecked = true;

            this.BookListStart(ht);

        }
        else if (tName == "btn_program")
        {

            this.selMenu = "btn_program";
            MyYn = "N";
			btn_program_button.GetComponent<UICheckbox>().isChecked = true;

			//팝업메뉴에 프로그램으로 초기화
			if(GameObject.Find("TP300_PopupList/goods_level/LabelData") != null)
			{
				UILocalize localize = GameObject.Find("TP300_PopupList/goods_level/Label").GetComponent<UILocalize>();
				localize.key = "LIB_BTN_COM_PROGRAM";
				localize.Localize();

				GameObject.Find("TP300_PopupList/goods_level/LabelData").GetComponent<UILabel>().text = string.Empty;
			}
            
            //초기화
            if (GameObject.Find("TP300_ItemList/goods_level/LabelData") != null)
            {
                UILocalize localize = GameObject.Find("TP300_ItemList/goods_level/Label").GetComponent<UILocalize>();
                localize.key = "LIB_BTN_COM_PROGRAM";
                localize.Localize();

                GameObject.Find("TP300_ItemList/goods_level/LabelData").GetComponent<UILabel>().text = string.Empty;

                UILocalize localize2 = GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILocalize>();
                localize2.key = "LIB_BTN_COM_SORT";
                localize2.Localize();

                GameObject.Find("TP300_ItemList/sort/LabelData").GetComponent<UILabel>().text = string.Empty;
            }
            
            ProgramListStart();
        }
        else if (tName == "btn_category")
        {
            this.selMenu = "list";
            MyYn = "N";
			btn_category_button.GetComponent<UICheckbox>().isChecked = true;

            // This branch loads no list itself; it only asks the popup tagged PopupWindow to show
            // the categories.
            GameObject menuWindow = GameObject.FindGameObjectWithTag("PopupWindow");

			//팝업메뉴에 프로그램으로 초기화
			if(GameObject.Find("TP300_PopupList/goods_level/LabelData") != null)
			{
				UILocalize localize = GameObject.Find("TP300_PopupList/goods_level/Label").GetComponent<UILocalize>();
				localize.key = "LIB_BTN_COM_PROGRAM";
				localize.Localize();

				GameObject.Find("TP300_PopupList/goods_level/LabelData").GetComponent<UILabel>().text = string.Empty;
			}
			lst_level.SetActive(false);

			
			if(menuWindow != null)
			{
				menuWindow.SendMessage("CategoryWindowShow");
			}

        }
        
        if(tName.Equals(string.Empty))
        {
            btn_tmp_button.GetComponent<UICheckbox>().isChecked = true;
        }
    }

    /// <summary>
    /// Shared end of every book-list path: htSearch must be set first. It then sets editFlag false
    /// so MyBookListEdit draws the normal top bar.
    /// </summary>
    void BookListCommon()
    {
        btn_close.SetActive(true);
        btn_edit.SetActive(true);
        btn_search.SetActive(true);

        ProgramWindow.SetActive(false);
        BookListPanel.SetActive(true);
        BookListPanel.SendMessage("BookListInit", htSearch);

        editFlag = false;

        if (btn_edit.activeSelf)
        {
            if(MyYn == "Y")
            {
                // The icon shows edit on own books and download elsewhere, matching the action
                // MyBookListEdit offers in edit mode.
                btn_edit.GetComponentInChildren<UISprite>().spriteName = "btn_top_edit";
            }
            else
            {
                btn_edit.GetComponentInChildren<UISprite>().spriteName = "btn_top_download";
            }
        }
        MyBookListEdit();
    }

    void BookListStart(Hashtable ht)
    {
        //도서 관련 정보
        GameObject _bookDetail = GameObject.FindGameObjectWithTag("UIRootDetail");
        if (_bookDetail != null)
        {
            Object.Destroy(_bookDetail);
        }
        this.selMenu = "list";

        // A fresh table each time, so earlier filters are dropped.
        htSearch = new Hashtable();
        htSearch.Add("my_yn", MyYn);

        BookListCommon();
    }

    void BookListSearchItem(Hashtable ht)
    {
        this.selMenu = "list";
        htSearch = new Hashtable();
        htSearch.Add("my_yn", MyYn);

        // Merge first, then copy: the latest value for a key wins and older keys stay, e.g. a sort
        // pick followed by a category pick sends both.
        foreach (object key in ht.Keys)
        {
            htSearchSortItem[key.ToString()] = ht[key].ToString();

        }

        foreach (object key in htSearchSortItem.Keys)
        {
            htSearch.Add(key.ToString(), htSearchSortItem[key].ToString());
        }

        BookListCommon();

    }

    void BookListSearchProgram(Hashtable ht)
    {
        //도서 관련 정보
        GameObject _bookDetail = GameObject.FindGameObjectWithTag("UIRootDetail");
        if (_bookDetail != null)
        {
            Object.Destroy(_bookDetail);
        }
        this.selMenu = "list";
        htSearch = new Hashtable();
        htSearch.Add("my_yn", MyYn);
        // ht must not contain my_yn, as Hashtable.Add throws on a duplicate key.
        foreach (object key in ht.Keys)
        {
            htSearch.Add(key.ToString(), ht[key].ToString());
        }

        BookListCommon();
    }

    void BookListSearch(Hashtable ht)
    {
        //도서 관련 정보
        GameObject _bookDetail = GameObject.FindGameObjectWithTag("UIRootDetail");
        if (_bookDetail != null)
        {
            Object.Destroy(_bookDetail);
        }
        // A search always covers all books, not only the user's.
        MyYn = "N";

        this.selMenu = "list";

        htSearch = new Hashtable();
        htSearch.Add("my_yn", "N");

        foreach (object key in ht.Keys)
        {
            htSearch.Add(key.ToString(), ht[key].ToString());
        }

        // Clears the tab selection and edit buttons; it runs before BookListCommon, which sets the
        // final button state.
        MenuButtonControl(string.Empty);
        BookListCommon();

    }

    void ProgramListStart()
    {
        btn_my_button.SetActive(true);
        btn_program_button.SetActive(true);
        btn_category_button.SetActive(true);

        btn_close.SetActive(true);
        btn_edit.SetActive(false);
        btn_search.SetActive(true);

        lst_level.SetActive(false);
        ProgramWindow.SetActive(true);
        BookListPanel.SetActive(false);
        ProgramWindow.SendMessage("ProgramListInit");
    }

    void setNoResult(bool flag)
    {
        NoResult.SetActive(flag);
    }

    void ScreenCloseButtonClick()
    {
        if (SceneManager.getInstance() != null)
        {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
        }
    }

    /// <summary>
    /// When editFlag is true, the top bar and tabs are hidden and select-all, finish and either
    /// delete (MyYn Y) or download are shown; when false, the reverse happens. BookListPanel gets
    /// the same flag. Ending with editFlag = true means the call from BookListCommon shows the
    /// normal bar and the next call enters edit mode.
    /// </summary>
    void MyBookListEdit()
    {
        bool b = true;

        if (editFlag)
        {
            b = false;
        }

        btn_edit.SetActive(b);
        btn_search.SetActive(b);
        btn_close.SetActive(b);
        btn_my_button.SetActive(b);
        btn_program_button.SetActive(b);
        btn_category_button.SetActive(b);

        // On a list that is not the user's, the level popup stays hidden in both states.
        if (selMenu.Equals("list") && !MyYn.Equals("Y"))
        {
            lst_level.SetActive(false);
        }
        else
        {
            lst_level.SetActive(b);
        }

        btn_book_all.SetActive(editFlag);
        btn_book_finish.SetActive(editFlag);

        if (editFlag)
        {

            if (MyYn == "Y")
            {
                btn_book_delete.SetActive(true);
            }
            else
            {
                btn_book_down.SetActive(true);
            }
        }
        else
        {
            btn_book_down.SetActive(editFlag);
            btn_book_delete.SetActive(editFlag);
        }
        
        Hashtable aaHt = new Hashtable();
        aaHt.Add("editFlag", editFlag);
        aaHt.Add("MyYn", MyYn);

        GameObject.Find("BookListPanel").SendMessage("BookListEdit", editFlag);

        editFlag = true;

    }

    /// <summary>
    /// Leaves edit mode: BookListEdit(false) is sent, then MyBookListEdit restores the top bar and
    /// arms edit mode for its next call.
    /// </summary>
    void MyBookListEditFinish()
    {
        editFlag = false;
        GameObject.Find("BookListPanel").SendMessage("BookListEdit", editFlag);
        MyBookListEdit();

    }

}

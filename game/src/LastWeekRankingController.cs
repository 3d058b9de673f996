/*
 * Drives the last-week ranking window. It sizes the view to the screen, downloads a ranking for
 * the chosen list type and service type, and shows it twenty rows at a time. World, Campus and
 * Battle pick the list type, the service methods such as VO or LISTEN pick the service type, and
 * each of them restarts LoadData. LoadData keeps the whole downloaded list and hands one page at a
 * time to the grid through the shared param array. PrevPage and NextPage move the start and len
 * window over that list. The click receivers reach these private methods through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System;

public class LastWeekRankingController : MonoBehaviour
{
       //WWW 서버 통신시 한페이지 읽어오는 데이터 수(20개)
    private const int RANGE = 20;
    
    //페이지 초기화
    private int len = RANGE;
    //View에 Attaching으로 할당해야하는 변수
    public GameObject prefs;  

    //View에 Attaching으로 할당해야하는 변수
    public GameObject grayLayer;
    public UISprite worldBtnSprite;
    public UISprite campusBtnSprite;
    public UISprite battleBtnSprite;
    
    //View에 Attaching으로 할당해야하는 변수
    public UIPanel scrollPanel;

		//View에 Attaching으로 할당
		public GameObject RadioRoot;
		public GameObject RadioRoot_battle;

		//전체 선택 라디오 버튼
    private UICheckbox Checkbox_ALL;
	private UICheckbox Battle_Checkbox_ALL;

	//스크롤 패널
	private UIDraggablePanel draggablePanel; 
    
	private GameObject _grid;


    private UIGrid _uigrid;

    //Ranking ScrollView 파라메터가 IList여서 Page계산하기 복잡하기에 별도의 변수로 초기화
    private object[] param = new object[5];
	private GameObject menu;
	private GameObject menu_battle;
	private GameObject mainWindow;
	private GameObject menuPanel;
	private UISprite mainTitle;
	 //View 리스트 배경 뒷판(이미지)
	private UITexture texture;

    /// <summary>
    /// Number of rows in the last successful download; paging compares start and len against it.
    /// </summary>
    private int count;
    //현재 선택된 영역(TS,VO,WR,SP,LI,DI,SVO,WR2)
    private string service_type;
    //현재 선택된 랭킹 구분(A,C,B)
    private string list_type;
    /// <summary>
    /// Index of the first row of the page shown; it moves in steps of RANGE.
    /// </summary>
    private int start;
    /// <summary>
    /// The whole downloaded list. Pages are cut from it without another request.
    /// </summary>
    private IList list;
    /// <summary>
    /// Raised by each LoadData call, so a response that arrives after a newer request can be
    /// recognised and dropped.
    /// </summary>
    private int loadRequestId = 0;

    private bool _isCheck = false;
	
    //페이징 현재 페이지
    private int curPage;
    //페이징 전체 페이지
    private int totPage;

    public Camera OrthroCamera;

		//View에 Attaching으로 할당
		public GameObject _BackGround;
		public GameObject _ScrollBar;

		/// <summary>
		/// Width subtracted from the scaled screen width to get the list background width in Awake.
		/// </summary>
		private float fListBackgroundMarginWidth = 100.0f;


    /// <summary>
    /// Each GameObject.Find here needs its named object in the scene, and OrthroCamera,
    /// scrollPanel, _BackGround, _ScrollBar, RadioRoot and RadioRoot_battle must be assigned, or
    /// Awake throws.
    /// </summary>
    void Awake ()
    {
        // Screen size scaled by the orthographic size, plus 4. It is used to stretch the menu
        // backgrounds and radio lines across the whole view.
        float screenWidth = Screen.width * OrthroCamera.orthographicSize + 4;
        float screenHeight = Screen.height * OrthroCamera.orthographicSize + 4;

        //Scrollview 관련 
        draggablePanel = scrollPanel.GetComponent<UIDraggablePanel>(); 
        _uigrid = GameObject.Find ("Grid").GetComponent<UIGrid> ();
		mainWindow = GameObject.Find ("MainWindow");
		menuPanel = GameObject.Find ("MenuPanel");
		//메뉴 버튼에 따른 백그라운드 선택(전체/기수/battle)
		menu = GameObject.Find ("SelectBox");
		menu_battle = GameObject.Find ("SelectBox_Battle");
		//상단 메인 타이틀 스프라이트 
		mainTitle = GameObject.Find ("MainTitle").GetComponent<UISprite>();
		
		//View 영역 조정
		_BackGround.transform.localScale = new Vector3(Screen.width*OrthroCamera.orthographicSize-fListBackgroundMarginWidth, 400, 1);
		// Keeps the scroll bar 22 units inside the right edge of the background whose width was
		// just set; for a background 800 wide it sits at x = 378.
		_ScrollBar.transform.localPosition = new Vector3((_BackGround.transform.localScale.x / 2) - 22, 87, -1);
		menu.transform.FindChild("MenuBG").transform.localScale = new Vector3 (screenWidth, screenHeight, -1);
		menu_battle.transform.FindChild("MenuBG").transform.localScale = new Vector3(screenWidth, screenHeight, -1);
		menu.transform.FindChild("RadioLines").transform.localScale = new Vector3 (screenWidth, 1, 0);
		menu_battle.transform.FindChild("RadioLines").transform.localScale = new Vector3 (screenWidth, 1, 0);
		// Places the radio groups left of centre by the background width divided by 2.2, slightly
		// inside its left edge at width / 2; for width 800 that is about -363.6 against an edge at
		// -400.
		RadioRoot.transform.localPosition = new Vector3 (-_BackGround.transform.localScale.x / 2.2f, 0, 0); 
		RadioRoot_battle.transform.localPosition = new Vector3 (-_BackGround.transform.localScale.x / 2.2f, 0, 0);
        Checkbox_ALL = RadioRoot.transform.FindChild("Checkbox_ALL").GetComponent<UICheckbox>();
		Battle_Checkbox_ALL = RadioRoot_battle.transform.FindChild("Checkbox_ALL").GetComponent<UICheckbox>();

        //페이징 초기화
        curPage = 1;
    }
	
    /// <summary>
    /// list_type is set to an empty string before World runs, because World calls Equals on it and
    /// returns early only when it is already A.
    /// </summary>
    void Start ()
    {
        service_type = "TS";
        list_type = string.Empty;
        World();
    }

    
    private IEnumerator LoadData(string jobId)
    {
        // The id is taken before the yield, so the check after the download can tell whether
        // another LoadData started in the meantime.
        int requestId = ++loadRequestId;
        //읽기 시작점 초기화(맨처음 20개)
        start = 0;
        //읽기 자료만큼 초기화(맨처음 20)
        len = RANGE;
        
        //중복 방지를 위해서 ScrollView에 붙어있는 Item들 모두 삭제
        destroy();
        
        // Always asks for page 1. All later paging works on the list this single request returns.
        Hashtable args = new Hashtable ();
        args.Add ("page_number", 1);
        args.Add ("list_type", list_type);
        args.Add ("chap_serv_type", service_type);
        
        // WWWFactory builds the request from the job id and these arguments; every caller in this
        // class passes tp2120.
        WWW www = WWWFactory.create (jobId, args);
        yield return www;
        // A newer request has superseded this one, so this result must not overwrite the list or
        // the grid.
        if (requestId != loadRequestId) {
            yield break;
        }
        
        // A transport error goes to the else branch. A reply that parses to null shows no alert
        // and no rows.
        if (www.error == null) {
            if (!string.IsNullOrEmpty (www.error)) {
                showAlert ("Network 오류입니다.\n서버관리자에게 문의하세요.");
                throw new Exception (www.error);
            }
            
            Hashtable ht_output = (Hashtable)JSonUtils.JSONStringToHashtable (www.text);
            string result_code = string.Empty;
            string result_message = string.Empty;
            if (ht_output != null) {
                result_code = ht_output.getObject ("result_code", string.Empty).ToString ();
                result_message = ht_output.getObject ("result_message", string.Empty).ToString ();
                
                // Only result code 0000 counts as success; any other code is shown to the user
                // together with the server's message.
                if (result_code.Equals ("0000")) {
                    list = ht_output ["list"] as IList;
                    count = list.Count;
                    
                    //전체 페이지 수 (20개 단위)
                    totPage = Mathf.CeilToInt (count / (float)RANGE);
                    
                    // param carries list, start, len, count and list_type in that order, and
                    // SetDataForObject on the grid reads them by these positions. For 45 rows,
                    // totPage is ceil(45 / 20) = 3.
                    param [0] = list;
                    //첫페이지니까 0번부터가 읽기 시작점(배열의 첫번째 인덱스, 배열은 0번지부터 시작) 
                    param [1] = start;
                    //읽기 자료만큼
                    param [2] = len;
                    
                    //총 읽어야할 데이터 
                    param [3] = count;
                    //현재의 선택된 랭킹 구분
                    param [4] = list_type;

                    //읽어온 데이터가 없으면 
                    if (count <= 0) {
						//NO Data가 있을 때, NO Data 표기
						mainWindow.transform.FindChild("NODATA").gameObject.SetActive(true);
						
					}else {
                        //넘어온데이터가(읽어온 전체 데이터)가 2이하인 경우에는 슬라이드 기능 Off  
                        if (count <= 2) {
                            //슬라이드 기능 스크롤 바(Scroll Bar), 스크롤 뷰(Scroll View)를 Off시킴.
                            scrollPanel.GetComponent<UIDraggablePanel>().enabled = false;
							// With two rows or fewer, dragging and the scroll bar are switched
							// off. Above that both are switched back on, because an earlier load
							// may have turned them off.
							_ScrollBar.gameObject.SetActive(false);
                        } else {
                            scrollPanel.GetComponent<UIDraggablePanel>().enabled = true;
							_ScrollBar.gameObject.SetActive(true);
                        }

						//Data가 있을 때, NO Data 숨김
						mainWindow.transform.FindChild("NODATA").gameObject.SetActive(false);
						
						// SendMessage reaches the grid's private SetDataForObject, which builds
						// rows start to len - 1.
						_uigrid.SendMessage ("SetDataForObject", param);
						
						// setGrid runs after the rows exist, so the grid lays them out and the
						// scroll starts at the top.
						setGrid ();
				
						// The More button appears only when the list holds more than one page.
						if(count > RANGE) {
							AddMoreButton ();
						}
					}
                } else {
                    showAlert ("에러코드 : " + result_code + "\n" + result_message);
                }

            }                            
        } else {
            Debug.Log (www.error);
            showAlert ("Network 오류입니다.\n서버관리자에게 문의하세요.");    
        }
    }
    
	
    /// <summary>
    /// The service selectors keep list_type and change only service_type, so they reload even when
    /// the same service is chosen again, whereas World returns early.
    /// </summary>
    private void ALL ()
    {
        curPage = 1;
        service_type = "TS";
        // StartCoroutine is given the method name as a string, so LoadData must keep its name and
        // its single string parameter.
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void VO ()
    {
        curPage = 1;
        service_type = "VO";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void SENTENCE ()
    {
        curPage = 1;
        service_type = "WR";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void LS ()
    {
        curPage = 1;
        service_type = "SP";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void LISTEN ()
    {
        curPage = 1;
        service_type = "LI";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void DICTATION ()
    {
        curPage = 1;
        service_type = "DI";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void SPEEDVOCA ()
    {
        curPage = 1;
        service_type = "SVO";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    private void SENTENCE_BATTLE()    
    {
        curPage = 1;
        service_type = "WR2";
        StartCoroutine ("LoadData", "tp2120");
    }
    
    /// <summary>
    /// Returns at once if the A list is already shown. Otherwise it also resets service_type to TS,
    /// so a switch of list always starts on TS.
    /// </summary>
    private void World()
    {
        if(list_type.Equals("A")){
			return;
		}

		list_type = "A";
		service_type = "TS";
		curPage = 1;
		
		//Title 변경
		mainTitle.spriteName = "ranking_title_weekly";
		//탭 메뉴 active/inactive  
		worldBtnSprite.spriteName = "menu_world_on";
		campusBtnSprite.spriteName = "menu_campus_off";
		battleBtnSprite.spriteName = "menu_battle_off";

        //전체 선택 라디오 버튼  On
        Checkbox_ALL.isChecked = true;

		StartCoroutine ("LoadData", "tp2120");
    }
    
    /// <summary>
    /// Same steps as World for list type C. Like World, it resets Checkbox_ALL from the RadioRoot
    /// group; Battle resets the battle group instead.
    /// </summary>
    private void Campus ()
    {
        if(list_type.Equals("C")){
			return;
		}

		list_type = "C";
		service_type = "TS";
		curPage = 1;
		
		//Title 변경
		mainTitle.spriteName = "ranking_title_campus";
		//탭 메뉴 active/inactive  
		worldBtnSprite.spriteName = "menu_world_off";
		campusBtnSprite.spriteName = "menu_campus_on";
		battleBtnSprite.spriteName = "menu_battle_off";

        //전체 선택 라디오 버튼  On
        Checkbox_ALL.isChecked = true;

        StartCoroutine ("LoadData", "tp2120");
    }
    
    /// <summary>
    /// List type B uses the separate battle radio group here, and ShowMenu and HideMenu also pick
    /// the battle menu by this list_type.
    /// </summary>
    private void Battle ()
    {
        if(list_type.Equals("B")){
			return;
		}

		list_type = "B";
		service_type = "TS";
		curPage = 1;

		//Title 변경
		mainTitle.spriteName = "ranking_title_battle";
		//탭 메뉴 active/inactive  
		worldBtnSprite.spriteName = "menu_world_off";
		campusBtnSprite.spriteName = "menu_campus_off";
		battleBtnSprite.spriteName = "menu_battle_on";

        //전체 선택 라디오 버튼  On
        Battle_Checkbox_ALL.isChecked = true;

		StartCoroutine ("LoadData", "tp2120");
    }

    //ScrollView에 붙어있는 Item들(UIGrid에 붙어있는  Item들) 모두 삭제
    private void destroy ()
    {
        // Acts only when prefs is assigned. DestroyImmediate removes the rows and the More button
        // at once, so the tag and name lookups made while the next page is built do not find the
        // old ones.
        if (prefs != null) {
            GameObject[] objs = GameObject.FindGameObjectsWithTag ("RankingItem");
            foreach (GameObject obj in objs) {
                DestroyImmediate (obj);
            }
            
            DestroyImmediate (GameObject.Find ("MoreButton"));
        }
    }
    
    void StartIndicator ()
    {
        LoadingManager.IndicatorStart (LoadingManager.Hash (
            "Controller_Name", "Prefabs/LoadingIndicatorController" 
        ));
    }
    
    /// <summary>
    /// Waits half a second before stopping the indicator, so it has to be run as a coroutine.
    /// </summary>
    IEnumerator DismissIndicator ()
    {
        yield return new WaitForSeconds (0.5f); // 잠시 대기
        LoadingManager.IndicatorStop ();
    }
    
    
    //ScrollView에 Item들을 Insert 시킨후 UIGrid를 재정렬하고, 스크롤 위치를 처음으로 되돌림.
    private void setGrid ()
    {
        // The clip range is centred at y = -82, with the background width and the background
        // height minus 60; with the height of 400 set in Awake, the visible area is 340 tall.
        _uigrid.repositionNow = true;
        draggablePanel.ResetPosition ();
        scrollPanel.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		scrollPanel.clipRange = new Vector4 (0.0f, -82.0f, _BackGround.transform.localScale.x, _BackGround.transform.localScale.y-60);
        scrollPanel.Refresh ();
    }

    private void closeOfThisWeek ()
    {
        DateTime dtime = DateTime.Now;
        // getAddDays counts the days to the coming Saturday. Wednesday, day 3, adds 3; a Saturday
        // adds 0, so the current moment is stored.
        int addDays = getAddDays ((int)dtime.DayOfWeek);
        // Stored as a 14-digit yyyyMMddHHmmss string that keeps the current time of day.
        PlayerPrefs.SetString ("IS_LAST_WEEK_RANKING", dtime.AddDays (addDays).ToString ("yyyyMMddHHmmss"));
        
        this.DestroyRoot ();
    }
    
    private void AddMoreButton ()
    {
        // The button is named MoreButton so that destroy can find it by name before the next page
        // is drawn.
        GameObject item = Instantiate (Resources.Load ("Prefabs/LastRankingPaging")) as GameObject;
        
        item.transform.parent = _uigrid.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3 (0.0f, 0.0f, -1f);
        item.name = "MoreButton";
        _uigrid.Reposition ();
        
        // Its own UIPanel is removed at once, so the button is not drawn as a separate panel from
        // the rows.
        DestroyImmediate (item.GetComponent<UIPanel> ());

        // The pager receives the current page and totPage as strings through setCurrentPage and
        // setNextPage.
        item.SendMessage ("setCurrentPage", curPage.ToString());
        item.SendMessage ("setNextPage", totPage.ToString());
    }
    
    //View PrevPage View 이벤트
    private void PrevPage ()
    {
        
        // len is an end index, not a row count. With count 45 on the last page (start 40, len 45),
        // start becomes 20, and since len equals count, len = 20 + 20 = 40. One more step gives
        // start 0 and len 40 - 20 = 20.
        if (start > 0) {
            destroy ();
            
            //ex: 20, 30  - 10 
            curPage--;
            //start 0
            start -= RANGE;

            if (len == count) {
                //20 = 20 + 20 
                len = start + RANGE;
            } else {
                //20 = 30 - 10 
                len -= RANGE;
            }
            
            //앞에 오는 사람들은 읽을 기본 단위는 20개 미만이 될순 없다.
            if (len < RANGE) {
                // The first page never ends before RANGE rows; SetDataForObject itself lowers len
                // to count when fewer rows exist.
                len = RANGE;
            }

            param [0] = list;
            //_uigird 속성에 param에 있는 값 들을 넘겨줌.
            param [1] = start;
            param [2] = len;
            param [3] = count;
            param [4] = list_type;

            _uigrid.SendMessage ("SetDataForObject",param);
            
            //More Button Append
            if (count > len) {
                AddMoreButton ();
            }
            
            setGrid ();
        }
    }

    //View NextPage View 이벤트
    private void NextPage ()
    {

        // With count 45, starting from start 0 and len 20, one step gives start 20 and len 40. The
        // next gives start 40 and len 60, which is cut to 45. After that len equals count and
        // nothing happens.
        if (len < count) {
            destroy ();
            
            curPage++;
            start += RANGE;
            len += RANGE;

            //95 <= 100 maximum - 20
            if (len > count) {
                len = count;
            }
            
            param [0] = list;
            param [1] = start;
            param [2] = len;
            param [3] = count;
            param [4] = list_type;
            _uigrid.SendMessage ("SetDataForObject",param);
            
            //Add MoreButton 
            if (count > RANGE) {
                // Here the More button is added whenever there is more than one page, on every
                // page including the last.
                AddMoreButton ();
            }
            
            setGrid ();
        }
        
    }
    
    /// <summary>
    /// dayOfWeek is the DayOfWeek number, Sunday 0 to Saturday 6. The result is 6 - dayOfWeek, and
    /// any other value yields 0.
    /// </summary>
    private int getAddDays (int dayOfWeek)
    {
        int addDays = 0;
        switch (dayOfWeek) {
        case 0:
            addDays = 6;
            break;
        case 1:
            addDays = 5;
            break;
        case 2:
            addDays = 4;
            break;
        case 3:
            addDays = 3;
            break;
        case 4:
            addDays = 2;
            break;
        case 5:
            addDays = 1;
            break;
        case 6:
            addDays = 0;
            break;
        default :
            addDays = 0;
            break;
        }
        
        return addDays;
    }
    
    /// <summary>
    /// Same end as closeOfThisWeek, but without recording the week in PlayerPrefs.
    /// </summary>
    void close ()
    {
        DestroyRoot ();
    }

	/// <summary>
	/// Fades the gray layer in, shows SelectBtn, and over 0.25 seconds slides the menu matching
	/// list_type into view: the battle menu to y = -80 and the other menu to y = 240, both at z =
	/// -5 in front.
	/// </summary>
	void ShowMenu()
	{
		FadeIn ();

		menuPanel.transform.FindChild ("SelectBtn").gameObject.SetActive (true);
		//메뉴 버튼에 따른 백그라운드 선택(전체/기수/battle)
		if (list_type.Equals ("B")) {
			TweenPosition.Begin (menu_battle, 0.25f, new Vector3 (0, -80, -5));
		} else {
			TweenPosition.Begin (menu, 0.25f, new Vector3(0,240,-5));
		}
		menuPanel.transform.localPosition = new Vector3 (0, 0, -1);
	}

	/// <summary>
	/// Reverses ShowMenu and moves the menu matching the current list_type down to y = -560; the
	/// choice is made from list_type at the moment of the call.
	/// </summary>
	void HideMenu()
	{
		FadeOut ();

		menuPanel.transform.FindChild ("SelectBtn").gameObject.SetActive (false);
		//메뉴 버튼에 따른 백그라운드 선택(전체/기수/battle)
		if (list_type.Equals ("B")) {
			TweenPosition.Begin (menu_battle, 0.25f, new Vector3 (0, -560, 0));
		} else {
			TweenPosition.Begin (menu, 0.25f, new Vector3(0,-560,0));
		}
		menuPanel.transform.localPosition = new Vector3 (0, 0, 0);
	}
	
	private void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
	}

	/// <summary>
	/// Caches the gray layer's UITexture in texture, moves the layer to z = -5 in front of the
	/// list, and tweens its alpha to 0.8 over 0.15 seconds.
	/// </summary>
	void FadeIn ()
	{
		texture = grayLayer.GetComponent<UITexture> ();
		Color color = texture.color;
		color.a = 0.8f;
		grayLayer.transform.localPosition = new Vector3 (0, 0, -5);
		TweenColor.Begin (grayLayer, 0.15f, color);
	}
	
	/// <summary>
	/// Uses the texture cached by FadeIn, so it relies on FadeIn having run at least once. It moves
	/// the layer back to z = 0 and tweens its alpha to 0.
	/// </summary>
	void FadeOut ()
	{
		grayLayer.transform.localPosition = new Vector3 (0, 0, 0);

		Color color = texture.color;
		color.a = 0f;
		TweenColor.Begin (grayLayer, 0.15f, color);
	}

    private void DestroyRoot ()
    {
        Destroy (this.gameObject);
    }
}

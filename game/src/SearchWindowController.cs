/*
 * Runs a friend search popup that lists results in pages of RANGE items. Enter or OnSubmit maps
 * the static _search_type label to ALL, NAME or EMAIL and reads the typed word. It then starts
 * LoadData, which requests "tp2075" and keeps the result list. LoadData sends the window
 * start..len to the grid through SetDataForObject and adds a paging button when there is more than
 * one page. PrevPage and NextPage move that window. In message mode, Start loads the friend list
 * at once with "tp2070". Item clicks either open the letter window or add the friend with "tp2073"
 * and reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * 친구 찾기 윈도우(팝업과 동일)
 */
public class SearchWindowController : MonoBehaviour {
	
	/*
	 * 팝업창 변수
	 */
	public GameObject grayLayer;
	/// <summary>
	/// When false, FadeIn hides the overlay texture and FadeOut destroys the window at once.
	/// </summary>
	public bool showGrayLayer = true;

	/// <summary>
	/// When true, the overlay collider is sized to the overlay so it catches taps; when false, the
	/// collider is disabled.
	/// </summary>
	public bool grayLayerEvent = true;
    /// <summary>
    /// The overlay is scaled to the screen size times this factor.
    /// </summary>
    public float sizeRatio = 2.0f;

    public float fadeInOutTime = 0.15f;
    public float showAlertWindowTime = 0.1f;
	
	// 페이지당 리스트 갯수
	private const int RANGE = 20;
	public GameObject searchFriendItem;
	public GameObject messageFriendItem;
	// 검색된 리스트 총갯수
	private int count;
	/// <summary>
	/// Entries of list cast to Hashtable; SetAction indexes it with the clicked item's index.
	/// </summary>
	private ArrayList arr;
	public GameObject NODATA;
	private UITexture texture;

    public UIInput searchInput;
    public UILabel searchInputLabel;

    public bool showSearchWindow;
    public bool dismissSearchWindow;

    private string search_word;
    private string search_type;
	/// <summary>
	/// Read on every search, so it must be non-null by then; any unmatched value searches ALL.
	/// </summary>
	public static string _search_type { get; set; }

	private UIDraggablePanel draggablePanel;
	private UIPanel scrollPanel;
	private UIGrid _uigrid;
	
	public Camera OrthroCamera;
	
	public GameObject _BackGround;
	public GameObject _SearchTopBG;
	public GameObject _SearchBottomBG;
	public GameObject _ScrollBar;
	public GameObject _SearchScrollPanel;
	private float fListBackgroundMarginWidth = 15.0f;

	public GameObject RadioRoot;
	public GameObject InputObject;
	
	private string member_name;
	private int member_no;
	/// <summary>
	/// start is the first index of the shown page and len is its exclusive end index, not a count.
	/// With 45 results the pages are 0..20, 20..40 and 40..45.
	/// </summary>
	private int start;
	private int len = RANGE;
	private int curPage;
	private int totPage;
	/// <summary>
	/// Reused payload for SetDataForObject: list, start, end index and total count.
	/// </summary>
	private object[] param = new object[4];
	private string _use_type = "friend";
    private IList list;

	void Awake (){

		// Looks these up by name, so the objects must exist when Awake runs.
		scrollPanel = GameObject.Find("SearchScrollPanel").GetComponent<UIPanel>();
		draggablePanel = scrollPanel.GetComponent<UIDraggablePanel>();
		_uigrid = GameObject.Find("SGrid").GetComponent<UIGrid>();
	
	}

	private void Resize(){

		_BackGround.transform.localPosition = new Vector3( 0, 210, 0);
		// Widths come from Screen.width times the camera's orthographic size, less the margin.
		_BackGround.transform.localScale = new Vector3((Screen.width * OrthroCamera.orthographicSize) - fListBackgroundMarginWidth + 10.0f, 570,1);
		
		_SearchTopBG.transform.localScale = new Vector3((Screen.width * OrthroCamera.orthographicSize) - fListBackgroundMarginWidth, 135 + 0.1f,1);
		_SearchBottomBG.transform.localScale = new Vector3((Screen.width * OrthroCamera.orthographicSize) - (fListBackgroundMarginWidth -50.37f), 110,1);
		
		_ScrollBar.transform.localPosition = new Vector3((_BackGround.transform.localScale.x/2) -22 , 0 + 135 + 39.7f,-1);
		_SearchScrollPanel.transform.localPosition = new Vector3(0 , 0 -10 ,0 );
		_SearchScrollPanel.transform.localScale = new Vector3(1,1,1);
		
		// At an aspect ratio of 4:3 or narrower, the radio buttons and input shrink to 80%.
		float _len = (float)Screen.width / (float)Screen.height;
		
		if(_len<=1.3333334f) {
			RadioRoot.transform.localScale = new Vector3(0.8f,0.8f,1); 
			InputObject.transform.localScale = new Vector3(0.8f,0.8f,1);   
		}
	}
	
	// Use this for initialization
    void Start() {
        Resize();
        ShowSearchWindow();
        if (ValueManager.getInstance != null) {
            // gameObjectValues에 조건문으로 탭으로 구분 할 경우 messageFriendItem(O) , searchFriendItem(X)
            ValueManager.getInstance.gameObjectValues = messageFriendItem;
        }
        // In message mode the friend list loads at once, without a search.
        if (use_type.Equals("messages") || use_type.Equals("message")) {
            StartCoroutine("LoadDataMyFriend", "tp2070");
        }

    }
	
    void OnSubmit() {
        Enter_Search_Friend();
    }

    void Enter_Search_Friend() {

        if (_search_type.Equals("전체")) {
            search_type = "ALL";
        } else if (_search_type.Equals("이름")) {
            search_type = "NAME";
        } else if (_search_type.Equals("이메일")) {
            search_type = "EMAIL";
        } else {
            search_type = "ALL";
        }
        // Reads the text shown in the Input object's label, not searchInput's value.
        search_word = GameObject.Find("Input").GetComponentInChildren<UILabel>().text.ToString().Trim();
        if (search_word.Contains("|")) {
            // Drops everything from the last "|" onward, so "kim|" becomes "kim".
            search_word = search_word.Substring(0, search_word.LastIndexOf("|"));
        }

        // 입력필드가 비어 있을 경우 텍스트팝업을 띄운다..
        if (search_word == string.Empty || search_word == Localization.Localize("COM_NO_COMMENT")) {
            SoundManager.PlaySound(Sound.EFF_ERR);
            showAlert("COM_NO_COMMENT");
            searchInput.selected = false;
            // Re-arms the Enter key in Update; after a request, LoadData re-arms it instead.
            isEnterKey = true;
        } else {
            StartCoroutine("LoadData", "tp2075");
        }
		
    }

    /// <summary>
    /// Same mapping and empty check as Enter_Search_Friend, without trimming at "|".
    /// </summary>
    void Search_Friend() {

        if (_search_type.Equals("전체")) {
            search_type = "ALL";
        } else if (_search_type.Equals("이름")) {
            search_type = "NAME";
        } else if (_search_type.Equals("이메일")) {
            search_type = "EMAIL";
        } else {
            search_type = "ALL";
        }
        search_word = GameObject.Find("Input").GetComponentInChildren<UILabel>().text.ToString().Trim();

        // 입력필드가 비어 있을 경우 텍스트팝업을 띄운다..
        if (search_word == string.Empty || search_word == Localization.Localize("COM_NO_COMMENT")) {
            SoundManager.PlaySound(Sound.EFF_ERR);
            showAlert("COM_NO_COMMENT");
            searchInput.selected = false;
            isEnterKey = true;
        } else {
            StartCoroutine("LoadData", "tp2075");
        }
    }

    private IEnumerator LoadDataMyFriend(string jobId) {

        StartIndicator();
        // Every load starts again on the first page.
        curPage = 1;
        start = 0;
        len = RANGE;

        WWW www = WWWFactory.create(jobId);
        WWWRetry retry = new WWWRetry(www, jobId, null);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (string.IsNullOrEmpty(www.error)) {

            Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
            list = ht_output.getObject("list", new ArrayList()) as IList;
            count = list.Count;
            // Rounds up, so 45 results give 3 pages.
            totPage = Mathf.CeilToInt(count / (float)RANGE);
            arr = new ArrayList();
            for (int i = 0; i < count; i++) {
                arr.Add((Hashtable)list[i]);
            }

            if (count <= 0) {
                NODATA.SetActive(true);
            } else {
                NODATA.SetActive(false);
                // Fewer results than a page shorten the end index: 7 results give len 7.
                if (len > count) {
                    len = count;
                }
                param[0] = list;
                param[1] = start;
                param[2] = len;
                param[3] = count;
                _uigrid.SendMessage("SetDataForObject", param);
                setGrid();
                // The paging button is only added when there is more than one page.
                if (count > RANGE) {
                    AddMoreButton();
                }

            }

        } else {
            showAlert("COM_MSG_SYSTEM_FAILURE");
        }

        // The indicator is hidden 0.5 s after loading ends.
        StartCoroutine("DismissIndicator");
    }

    private IEnumerator LoadData(string jobId) {

        // Chooses which item prefab is stored in ValueManager for this mode before the grid is
        // filled.
        if (ValueManager.getInstance != null) {
            // gameObjectValues에 조건문으로 탭으로 구분 할 경우 messageFriendItem(O) , searchFriendItem(X)
            if (use_type.Equals("friend")) {
                ValueManager.getInstance.gameObjectValues = searchFriendItem;
            } else if (use_type.Equals("messages") || use_type.Equals("message")) {
                ValueManager.getInstance.gameObjectValues = messageFriendItem;
            }
        }
		
        StartIndicator();
        // Clears the previous results and paging button before the new ones are built.
        destroy();

        curPage = 1;
        start = 0;
        len = RANGE;

        Hashtable ht2 = new Hashtable();
        ht2.Add("search_type", search_type);
        ht2.Add("search_word", search_word);

        WWW www = WWWFactory.create(jobId,ht2);
        WWWRetry retry = new WWWRetry(www,jobId,ht2);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (string.IsNullOrEmpty(www.error)) {

            Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
            list = ht_output.getObject("list", new ArrayList()) as IList;
            count = list.Count;

            totPage = Mathf.CeilToInt(count / (float)RANGE);
            arr = new ArrayList();
            for (int i = 0; i < count; i++) {
                arr.Add((Hashtable)list[i]);
            }

            if (count <= 0) {
                NODATA.SetActive(true);
            } else {
                NODATA.SetActive(false);
                if (len > count) {
                    len = count;
                }
                param[0] = list;
                param[1] = start;
                param[2] = len;
                param[3] = count;
                _uigrid.SendMessage("SetDataForObject", param);
                setGrid(); // 데이터 생성후 패널 설정 변경
                if (count > RANGE) {
                    AddMoreButton();
                }

            }

        } else {
            showAlert("COM_MSG_SYSTEM_FAILURE");
        }

        // Item index labels are written only in friend mode, and only when there are results.
        if (use_type.Equals("friend") && count > 0) {
            setIndex();
        }

        StartCoroutine("DismissIndicator");

        // Re-arms Enter whether or not the request succeeded.
        isEnterKey = true;
    }

    private string getEncodeStr(string strToEncode) {
        // Encodes the string to UTF-8 bytes and decodes it back, giving the same text for a valid
        // string.
        System.Text.Encoding encoding = System.Text.Encoding.GetEncoding("UTF-8");
        byte[] bTempValue = encoding.GetBytes(strToEncode);
        return encoding.GetString(bTempValue);

    }

    // 친구 추가할 때 말고 Tab을 눌러 친구요청 목록일 때만 호출
    private void setIndex() {
        // Writes consecutive indexes, starting at start, into each tagged item's PlusBtn label, in
        // the order FindGameObjectsWithTag returns them.
        GameObject[] go = GameObject.FindGameObjectsWithTag("searchFriendItem");
        int idx = this.start;
        foreach (GameObject item in go) {
            item.transform.FindChild("PlusBtn").FindChild("Label").GetComponent<UILabel>().text = idx.ToString();
            idx++;
        }
    }
    // 리스트에서 클릭시 사용하는 메서드
    private void SetFriendSeq(string idx) {
        // A null index selects entry 0; the index is into the full list, not the page.
        int index = idx == null ? 0 : int.Parse(idx);
        if (list != null) {
            //여기서 selectedItem값을 넘겨 변경합니다.
            Hashtable selectedItem = (Hashtable)list[index];
            if (ValueManager.getInstance != null) {
                ValueManager.getInstance.letterHashValues = selectedItem;
            }
            GameObject letter = (GameObject)Instantiate(Resources.Load("Prefabs/_LetterWriteWindow"));
            letter.name = "LetterWriteWindow";
        }
    }

    private void SetAction(string idx) {
        // Only the exact value "messages" opens the letter window; every other use_type takes the
        // add-friend branch.
        if (use_type == "messages") {
            if (ValueManager.getInstance != null) {
                ValueManager.getInstance.letterHashValues = (Hashtable)arr[int.Parse(idx)];
            }
            GameObject letter = (GameObject)Instantiate(Resources.Load("Prefabs/_LetterWriteWindow"));
            letter.name = "LetterWriteWindow";
            letter.transform.localPosition = new Vector3(0, 0, -0.5f);
        } else {

            // Keeps the chosen member's name and number for AddData and its success alert.
            member_name = ((Hashtable)arr[int.Parse(idx)])["member_name"].ToString();
            member_no = int.Parse(((Hashtable)arr[int.Parse(idx)])["member_no"].ToString());

            StartCoroutine("AddData", "tp2073"); // 추가할 아이디를 입력해준다...
        }
    }


    // member_no 값을 가지고 데이터 보내오는 메서드
    private IEnumerator AddData(string jobId) {

        Hashtable hs = new Hashtable();
        // On success the localized message gets member_name as its replacement text, and the
        // current search runs again.
        hs.Add("target_member_no", member_no);
        WWW www = WWWFactory.create(jobId, hs);
        WWWRetry retry = new WWWRetry(www, jobId, hs);

        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (string.IsNullOrEmpty(www.error)) {
            showLocalizeAlert(Localization.Localize("FRIEND_POPUP_DEF_ADDED_FRIEND"), member_name);
            // 추가후 값 불러오기..
            StartCoroutine("LoadData", "tp2075");

        } else {
            showAlert("COM_MSG_SYSTEM_FAILURE");
        }
    }

    private void showAlert(string msg) {
        PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
			));
    }

    private void showLocalizeAlert(string msg, string replaceMsg) {
        PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg,
			"Replace_Label",replaceMsg
			));
    }

    //UIGrid 재정렬
    private void setGrid() {
		
		// The grid repositions on its next update, and the scroll panel resets to its top.
		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();
		
		scrollPanel.transform.localPosition = new Vector3 (0,0,0);
		// The clip is centred at (0, -73) and is 60 units smaller than the background in each
		// direction.
		scrollPanel.clipRange = new Vector4 (0.0f,-73,_BackGround.transform.localScale.x-60,_BackGround.transform.localScale.y-60);
		scrollPanel.Refresh();

    }

    private void AddMoreButton() {

        GameObject block = (GameObject)Instantiate(Resources.Load("Prefabs/SearchPaging"));
        block.transform.parent = _uigrid.transform;
        block.transform.localScale = Vector3.one;
        block.name = "SearchMoreButton";
        block.transform.localPosition = new Vector3(0, 0, -1);
		// The prefab's own UIPanel is removed so the button is drawn and clipped by the scroll
		// panel.
		DestroyImmediate(block.GetComponent<UIPanel>());
        block.SendMessage("setCurrentPage", curPage.ToString());
        block.SendMessage("setNextPage", totPage.ToString());
		
    }

    // 이전 버튼을 눌렀을 때 호출되며 기존에 있는 객체를 destroy 후 호출
    private void PrevPage() {
        // From the last page, where len equals count, the end index becomes start+RANGE; otherwise
        // it drops by RANGE, and it is never less than RANGE. With 45 results, 40..45 goes back to
        // 20..40.
        if (start > 0) {
            destroy();
            curPage--;
            start -= RANGE;
            if (len == count) {
                len = (start + RANGE);
            } else {
                len -= RANGE;
            }
            if (len < RANGE) {
                len = RANGE;
            }
            param[0] = list;
            param[1] = start;
            param[2] = len;
            param[3] = count;
            _uigrid.SendMessage("SetDataForObject", param);
            // The paging button stays while results remain past this page.
            if (count > len) {
                AddMoreButton();
            }
            if (use_type.Equals("friend")) {
                setIndex();
            }
            setGrid();
        }
    }

    // 다음 버튼을 눌렀을 때 호출되며 기존에 있는 객체를 destroy 후 호출
    private void NextPage() {

        // Advances only while results remain past the current end: 0..20 becomes 20..40, then
        // 40..45, where count is reached.
        if (len < count) {
            destroy();
            curPage++;
            start += RANGE;
            len += RANGE;
            if (len > count) {
                len = count;
            }

            param[0] = list;
            param[1] = start;
            param[2] = len;
            param[3] = count;
            _uigrid.SendMessage("SetDataForObject", param);
            if (count > RANGE) {
                AddMoreButton();
            }
            if (use_type.Equals("friend")) {
                setIndex();
            }
            setGrid();
        }

    }

    private void destroy() {

        // DestroyImmediate removes the items at once, so grid placement and later Find calls no
        // longer see them.
        GameObject[] go = GameObject.FindGameObjectsWithTag("searchFriendItem");
        if (go != null) {
            foreach (GameObject item in go) {
                DestroyImmediate(item);
            }
        }
        DestroyImmediate(GameObject.Find("SearchMoreButton"));
    }
	

    public string use_type {
        get { return _use_type; }
        set { _use_type = value; }
    }
	
	private void StartIndicator(){
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}
	
	/// <summary>
	/// Waits 0.5 s before stopping the loading indicator.
	/// </summary>
	private IEnumerator DismissIndicator(){
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}

	#region "Animation EVENT"
		
	private void FadeIn () {
		
		BoxCollider _collider = grayLayer.collider as BoxCollider;
		
		if (grayLayerEvent) {
			_collider.size = grayLayer.transform.localScale;
		} else { 
			_collider.enabled = false;
		}
		
        texture = grayLayer.GetComponent<UITexture>();
        // Hide the fade
        if (!showGrayLayer) {
            texture.enabled = false;
            return;
        }
        grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1.0f);
        Color c = texture.color;
        c.a = 0.6f;
        // Fades the overlay to 60% opacity over fadeInOutTime.
        TweenColor.Begin(grayLayer, fadeInOutTime, c);
    }
	
    private void FadeOut() {

        // Uses the texture cached by FadeIn, so FadeIn must have run first; the window is
        // destroyed when the fade finishes.
        if (showGrayLayer) {
            Color c = texture.color;
            c.a = 0.0f;
            TweenColor tween = TweenColor.Begin(grayLayer, fadeInOutTime, c);
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "DestroyRoot";
        } else {
            DestroyRoot();
        }

    }
	
    private void ShowSearchWindow() {
    }

    private void DismissSearchWindow() {
        DestroyRoot();
    }

    private void DestroyRoot() {
        Destroy(this.gameObject);
    }
    #endregion
	

    /// <summary>
    /// Makes a held Enter key, which GetKey reports every frame, start only one search. Update
    /// clears it, and the empty-word alert or the end of LoadData sets it again.
    /// </summary>
    private bool isEnterKey = true;
    void Update() {
        if (searchInput.selected && (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) && isEnterKey) {
            isEnterKey = false;
            Enter_Search_Friend();
        }

    }
}

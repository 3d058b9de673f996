/*
 * Shows a friend list with three tabs, held in mode as 1, 2 or 3, each loaded from the server by
 * LoadData with its own job id. The parsed rows are kept in list and totalArray. One page of at
 * most RANGE rows, from start up to len, is sent to the grid object with SendMessage. Each row's
 * buttons carry the row's absolute index as label text, which handlers such as AddFriend,
 * DeleteOne and SendToMessage parse back into a totalArray index. In edit mode, checked rows
 * gather target_member_no entries in deleteArray, and DeleteData sends that list. Confirmation
 * popups call back into this object by method name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyFriendController : MonoBehaviour {
	/// <summary>
	/// Page size. It also sets the page count: 45 rows give CeilToInt(45/20f) = 3 pages.
	/// </summary>
	private const int RANGE = 20;
	/// <summary>
	/// Exclusive end index of the current page in list. It starts at RANGE and is clamped to count
	/// once data is loaded.
	/// </summary>
	private int len = RANGE;
	/// <summary>
	/// Reused argument array for the grid's SetDataForObject: the list, start, len and count, in
	/// that order.
	/// </summary>
	private object[] param = new object[4];
	public GameObject prefs;
	public GameObject myBtn;
	public GameObject newBtn;
	public GameObject recomBtn;
	public GameObject countBG;
	public UILabel countLabel;
	public UISprite myBtnSprite;
	public UISprite newBtnSprite;
	public UISprite recommendBtnSprite;
	private GameObject MainWindow;
	private UIDraggablePanel draggablePanel;
	private UIGrid _uigrid;
	private bool isAllCheck;
	private bool isStart;
	/// <summary>
	/// 0 before any load and after a failed load, otherwise 1, 2 or 3 for the tab last opened. The
	/// tab methods skip a tab that is already current.
	/// </summary>
	private int mode;
	private int count;
	/// <summary>
	/// Row hashtables by absolute position, so label indexes from any page can address them
	/// directly.
	/// </summary>
	private ArrayList totalArray;
	/// <summary>
	/// Hashtables that each hold one target_member_no, in the shape the delete request sends as
	/// target_list.
	/// </summary>
	private ArrayList deleteArray;
	/// <summary>
	/// Row index waiting for the single-delete confirmation.
	/// </summary>
	private int _idx;
	public Camera OrthroCamera;
	public GameObject BackGround;
	public GameObject ScrollBar;
	public GameObject ScrollPanel;
	/// <summary>
	/// Absolute index of the first row on the current page.
	/// </summary>
	private int start;
	private IList list;

	/// <summary>
	/// Edit mode flag. It survives reloads, so LoadData puts a reloaded mode 1 list straight back
	/// into edit mode.
	/// </summary>
	private bool _isCheck = false;
	private string member_name;
	private int member_no;
	private float draggableY = 0.0f;
	private Hashtable _hashParam;
	private GameObject DelBtn;
	private GameObject SelectBtn;
	private GameObject CompleteBtn;
	private GameObject ModifyBtn;
	private GameObject SearchBtn;
	private GameObject CloseBtn;
	private int curPage;
	private int totPage;

    public GameObject KakaoBtn;
    public GameObject LineBtn;

	/// <summary>
	/// Runs before Start, so the objects cached here already exist when Start calls MyFriend and
	/// LoadData.
	/// </summary>
	void Awake() {
		bool isAppPlaying = true;
		// Background music counts as stopped if any looping source on the SoundManager is not
		// playing. It is then resumed by its stored name, or a random track is picked.
		var AudioSources = SoundManager.Instance.GetComponents<AudioSource>();
		foreach (var AudioSource in AudioSources) {
			if (AudioSource.loop && !AudioSource.isPlaying) {
				isAppPlaying = false;
			}
		}
		if (!isAppPlaying) {
			var audioName = PlayerPrefs.GetString("StoredSoundName");
			if (!string.IsNullOrEmpty(audioName)) {
				AudioSource audio = SoundManager.StoredAudioSource[audioName] as AudioSource;
				if (audio != null) audio.Play();
			} else {
				SoundManager.PlayBGSoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);
			}
		}
		_hashParam = new Hashtable ();
		deleteArray = new ArrayList ();
		MainWindow = GameObject.Find ("MainWindow");
		draggablePanel = ScrollPanel.GetComponent<UIDraggablePanel>();
		
		_uigrid = GameObject.FindGameObjectWithTag ("rootGrid").GetComponent<UIGrid> ();

		// FindChild returns null for a missing child, so a renamed button in ButtonGroup02 makes
		// the chained call throw here.
		DelBtn = MainWindow.transform.FindChild("ButtonGroup02").FindChild("DeleteBtn").gameObject;
		SelectBtn = MainWindow.transform.FindChild("ButtonGroup02").FindChild("SelectBtn").gameObject;
		CompleteBtn = MainWindow.transform.FindChild("ButtonGroup02").FindChild("CompleteBtn").gameObject;
		ModifyBtn = MainWindow.transform.FindChild("ButtonGroup02").FindChild("ModifyBtn").gameObject;
		SearchBtn = MainWindow.transform.FindChild("ButtonGroup02").FindChild("SearchBtn").gameObject;
		CloseBtn = MainWindow.transform.FindChild("ButtonGroup02").FindChild("CloseBtn").gameObject;

		curPage = 1;
	}
	// Use this for initialization
	void Start () {
		KakaoBtn.SetActive(false);
	    LineBtn.SetActive(false);
		float paddingX = -6f;
		float paddingY = 142f;
		float X = Screen.width * OrthroCamera.orthographicSize - paddingX;
		float Y = Screen.height * OrthroCamera.orthographicSize - paddingY;
		BackGround.transform.localScale = new Vector3(X, Y, 1);
		ScrollBar.transform.localPosition = new Vector3(BackGround.transform.localScale.x/2-20f, 165, -1f);
		ScrollPanel.transform.localPosition = new Vector3(0, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, 10, BackGround.transform.localScale.x-60, BackGround.transform.localScale.y-60);

		// mode is still 0 here, so MyFriend's same-tab guard lets this first load through.
		MyFriend ();
	}

	/// <summary>
	/// Clears the old rows first, then waits for the request and its retry. The response is read
	/// from retry.WWW rather than the www first created.
	/// </summary>
	private IEnumerator LoadData(string jobId) {
		StartCoroutine ("_StartIndicator");
		destroy ();
		WWW www = WWWFactory.create (jobId);
		var retry = new WWWRetry(www, jobId, null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if (String.IsNullOrEmpty (www.error)) {
			var ht_output = www.text.JSONStringToHashtable();
			list = ht_output.getObject("list", new ArrayList()) as IList;
			count = list.Count;
			// With count 0 this gives 0 pages.
			totPage = Mathf.CeilToInt (count/(float)RANGE);

			var tab_info = (Hashtable) ht_output.getObject("tab_info", string.Empty);
			var new_friend_count = tab_info.getObject("new_friend_count", "0").ToString();
			// The count badge is shown only for a value above zero. Otherwise it is hidden and its
			// text cleared.
			if (!new_friend_count.Equals (string.Empty)) {
				if (int.Parse (new_friend_count) > 0) {
					countBG.SetActive (true);
					countLabel.text = new_friend_count;
				} else {
					countBG.SetActive (false);
					countLabel.text = string.Empty;
				}
			}

			// With no rows, mode 1 offers a popup whose OK is routed to MoveToRecommend. The other
			// tabs only hide the modify button.
			if (count <= 0) {
				MainWindow.transform.FindChild("NODATA").gameObject.SetActive(true);
				if (mode == 1) {
					showSelectWindow(Localization.Localize("FRIEND_POPUP_DEF_NO_FRIEND"), "MoveToRecommend", "CancelPressed");
				} else if (mode == 2 || mode == 3) {
					ModifyBtn.SetActive(false);
				}
			} else {
				// Four or fewer rows fit without scrolling, so dragging and the scrollbar are
				// turned off.
				if (count <= 4) {
					ScrollPanel.GetComponent<UIDraggablePanel>().enabled = false;
					ScrollBar.gameObject.SetActive(false);
				} else {
					ScrollPanel.GetComponent<UIDraggablePanel>().enabled = true;
					ScrollBar.gameObject.SetActive(true);
				}
				
				MainWindow.transform.FindChild("NODATA").gameObject.SetActive(false);
	
				totalArray = new ArrayList ();
				for (int i=0; i<count; i++) {
					totalArray.Add ((Hashtable)list[i]);
				}
				// A reload can leave start past the end, for example after deletes. With count 40
				// and start 40, totPage is 2, so start becomes 20, len becomes 40 and the last
				// page is shown.
				if (start >= count) {
					curPage = totPage;
					start = (totPage - 1) * RANGE;
					len = start + RANGE;
				}
				// Example: count 45, start 40, len 60 gives len 45.
				if (len > count) len = count;
				param[0] = list;
				param[1] = start;
				param[2] = len;
				param[3] = count;
				_uigrid.SendMessage ("SetDataForObject", param);
				setGrid ();
				
				// The paging button is added whenever the whole list is longer than one page, on
				// every page.
				if (count > RANGE) AddMoreButton ();

				// Mode 1 rows get message and checkbox indexes. Modes 2 and 3 switch rows to their
				// add button.
				if (mode == 1) {
					msgBtnSetIndex ();
					if (_isCheck) {
						OnModifyMode();
					} else {
						ModifyBtn.SetActive (true);
						SearchBtn.SetActive (true);
					}
				} else if (mode == 2 || mode == 3) {
					ModifyBtn.SetActive (false);
					replaceBtn();
				}

				// Lets AddArray record checkbox changes again after a delete turned this off.
				isStart = true;
			}
		} else {
			showAlert ("COM_MSG_SYSTEM_FAILURE");
			// Resetting mode lets the user retry the same tab, which the tab methods would
			// otherwise skip.
			mode = 0;
		}
	
		// DismissIndicator waits 0.5s itself. The short wait below only lets the new rows exist
		// before the grid and panel are repositioned.
		StartCoroutine ("DismissIndicator");
		yield return new WaitForSeconds (0.1f);

		_uigrid.repositionNow = true;
		ScrollPanel.GetComponent<UIDraggablePanel>().ResetPosition();
		ScrollPanel.GetComponent<UIPanel>().Refresh();
		ScrollPanel.transform.localPosition = new Vector3(1.5f, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 10, BackGround.transform.localScale.x-60, BackGround.transform.localScale.y-60);
	}

	/// <summary>
	/// Returns paging to the first page: rows 0 up to RANGE.
	/// </summary>
	private void initForPageCount () {
		start = 0;
		len = RANGE;
	}

	/// <summary>
	/// Tab 1 handler. The mode and paging fields are set before LoadData starts, because LoadData
	/// reads them after its request completes.
	/// </summary>
	private void MyFriend() {
		if (mode == 1) {
			return;
		}
		initForPageCount ();
		mode = 1;
		curPage = 1;
		isAllCheck = false;

		StartCoroutine("LoadData", "tp2070");
		myBtnSprite.spriteName = "menu_my_on";
		newBtnSprite.spriteName = "menu_new_off";
		recommendBtnSprite.spriteName = "menu_recommend_off";
	}

	/// <summary>
	/// Tab 2 handler. It follows the same steps as MyFriend with its own job id and sprites.
	/// </summary>
	private void NewFriend() {
		if (mode == 2) {
			return;
		}
		mode = 2;
		curPage = 1;
		initForPageCount ();
		
		StartCoroutine("LoadData", "tp2071");
		myBtnSprite.spriteName = "menu_my_off";
		newBtnSprite.spriteName = "menu_new_on";
		recommendBtnSprite.spriteName = "menu_recommend_off";
	}

	/// <summary>
	/// Tab 3 handler. MoveToRecommend also reaches it, from the empty-list popup.
	/// </summary>
	private void RecommendFriend() {
		if (mode == 3) {
			return;
		}
		mode = 3;
		curPage = 1;
		initForPageCount ();

		StartCoroutine("LoadData", "tp2072");
		myBtnSprite.spriteName = "menu_my_off";
		newBtnSprite.spriteName = "menu_new_off";
		recommendBtnSprite.spriteName = "menu_recommend_on";
	}

	/// <summary>
	/// Reloads mode 1 from its first page. It does nothing in the other modes.
	/// </summary>
	private void RefreshList () {
		if (mode == 1) {
			initForPageCount ();
			StartCoroutine("LoadData", "tp2070");
			myBtnSprite.spriteName = "btn_topmy02_on";
			newBtnSprite.spriteName = "btn_topnew_off";
			recommendBtnSprite.spriteName = "btn_toprecommend_off";
		}
	}

	/// <summary>
	/// Numbers rows from start in the order FindGameObjectsWithTag returns them. With start 20 the
	/// labels read 20, 21 and so on, so handlers index totalArray directly.
	/// </summary>
	private void msgBtnSetIndex() {
		GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
		int _index = start;
		foreach(GameObject go in _tags) {
			go.transform.FindChild("MsgBtn").FindChild("Label").GetComponent<UILabel>().text = _index.ToString();
			go.transform.FindChild("Checkbox").FindChild("Label").GetComponent<UILabel>().text = _index.ToString();
			_index ++;
		}
	}

	/// <summary>
	/// Rows in modes 2 and 3 show only the add button, whose label index AddFriend parses.
	/// </summary>
	private void replaceBtn() {
		GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
		int _index = start;
		foreach(GameObject go in _tags) {
			go.transform.FindChild("PlusBtn").FindChild("Label").GetComponent<UILabel>().text = _index.ToString();
			go.transform.FindChild("PlusBtn").gameObject.SetActive(true);
			go.transform.FindChild("MsgBtn").gameObject.SetActive(false);
			go.transform.FindChild("DelBtn").gameObject.SetActive(false);
			_index ++;
		}
	}


	/// <summary>
	/// Enters edit mode. It swaps the tab and toolbar buttons for delete, select and complete, then
	/// shows checkboxes on the rows of the current page. The row changes apply only if an object
	/// named fItem exists.
	/// </summary>
	private void OnModifyMode() {
		if (count <= 0) return;

		// Only the rows of the current page are touched. getLength gives their count, such as 5 on
		// the last page of 45.
		int len = getLength();
		int idx = start;
		GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
		GameObject go = GameObject.Find ("fItem");
		
		_isCheck = true;
		myBtn.SetActive(false);
		newBtn.SetActive(false);
		recomBtn.SetActive(false);
		DelBtn.SetActive(true);
		SelectBtn.SetActive(true);
		CompleteBtn.SetActive(true);
		ModifyBtn.SetActive(false);
		SearchBtn.SetActive(false);
		CloseBtn.SetActive(false);
        KakaoBtn.SetActive(false);
        LineBtn.SetActive(false);
		if (go != null) {
			for (int i=0; i<len; i++) {
				_tags[i].transform.FindChild("DelBtn").FindChild("Label").GetComponent<UILabel>().text = idx.ToString();
				idx ++;
				_tags[i].transform.FindChild("Checkbox").gameObject.SetActive(true);
				// Toggle switches the row tween each time. This call and the matching one in
				// CompleteMode keep the slide in and out paired.
				_tags[i].transform.FindChild("UserGroup").GetComponent<TweenTransform>().Toggle();
				_tags[i].transform.FindChild("MsgBtn").gameObject.SetActive(false);
				if (mode == 1) {
					_tags[i].transform.FindChild("PlusBtn").gameObject.SetActive(false);
					_tags[i].transform.FindChild("DelBtn").gameObject.SetActive(true);
					if (_uigrid.transform.FindChild("MoreButton") != null)
						_uigrid.transform.FindChild("MoreButton").gameObject.SetActive(false);
				}
			}
		}
		draggablePanel.repositionClipping = true;
		draggablePanel.ResetPosition();
	}

	/// <summary>
	/// Leaves edit mode. Pending selections are dropped, the normal buttons are restored and the
	/// rows are reset, and then the mode 1 list is reloaded with _isCheck already false.
	/// </summary>
	private void CompleteMode() {
		_isCheck = false;
		if (deleteArray != null) {
			deleteArray.Clear();
		}
		myBtn.SetActive(true);
		newBtn.SetActive(true);
		recomBtn.SetActive(true);
		DelBtn.SetActive(false);
		SelectBtn.SetActive(false);
		CompleteBtn.SetActive(false);
		ModifyBtn.SetActive(true);
		SearchBtn.SetActive(true);
		CloseBtn.SetActive(true);
		int len = getLength();
		GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
		GameObject go = GameObject.Find ("fItem");
		if (go != null) {
			for (int i=0; i<len; i++) {
				_tags[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = false;
				_tags[i].transform.FindChild("Checkbox").gameObject.SetActive(false);
				_tags[i].transform.FindChild("UserGroup").GetComponent<TweenTransform>().Toggle();
				_tags[i].transform.FindChild("MsgBtn").gameObject.SetActive(true);
				_tags[i].transform.FindChild("PlusBtn").gameObject.SetActive(false);
				if (mode == 1) {
					_tags[i].transform.FindChild("DelBtn").gameObject.SetActive(false);
					if (_uigrid.transform.FindChild("MoreButton") != null)
						_uigrid.transform.FindChild("MoreButton").gameObject.SetActive(true);
				}
			}
		}
		draggablePanel.repositionClipping = true;
		draggablePanel.ResetPosition();
		StartCoroutine("LoadData", "tp2070");
	}

	/// <summary>
	/// Asks for delete confirmation only if some visible row is checked, with OK routed to
	/// OKPressed. Otherwise it alerts that nothing is selected.
	/// </summary>
	private void ValidationCheckBox() {
		GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
		bool result = false;
		int len = getLength();
		for (int i=0; i<len; i++) {
			if (_tags[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked) {
				showSelectWindow(Localization.Localize("FRIEND_POPUP_DEF_DELETE_FRIEND"), "OKPressed", "CancelPressed");
				result = true;
				break;
			}
		}

		if (!result) {
			showAlert("FRIEND_POPUP_DEF_SELECT_FRIEND");
		}
	}

	/// <summary>
	/// idx is the label text of a row's add button. The member's name and number are stored in
	/// fields because AddData reads them once its request finishes.
	/// </summary>
	private void AddFriend(string idx) {
		member_name = ((Hashtable)totalArray[int.Parse(idx)])["member_name"].ToString();
		member_no = int.Parse(((Hashtable)totalArray[int.Parse(idx)])["member_no"].ToString());
		StartCoroutine("AddData", "tp2073");
	}

	/// <summary>
	/// Sends one target_member_no. On success it shows the name in the alert and reloads the
	/// current tab, for modes 2 and 3 only.
	/// </summary>
	private IEnumerator AddData(string jobId) {
		StartCoroutine ("_StartIndicator");
		var hs = new Hashtable ();
		hs.Add ("target_member_no", member_no);
		WWW www = WWWFactory.create (jobId, hs);
		var retry = new WWWRetry(www, jobId, hs);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if (String.IsNullOrEmpty (www.error)) {
			showLocalizeAlert(Localization.Localize("FRIEND_POPUP_DEF_ADDED_FRIEND"), member_name);
			// Yielding on the dismiss coroutine lets the indicator close before the reload starts
			// its own.
			yield return StartCoroutine("DismissIndicator");
			if (mode == 2) {
				yield return StartCoroutine("LoadData", "tp2071");
			} else if (mode == 3) {
				yield return StartCoroutine("LoadData", "tp2072");
			}
		} else {
			showAlert ("COM_MSG_SYSTEM_FAILURE");
			yield return StartCoroutine("DismissIndicator");
		}
	}

	/// <summary>
	/// The index waits in _idx until the popup's OK runs OneDeleteOKPressed.
	/// </summary>
	private void DeleteOne(string idx) {
		_idx = int.Parse (idx);
		showSelectWindow (Localization.Localize("FRIEND_POPUP_DEF_DELETE_FRIEND"), "OneDeleteOKPressed", "CancelPressed");
	}



	/// <summary>
	/// param[0] is a row index as text and param[1] its checked state. Nothing is recorded while
	/// isStart is false, which is before the first load with rows and from a delete confirmation
	/// until the next such load.
	/// </summary>
	private void AddArray(object[] param) {
		if (isStart) {
			int idx = int.Parse (param [0].ToString ());
			if ((bool)param[1]) {
				// A fresh hashtable per check keeps each deleteArray entry separate from the
				// others.
				_hashParam = new Hashtable();
				_hashParam.Add("target_member_no", int.Parse(((Hashtable)totalArray[idx])["member_no"].ToString()));
				deleteArray.Add(_hashParam);
			} else {
				if (!(bool)param[1] && isStart && deleteArray != null && deleteArray.Count > 0) {
					for (int i=0; i < deleteArray.Count; i ++) {
						// Entries are matched by the string form of the member number, since the
						// stored int and the row value may differ in type.
						var member_no = ((Hashtable)deleteArray[i])["target_member_no"].ToString ();
						if (member_no.Equals (((Hashtable)totalArray[idx])["member_no"].ToString ())) {
							deleteArray.RemoveAt (i);
						}
					}

				}
			}
		}
	}

	/// <summary>
	/// Wraps the one pending member in a single-entry target_list, the same shape DeleteData sends.
	/// The current tab is reloaded 0.5s after the indicator starts to close, whether or not the
	/// request succeeded.
	/// </summary>
	private IEnumerator DeleteOneData(string jobId) {
		StartCoroutine ("_StartIndicator");
		var args = new Hashtable ();
		var hs = new Hashtable ();
		var arr = new ArrayList ();

		hs.Add ("target_member_no", int.Parse (((Hashtable)totalArray [_idx])["member_no"].ToString ()));
		arr.Add (hs);
		args.Add ("target_list", arr);

		WWW www = WWWFactory.create (jobId, args);
		var retry = new WWWRetry (www, jobId, args);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		www = retry.WWW;

		if (string.IsNullOrEmpty (www.error)) {
			if (deleteArray != null) {
				deleteArray.Clear ();
			}
		} else {
			showAlert ("COM_MSG_SYSTEM_FAILURE");
		}


		StartCoroutine("DismissIndicator");
		if (mode == 1) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2070");
		} else if (mode == 2) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2071");
		} else if (mode == 3) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2072");
		}
	}

	/// <summary>
	/// Sends deleteArray itself as target_list, so it must not change while the request is pending.
	/// OKPressed turns off isStart, which stops AddArray from editing it.
	/// </summary>
	private IEnumerator DeleteData(string jobId) {
		StartCoroutine ("_StartIndicator");
		var args = new Hashtable ();
		args.Add ("target_list", deleteArray);
		WWW www = WWWFactory.create (jobId, args);
		var retry = new WWWRetry(www, jobId, args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if (string.IsNullOrEmpty (www.error)) {
			if (deleteArray != null) {
				deleteArray.Clear ();
			}
		} else {
			showAlert ("COM_MSG_SYSTEM_FAILURE");
		}

		StartCoroutine("DismissIndicator");
		if (mode == 1) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2070");
		} else if (mode == 2) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2071");
		} else if (mode == 3) {
			yield return new WaitForSeconds(0.5f);
			StartCoroutine("LoadData", "tp2072");
		}
	}

	/// <summary>
	/// A null idx falls back to row 0. The row hashtable is passed through ValueManager for the
	/// message window created next.
	/// </summary>
	private void SendToMessage(string idx) {
		int _index = idx != null ? int.Parse(idx) : 0;
		Hashtable hs = totalArray[_index] as Hashtable;
		if (ValueManager.getInstance != null) {
			ValueManager.getInstance.letterHashValues = hs;
		}
		GameObject go = Instantiate(Resources.Load("Prefabs/FriendSendMessageWindowController")) as GameObject;
		go.name = "FriendSendMessageWindowController";
	}

	private void SendToVSMessage(string idx) {
		showAlert ("Prepare Service...");
	}

	/// <summary>
	/// The window is created before the row data is placed in ValueManager.
	/// </summary>
	private void ShowProfileWindow(string idx) {
		GameObject go = Instantiate(Resources.Load("Prefabs/ProfileWindowController")) as GameObject;
		go.name = "ProfileWindowController";
		int _index = idx != null ? int.Parse(idx) : 0;
		Hashtable hs = totalArray[_index] as Hashtable;
		if (ValueManager.getInstance != null) {
			ValueManager.getInstance.letterHashValues = hs;
		}
	}

	/// <summary>
	/// Checks or clears every checkbox on the current page. When clearing, it also empties
	/// deleteArray directly.
	/// </summary>
	private void AllSelect() {
		GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
		int len = getLength();
		if (!isAllCheck) {
			for (int i=0; i<len; i++) {
				_tags[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = true;
			}
			isAllCheck = true;
		} else {
			for (int i=0; i<len; i++) {
				_tags[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = false;
			}
			deleteArray.Clear();
			isAllCheck = false;
		}
	}

	/// <summary>
	/// Asks the grid to re-layout and resets the scroll panel to the same position and clip area
	/// that LoadData sets.
	/// </summary>
	private void setGrid() {
		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();
		ScrollPanel.transform.localPosition = new Vector3(1.5f, -85, 0);
		ScrollPanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 10, BackGround.transform.localScale.x-60, BackGround.transform.localScale.y-60);
		ScrollPanel.GetComponent<UIPanel>().Refresh();
	}

	/// <summary>
	/// Callers pass localization keys here. The alert window receives the text as Set_Label.
	/// </summary>
	private void showAlert(string msg) {
		PopupManager.AlertWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Set_Label", msg
		));
	}

	
	/// <summary>
	/// Replace_Label carries text such as the member name, to be placed into the localized message.
	/// </summary>
	private void showLocalizeAlert(string msg, string replaceMsg) {
		PopupManager.AlertWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Set_Label", msg,
				"Replace_Label", replaceMsg
		));
	}
	
	/// <summary>
	/// okMsg and canelMsg are method names that the popup sends back to this gameObject. This is
	/// how OKPressed, OneDeleteOKPressed, MoveToRecommend and CancelPressed are reached.
	/// </summary>
	private void showSelectWindow(string msg, string okMsg, string canelMsg) {
		PopupManager.SelectWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/SelectWindowController",
				"Event_OK_Target", gameObject,
				"Event_OK_Message", okMsg,
				"Event_Cancel_Target", gameObject,
				"Event_Cancel_Message", canelMsg,
				"Set_Label", msg
		));
	}

	private void ShowSearchPanel() {
		PopupManager.SearchWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/SearchWindowController"
		));
	}

	/// <summary>
	/// Turning isStart off makes AddArray ignore checkbox changes until LoadData finishes with
	/// rows.
	/// </summary>
	private void OneDeleteOKPressed () {
		StartCoroutine ("DeleteOneData", "tp2074");
		isStart = false;
	}

	private void OKPressed () {
		StartCoroutine ("DeleteData", "tp2074");
		isStart = false;
	}

	/// <summary>
	/// Gives the cancel callback a method to reach. Closing the popup needs no other action.
	/// </summary>
	private void CancelPressed () {
		// Do Nothing
	}

	/// <summary>
	/// CompleteMode runs first to restore the normal buttons. Its current friends load is stopped
	/// before RecommendFriend starts the suggested friends load.
	/// </summary>
	private void MoveToRecommend() {
		CompleteMode();
		StopCoroutine("LoadData");
		// mode is still 1 after CompleteMode, so RecommendFriend's same-tab guard lets it switch
		// to mode 3.
		RecommendFriend();
	}

	/// <summary>
	/// Starts the indicator without the 2s coroutine wait used by _StartIndicator.
	/// </summary>
	private void StartIndicator() {
		LoadingManager.IndicatorStart(
			LoadingManager.Hash(
				"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}

	/// <summary>
	/// Callers start this without yielding on it, so the 2s wait never delays them.
	/// </summary>
	private IEnumerator _StartIndicator() {
		LoadingManager.IndicatorStart(
			LoadingManager.Hash(
				"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
		yield return new WaitForSeconds(2f);
	}

	/// <summary>
	/// Stops the indicator after a 0.5s delay.
	/// </summary>
	private IEnumerator DismissIndicator() {
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}

	/// <summary>
	/// Scans the SNS message entries for the types sns_kakao and sns_line. For each, it takes the
	/// value whose key equals the system language string, and keeps the text no message when no key
	/// matches.
	/// </summary>
	public void OnMobileMessenger(bool isKakao) {
		var list = ValueManager.getInstance.SnsMessage;
		var hsKakao = list[0] as Hashtable;
		var hsLine = list[1] as Hashtable;

		var key = WWWFactory.retSystemLanguage().ToString();
		string kakaoMessage = "no message";
		string lineMessage = "no message";
		for (int i=0; i<list.Count; i++) {
			var hs = list[i] as Hashtable;
			if (hs.getObject("type", string.Empty).Equals("sns_kakao")) {
				foreach (string str in hs.Keys) {
					if (str.Equals(key)) {
						kakaoMessage = hs.getObject(str, string.Empty).ToString();
						break;
					}
				}
			} else if (hs.getObject("type", string.Empty).Equals("sns_line")) {
				foreach (string str in hs.Keys) {
					if (str.Equals(key)) {
						lineMessage = hs.getObject(str, string.Empty).ToString();
						break;
					}
				}
			}
		}


	}

	/// <summary>
	/// DestroyImmediate removes rows within the same frame. The following FindGameObjectsWithTag
	/// calls in LoadData, PrevPage and NextPage then see only the rows built for the new page.
	/// Nothing is removed when prefs is unset.
	/// </summary>
	private void destroy() {
		if (prefs != null) {
			GameObject[] _tags = GameObject.FindGameObjectsWithTag("FriendItem");
			foreach (GameObject go in _tags) {
				DestroyImmediate(go);
			}

			var tran = GameObject.Find ("Grid").transform.FindChild ("MoreButton");
			if (tran != null) {
				DestroyImmediate(tran.gameObject);
			}
		}
	}

	private void DestroyRoot() {
		Destroy (gameObject);
	}

	/// <summary>
	/// Counts rows on the current page. With count 45: len 40 gives 20, and start 40 with len 45
	/// gives 5. Any count up to 20 gives count. A len above count is left at 0.
	/// </summary>
	private int getLength() {
		int lenth = 0;
		if (count > RANGE) {
			if (len < count) {
				lenth = RANGE;
			} else if (len == count) {
				lenth = len - start;
			} else if (len > count) {
				// NOT HERE
			}
		} else if (count < RANGE) {
			lenth = count;
		} else if (count == RANGE) {
			lenth = count;
		}
		return lenth;
	}

	/// <summary>
	/// Adds at most one paging button to the grid, found by the name MoreButton. Its own UIPanel is
	/// removed, and it is given the current page and total page numbers.
	/// </summary>
	private void AddMoreButton() {
		var tran = GameObject.Find ("Grid").transform.FindChild ("MoreButton");
		if (tran == null) {
			GameObject go = Instantiate(Resources.Load("Prefabs/FriendPaging")) as GameObject;
			go.transform.parent = _uigrid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0, 0, -1f);
			go.name = "MoreButton";
			_uigrid.Reposition();
			DestroyImmediate(go.GetComponent<UIPanel>());
			go.SendMessage("setCurrentPage", curPage.ToString());
			go.SendMessage("setNextPage", totPage.ToString());
		}
	}

	/// <summary>
	/// Goes back one page. Example with count 45: start 40 and len 45 (len == count) becomes start
	/// 20, len 40. Start 20 and len 40 becomes start 0, len 20.
	/// </summary>
	private void PrevPage() {
		if (start > 0) {
			destroy ();
			curPage --;
			start = start - RANGE;
			if (len == count) {
				len = start + RANGE;
			} else {
				len -= RANGE;
			}
			
			// The first page always ends at RANGE at least.
			if (len < RANGE) len = RANGE;
			
			param [0] = list;
			param [1] = start;
			param [2] = len;
			param [3] = count;
			_uigrid.SendMessage("SetDataForObject", param);
			
			if (count > len) AddMoreButton();

			if (mode == 1) {
				msgBtnSetIndex();
			} else {
				replaceBtn();
			}
			setGrid();
		} else {
			// DO NOT
		}
	}

	/// <summary>
	/// Goes forward one page while rows remain. Example: count 45, start 20 and len 40 becomes
	/// start 40 and len 60, clamped to 45.
	/// </summary>
	private void NextPage() {
		if (len < count) {
			destroy ();
			curPage ++;
			start = start + RANGE;
			len = len + RANGE;

			if (len > count) len = count;
			param [0] = list;
			param [1] = start;
			param [2] = len;
			param [3] = count;
			_uigrid.SendMessage("SetDataForObject", param);

			if (count > RANGE) AddMoreButton();

			if (mode == 1) {
				msgBtnSetIndex();
			} else {
				replaceBtn();
			}
			setGrid();
		} else if (len == count) {
			// DO NOT
		}
	}
}

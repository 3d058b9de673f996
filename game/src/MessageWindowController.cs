/*
 * Drives a two-tab message window, with a notice tab and a letter tab, each filled from a server
 * job ("tp2000" or "tp2020"). Each job's JSON "list" is kept in list and handed to the grid in
 * pages of RANGE rows through SetDataForObject. start and len bound the rows shown, and
 * AddMoreButton creates a paging button whose PrevPage and NextPage move that window. In the
 * letter tab, ModifyMode exposes row checkboxes, AddArray gathers checked message_seq values into
 * deleteArray, and confirming the select popup runs DeleteData, which posts them as "tp2031" and
 * reloads letters from page one. mode records the open tab (0 none, 1 notice, 2 letter), so
 * reselecting the open tab does nothing and a failed load clears it to allow another try.
 */
using System;
using System.Collections;
using UnityEngine;

public class MessageWindowController : MonoBehaviour
{
	/// <summary>
	/// Page size.
	/// </summary>
	private const int RANGE = 20;

	public UISprite noticeSprite;

	public UISprite letterSprite;

	public GameObject modifyBtn;

	public GameObject searchBtn;

	public GameObject deleteBtn;

	public GameObject allBtn;

	public GameObject finishBtn;

	public GameObject CloseBtn;

	public UIPanel scrollPanel;

	public UIGrid _grid;

	public GameObject NODATA;

	public GameObject noticeItemPrefabs;

	public GameObject letterItemPrefabs;

	public UILabel noticeLabel;

	public UILabel letterLabel;

	public GameObject noticeBG;

	public GameObject letterBG;

	public GameObject ListBackGround;

	public GameObject ListScrollBar;

	public Camera CameraOrthroSize;

	/// <summary>
	/// Cached in Awake from scrollPanel; setGrid resets its scroll position after each refill.
	/// </summary>
	private UIDraggablePanel draggablePanel;

	private int mode;

	private ArrayList totalArray;

	private int idx;

	/// <summary>
	/// Set by EditButtonActive(true) and cleared by CompleteMode and LetterMode; a letter reload
	/// while it is set reapplies ModifyMode to the new rows.
	/// </summary>
	private bool editMode;

	/// <summary>
	/// True only while row checkboxes are shown; it blocks SetLetterSeq and lets AddArray remove
	/// unchecked rows from deleteArray.
	/// </summary>
	private bool isModifyMode;

	/// <summary>
	/// Index in list of the first row on the current page.
	/// </summary>
	private int start;

	/// <summary>
	/// Exclusive end index of the shown rows, not a row count, and kept at or below count; with 45
	/// rows, page 3 has start 40 and len 45.
	/// </summary>
	private int len;

	/// <summary>
	/// Rows from the last load, each a Hashtable; AddArray, SetNoticeSeq and SetLetterSeq index it
	/// by the row number they receive.
	/// </summary>
	private IList list;

	private int count;

	/// <summary>
	/// Pending deletions, each a Hashtable holding one "message_seq" string; DeleteData sends the
	/// whole list as "seq_list".
	/// </summary>
	private ArrayList deleteArray;

	/// <summary>
	/// Flips AllCheck between checking and unchecking the current page.
	/// </summary>
	private bool isAllCheck;

	private int curPage;

	/// <summary>
	/// Set only by letter loads, as the ceiling of count over RANGE.
	/// </summary>
	private int totPage;

	/// <summary>
	/// Reused argument buffer for SetDataForObject, always filled in the order list, start, len,
	/// count.
	/// </summary>
	private object[] param = new object[4];

	private void Awake()
	{
		this.draggablePanel = this.scrollPanel.GetComponent<UIDraggablePanel>();
	}

	private void Start()
	{
		float marginX = -6f;
		float marginY = 140f;
		// Background size comes from screen size times the camera's orthographic size; the
		// negative X margin widens it by 6. For example, a 1280 by 720 screen at size 1 gives 1286
		// by 580.
		float bgWidth = Screen.width * this.CameraOrthroSize.orthographicSize - marginX;
		float bgHeight = Screen.height * this.CameraOrthroSize.orthographicSize - marginY;
		this.ListBackGround.transform.localScale = new Vector3(bgWidth, bgHeight, 1f);
		// Keeps the scroll bar 22 units inside the background's right edge, at x 621 for the
		// 1286-wide example.
		this.ListScrollBar.transform.localPosition = new Vector3(this.ListBackGround.transform.localScale.x / 2f - 22f, 165f, -1f);
		this.mode = 0;
		this.count = 0;
		this.curPage = 1;
		this.editMode = false;
		this.isModifyMode = false;
		this.deleteArray = new ArrayList();
		// mode is still 0 here, so NoticeMode's guard lets the first load through.
		this.NoticeMode();
	}

	private void NoticeMode()
	{
		if (this.mode == 1)
		{
			return;
		}
		if (ValueManager.getInstance != null)
		{
			// Publishes the notice row prefab on ValueManager before loading, as LoadDataForLetter
			// does with the letter prefab.
			ValueManager.getInstance.gameObjectValues = this.noticeItemPrefabs;
		}
		this.isModifyMode = false;
		this.curPage = 1;
		this.start = 0;
		this.len = RANGE;
		this.noticeSprite.spriteName = "menu_notice_on";
		this.letterSprite.spriteName = "menu_letter_off";
		this.mode = 1;
		// The notice tab shows no modify, search or delete controls. EditButtonActive(false)
		// leaves editMode untouched.
		this.ButtonActive(false);
		this.EditButtonActive(false);
		if (!this.CloseBtn.activeSelf)
		{
			this.CloseBtn.SetActive(true);
		}
		base.StartCoroutine("LoadDataForNotice", "tp2000");
	}

	private void LetterMode()
	{
		if (this.mode == 2)
		{
			return;
		}
		this.curPage = 1;
		this.start = 0;
		this.len = RANGE;
		this.noticeSprite.spriteName = "menu_notice_off";
		this.letterSprite.spriteName = "menu_letter_on";
		this.mode = 2;
		// Switching to letters always starts outside selection, with select-all off.
		this.editMode = false;
		this.isAllCheck = false;
		this.ButtonActive(true);
		base.StartCoroutine("LoadDataForLetter", "tp2020");
	}

	private void ButtonActive(bool active)
	{
		this.modifyBtn.SetActive(active);
		this.searchBtn.SetActive(active);
	}

	private void EditButtonActive(bool active)
	{
		this.deleteBtn.SetActive(active);
		this.allBtn.SetActive(active);
		this.finishBtn.SetActive(active);
		// Only turns editMode on; clearing it is left to CompleteMode and LetterMode.
		if (active)
		{
			this.editMode = true;
		}
	}

	/// <summary>
	/// Does nothing on an empty list. Shifts every row, shows its checkbox and narrows its title by
	/// 100 so the checkbox fits; CompleteMode reverses the shift, checkbox and title width.
	/// </summary>
	private void ModifyMode()
	{
		if (this.count <= 0)
		{
			return;
		}
		this.ButtonActive(false);
		this.EditButtonActive(true);
		this.CloseBtn.SetActive(false);
		// Only letter rows carry the "_MessageItem" tag, so on the notice tab this finds nothing.
		GameObject[] array = GameObject.FindGameObjectsWithTag("_MessageItem");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject item = array[i];
			item.transform.FindChild("Main").GetComponent<TweenTransform>().Toggle();
			item.transform.FindChild("Checkbox").gameObject.SetActive(true);
			item.transform.FindChild("Main/Title").GetComponent<UILabel>().lineWidth -= 100;
			// The paging button stays hidden while selecting; CompleteMode shows it again.
			if (this._grid.transform.FindChild("MoreButton") != null)
			{
				this._grid.transform.FindChild("MoreButton").gameObject.SetActive(false);
			}
		}
		this.isModifyMode = true;
	}

	private void CompleteMode()
	{
		this.CloseBtn.SetActive(true);
		GameObject[] array = GameObject.FindGameObjectsWithTag("_MessageItem");
		// Dropping the pending selection and unchecking every box keeps deleteArray and the
		// visible boxes in agreement.
		if (this.deleteArray != null)
		{
			this.deleteArray.Clear();
		}
		for (int i = 0; i < array.Length; i++)
		{
			GameObject item = array[i];
			item.transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = false;
			// Toggling the same tween a second time returns Main to where it was before
			// ModifyMode.
			item.transform.FindChild("Main").GetComponent<TweenTransform>().Toggle();
			item.transform.FindChild("Checkbox").gameObject.SetActive(false);
			item.transform.FindChild("Main/Title").GetComponent<UILabel>().lineWidth += 100;
			if (this._grid.transform.FindChild("MoreButton") != null)
			{
				this._grid.transform.FindChild("MoreButton").gameObject.SetActive(true);
			}
		}
		this.isModifyMode = false;
		this.editMode = false;
	}

	/// <summary>
	/// Opens the delete confirmation if at least one tagged row is checked, else asks the user to
	/// select one. Confirming calls OKPressed, which runs DeleteData.
	/// </summary>
	private void ValidationCheckBox()
	{
		bool anyChecked = false;
		GameObject[] array = GameObject.FindGameObjectsWithTag("_MessageItem");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject item = array[i];
			if (item.transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked)
			{
				this.showSelectAlert(Localization.Localize("MSG_POPUP_DEF_DELETE_MESSAGE"), "OKPressed", "CancelPressed");
				anyChecked = true;
				break;
			}
		}
		if (!anyChecked)
		{
			this.showAlert("MSG_POPUP_DEF_SELECT_MESSAGE");
		}
	}

	/// <summary>
	/// param holds the row index (any value whose text parses as an int) and the checkbox state. A
	/// checked row appends its message_seq; an unchecked row during selection removes matching
	/// entries. The row indexes list directly.
	/// </summary>
	private void AddArray(object[] param)
	{
		int row = int.Parse(param[0].ToString());
		bool isChecked = (bool)param[1];
		if (isChecked)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("message_seq", ((Hashtable)this.list[row])["message_seq"].ToString());
			this.deleteArray.Add(hashtable);
		}
		else if (this.isModifyMode && this.deleteArray != null && this.deleteArray.Count > 0)
		{
			for (int i = 0; i < this.deleteArray.Count; i++)
			{
				string text = ((Hashtable)this.deleteArray[i])["message_seq"].ToString();
				if (text.Equals(((Hashtable)this.list[row])["message_seq"].ToString()))
				{
					this.deleteArray.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Rows on the current page, used by AllCheck. With 45 rows, page 1 (len 20) gives 20 and page
	/// 3 (len 45, start 40) gives 5; with 12 rows it gives 12.
	/// </summary>
	private int getLength()
	{
		int result = 0;
		if (this.count > RANGE)
		{
			if (this.len < this.count)
			{
				result = RANGE;
			}
			else if (this.len == this.count)
			{
				result = this.len - this.start;
			}
		}
		else if (this.count < RANGE)
		{
			result = this.count;
		}
		else if (this.count == RANGE)
		{
			result = this.count;
		}
		return result;
	}

	private void AllCheck()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("_MessageItem");
		// Only the first getLength tagged rows are touched.
		int length = this.getLength();
		if (!this.isAllCheck)
		{
			for (int i = 0; i < length; i++)
			{
				array[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = true;
			}
			this.isAllCheck = true;
		}
		else
		{
			for (int i = 0; i < length; i++)
			{
				array[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = false;
			}
			// Unchecking all also empties deleteArray; checking all does not add to it here.
			this.deleteArray.Clear();
			this.isAllCheck = false;
		}
	}

	/// <summary>
	/// Same check and popups as ValidationCheckBox.
	/// </summary>
	private void Delete()
	{
		bool anyChecked = false;
		GameObject[] array = GameObject.FindGameObjectsWithTag("_MessageItem");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject item = array[i];
			if (item.transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked)
			{
				this.showSelectAlert(Localization.Localize("MSG_POPUP_DEF_DELETE_MESSAGE"), "OKPressed", "CancelPressed");
				anyChecked = true;
				break;
			}
		}
		if (!anyChecked)
		{
			this.showAlert("MSG_POPUP_DEF_SELECT_MESSAGE");
		}
	}

	private void ShowSearchPanel()
	{
		// Opens the shared search popup with use_type "messages".
		PopupManager.SearchWindow(PopupManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/SearchWindowController",
			"use_type",
			"messages"
		}));
	}

	private IEnumerator LoadDataForNotice(string jobId)
	{
		this.StartIndicator();
		// Both kinds of row and the paging button are removed before the request, so a reload
		// never stacks rows.
		this.destroyNoticeItem();
		this.destroyLetterItem();
		WWW www = WWWFactory.create(jobId);
		WWWRetry retry = new WWWRetry(www, jobId, null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		// Reads the request back from retry after waiting, since the result is taken from
		// retry.WWW rather than the original.
		www = retry.WWW;
		if (string.IsNullOrEmpty(www.error))
		{
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			this.list = (ht_output.getObject("list", new ArrayList()) as IList);
			this.count = this.list.Count;
			// tab_info holds the notice and message counts shown as tab badges; a count of zero or
			// less hides its badge.
			Hashtable tab_info = ht_output["tab_info"] as Hashtable;
			int noticeCount = int.Parse(tab_info["notice_count"].ToString());
			int messageCount = int.Parse(tab_info["message_count"].ToString());
			if (noticeCount <= 0)
			{
				this.noticeBG.SetActive(false);
				this.noticeLabel.text = string.Empty;
			}
			else
			{
				this.noticeBG.SetActive(true);
				this.noticeLabel.text = noticeCount.ToString();
			}
			if (messageCount <= 0)
			{
				this.letterBG.SetActive(false);
				this.letterLabel.text = string.Empty;
			}
			else
			{
				this.letterBG.SetActive(true);
				this.letterLabel.text = messageCount.ToString();
			}
			if (this.count <= 0)
			{
				this.NODATA.SetActive(true);
			}
			else
			{
				// Four rows or fewer disable dragging and hide the scroll bar.
				if (this.count <= 4)
				{
					this.scrollPanel.GetComponent<UIDraggablePanel>().enabled = false;
					this.ListScrollBar.gameObject.SetActive(false);
				}
				else
				{
					this.scrollPanel.GetComponent<UIDraggablePanel>().enabled = true;
					this.ListScrollBar.gameObject.SetActive(true);
				}
				this.NODATA.SetActive(false);
				// Caps the first page's end index, so 7 rows give len 7, showing rows 0 through 6.
				if (this.len > this.count)
				{
					this.len = this.count;
				}
				this.param[0] = this.list;
				this.param[1] = this.start;
				this.param[2] = this.len;
				this.param[3] = this.count;
				this._grid.SendMessage("SetDataForObject", this.param);
				this.setGrid();
				// The paging button appears only when rows span more than one page.
				if (this.count > RANGE)
				{
					this.AddMoreButton();
				}
			}
		}
		else
		{
			this.showAlert("COM_MSG_SYSTEM_FAILURE");
			// Resetting mode lets the notice tab be reopened after a failure.
			this.mode = 0;
		}
		this.setGrid();
		this.DismissIndicator();
		yield break;
	}

	private IEnumerator LoadDataForLetter(string jobId)
	{
		this.StartIndicator();
		this.destroyNoticeItem();
		this.destroyLetterItem();
		if (ValueManager.getInstance != null)
		{
			ValueManager.getInstance.gameObjectValues = this.letterItemPrefabs;
		}
		if (this.deleteArray != null)
		{
			this.deleteArray.Clear();
		}
		WWW www = WWWFactory.create(jobId);
		WWWRetry retry = new WWWRetry(www, jobId, null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		if (string.IsNullOrEmpty(www.error))
		{
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			this.list = (ht_output.getObject("list", new ArrayList()) as IList);
			this.count = this.list.Count;
			// Page total rounds up, so 45 rows give 3 pages and 0 rows give 0.
			this.totPage = Mathf.CeilToInt((float)this.count / RANGE);
			if (this.count <= 0)
			{
				this.NODATA.SetActive(true);
			}
			else
			{
				if (this.count <= 4)
				{
					this.scrollPanel.GetComponent<UIDraggablePanel>().enabled = false;
					this.ListScrollBar.gameObject.SetActive(false);
				}
				else
				{
					this.scrollPanel.GetComponent<UIDraggablePanel>().enabled = true;
					this.ListScrollBar.gameObject.SetActive(true);
				}
				this.NODATA.SetActive(false);
				if (this.len > this.count)
				{
					this.len = this.count;
				}
				this.param[0] = this.list;
				this.param[1] = this.start;
				this.param[2] = this.len;
				this.param[3] = this.count;
				this._grid.SendMessage("SetDataForObject", this.param);
				this.setGrid();
				if (this.count > RANGE)
				{
					this.AddMoreButton();
				}
				// After a delete, editMode is still set, so the reloaded rows go straight back
				// into selection.
				if (this.editMode)
				{
					this.ModifyMode();
				}
			}
		}
		else
		{
			this.showAlert("COM_MSG_SYSTEM_FAILURE");
			this.mode = 0;
		}
		this.DismissIndicator();
		yield break;
	}

	private IEnumerator DeleteData()
	{
		this.StartIndicator();
		Hashtable args = new Hashtable();
		args.Add("seq_list", this.deleteArray);
		WWW www = WWWFactory.create("tp2031", args);
		WWWRetry retry = new WWWRetry(www, "tp2031", args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		if (string.IsNullOrEmpty(www.error))
		{
			this.DismissIndicator();
			// On success the view returns to page 1 and letters reload; mode stays 2 throughout.
			this.curPage = 1;
			this.start = 0;
			this.len = RANGE;
			base.StartCoroutine("LoadDataForLetter", "tp2020");
		}
		else
		{
			this.DismissIndicator();
			this.showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		yield break;
	}

	private void SetNoticeSeq(string idx)
	{
		// A null index opens row 0. An empty article_seq opens nothing; otherwise it is published
		// on ValueManager before the read window is created.
		int row = (idx != null) ? int.Parse(idx) : 0;
		if (this.list != null)
		{
			Hashtable hashtable = (Hashtable)this.list[row];
			string text = hashtable.getObject("article_seq", string.Empty).ToString();
			if (!string.IsNullOrEmpty(text))
			{
				if (ValueManager.getInstance != null)
				{
					ValueManager.getInstance.strValues = text;
				}
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/_NoticeReadWindow"));
				gameObject.name = "NoticeReadWindow";
			}
		}
	}

	private void SetLetterSeq(string idx)
	{
		// Tapping a letter is ignored while checkboxes are shown.
		if (this.isModifyMode)
		{
			return;
		}
		int row = (idx != null) ? int.Parse(idx) : 0;
		if (this.list != null)
		{
			Hashtable hashtable = (Hashtable)this.list[row];
			if (ValueManager.getInstance != null)
			{
				// The whole row Hashtable, not just a sequence number, is handed to the letter
				// read window.
				ValueManager.getInstance.letterHashValues = hashtable;
			}
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/_LetterReadWindow"));
			gameObject.name = "LetterReadWindow";
		}
	}

	private IEnumerator LetterRefresh()
	{
		// Waits one second, then reloads the letter tab's current range.
		yield return new WaitForSeconds(1f);
		base.StartCoroutine("LoadDataForLetter", "tp2020");
		yield break;
	}

	private void setGrid()
	{
		this._grid.repositionNow = true;
		this.draggablePanel.ResetPosition();
		this.scrollPanel.transform.localPosition = new Vector3(0f, -80f, 0f);
		// The clip area is 60 units smaller than the background on each axis, centred at y 5.
		this.scrollPanel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 5f, this.ListBackGround.transform.localScale.x - 60f, this.ListBackGround.transform.localScale.y - 60f);
		this.scrollPanel.Refresh();
	}

	private void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/AlertWindowController",
			"Set_Label",
			msg
		}));
	}

	private void showSelectAlert(string msg, string okMsg, string canelMsg)
	{
		// The popup reports OK and cancel back to this object by sending the given method names as
		// messages.
		PopupManager.SelectWindow(PopupManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/SelectWindowController",
			"Event_OK_Target",
			base.gameObject,
			"Event_OK_Message",
			okMsg,
			"Event_Cancel_Target",
			base.gameObject,
			"Event_Cancel_Message",
			canelMsg,
			"Set_Label",
			msg
		}));
	}

	private void OKPressed()
	{
		base.StartCoroutine("DeleteData");
	}

	/// <summary>
	/// Cancelling leaves the selection and checkboxes as they are.
	/// </summary>
	private void CancelPressed()
	{
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/LoadingIndicatorController"
		}));
	}

	private void DismissIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	private void destroyNoticeItem()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("_NoticeItem");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject obj = array[i];
			// DestroyImmediate removes rows before the grid is refilled in the same frame; Destroy
			// would leave them until the frame ends.
			UnityEngine.Object.DestroyImmediate(obj);
		}
		UnityEngine.Object.DestroyImmediate(GameObject.Find("MoreButton"));
	}

	private void destroyLetterItem()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("_MessageItem");
		for (int i = 0; i < array.Length; i++)
		{
			GameObject obj = array[i];
			UnityEngine.Object.DestroyImmediate(obj);
		}
		UnityEngine.Object.DestroyImmediate(GameObject.Find("MoreButton"));
	}

	private void destroyRoot()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void AddMoreButton()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MessagePaging"));
		gameObject.transform.parent = this._grid.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = new Vector3(0f, 0f, -2f);
		gameObject.name = "MoreButton";
		this._grid.Reposition();
		// Removing the prefab's own UIPanel leaves the button drawn by the enclosing panel.
		UnityEngine.Object.DestroyImmediate(gameObject.GetComponent<UIPanel>());
		// Pages are passed as strings; in the notice tab totPage still holds the last letter
		// value, or 0.
		gameObject.SendMessage("setCurrentPage", this.curPage.ToString());
		gameObject.SendMessage("setNextPage", this.totPage.ToString());
	}

	/// <summary>
	/// With 45 rows on page 3, start goes 40 to 20 and len is rebuilt as 40; from page 2, start
	/// goes to 0 and len to 20. len never drops below RANGE.
	/// </summary>
	private void PrevPage()
	{
		if (this.start > 0)
		{
			this.destroyNoticeItem();
			this.destroyLetterItem();
			this.curPage--;
			this.start -= RANGE;
			if (this.len == this.count)
			{
				this.len = this.start + RANGE;
			}
			else
			{
				this.len -= RANGE;
			}
			if (this.len < RANGE)
			{
				this.len = RANGE;
			}
			this.param[0] = this.list;
			this.param[1] = this.start;
			this.param[2] = this.len;
			this.param[3] = this.count;
			this._grid.SendMessage("SetDataForObject", this.param);
			// The button is re-added only while rows remain beyond this page.
			if (this.count > this.len)
			{
				this.AddMoreButton();
			}
			this.setGrid();
		}
	}

	/// <summary>
	/// With 45 rows, len goes 20 to 40, then 60 capped to 45; at the last page nothing happens.
	/// </summary>
	private void NextPage()
	{
		if (this.len < this.count)
		{
			this.destroyNoticeItem();
			this.destroyLetterItem();
			this.curPage++;
			this.start += RANGE;
			this.len += RANGE;
			if (this.len > this.count)
			{
				this.len = this.count;
			}
			this.param[0] = this.list;
			this.param[1] = this.start;
			this.param[2] = this.len;
			this.param[3] = this.count;
			this._grid.SendMessage("SetDataForObject", this.param);
			if (this.count > RANGE)
			{
				this.AddMoreButton();
			}
			this.setGrid();
		}
	}
}

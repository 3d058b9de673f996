/*
 * Runs the academy search: a click, or Enter while SearchInput is focused, sends the current words
 * as the tp1020 request. The returned list is shown in goGriditem, twenty items per page. Start
 * runs the same request once, before any words are set. initSceneData fetches the list and makes a
 * fresh htPaging, then SetPaging slices out the current page and rebuilds the RegistPaging pager
 * when there is more than one page. PrevPaging and NextPaging redraw from the cached list without
 * a new request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AcademySearchbutton : MonoBehaviour {

    public GameObject goSearchInput;
    public GameObject goBrand;
    public GameObject goNormal;
    public GameObject goGriditem;
    private GameObject objPaging;
    public UIInput SearchInput;
    private IList iListPaging;
    private int iTotDataCnt;

    private int iNowPaging = 1;
    private int iTotPaging;
    /// <summary>
    /// Items per page; the list is split into pages, with a pager, only when it is longer than
    /// this.
    /// </summary>
    private int iPAGINGRANGE = 20;
    private Hashtable htPaging;

    private string strSearchWords;

    private bool isEnterKey = true;

    // Use this for initialization
    void Start() {
        StartCoroutine("initSceneData");
    }

    // Update is called once per frame
    void Update() {

        // Input.GetKey is true on every frame the key is held, so isEnterKey lets only one request
        // start until initSceneData resets it. The page goes back to 1 because new words give a
        // new list.
        if (SearchInput.selected && (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))) {
            if (isEnterKey) {
                isEnterKey = false;
                strSearchWords = SearchInput.text;
                iNowPaging = 1;
                StartCoroutine("initSceneData");
            }
        }
    }


    private IEnumerator initSceneData() {
        this.StartCoroutine("StartIndicator");
        Hashtable ht_input = new Hashtable();
        ht_input.Add("search_word", strSearchWords);

        WWW www = WWWFactory.create("tp1020", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp1020", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!String.IsNullOrEmpty(www.error)) {
            // On a network error the indicator is stopped and isEnterKey is reset before the
            // exception ends the coroutine, so Enter searches keep working.
            StopIndicator();
            isEnterKey = true;
            throw new Exception(www.error);
        }
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // Only result code 0000 replaces the list; any other code shows a failure popup and keeps
        // the old page, though the indicator and Enter guard are still reset.
        if ("0000".Equals(ht_output["result_code"].ToString())) {
            iListPaging = ht_output["list"] as IList;
            htPaging = new Hashtable();
            SetPaging();
        } else {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
        this.StartCoroutine("StopIndicator");

        SearchInput.selected = false;
        isEnterKey = true;
    }

    private void NetworkOKPressed() {
    }

    void StartIndicator() {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    void StopIndicator() {
        LoadingManager.IndicatorStop();
    }

    private void SetPaging() {
        iTotDataCnt = iListPaging.Count;
        // The page count rounds up, e.g. 45 items give ceil(45 / 20) = 3 pages; an empty list
        // gives 0.
        iTotPaging = Mathf.CeilToInt((float)iTotDataCnt / (float)iPAGINGRANGE);
        if (iTotDataCnt > iPAGINGRANGE) {
            int iMax;
            // iMax ends the current page, capped at the list length: with 45 items, page 2 shows
            // indexes 20 to 39 and page 3 shows 40 to 44.
            if (iTotDataCnt >= iNowPaging * iPAGINGRANGE) {
                iMax = iNowPaging * iPAGINGRANGE;
            } else {
                iMax = iTotDataCnt;
            }

            Hashtable ht = new Hashtable();
            IList iList = new ArrayList();
            for (int iloop = (iNowPaging - 1) * iPAGINGRANGE; iloop < iMax; iloop++) {
                ht = iListPaging[iloop] as Hashtable;
                iList.Add(ht);
            }
            goGriditem.SendMessage("SetDataForItems", iList);

            // Only one pager is kept; the new one is parented to the grid, its scale set back to 1
            // and its z matched to the AcademySearchList child.
            if (objPaging != null) {
                NGUITools.Destroy(objPaging);
            }
            objPaging = Instantiate(Resources.Load("Prefabs/RegistPaging")) as GameObject;
            objPaging.transform.parent = goGriditem.transform;
            objPaging.transform.localScale = new Vector3(1, 1, 1);
            Vector3 pos = objPaging.transform.localPosition;
            objPaging.transform.localPosition = new Vector3(pos.x, pos.y, goGriditem.transform.FindChild("AcademySearchList").transform.localPosition.z);
            htPaging["totalPage"] = iTotPaging;
            htPaging["curPage"] = iNowPaging;
            objPaging.SendMessage("setPagingStart", htPaging);

            goGriditem.GetComponent<UIGrid>().Reposition();
            goGriditem.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        } else {
            // With 20 items or fewer the whole list is sent, and any pager left from a longer
            // earlier result is removed.
            if (objPaging != null) {
                NGUITools.Destroy(objPaging);
            }
            goGriditem.SendMessage("SetDataForItems", iListPaging);
        }
    }

    /// <summary>
    /// Paging stays within 1 to iTotPaging, so extra clicks at either end do nothing.
    /// </summary>
    private void PrevPaging() {
        if (iNowPaging >= 2) {
            iNowPaging -= 1;
            SetPaging();
        }
    }

    private void NextPaging() {
        if (iNowPaging < iTotPaging) {
            iNowPaging += 1;
            SetPaging();
        }
    }

    void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        strSearchWords = goSearchInput.GetComponent<UIInput>().text;
        iNowPaging = 1;
        StartCoroutine("initSceneData");
    }

    void showPopup(String msg) {
        PopupManager.AlertWindow(PopupManager.Hash(
                "Controller_Name", "Prefabs/AlertWindowController",
                "Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
                "Sprite_BG", "Bg_01_SD/img_popup_type03",
                "Set_Label", msg
            ));
    }
}

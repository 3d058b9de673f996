/*
 * Shows the member list only while the checkbox is ticked. OnActivate reacts to each tick change.
 * Ticking starts initSceneData, which wraps the tp1021 request in a loading indicator and passes
 * the returned list to GridNormalItem through SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Lists normal member choices from tp1021 while the box is ticked, and clears and hides them when
/// it is unticked.
/// </summary>
public class CheckBoxStateNormalMember : MonoBehaviour {

    public GameObject panel_normal_List;
    public GameObject GridNormalItem;

    private IEnumerator initSceneData() {
        this.StartCoroutine("StartIndicator");
        WWW www = WWWFactory.create("tp1021");

        // tp1021 takes no search input, so the retry wrapper gets null parameters.
        WWWRetry retry = new WWWRetry(www, "tp1021", null);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!String.IsNullOrEmpty(www.error)) {
            this.StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            // The throw ends the coroutine, which is why the indicator and popup are handled just
            // before it.
            throw new Exception(www.error);
        }
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // Only an exact "0000" counts as success; any other code shows the failure popup.
        if (ht_output.getObject("result_code", String.Empty).Equals("0000")) {
            GridNormalItem.SendMessage("SetDataForItems", ht_output["list"]);
            // The indicator is stopped on success here, and before each failure popup.
            this.StartCoroutine("StopIndicator");
        } else {
            this.StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
    }

    private void NetworkOKPressed() {
    }

    void StartIndicator() {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    void StopIndicator() {
        LoadingManager.IndicatorStop();
    }

    void OnActivate(bool isActivate) {
        if (isActivate) {
            panel_normal_List.SetActive(true);
            StartCoroutine("initSceneData");
        } else {
            // The grid is emptied before the panel is hidden, so the next tick starts from an
            // empty list.
            GridNormalItem.SendMessage("deleteList");
            panel_normal_List.SetActive(false);
        }
    }
}

/*
 * Shows the terms, the privacy text and the company details from a tp1030 request made in Start.
 * Once both agreement checkboxes are on it sends tp1043 and loads the main scene when that request
 * succeeds. ConditionSelectButtonSetting reports each checkbox through OnPrivateState and
 * OnTermState, which store it in two flags and check them together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConditionSetting : MonoBehaviour {

    public UILabel Company_name;
    public UILabel Company_url;
    public UILabel TermAndCondition;
    public UILabel PrivatePolicy;
    public UITexture LogoTexture;


    private bool _isTermState = false;
    private bool _isPrivateState = false;

    void Start() {
        StartCoroutine(OnDataSetting());
    }

    IEnumerator OnDataSetting() {
        this.StartCoroutine("StartIndicator");
        // Here tp1030 is sent with no input, whereas AcademySelectButton sends a company code.
        WWW www = WWWFactory.create("tp1030");
        WWWRetry retry = new WWWRetry(www, "tp1030", null);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        // On a network error the indicator is stopped and the exception ends the coroutine,
        // without a popup.
        if (!String.IsNullOrEmpty(www.error)) {
            this.StartCoroutine("StopIndicator");
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        this.StartCoroutine("StopIndicator");
        if (ht_output.getObject("result_code", string.Empty).ToString().Equals("0000")) {
            TermAndCondition.text = ht_output.getObject("terms_of_serv", string.Empty).ToString();
            PrivatePolicy.text = ht_output.getObject("privacy_txt", string.Empty).ToString();

            // The company fields come from the nested company_info table, which is also the table
            // passed to the logo loader below.
            Hashtable ht_list = ht_output["company_info"] as Hashtable;
            Company_name.text = ht_list.getObject("company_name", string.Empty).ToString();
            Company_url.text = ht_list.getObject("homepage_url", string.Empty).ToString();

            // Each collider is fitted to its label's text bounds and moved toward the camera by
            // 0.25 per depth level, so all of the text can be clicked.
            int depthTermCondi = NGUITools.CalculateNextDepth(TermAndCondition.gameObject);
            Bounds bTermCondi = NGUIMath.CalculateRelativeWidgetBounds(TermAndCondition.transform);
            TermAndCondition.GetComponent<BoxCollider>().center = bTermCondi.center + Vector3.back * (depthTermCondi * 0.25f);
            TermAndCondition.GetComponent<BoxCollider>().size = new Vector3(bTermCondi.size.x, bTermCondi.size.y, 0);

            int depthPriv = NGUITools.CalculateNextDepth(PrivatePolicy.gameObject);
            Bounds bPriv = NGUIMath.CalculateRelativeWidgetBounds(PrivatePolicy.transform);
            PrivatePolicy.GetComponent<BoxCollider>().center = bPriv.center + Vector3.back * (depthPriv * 0.25f);
            PrivatePolicy.GetComponent<BoxCollider>().size = new Vector3(bPriv.size.x, bPriv.size.y, 0);


            // BroadcastMessage delivers LoadTextureFromFileOrWWW to LogoTexture and every child
            // under it.
            LogoTexture.BroadcastMessage("LoadTextureFromFileOrWWW", ht_list);

        } else {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
    }

    private void NetworkOKPressed() {
    }

    void OnPrivateState(bool isState) {
        _isPrivateState = isState;
        OnConditionCheckAgree();
    }

    void OnTermState(bool isState) {
        _isTermState = isState;
        OnConditionCheckAgree();
    }

    /// <summary>
    /// 약관 동의확인.
    /// </summary>
    void OnConditionCheckAgree() {
        // Each change that leaves both flags true starts a new tp1043 request, e.g. unticking and
        // reticking one box sends it again.
        if (_isPrivateState && _isTermState) {
						StartCoroutine(OnConditionCheck());
				}
    }

    IEnumerator OnConditionCheck() {
        this.StartCoroutine("StartIndicator");
        WWW www = WWWFactory.create("tp1043");
        WWWRetry retry = new WWWRetry(www, "tp1043", null);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!String.IsNullOrEmpty(www.error)) {
            this.StartCoroutine("StopIndicator");
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        this.StartCoroutine("StopIndicator");
        // A result other than 0000 does nothing and leaves the user on this screen; 0000 loads the
        // main scene only if a SceneManager instance exists.
        if (ht_output.getObject("result_code", string.Empty).ToString().Equals("0000")) {
            if (SceneManager.getInstance() != null) {
                SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
            }
        }
    }

    void showPopup(String msg) {
        PopupManager.AlertWindow(PopupManager.Hash(
                "Controller_Name", "Prefabs/AlertWindowController",
                "Set_Label", msg
            ));
    }
    private void StartIndicator() {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    private void StopIndicator() {
        LoadingManager.IndicatorStop();
    }
}

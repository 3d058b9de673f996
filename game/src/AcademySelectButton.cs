/*
 * Handles choosing an academy from the search list. OnClick branches on the business type in
 * ObjLabelBZ_Num: types 1, 3, 5 and 6 first ask in a select popup whose OK goes through
 * OKPressedRegist, and other types go straight to initSceneData. initSceneData sends the item's
 * company code as tp1030 and fills step 2 with the item's name, homepage, logo, code and the
 * returned agreement texts. It then slides the registration strip to step 2 and sets up the step 3
 * form for the office-number option and business type. strBZ and strHomePageVal are static, so
 * other scripts can read them.
 */
using UnityEngine;
using System.Collections;

public class AcademySelectButton : MonoBehaviour {
    public GameObject academySearchList;
    public GameObject FirstStep;
    public GameObject SecondStep;
    public GameObject ThirdStep;

    public GameObject LabelTermCondit;
    public GameObject LabelPrivacy;
    public GameObject ObjLabelBZ;
    public GameObject ObjLabelBZ_Num;
    public GameObject LabelOfficeNum_Yn;

    /// <summary>
    /// Written from ObjLabelBZ_Num only after a successful tp1030 reply.
    /// </summary>
    public static string strBZ;
    public static string strHomePageVal;


    private IEnumerator initSceneData() {
        this.StartCoroutine("StartIndicator");
        Hashtable ht_input = new Hashtable();
        // The company code comes from the LabelCompanycode child of academySearchList, so that
        // object must hold the chosen item.
        string strCompCode = academySearchList.transform.FindChild("LabelCompanycode").GetComponent<UILabel>().text.ToString();
        ht_input.Add("company_code", strCompCode);
        WWW www = WWWFactory.create("tp1030", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp1030", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error)) {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            // The popup is shown and the indicator stopped before the throw, because the throw
            // ends the coroutine.
            StopIndicator();
            throw new System.Exception(www.error);
        }
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // The indicator is stopped before the result check, so it ends on both the success and
        // failure paths.
        this.StartCoroutine("StopIndicator");
        if (ht_output["result_code"].ToString() == "0000") {
            // The steps and agreement labels are looked up by name on every reply, replacing the
            // values the fields held before.
            GameObject RegistStep = GameObject.Find("registStep01to03");
            FirstStep = GameObject.Find("registStep01");
            SecondStep = GameObject.Find("registStep02");
            ThirdStep = GameObject.Find("registStep03");
            LabelTermCondit = GameObject.Find("Label_PrivateAndPolicy");
            LabelPrivacy = GameObject.Find("Label_TermAndConditions");


            string strCompName = academySearchList.transform.FindChild("LabelName").GetComponent<UILabel>().text.ToString();

            string strHomepage = academySearchList.transform.FindChild("LabelHomepage").GetComponent<UILabel>().text.ToString();
            string strCompanycode = academySearchList.transform.FindChild("LabelCompanycode").GetComponent<UILabel>().text.ToString();
            // The logo is not downloaded again; step 2 reuses the texture already loaded in the
            // list item.
            UITexture texturePath = academySearchList.transform.FindChild("LogoTexture").GetComponent<UITexture>();

            strHomePageVal = strHomepage;
            string strPrivacy_txt = ht_output["privacy_txt"].ToString();
            string strTermOfServ = ht_output["terms_of_serv"].ToString();
            // "\\r" is a literal backslash followed by r, so escaped carriage returns in the
            // server text become real line breaks in the labels.
            strTermOfServ = strTermOfServ.Replace("\\r", "\n");
            strPrivacy_txt = strPrivacy_txt.Replace("\\r", "\n");


            SecondStep.transform.FindChild("LabelAcademyName").GetComponent<UILabel>().text = strCompName; ;
            SecondStep.transform.FindChild("LabelHomepage").GetComponent<UILabel>().text = strHomepage;
            SecondStep.transform.FindChild("TextureIcon").GetComponent<UITexture>().mainTexture = texturePath.mainTexture;
            SecondStep.transform.FindChild("LabelCompanyCode").GetComponent<UILabel>().text = strCompanycode;
            GameObject step2BusinessLabel = GameObject.Find("LabelBusinessPref");
            GameObject step3BusinessLabel = GameObject.Find("Stp03LabelBz");

            step2BusinessLabel.GetComponent<UILabel>().text = ObjLabelBZ.GetComponent<UILabel>().text;
            step3BusinessLabel.GetComponent<UILabel>().text = ObjLabelBZ.GetComponent<UILabel>().text;
            LabelTermCondit.GetComponent<UILabel>().text = strPrivacy_txt;
            LabelPrivacy.GetComponent<UILabel>().text = strTermOfServ;

            int depthTermCondi = NGUITools.CalculateNextDepth(LabelTermCondit);
            Bounds bTermCondi = NGUIMath.CalculateRelativeWidgetBounds(LabelTermCondit.transform);
            // The collider is fitted to the label's text bounds so all of the text is clickable.
            // It is moved toward the camera by 0.25 per depth level, e.g. depth 4 moves it 1 unit
            // along -z, and a zero z size keeps it flat.
            LabelTermCondit.GetComponent<BoxCollider>().center = bTermCondi.center + Vector3.back * (depthTermCondi * 0.25f);
            LabelTermCondit.GetComponent<BoxCollider>().size = new Vector3(bTermCondi.size.x, bTermCondi.size.y, 0);

            int depthPriv = NGUITools.CalculateNextDepth(LabelTermCondit);
            Bounds bPriv = NGUIMath.CalculateRelativeWidgetBounds(LabelPrivacy.transform);
            LabelPrivacy.GetComponent<BoxCollider>().center = bPriv.center + Vector3.back * (depthPriv * 0.25f);
            LabelPrivacy.GetComponent<BoxCollider>().size = new Vector3(bPriv.size.x, bPriv.size.y, 0);

            float fDistance = SecondStep.transform.localPosition.x - FirstStep.transform.localPosition.x;
            // The target is absolute: with step 1 at x 0 and step 2 at x 1280, the strip eases to
            // x -1280 over half a second, putting step 2 where step 1 was.
            TweenPosition tw = TweenPosition.Begin(RegistStep, .5f, new Vector3(-fDistance, 0.0f, 0.0f));
            tw.method = UITweener.Method.EaseInOut;

            // 분기처리
            GameObject step3Form = GameObject.Find("Item_Normal");
            GameObject inputOfficeNumber = step3Form.transform.FindChild("Input_OfficeNumber").gameObject;
            GameObject inputBackGround = step3Form.transform.FindChild("bg_middle").gameObject;
            GameObject subMitBtn = step3Form.transform.FindChild("btnSubmit_N").gameObject;

            // 6Label_Office: looked up under the form, as an earlier choice may have hidden it.
            GameObject officeNumLabel = step3Form.transform.FindChild("6Label_Office").gameObject;

            // A form left without the office field by an earlier choice gets its full height back first.
            if (!inputOfficeNumber.activeSelf)
                inputBackGround.transform.localScale += new Vector3(0, 80, 0);

            // After the restore above, both branches start from the full height, so repeated
            // visits switch between full height and 80 less and never shrink twice. With the field
            // shown, the button goes 50 below the bottom: a background at y 100 with height 400
            // puts it at -350.
            if ("Y".Equals(LabelOfficeNum_Yn.GetComponent<UILabel>().text)) {
                inputOfficeNumber.SetActive(true);
                officeNumLabel.SetActive(true);
                Vector3 pos = inputBackGround.transform.localScale;
                subMitBtn.transform.localPosition = new
                    Vector3(subMitBtn.transform.localPosition.x, inputBackGround.transform.localPosition.y - pos.y - 50, subMitBtn.transform.localPosition.z);


            } else {
                inputOfficeNumber.SetActive(false);
                officeNumLabel.SetActive(false);
                Vector3 pos = inputBackGround.transform.localScale;
                // Without the office field the background is 80 units shorter, and the button sits
                // 20 units above the old bottom edge.
                inputBackGround.transform.localScale = new Vector3(pos.x, pos.y - 80, pos.z);
                // E.g. a background at y 100 with old height 400 becomes 320 high, and the button
                // moves to 100 - 400 + 20 = -280.
                subMitBtn.transform.localPosition = new
                    Vector3(subMitBtn.transform.localPosition.x, inputBackGround.transform.localPosition.y - pos.y + 20, subMitBtn.transform.localPosition.z);
            }

            // The background collider is refit after the height change, with the same depth offset
            // as the agreement labels.
            int idep = NGUITools.CalculateNextDepth(inputBackGround);
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(inputBackGround.transform);
            inputBackGround.GetComponent<BoxCollider>().center = b.center + Vector3.back * (idep * 0.25f);
            inputBackGround.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0);




            strBZ = ObjLabelBZ_Num.GetComponent<UILabel>().text;  // 사업자 모종

            // For business types 4 and 6 only the student checkbox is left; the teacher and parent
            // checkboxes are hidden, and they are shown again for the other types.
            if ("4".Equals(strBZ) || "6".Equals(strBZ)) {
                // 일반회원은 선생님과 학부모를 보이지 않게 처리.
                GameObject step3FormList = GameObject.Find("Item_Normal");
                GameObject chkBoxList = step3FormList.transform.FindChild("memberCheckbox").gameObject;
                GameObject ChkBox_T = chkBoxList.transform.FindChild("Checkbox_teacher").gameObject;
                GameObject ChkBox_P = chkBoxList.transform.FindChild("Checkbox_parent").gameObject;
                GameObject ChkBox_S = chkBoxList.transform.FindChild("Checkbox_student").gameObject;

                ChkBox_T.SetActive(false);
                ChkBox_P.SetActive(false);
            } else {
                // Both checkboxes are turned back on, so a type 4 or 6 visit does not leave them
                // hidden for the next academy.
                GameObject chkBoxList = step3Form.transform.FindChild("memberCheckbox").gameObject;
                chkBoxList.transform.FindChild("Checkbox_teacher").gameObject.SetActive(true);
                chkBoxList.transform.FindChild("Checkbox_parent").gameObject.SetActive(true);
            }
        } else {
            // Any result code other than 0000 shows the failure popup without moving the strip.
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
    }

    private void NetworkOKPressed() {
    }

    private void StartIndicator() {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }
    private void StopIndicator() {
        LoadingManager.IndicatorStop();
    }
    // OK버튼 선택
    void OnClick() {
        // This local hides the static strBZ, so the branch always reads the label's current text.
        string strBZ = ObjLabelBZ_Num.GetComponent<UILabel>().text;

        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if ("1".Equals(strBZ) || "3".Equals(strBZ) || "5".Equals(strBZ)) {
            // 대쌤은 가입유무만 확인.
            showPopupSelectList(Localization.Localize("MAIN_GUEST_MSG_CLASS_ASSIGN_JOIN_YN"));
        } else if ("2".Equals(strBZ)) {
            StartCoroutine("initSceneData");
        } else if ("4".Equals(strBZ)) {
            StartCoroutine("initSceneData");
        } else if ("6".Equals(strBZ)) {
            // Type 6 asks with a different message; its OK also leads through OKPressedRegist to
            // the same request.
            showPopupSelectList(Localization.Localize("MAIN_GUEST_MSG_EVENT_AFTER_MEMBER"));
        } else {
            StartCoroutine("initSceneData");
        }
    }

    // OK 버튼 선택시
    private void OKPressedRegist() {
        StartCoroutine("initSceneData");
    }
    // No 버튼 선택시
    private void CancelRegist() {

    }

    /// <summary>
    /// OK is sent to OKPressedRegist, which starts initSceneData; Cancel is sent to CancelRegist,
    /// which does nothing and leaves the user on the list.
    /// </summary>
    void showPopupSelectList(string msg) {
        PopupManager.SelectWindow(PopupManager.Hash(
                "Controller_Name", "Prefabs/SelectWindowController",
                "Event_OK_Target", this.gameObject,
                "Event_OK_Message", "OKPressedRegist",
                "Event_Cancel_Target", this.gameObject,
                "Event_Cancel_Message", "CancelRegist",
                "Set_Label", msg
            ));
    }
}

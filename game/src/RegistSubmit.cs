/*
 * Handles the submit button of a multi-step sign-up screen. OnClick reads the member type, name,
 * email, password, office number and nation from the form and checks them in a fixed order. It
 * then stores the values both in the static ht_inputData and in instance fields, and starts
 * initSceneData only when the email matches the pattern. initSceneData asks server call tp1040
 * whether the email is available; on "Y" it starts initSceneDataSubmit, which sends the stored
 * fields to tp1041. When that call succeeds, the fourth step is told whether email authentication
 * is needed, and the step container slides to it. Each server call shows a loading indicator and
 * reports failures through popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;


public class RegistSubmit : MonoBehaviour
{
    public GameObject firstStep;
    public GameObject SecondStep;
    public GameObject ForthStep;
    /// <summary>
    /// Static so other screens can read the entered values; initSceneData and initSceneDataSubmit
    /// read member_email from it after OnClick fills it.
    /// </summary>
    public static Hashtable ht_inputData = new Hashtable();
    /// <summary>
    /// Set by OnClick to 0, 1, 2 or 4; registStep04 reads 2 and 4 to pick its labels.
    /// </summary>
    public static int iMemberType;
    public GameObject academySearchList;
    public GameObject memberCheckBox;
    public GameObject Name;
    public GameObject Email;
    public GameObject Password;
    public GameObject Nation;
    public GameObject OfficeNumber;
    public GameObject particle;

    /// <summary>
    /// These fields carry the validated values from OnClick to initSceneDataSubmit, which runs
    /// later as a coroutine.
    /// </summary>
    string strSendCompCode;
    string strSendMemberType;
    string strSendName;
    string strSendPwd;
    string strSendEmail;
    string strSendCountryCode;
    string strSendCompNum;

    /// <summary>
    /// Only started from initSceneData after tp1040 answers "Y", so every field it sends has
    /// already been set by OnClick.
    /// </summary>
    IEnumerator initSceneDataSubmit()
    {
        StartCoroutine("StartIndicator");

        Hashtable ht_input = new Hashtable();

        ht_input.Add("company_code", strSendCompCode);
        ht_input.Add("member_type", strSendMemberType);
        ht_input.Add("member_name", strSendName);
        ht_input.Add("member_email", strSendEmail);
        ht_input.Add("member_pwd", strSendPwd);
        // Taken from the nation checkbox read in OnClick; "KR" if no box has been checked.
        ht_input.Add("country_code", strSendCountryCode ?? "KR");
        ht_input.Add("com_emp_no", strSendCompNum);
        // The membership fields are always sent as "N" with empty name and recommendation info.
        ht_input.Add("gcs_mship_yn", "N");
        ht_input.Add("gcs_mship_nm", string.Empty);
        ht_input.Add("gcs_recomm_info", string.Empty);

        WWW www = WWWFactory.create("tp1041", ht_input);
        // WWWFactory.isResult may finish with a different request, so the WWW that is checked is
        // taken back from the retry object.
        WWWRetry retry = new WWWRetry(www, "tp1041", ht_input);
        yield return  StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        // On a network error the indicator started above is stopped before the throw ends the
        // coroutine.
        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject); 
			throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

        StartCoroutine("StopIndicator");

        // Only result code "0000" moves the user on; every other code shows the server's
        // result_message, or "ERROR" when it is absent.
        if (ht_output["result_code"].ToString() == "0000")
        {
            ForthStep.SendMessage("NeedEmailAuth", ht_output["need_email_auth_yn"]);
            ForthStep.transform.FindChild("step1").transform.FindChild("label_step1_email").GetComponent<UILabel>().text = RegistSubmit.ht_inputData["member_email"].ToString();
            GameObject RegistStep = GameObject.Find("registStep01to03");
            // The container moves left by the gap between the first and fourth steps, which puts
            // the fourth step where the first one was. For example, with the first step at x 0 and
            // the fourth at 2400, the container tweens to x -2400 over 0.5 s.
            float fDistance = ForthStep.transform.localPosition.x - firstStep.transform.localPosition.x;
            TweenPosition tw = TweenPosition.Begin(RegistStep, 0.5f, new Vector3(-(fDistance), 0, 0));
            tw.method = UITweener.Method.EaseInOut;
            tw.eventReceiver = gameObject;
            // When the tween ends, RunParticles is called on this object.
            tw.callWhenFinished = "RunParticles";
        }
        else
        {
            showPopup(ExtensionMethods.getObject(ht_output, "result_message", "ERROR").ToString());
            yield break;
        }
    }

    void NetworkOKPressed()
    {

    }

    /// <summary>
    /// Turns on the particle object, if one is assigned, once the slide has finished.
    /// </summary>
    void RunParticles()
    {
        if (particle != null)
        {
            particle.SetActive(true);
        }
    }

    /// <summary>
    /// Checks whether the email is available with call tp1040; it relies on OnClick having stored
    /// member_email in ht_inputData.
    /// </summary>
    IEnumerator initSceneData()
    {
        StartCoroutine("StartIndicator");

        Hashtable ht_input = new Hashtable();
        ht_input.Add("email", RegistSubmit.ht_inputData["member_email"].ToString());

        WWW www = WWWFactory.create("tp1040", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp1040", ht_input);
        yield return  StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject); 
			throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        
        StartCoroutine("StopIndicator");

        string strIdCheck = ht_output["can_yn"].ToString();

        // A can_yn other than "Y" or "N" leaves the form as it is, with no popup and no submit.
        if (strIdCheck == "Y")
        {
            StartCoroutine("initSceneDataSubmit");
        }
        else if (strIdCheck == "N")
        {
            string strMessage = Localization.Localize("MAIN_POPUP_MSG_ALREADY_EMAIL");
            showPopup(strMessage);
        }
    }

    void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        bool bCheckStudent = memberCheckBox.transform.FindChild("Checkbox_student").GetComponent<UICheckbox>().isChecked;
        bool bCheckParent = memberCheckBox.transform.FindChild("Checkbox_parent").GetComponent<UICheckbox>().isChecked;
        bool bCheckTeacher = memberCheckBox.transform.FindChild("Checkbox_teacher").GetComponent<UICheckbox>().isChecked;

        // The first checked box wins, in the order student (1), parent (2), teacher (4); with none
        // checked, 0 is stored.
        iMemberType = 0; //set zero 

        if (bCheckStudent)
        {
            iMemberType = 1;
        }
        else if (bCheckParent)
        {
            iMemberType = 2;
        }
        else if (bCheckTeacher)
        {
            iMemberType = 4;
        }

        string strName = Name.GetComponent<UIInput>().text;
        string strEmail = Email.GetComponent<UIInput>().text;
        string strPassword = Password.GetComponent<UIInput>().text;
        string strOfficeNumber = string.Empty;

        // A null office-number text is kept as the empty string.
        if (OfficeNumber.GetComponent<UIInput>().text != null)
        {
            strOfficeNumber = OfficeNumber.GetComponent<UIInput>().text;
        }

        char[] pw = strPassword.ToCharArray();

        string strNameCheck = Localization.Localize("MAIN_POPUP_MSG_ENTER_NAME");
        string strEmailCheck = Localization.Localize("MAIN_POPUP_MSG_ENTER_EMAIL");
        string strPwdCheck = Localization.Localize("MAIN_POPUP_MSG_ENTER_PWD");
        string strNameLengthCheck = Localization.Localize("MAIN_POPUP_MSG_NAME_LENGTH");
        string strOfficeNumberCheck = Localization.Localize("MAIN_POPUP_MSG_EMPLOYEE_NUMBER");
        string strPwdLengthCheck = Localization.Localize("MAIN_POPUP_MSG_PWD_LENGTH");


        // Only the first failing check shows a popup. The order is name, name length, email,
        // password, password length, then office number. Only the exact values "" and " " count as
        // blank; longer runs of spaces pass.
        if (strName == string.Empty || strName == " " || strName == null)
        {
            showPopup(strNameCheck);
        }
        else if (strName.Length < 2 || strName.Length > 8)
        {
            // Names of 2 to 8 characters pass; for example, a nine-character name stops here.
            showPopup(strNameLengthCheck);
        }
        else if (strEmail == string.Empty || strEmail == " " || strEmail == null)
        {
            showPopup(strEmailCheck);
        }
        else if (strPassword == string.Empty || strPassword == " " || strPassword == null)
        {
            showPopup(strPwdCheck);
        }
        else if (strPassword.Length < 6)
        {
            // Passwords need at least six characters; the content is checked later, in the loop
            // below.
            showPopup(strPwdLengthCheck);
        }
        else if (OfficeNumber.activeSelf == true && (strOfficeNumber == string.Empty || strOfficeNumber == " " || strOfficeNumber == null))
        {
            // The office number is required only while its input object is active.
            showPopup(strOfficeNumberCheck);
        }
        else
        {
            // Counts password characters that are not digits, cased letters, Unicode symbols or
            // printable ASCII punctuation. For example, "abc123!" counts 0 and continues, while
            // "abc 123" counts 1 because a space lies below '!'. Any count above zero shows the
            // keyboard-type error.
            int countEnglishLetter = 0;

            foreach (char ch in pw)
            {
                if (char.IsDigit(ch) || char.IsLower(ch) || char.IsUpper(ch) || char.IsSymbol(ch) || (ch >= '!' && ch <= '/') || (ch >= ':' && ch <= '@') || (ch >= '[' && ch <= '`') || (ch >= '{' && ch <= '~'))
                    continue;
                countEnglishLetter++;
            }

            if (countEnglishLetter == 0)
            {
                // Each box is tested in turn, so if several are checked the last of KR, CN, TH, JP
                // wins; with none checked the field keeps its previous value.
                if (Nation.transform.FindChild("KR").GetComponent<UICheckbox>().isChecked)
                {
                    strSendCountryCode = "KR";
                }
                if (Nation.transform.FindChild("CN").GetComponent<UICheckbox>().isChecked)
                {
                    strSendCountryCode = "CN";
                }
                if (Nation.transform.FindChild("TH").GetComponent<UICheckbox>().isChecked)
                {
                    strSendCountryCode = "TH";
                }
                if (Nation.transform.FindChild("JP").GetComponent<UICheckbox>().isChecked)
                {
                    strSendCountryCode = "JP";
                }

                // Both stores are filled from the same inputs; the company code comes from the
                // label on the second step.
                RegistSubmit.ht_inputData["company_code"] = SecondStep.transform.FindChild("LabelCompanyCode").GetComponent<UILabel>().text;
                RegistSubmit.ht_inputData["member_type"] = iMemberType.ToString();
                RegistSubmit.ht_inputData["member_name"] = strName;
                RegistSubmit.ht_inputData["member_email"] = strEmail;
                RegistSubmit.ht_inputData["member_pwd"] = strPassword;
                RegistSubmit.ht_inputData["country_code"] = "KR";
                RegistSubmit.ht_inputData["com_emp_no"] = strOfficeNumber;
                RegistSubmit.ht_inputData["gcs_mship_yn"] = "N";
                RegistSubmit.ht_inputData["gcs_mship_nm"] = string.Empty;
                RegistSubmit.ht_inputData["gcs_recomm_info"] = string.Empty;

                strSendCompCode = SecondStep.transform.FindChild("LabelCompanyCode").GetComponent<UILabel>().text;
                strSendMemberType = iMemberType.ToString();
                strSendName = strName;
                strSendEmail = strEmail;
                strSendPwd = strPassword;
                strSendCompNum = strOfficeNumber;

                string pattern = @"^[_A-Za-z0-9-]+(\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\.[A-Za-z0-9]+)*(\.[A-Za-z]{2,})$";
                if(Regex.IsMatch(strEmail, pattern))
                {
                	StartCoroutine("initSceneData");
                }else{
                	showPopup(Localization.Localize("MAIN_POPUP_MSG_FORMAT_EMAIL"));
                }
            }
            else
            {
                showPopup(Localization.Localize("MAIN_BTN_LOGIN_KEYBOARD_TYPE_ERROR"));
            }
        }
    }

    private void showPopup(string msg)
    {

        // Shows the message in the shared alert-window prefab.
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label", msg));
    }
}

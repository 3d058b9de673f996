/*
 * Drives a login form. A click, or Enter in the password field, cleans the typed e-mail and
 * password and checks every password character before starting a coroutine. That coroutine posts
 * the credentials as request "tp1010" through a retry wrapper. A reply with result code "0000" is
 * copied into PlayerPrefs and ValueManager, a battle server connection is opened, and then either
 * a ConditionSetting prefab appears or the main scene loads. Start restores the saved e-mail and
 * checkbox state, and Update keeps the Caps Lock label, Tab focus and Enter submission going each
 * frame. The _email and _pw fields carry the cleaned input from ValidationLogin into
 * initSceneData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class LoginButton : MonoBehaviour
{
    public GameObject goEmailInput;
    public GameObject goPasswordInput;
    public GameObject checkboxState;
    public GameObject goPopupExit;
    public GameObject CapsLockLabel;
    /// <summary>
    /// The password is read from this input, which also drives focus and Enter handling.
    /// goPasswordInput is only touched to clear its text when the cleaned password is empty.
    /// </summary>
    public UIInput pwdInput;
    /// <summary>
    /// Local mirror of the Caps Lock state, used only to show or hide the label text.
    /// </summary>
    private bool isCapsLockOn = false;

    [DllImport("user32.dll")]
    public static extern short GetKeyState(int keyCode);

    /// <summary>
    /// Update clears this just before calling ValidationLogin, and ValidationLogin sets it back to
    /// true when it finishes.
    /// </summary>
    private bool isEnterKey = true;

    /// <summary>
    /// Both hold the cleaned input written by ValidationLogin, and initSceneData reads them when it
    /// builds the request, so they must be set before that coroutine starts.
    /// </summary>
    private string _email = string.Empty;
    private string _pw = string.Empty;

    void Start()
    {
        // The OS state is read only once here. After that, Update flips the flag on each CapsLock
        // press seen by this window.
        isCapsLockOn = (GetKeyState(0x14) & 0xffff) != 0;
        if (isCapsLockOn)
        {
            CapsLockLabel.GetComponent<UILabel>().text = "CapsLock";
        }
        else
        {
            CapsLockLabel.GetComponent<UILabel>().text = string.Empty;
        }

        // Fills the e-mail field from LOGIN_EMAIL, which initSceneData writes only after a
        // successful login.
        if (PlayerPrefs.GetString("LOGIN_EMAIL") != string.Empty || PlayerPrefs.GetString("LOGIN_EMAIL") != null)
            goEmailInput.GetComponent<UIInput>().text = PlayerPrefs.GetString("LOGIN_EMAIL");

        // The first run stores the checkbox's default. A saved "N" unchecks the box, and "Y"
        // leaves its inspector state.
        if (PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK") == string.Empty || PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK") == null)
        {
            // With no saved choice yet, the checkbox's current state becomes the stored default.
            if (checkboxState.GetComponent<UICheckbox>().isChecked)
                PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
            else
                PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");
        }
        else if (PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK").ToString() == "N")
        {
            checkboxState.GetComponent<UICheckbox>().isChecked = false;
        }
        else if (PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK").ToString() == "Y")
        {
        }
    }

    /// <summary>
    /// Coroutine started by name from ValidationLogin. It shows the loading indicator, builds the
    /// request table, waits for the retry wrapper to finish and then handles either a transport
    /// error, a failure result or a success. On success it fills PlayerPrefs and ValueManager and
    /// then opens the battle connection. Finally it shows the terms prefab or loads the main scene.
    /// </summary>
    private IEnumerator initSceneData()
    {
        StartCoroutine("StartIndicator");
        Hashtable ht_input = new Hashtable();
        ht_input.Add("member_email", _email);
        ht_input.Add("member_pwd", _pw);

        // Token_yn tells the server whether to issue a login token. Declining also clears any
        // token stored earlier.
        if (checkboxState.GetComponent<UICheckbox>().isChecked)
            ht_input.Add("token_yn", "Y");
        else
        {
            ht_input.Add("token_yn", "N");
            PlayerPrefs.SetString("LOGIN_TOKEN", null);
        }
        WWW www = WWWFactory.create("tp1010", ht_input);

        WWWRetry retry = new WWWRetry(www,"tp1010",ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        
        // The result is read from the wrapper's WWW rather than the local www, so the error and
        // text checked below are whatever the wrapper holds after waiting.
        www = retry.WWW;
        
        if (!string.IsNullOrEmpty(www.error)) {
            // 통신 연결에 에러가 발생하면 메세지 팝업창을 출력한후 로딩창과 스탑한다.
            CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            StartCoroutine ("StopIndicator");
            
            // The throw ends the coroutine after the popup and indicator stop, so none of the
            // response handling below runs.
            throw new Exception(www.error);
        }
        
        // The reply JSON becomes a Hashtable whose getObject calls below take a fallback for any
        // missing key.
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        StartCoroutine("StopIndicator");
        // "0000" is the only result code treated as success. Anything else shows the server's
        // result_message.
        if (ht_output.getObject("result_code", string.Empty).ToString().Equals("0000"))
        {
            Hashtable company_option = ht_output["company_option"] as Hashtable;
            // Check_update_yn falls back to "Y" when the server leaves it out of company_option.
            string check_update_yn = company_option.getObject("check_update_yn", "Y").ToString();
            PlayerPrefs.SetString("CHECK_UPDATE_YN", check_update_yn);

            // Each list falls back to a new empty ArrayList when its key is missing, so
            // ValueManager gets an empty list rather than the raw missing value.
            ValueManager.getInstance.noticeValues = ht_output.getObject("notice_list", new ArrayList()) as ArrayList;
            ValueManager.getInstance.missionValues = ht_output.getObject("mission_list", new ArrayList()) as ArrayList;
            ValueManager.getInstance.afterEvent = ht_output.getObject("image_list", new ArrayList()) as ArrayList;

            PlayerPrefs.SetString("LOGIN_EMAIL", _email);
            ValueManager.getInstance.MemberNo = ht_output.get("login_member_no", string.Empty);
            ValueManager.getInstance.SnsMessage = ht_output.getObject("sns_message", new ArrayList()) as ArrayList;
            // A token in the reply replaces the stored one. Without one, the stored token is
            // cleared.
            if (ht_output["login_token"] != null)
            {
                PlayerPrefs.SetString("LOGIN_TOKEN", ht_output.getObject("login_token", string.Empty).ToString());
            }
            else
            {
                PlayerPrefs.SetString("LOGIN_TOKEN", null);
            }
            PlayerPrefs.SetString("SECURE_TOKEN", ht_output.getObject("secure_token", string.Empty).ToString());
            PlayerPrefs.SetString("SESSION_SERVER", ht_output.getObject("session_server_ep", string.Empty).ToString());
            ValueManager.isLoggedIn = true;
            // Reads the secure token and session endpoint back from PlayerPrefs, so the two
            // SetString calls above must come first.
            BattleSocketManager.Connect2BattleServer(PlayerPrefs.GetString("SECURE_TOKEN"), PlayerPrefs.GetString("SESSION_SERVER"));

                // The save-password choice is stored only after a successful login.
                if (checkboxState.GetComponent<UICheckbox>().isChecked)
                PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "Y");
            else
                PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");
            PlayerPrefs.SetString("LOGIN_TYPE", ht_output.getObject("login_type", string.Empty).ToString());
            // B2C_YN falls back to "N", and the homepage value is stored with the http scheme put
            // in front of it.
            PlayerPrefs.SetString("B2C_YN", ht_output.getObject("b2c_yn", "N").ToString());
            PlayerPrefs.SetString("B2C_HOMEPAGE_URL", "http://" + ht_output.getObject("homepage_url", string.Empty).ToString());
            ValueManager.MySetting_Company_Phone = ht_output.getObject("company_phone", string.Empty).ToString();
            ValueManager.MySetting_Company_Email = ht_output.getObject("company_email", string.Empty).ToString();


            // Member_option holds per-mode settings, and every read from it below carries a
            // fallback.
            Hashtable memOption = ht_output["member_option"] as Hashtable;
            // Each game mode defaults to BASIC, and each tutorial flag defaults to "N" when the
            // server omits it.
            PlayerPrefs.SetString("SENTENCE_MODE", memOption.getObject("wr_game_type", "BASIC").ToString());
            PlayerPrefs.SetString("SENTENCE_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_wr_basic_yn", "N").ToString());
            PlayerPrefs.SetString("SENTENCE_TUTORIAL_PLAYED", memOption.getObject("tutorial_wr_expert_yn", "N").ToString());

            PlayerPrefs.SetString("LISTENING_MODE", memOption.getObject("li_game_type", "BASIC").ToString());
            PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_li_basic_yn", "N").ToString());

            PlayerPrefs.SetString("VOCA_MODE", memOption.getObject("vo_game_type", "BASIC").ToString());
            PlayerPrefs.SetString("VOCA_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_vo_basic_yn", "N").ToString());
            PlayerPrefs.SetString("VOCA_TUTORIAL_PLAYED", memOption.getObject("tutorial_vo_expert_yn", "N").ToString());

            PlayerPrefs.SetString("SPEAKING_MODE", memOption.getObject("sp_game_type", "BASIC").ToString());
            PlayerPrefs.SetString("SPEAKING_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_sp_basic_yn", "N").ToString());
            PlayerPrefs.SetString("SPEAKING_TUTORIAL_PLAYED", memOption.getObject("tutorial_sp_expert_yn", "N").ToString());

            PlayerPrefs.SetString("DICTATION_MODE", memOption.getObject("di_game_type", "BASIC").ToString());
            PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_di_basic_yn", "N").ToString());
            PlayerPrefs.SetString("DICTATION_TUTORIAL_PLAYED", memOption.getObject("tutorial_di_expert_yn", "N").ToString());

            PlayerPrefs.SetString("SPEEDVOCA_MODE", memOption.getObject("svo_game_type", "BASIC").ToString());
            PlayerPrefs.SetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_svo_basic_yn", "N").ToString());
            PlayerPrefs.SetString("SPEEDVOCA_TUTORIAL_PLAYED", memOption.getObject("tutorial_svo_expert_yn", "N").ToString());
            // Battle invitations fall back to "Y" when member_option omits the flag.
            ValueManager.getInstance.OnBattleInvationOption = memOption.getObject("battle_invite_yn", "Y").ToString();


            string msg = string.Empty;
            // Expire_days falls back to "0" when absent. A present value that is not a whole
            // number makes int.Parse throw a FormatException.
            int expire_days = int.Parse(ht_output.getObject("expire_days", "0").ToString());
            ValueManager.getInstance.OnAppType = ht_output.getObject("app_type", string.Empty).ToString();
            ValueManager.getInstance.OnCountryCode = ht_output.getObject("country_code", string.Empty).ToString();
            // The same company_option table read at the start of the success path is handed to
            // ValueManager whole.
            ValueManager.getInstance.OnCompanyOption = (ht_output["company_option"] as Hashtable);
            // "N" opens the ConditionSetting prefab and does not load the main scene. Any other
            // value goes straight to the main scene.
            if ("N".Equals(ht_output.getObject("stipul_used_yn", string.Empty).ToString()))
            {
                // The prefab is loaded from Resources and instantiated, then its scale and local
                // position are reset to identity values.
                GameObject conditionRoot = Instantiate(Resources.Load("Prefabs/ConditionSetting")) as GameObject;
                conditionRoot.transform.localScale = Vector3.one;
                conditionRoot.transform.localPosition = Vector3.zero;

            }

            else
            {
                // The main scene loads only when a SceneManager instance exists; otherwise nothing
                // further happens after a successful login.
                if (null != SceneManager.getInstance())
                {
                    SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
                }
            }
        }

        else
        {
            // A failure result shows result_message, or an empty popup when the server sends none.
            string strPopupMsg = ht_output.getObject("result_message", string.Empty).ToString();
            // Turns literal backslash-r sequences in the server text into real line breaks.
            strPopupMsg = strPopupMsg.Replace("\\r", "\n");
            showPopup(strPopupMsg);
        }
    }

    /// <summary>
    /// Named as the OK callback of the network failure popup, so pressing OK there does nothing
    /// further.
    /// </summary>
    private void NetworkOKPressed() {
    }

    private void OnDownloadFinished(object sender, EventArgs e) {
    }

    private void OnUploadFinished(object sender, EventArgs e) {
    }

    /// <summary>
    /// Started by name from initSceneData. It shows the loading indicator prefab until
    /// StopIndicator runs.
    /// </summary>
    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    private void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    #region UI events

    /// <summary>
    /// Runs when this object is clicked. It plays the button sound and then validates and submits.
    /// </summary>
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        ValidationLogin();
    }
    
    /// <summary>
    /// Checks run in order: empty e-mail, empty password, then the password characters. Only input
    /// that passes all three starts initSceneData, and each failure shows its own popup message.
    /// </summary>
    private void ValidationLogin()
    {
        _email = goEmailInput.GetComponent<UIInput>().text;
        _pw = pwdInput.text;
        // Taken again after newlines are stripped, so the check below sees the stripped text.
        var pwdTest = _pw.ToCharArray();
        
        // Tabs are removed anywhere and surrounding whitespace is trimmed. For example " a\tb "
        // becomes "ab".
        _email = _email.Replace("\t", string.Empty).Trim();
        // Only newline characters are removed from the password. Spaces and other characters
        // remain and go through the character check below.
        _pw = _pw.Replace("\n", string.Empty);
        pwdTest = _pw.ToCharArray();
        
        if (string.IsNullOrEmpty(_email))
        {
            goEmailInput.GetComponent<UIInput>().text = string.Empty;
            showPopup("MAIN_BTN_LOGIN_ENTER_EMAIL");
            
        }
        else if (string.IsNullOrEmpty(_pw))
        {
            goPasswordInput.GetComponent<UIInput>().text = string.Empty;
            showPopup("MAIN_BTN_LOGIN_ENTER_PWD");
        }
        else
        {
            // Counts the password characters that fail the allowed-range test. A single bad
            // character is enough to block the login.
            int chk = 0;
            foreach(char g in pwdTest) {
                // Only digits, letters, Unicode symbols and printable ASCII punctuation pass. A
                // space falls outside every range, so "my pass" fails with the keyboard-type
                // popup.
                if (Char.IsDigit(g) || Char.IsLower(g) || Char.IsSymbol(g) || Char.IsUpper(g) || ( g >= '!' && g <= '/') || ( g >= ':' && g <= '@') || (g >= '[' && g <= '`') || (g >= '{' && g <= '~')) {
                } else {
                    chk++;
                }
            }

            if (0 == chk) {
                StartCoroutine ("initSceneData");
            } else {
                showPopup ("MAIN_BTN_LOGIN_KEYBOARD_TYPE_ERROR");
            }
        }
        
        // Runs on every path, valid or not, so the password field loses focus and Enter submission
        // is re-armed.
        pwdInput.selected = false;
        isEnterKey = true;
    }
    
    /// <summary>
    /// Shows an alert with the given text and no OK callback.
    /// </summary>
    private void showPopup(string msg)
    {
        PopupManager.AlertWindow(
            PopupManager.Hash(
                "Controller_Name", "Prefabs/AlertWindowController",
                "Set_Label", msg
            )
        );
    }

    /// <summary>
    /// Same alert as above, but it also names this object and a method to be messaged when OK is
    /// pressed.
    /// </summary>
    private void showPopup(string msg, string event_ok)
    {
        PopupManager.AlertWindow(
            PopupManager.Hash(
                "Controller_Name", "Prefabs/AlertWindowController",
                "Event_OK_Target", gameObject, "Event_OK_Message", event_ok,
                "Set_Label", msg
            )
        );   
    }

    /// <summary>
    /// Loads the main scene the same way the success path does, and only if a SceneManager instance
    /// exists.
    /// </summary>
    private void OK()
    {
        if (null != SceneManager.getInstance())
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
        }
    }

    /// <summary>
    /// Runs every frame. It toggles the Caps Lock label, moves focus on Tab and submits on Enter.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.CapsLock))
        {
            isCapsLockOn = !isCapsLockOn;
            if (isCapsLockOn)
            {
                CapsLockLabel.GetComponent<UILabel>().text = "CapsLock";
            }
            else
            {
                CapsLockLabel.GetComponent<UILabel>().text = string.Empty;
            }
        }

        if (goEmailInput.GetComponent<UIInput>().selected)
        {
            // Focus moves to the password field while Tab is held in the e-mail field.
            if (Input.GetKey(KeyCode.Tab))
            {
                    pwdInput.selected = true;
                
            }
        }

        if (pwdInput.selected)
        {
            // Either the main Enter key or keypad Enter submits, and only while the password field
            // has focus.
            if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
            {
                if (isEnterKey)
                {
                    isEnterKey = false;
                    ValidationLogin();
                }
            }
        }
    }
    #endregion
}

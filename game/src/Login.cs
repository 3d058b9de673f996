/*
 * Runs the login screen. On start it resets the main-screen flags, starts background music and
 * opens one event popup per image entry. On request it logs in again with the stored email and
 * login token, or as a guest. Both login coroutines send a job through WWWFactory with a WWWRetry
 * wrapper and parse the JSON reply. They copy tokens and member options into PlayerPrefs and
 * ValueManager, then load the main scene or show an alert. Popups call back into this object by
 * method name, and isBackkey stops the Escape key from stacking exit dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Login : MonoBehaviour {
	
	public UISprite networkImage;
	public GameObject ExitBtn;

    /// <summary>
    /// When true, Start skips all its set-up work and initLogin shows no loading indicator. A reply
    /// with stipul_used_yn "N" then loads the main scene instead of creating the ConditionSetting
    /// prefab.
    /// </summary>
    public bool IsPturnLoginState;

    /// <summary>
    /// Gates the Escape handler in Update. Start sets it (only outside Pturn state), opening an
    /// exit dialog clears it, and cancel sets it again. While it is false, Escape is ignored.
    /// </summary>
    private bool isBackkey;
	
    private void Awake()
    {

    }

	void Start () 
    {
        // All start-up work is skipped in Pturn state; OnPturnAutoLogin repeats the music and flag
        // resets itself before logging in.
        if (!IsPturnLoginState)
        {
            SoundManager.StopLoopingSound();
            // Each of the four main-screen keys is set to "YES" on every visit to this screen.
            PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "YES");
            PlayerPrefs.SetString("MAIN_NOTICE", "YES");
            PlayerPrefs.SetString("MAIN_MISSION", "YES");
            PlayerPrefs.SetString("MAIN_EVENT", "YES");
            SoundManager.PlayBGSoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);

            isBackkey = true;

            PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", "N");

            // The exit button is shown and the network image hidden only when a NetworkCheck
            // instance exists; otherwise both keep their scene state.
            if (NetworkCheck.getInstance != null)
            {
                ExitBtn.SetActive(true);
                networkImage.gameObject.SetActive(false);
            }

            // Starts as an empty list so the loop below does nothing when ValueManager has no
            // instance.
            ArrayList list = new ArrayList();
            if (ValueManager.getInstance != null)
            {
                list = ValueManager.getInstance.beforeEvent;
            }

            // Popups are layered by depth, and depth rises only for entries that open a window.
            // For example, three entries where the second has no popup_image give depths -10 and
            // -9.
            float depth = -10;
            if (list.Count > 0)
            {
                foreach (Hashtable ht in list)
                {
                    string popup_seq = ht.getObject("popup_seq", "0").ToString();
                    string popup_image = ht.getObject("popup_image", string.Empty).ToString();
                    string popup_url = ht.getObject("popup_url", string.Empty).ToString();

                    if (!string.IsNullOrEmpty(popup_image))
                    {
                        // Event_Window_ID is today's date as yyyyMMdd, so every popup opened on
                        // the same day shares one ID.
                        PopupManager.EventWindow(PopupManager.Hash("Controller_Name", "Prefabs/EventWindowController",
                                                              "Event_Window_ID", System.DateTime.Now.ToString("yyyyMMdd"),
                                                              "depth", depth,
                                                              "popup_seq", popup_seq,
                                                              "popup_image", popup_image,
                                                              "popup_url", popup_url));
                        depth++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pturn에서 들어온 Scene에서 자동로그인을 다시 실행시켜 주는 부분.
    /// </summary>
    public void OnPturnAutoLogin()
    {
        // Same music and flag resets as Start, which skips them in Pturn state, followed by the
        // stored-token login.
        SoundManager.StopLoopingSound();
        PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "YES");
        PlayerPrefs.SetString("MAIN_NOTICE", "YES");
        PlayerPrefs.SetString("MAIN_MISSION", "YES");
        PlayerPrefs.SetString("MAIN_EVENT", "YES");
        SoundManager.PlayBGSoundRandomly(true, Sound.BGM_COM_BC, Sound.BGM_COM_LH);

        PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", "N");

        // The child UI Root (2D) is hidden before the login request is started.
        transform.FindChild("UI Root (2D)").gameObject.SetActive(false);

        StartCoroutine(initLogin());
    }

    /// <summary>
    /// Token login: sends the saved LOGIN_EMAIL and LOGIN_TOKEN as job tp1011. On "0000" it stores
    /// the session data and moves on to the main scene or the ConditionSetting prefab. On any other
    /// code it returns to the login scene or alerts, and on a transport error it shows the network
    /// alert.
    /// </summary>
    IEnumerator initLogin()
    {
        if (!IsPturnLoginState)
        {
            StartIndicator();
        }
        string strEmailSave = PlayerPrefs.GetString("LOGIN_EMAIL");
        string strLoginToken = PlayerPrefs.GetString("LOGIN_TOKEN");

        Hashtable args = new Hashtable();
        args.Add("member_email", strEmailSave);
        args.Add("login_token", strLoginToken);

        WWW www = WWWFactory.create("tp1011", args);
        var retry = new WWWRetry(www, "tp1011", args);
        // The coroutine waits here until WWWFactory.isResult finishes with the retry wrapper.
        yield return StartCoroutine(WWWFactory.isResult(retry));

        // The response is read from retry.WWW, not from the request created above.
        www = retry.WWW;

        // An empty error means the transport succeeded. An unparsable body (null table) then falls
        // through without any alert.
        if (String.IsNullOrEmpty(www.error))
        {
            Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
            string result_code = string.Empty;
            string result_message = string.Empty;

            if (null != ht_output)
            {
                result_code = ht_output.getObject("result_code", string.Empty).ToString();
                result_message = ht_output.getObject("result_message", string.Empty).ToString();

                // "0000" is the only success code; the second argument of each getObject call is
                // the fallback passed in.
                if (result_code.Equals("0000"))
                {
                    Hashtable company_option = ht_output["company_option"] as Hashtable;
                    // 강제업데이트 여부 Y - 사용 / N - 미사용
					string check_update_yn = company_option.getObject("check_update_yn", "Y").ToString();
                    PlayerPrefs.SetString("CHECK_UPDATE_YN", check_update_yn);

					// Each list falls back to a new empty ArrayList, and the as-cast leaves the
					// field null if the value is not an ArrayList.
					ValueManager.getInstance.noticeValues = ht_output.getObject("notice_list", new ArrayList()) as ArrayList;
					ValueManager.getInstance.missionValues = ht_output.getObject("mission_list", new ArrayList()) as ArrayList;
					ValueManager.getInstance.afterEvent = ht_output.getObject("image_list", new ArrayList()) as ArrayList;
					ValueManager.getInstance.SnsMessage = ht_output.getObject("sns_message", new ArrayList()) as ArrayList;

                    // Tokens and the session endpoint must be written before Connect2BattleServer,
                    // which reads them back from PlayerPrefs.
                    PlayerPrefs.SetString("LOGIN_TOKEN", ht_output.getObject("login_token", string.Empty).ToString());
                    PlayerPrefs.SetString("SECURE_TOKEN", ht_output.getObject("secure_token", string.Empty).ToString());
                    PlayerPrefs.SetString("SESSION_SERVER", ht_output.getObject("session_server_ep", string.Empty).ToString());

                    // isLoggedIn is set before the battle connection is attempted.
                    ValueManager.isLoggedIn = true;
                    BattleSocketManager.Connect2BattleServer(PlayerPrefs.GetString("SECURE_TOKEN"), PlayerPrefs.GetString("SESSION_SERVER"));

                    PlayerPrefs.SetString("LOGIN_TYPE", ht_output.getObject("login_type", string.Empty).ToString());
                    PlayerPrefs.SetString("B2C_YN", ht_output.getObject("b2c_yn", "N").ToString());
                    // The http scheme is always prepended, so a missing homepage_url is stored as
                    // the scheme alone.
                    PlayerPrefs.SetString("B2C_HOMEPAGE_URL", "http://"+ht_output.getObject("homepage_url", string.Empty).ToString());
                    ValueManager.MySetting_Company_Phone = ht_output.getObject("company_phone", string.Empty).ToString();
                    ValueManager.MySetting_Company_Email = ht_output.getObject("company_email", string.Empty).ToString();


                    Hashtable memOption = ht_output["member_option"] as Hashtable;

                    // Each game type gets a mode (fallback BASIC) and tutorial flags (fallback N);
                    // this path does not store dictation or speed-voca options.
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

                    ValueManager.getInstance.OnBattleInvationOption = memOption.getObject("battle_invite_yn", "Y").ToString();

                    ValueManager.getInstance.MemberNo = ht_output.@get("login_member_no", string.Empty);
                    ValueManager.getInstance.OnAppType = ht_output.getObject("app_type", string.Empty).ToString();
                    ValueManager.getInstance.OnCountryCode = ht_output.getObject("country_code", string.Empty).ToString();
                    // The same company_option table read above is kept whole on ValueManager.
                    ValueManager.getInstance.OnCompanyOption = ht_output["company_option"] as Hashtable;

                    // The indicator is stopped before the scene change or prefab creation below.
                    if (!IsPturnLoginState)
                    {
                        StopIndicator();
                    }

                    // 스티펄 동의 여부
                    if ("N".Equals(ht_output.getObject("stipul_used_yn", string.Empty).ToString()))
                    {
                        // login에서 들어올 때.
                        if (!IsPturnLoginState)
                        {
                            // The ConditionSetting prefab is created at unit scale and the origin;
                            // the scene is not changed on this path.
                            GameObject conditionRoot = (GameObject)Instantiate(Resources.Load("Prefabs/ConditionSetting"));
                            conditionRoot.transform.localScale = Vector3.one;
                            conditionRoot.transform.localPosition = Vector3.zero;
                        }
                        else //pturn에서 들어올 때
                        {
                            if (SceneManager.getInstance() != null)
                            {
                                SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
                            }
                        }
                    }
                    else
                    {
                        if (SceneManager.getInstance() != null)
                        {
                            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
                        }
                    }
                }
                else if (Application.loadedLevelName.Equals(Scene.SC_TODO_CHK.Attribute()))
                {
                    // A failure code while the SC_TODO_CHK scene is loaded returns to SC_LOGIN
                    // without any alert.
                    if (SceneManager.getInstance() != null)
                    {
                        SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
                    }
                }
                else
                {
                    // Literal backslash-r pairs are removed, so "Bad token\r" typed as text
                    // becomes "Bad token". Pressing OK calls ShowLogin, which clears the stored
                    // credentials.
                    showAlert(result_message.Replace("\\r", string.Empty), "ShowLogin");
                }

                if (!IsPturnLoginState)
                {
                    StopIndicator();
                }


            }
        }
        else
        {
            // Sent as a key, not as text, unlike the server message above.
            showAlert("COM_NET_NOT_CONNECT");
        }

        // Runs on every path, so the indicator is stopped even after a parse failure.
        if (!IsPturnLoginState)
        {
            StopIndicator();
        }
    }

    /// <summary>
    /// Guest login. It first closes the battle session and clears SECURE_TOKEN, so no earlier
    /// member session stays active.
    /// </summary>
    IEnumerator GuestLogin()
    {
        StartIndicator();
        BattleSocketManager.BattleSessionLogout();
        PlayerPrefs.SetString("SECURE_TOKEN", string.Empty);
    
        Hashtable args = new Hashtable();
        string jobId = string.Empty;

        string guestLoginToken = PlayerPrefs.GetString("GUEST_LOGIN_TOKEN");
        string guestSecureToken = PlayerPrefs.GetString("GUEST_SECURE_TOKEN");
        string guestEmail = PlayerPrefs.GetString("GUEST_LOGIN_EMAIL");

        // With no stored guest secure token, it logs in with fixed guest credentials through job
        // tp1010 and token_yn "N". Otherwise it reuses the stored guest email and login token
        // through job tp1011.
        if(guestSecureToken.Equals(string.Empty))
        {
            args.Add("member_email", "guest");
            args.Add("member_pwd", "12345");
            args.Add("token_yn", "N");
            jobId = "tp1010";
        }
        else
        {
            args.Add("member_email", guestEmail);
            args.Add("login_token", guestLoginToken);
            jobId = "tp1011";
        }
         
        WWW www = WWWFactory.create(jobId, args);
        var retry = new WWWRetry(www, jobId, args);
        // As in initLogin, the response is read from the retry wrapper after it finishes.
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if(String.IsNullOrEmpty(www.error))
        {
            Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
            string result_code = string.Empty;
            string result_message = string.Empty;

            if (null != ht_output)
            {
                result_code = ht_output.getObject("result_code", string.Empty).ToString();
                result_message = ht_output.getObject("result_message", string.Empty).ToString();

                if (result_code.Equals("0000"))
                {
                    // The guest tokens are kept under separate GUEST_ keys so the member
                    // LOGIN_TOKEN and SECURE_TOKEN are not overwritten.
                    PlayerPrefs.SetString("GUEST_LOGIN_TOKEN", ht_output.getObject("login_token", string.Empty).ToString());
                    PlayerPrefs.SetString("GUEST_SECURE_TOKEN", ht_output.getObject("secure_token", string.Empty).ToString());

                    PlayerPrefs.SetString("GUEST_LOGIN_EMAIL", ht_output.getObject("login_member_email", string.Empty).ToString());
                    PlayerPrefs.SetString("LOGIN_TYPE", ht_output.getObject("login_type", string.Empty).ToString());
                    ValueManager.MySetting_Company_Phone = ht_output.getObject("company_phone", string.Empty).ToString();
                    ValueManager.MySetting_Company_Email = ht_output.getObject("company_email", string.Empty).ToString();

					Hashtable company_option = ht_output["company_option"] as Hashtable;
					// 강제업데이트 여부 Y - 사용 / N - 미사용
					string check_update_yn = company_option.getObject("check_update_yn", "Y").ToString();
					PlayerPrefs.SetString("CHECK_UPDATE_YN", check_update_yn);

                    Hashtable memOption = ht_output["member_option"] as Hashtable;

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
                    // Unlike initLogin, this path also stores the dictation and speed-voca modes
                    // and tutorial flags.
                    PlayerPrefs.SetString("DICTATION_MODE", memOption.getObject("di_game_type", "BASIC").ToString());
                    PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_di_basic_yn", "N").ToString());
                    PlayerPrefs.SetString("DICTATION_TUTORIAL_PLAYED", memOption.getObject("tutorial_di_expert_yn", "N").ToString());
                    PlayerPrefs.SetString("SPEEDVOCA_MODE", memOption.getObject("svo_game_type", "BASIC").ToString());
                    PlayerPrefs.SetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED", memOption.getObject("tutorial_svo_basic_yn", "N").ToString());
                    PlayerPrefs.SetString("SPEEDVOCA_TUTORIAL_PLAYED", memOption.getObject("tutorial_svo_expert_yn", "N").ToString());
				

                    if (SceneManager.getInstance() != null)
                    {
                        SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
                    }
                }
                else if (result_code.Equals("1008"))
                { // 일반 회원으로 바뀐 경우
                    // Code 1008 opens an OK/Cancel window; OK creates the PopupRegist prefab
                    // through OKPressedJoin, and Cancel does nothing.
                    OnOkCanclePopup(result_message);
                }
                else if (result_code.Equals("1001"))
                {
                    // 게스트 사용기간 만료
                    showAlert("MAIN_EXCEP_MSG_GUEST_USE_EXPIRE", "ShowJoin");
                }
                else
                {
                    // Unknown codes show the raw code on the first line and the cleaned server
                    // message below it.
                    showAlert(result_code + "\n" + result_message.Replace("\\r", string.Empty));
                }
            }
        }
        else
        {
            showAlert("COM_NET_NOT_CONNECT");
        }

        // Runs after every branch, because this coroutine always starts the indicator.
        StopIndicator();
    }

	/// <summary>
	/// Alert with no callback; msg goes to Set_Label unchanged, whether it is a localisation key or
	/// server text.
	/// </summary>
	void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController",
		                                           "Set_Label", msg));
	}
    /// <summary>
    /// event_ok names a method on this GameObject to call when OK is pressed. The name is a plain
    /// string, so renaming that method breaks the link without a compile error.
    /// </summary>
    void showAlert(string msg, string event_ok)
    {
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController",
		                                           "Event_OK_Target", this.gameObject,
		                                           "Event_OK_Message", event_ok,
		                                           "Set_Label", msg));
    }
	/// <summary>
	/// The OK and Cancel actions are bound by the method names OKPressedJoin and CancelPressed,
	/// which must stay in step with the methods below.
	/// </summary>
	void OnOkCanclePopup(string msg)
	{
		PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
		                                            "Event_OK_Target", this.gameObject,
		                                            "Event_OK_Message","OKPressedJoin",
		                                            "Event_Cancel_Target", this.gameObject,
		                                            "Event_Cancel_Message", "CancelPressed",
		                                            "Set_Label", msg));
	}

	void OKPressedJoin()
	{
		// Opens the registration popup after a guest account has become a regular member.
		Instantiate(Resources.Load("Prefabs/PopupRegist"));
	}
	/// <summary>
	/// Empty on purpose so the select window has a valid cancel target.
	/// </summary>
	void CancelPressed()
	{
	}
    void ShowLogin()
    {
        // Clears the stored credentials first, so a later initLogin sends empty values unless the
        // login popup saves new ones.
        PlayerPrefs.SetString("LOGIN_EMAIL", string.Empty);
        PlayerPrefs.SetString("LOGIN_TOKEN", string.Empty);

        Instantiate(Resources.Load("Prefabs/PopupLogin"));
    }

    void OK()
    {
        if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
        }
    }
	void ShowJoin()
	{
		// Callback for the guest-expired alert; opens the same registration prefab as
		// OKPressedJoin.
		Instantiate(Resources.Load("Prefabs/PopupRegist"));
	}
    void StartIndicator()
    {
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }
    void StopIndicator()
    {
        // Safe to call more than once; initLogin may call it several times on one path.
        LoadingManager.IndicatorStop();
    }

    void Update()
    {
        // On Android, Escape (the back key) opens a select window that calls exit or cancel. In
        // the Windows player and editor it goes through ConfirmExit, which calls GoExit instead.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && isBackkey)
            {
                // Cleared before the window opens, so repeated presses cannot stack more dialogs.
                isBackkey = false;
                ShowSelectWindow(Localization.Localize("COM_MSG_PROGRAM_EXIT"), "exit", "cancel");
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && isBackkey)
            {
                isBackkey = false;
                ConfirmExit();
            }
        }
    }

    void exit()
    {
        // Android exit path: a normal application quit.
        Application.Quit();
    }

    void cancel()
    {
        // Called when either exit dialog is cancelled, so the next Escape press opens the dialog
        // again.
        isBackkey = true;
    }

    //종료 확인
    void ConfirmExit()
    {
        // Already cleared by Update before this call; cleared again so any other caller also
        // blocks repeat dialogs.
        isBackkey = false;
        ShowSelectWindow(Localization.Localize("COM_MSG_PROGRAM_EXIT"), "GoExit", "cancel");
    }

    void GoExit()
    {
        // Windows exit path: kills the current process immediately instead of calling
        // Application.Quit.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    #region Popup Common Method
    void ShowSelectWindow(string msg, string okMsg, string cancelMsg)
    {
        // Both callbacks are method names on this GameObject, passed as strings by the callers
        // above.
        PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
                                                    "Event_OK_Target", this.gameObject,
                                                    "Event_OK_Message", okMsg,
                                                    "Event_Cancel_Target", this.gameObject,
                                                    "Event_Cancel_Message", cancelMsg,
                                                    "Set_Label", msg));
    }
    #endregion
}

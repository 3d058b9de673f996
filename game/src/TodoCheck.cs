/*
 * Runs the app's start-up sequence. Awake hides the navigation UI. Start then resets login state,
 * sets the main-screen popup flags and applies the saved language. After that, coroutines chain a
 * network check, a server check and the intro step. The intro step leads either to a nation-choice
 * popup or to a version request. The reply decides between a forced update, an optional update, or
 * going on to login. Alert buttons call back into this object by method name (MoveToLogin, OK,
 * UpdateOK, Cancel). Login uses a launch URL's email and token, then a kept token, then the login
 * scene.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine;


public class TodoCheck : MonoBehaviour 
{
	public UILabel LoadingMessage;
	/// <summary>
	/// Stays true while start-up may go straight on to login; a required update clears it.
	/// </summary>
	private bool isMove = true;
	private string install_url;
	private string _pc_install_url;
	private string _pc_install_url_filename;
	/// <summary>
	/// Holds "", "force" or "isUpdate"; ProgramUpdateCheck and UpdateOK both read it.
	/// </summary>
	private string isUpdateForce = string.Empty;
	private GameObject _allelixLogin;
	private string _pcUpdateFileName;
	
	public TodoCheck(){}
	
	void Awake()
	{
        DisableSystemUI.DisableNavUI();
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		ValueManager.isLoggedIn = false;
		isMove = true;
		StartIndicator();

		PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "YES");
        PlayerPrefs.SetString("MAIN_NOTICE", "YES");
        PlayerPrefs.SetString("MAIN_MISSION", "YES");
        PlayerPrefs.SetString("MAIN_EVENT", "YES");

		string pLan = PlayerPrefs.GetString("Language");
		// When no language has been saved, Korean is used.
		if(pLan.Equals (string.Empty)){ pLan = "Korean"; }

		Localization.instance.startingLanguage = pLan;
		Localization.instance.currentLanguage = pLan;
		CommonFunction.FontChange();

		yield return new WaitForSeconds(0.5f);
		StartCoroutine(NetCheck ());
		yield return null;
	}

	IEnumerator NetCheck ()
	{
		LoadingMessage.text = "Network Check ...";
		// If NetworkCheck has no instance, the coroutine ends here with no alert and no further
		// step.
		if(NetworkCheck.getInstance != null)
		{
			if(!NetworkCheck.getInstance.isNetwork())
			{
				// The OK button calls MoveToLogin, so an offline start still reaches login.
				showAlert("COM_NET_NOT_CONNECT", "MoveToLogin"); 
			}	
			else
			{
				yield return new WaitForSeconds(0.5f);	
				yield return StartCoroutine(ServerCheck());
			}
		}
	}

	IEnumerator ServerCheck ()
	{
		LoadingMessage.text = "Server Check ...";
		yield return new WaitForSeconds(0.5f);
		PlayToIntroMovie();
	}

	void PlayToIntroMovie()
	{
		// initialize "isIntroMoviePlayed" state when app is starting.
		PlayerPrefs.SetString("isIntroMoviePlayed", "played");// not played : "", played : "played"
		// The key was stored as "played" just above, so this test finds it non-empty and the else
		// branch runs.
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("isIntroMoviePlayed"))) {
			PlayerPrefs.SetString("isIntroMoviePlayed", "played");// not played : "", played : "played"
			MoviePlayer.Play("http://media.learning-service.example/upload/mov/app2_intro.mp4",0);
		} else {
			//첫실행일 경우
			if(PlayerPrefs.GetString("STUDY_LANGUAGE").ToString().Equals(string.Empty) &&
			   PlayerPrefs.GetString("LOGIN_EMAIL").ToString().Equals(string.Empty) &&
			   PlayerPrefs.GetString("GUEST_LOGIN_EMAIL").ToString().Equals(string.Empty))
			{
				// The indicator is dismissed after 0.5 s so it does not stay over the nation
				// popup.
				StartCoroutine("DismissIndicator");
				GameObject loadObj = Instantiate(Resources.Load("Prefabs/UserNationChoice")) as GameObject;
				loadObj.name = "NationPopup";
			}
			else
			{
				if(PlayerPrefs.GetString("Language").ToString().Equals("Thai",StringComparison.OrdinalIgnoreCase))
				{
					Consts.domain_url = "https://www.learning-service.example";
				}else{
					Consts.domain_url = "https://www.learning-service.example";
				}

				// The API base is the domain plus "/tp/interface/" and the root is the domain plus
				// "/tp"; WWWFactory builds its requests from the base.
				Consts.server_base_url = Consts.domain_url + "/tp/interface/";
				Consts.server_root = Consts.domain_url + "/tp";

				WWWFactory._url = Consts.server_base_url;

				StartCoroutine("VersionCheck", "tp1000"); 

			}
		}
	}

	/// <summary>
	/// Restarts the indicator and repeats the same URL setup before the version request.
	/// </summary>
	void OnVersionCheckStart()
	{
		StartIndicator();

		if(PlayerPrefs.GetString("Language").ToString().Equals("Thai",StringComparison.OrdinalIgnoreCase))
		{
			Consts.domain_url = "https://www.learning-service.example";
		}
		else
		{
			Consts.domain_url = "https://www.learning-service.example";
		}

		Consts.server_base_url = Consts.domain_url + "/tp/interface/";
		Consts.server_root = Consts.domain_url + "/tp";

		WWWFactory._url = Consts.server_base_url;

		StartCoroutine("VersionCheck", "tp1000");
	}

	IEnumerator VersionCheck (string jobId)
	{
		LoadingMessage.text = "Version Check ...";
		//check server for version and location of update exe.
		WWW www = WWWFactory.create(jobId);
		WWWRetry retry = new WWWRetry(www, jobId);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		// The retry helper may have replaced the request, so the final WWW is read back from it.
		www = retry.WWW;
		if(string.IsNullOrEmpty(www.error))
		{
			//read text reponse and split out version info and game directory
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			string result_code = ht_output.getObject("result_code", string.Empty).ToString();

			// Only "0000" counts as success; any other code shows the service message, whose OK
			// exits the app.
			if(result_code.Equals( "0000")){

				string force = ht_output.getObject("force_yn", "N").ToString();
				string isUpdate = ht_output.getObject("update_yn", "N").ToString();

				//CHECK_UPDATE_YN 이 "N" 이면 서버에서 받은 업데이트 정보를 무시한다.
				if (PlayerPrefs.GetString("CHECK_UPDATE_YN").ToString().Equals("N"))
				{
					isUpdate = "N";
					force = "N";
				}
				
				string version = ht_output.getObject("version", string.Empty).ToString();
				UnityEngine.PlayerPrefs.SetString("PROGRAM_VERSION", version);
				
				install_url = ht_output.getObject("install_url", string.Empty).ToString();
				// A missing install_url_info falls back to an empty table, so pc_url and the setup
				// name become empty strings.
				Hashtable install_url_info =  ht_output.getObject("install_url_info", new Hashtable()) as Hashtable;
				
				_pc_install_url = install_url_info.getObject("pc_url", string.Empty).ToString();
				_pc_install_url_filename = install_url_info.getObject("pc_setup_name", string.Empty).ToString();

				if(ValueManager.getInstance != null)
				{
					ValueManager.getInstance.versionValues = version;
					
					ValueManager.getInstance.beforeEvent = ht_output.getObject("image_list", new ArrayList()) as ArrayList;
				}

				isUpdateForce = string.Empty;
				// An update is offered only when install_url is non-empty. Force wins: with force
				// Y and update Y, isMove is already false, so the result stays "force". Force N
				// with update Y gives "isUpdate".
				if(!string.IsNullOrEmpty(install_url))
				{
					if(force.Equals("Y"))
					{
						isUpdateForce = "force";
						isMove = false;
					}
					if(isUpdate.Equals("Y"))
					{
						if(isMove)
						{
							isUpdateForce = "isUpdate";
							isMove = false;
						}
					}
				}
				if(isMove)
				{
					yield return new WaitForSeconds(0.75f);
					yield return StartCoroutine(ReadyToCommonUpdate());
				}
				else
				{
					ProgramUpdateCheck();
				}
			}else
			{
				showAlert("COM_MSG_PROVIDE_SERVICE", "OK");
 			}
		}else
		{
			// A failed request offers only OK, which exits the app.
			showAlert("COM_NET_NOT_CONNECT", "OK");
		}
	}
	
	void ProgramUpdateCheck ()
	{
		if(isUpdateForce.Equals("force"))
		{
			// A forced update offers only OK, which starts the download; the optional one also
			// offers Cancel, which goes on to login.
			showAlert("COM_MSG_LATEST_VERSION", "UpdateOK");
		}
		else if(isUpdateForce.Equals("isUpdate"))
		{
			ShowSelectAlert(Localization.Localize("COM_MSG_LATEST_VERSION"), "UpdateOK", "Cancel");
		}
		else
		{
			StartCoroutine(ReadyToCommonUpdate());
		}
	}
	
	IEnumerator ReadyToCommonUpdate ()
	{
		LoadingMessage.text = "Common Update...";
		//TP101 : 로그인
		yield return StartCoroutine(MoveToNextScene());
	}

	IEnumerator MoveToNextScene ()
	{
		yield return new WaitForSeconds(0.5f);
		MoveToLogin();
	}

	void Network_CANCEL ()
	{
		exit();
	}

	Dictionary<string, string> ParseQueryString(string query) {
		// Each name=value pair maps to its unescaped value, so "email=x&access_token=y" gives two
		// entries. A name without '=' maps to "", and a repeated name makes ToDictionary throw.
		return Regex.Matches(query, "([^?=&]+)(=([^&]*))?")
			.Cast<Match>()
				.ToDictionary(x => x.Groups[1].Value, x => WWW.UnEscapeURL(x.Groups[3].Value));
	}
	
	void MoveToLogin ()
	{
		string[] args = System.Environment.GetCommandLineArgs();

		if(args != null && args.Length > 1) {
			// Only the last command-line argument is checked for the launch URL.
			string argsParam = args[args.Length-1].ToString();
			if(argsParam.StartsWith("telnovan:launch")) {

				string _email = string.Empty;
				string _access_token = string.Empty;

				// Everything after the first '?' is parsed; with no '?', IndexOf gives -1, so the
				// whole string is parsed.
				var queryDic = ParseQueryString(argsParam.Remove(0, argsParam.IndexOf("?") + 1));

				foreach(string key in queryDic.Keys) {
					if(@"email".Equals(key)) { _email = queryDic[key].ToString(); }
					if(@"access_token".Equals(key)) { _access_token = queryDic[key].ToString(); }
				}
				
				if(!string.IsNullOrEmpty(_email) && !string.IsNullOrEmpty(_access_token)) {
	        		
					PlayerPrefs.SetString("LOGIN_EMAIL", _email);
					PlayerPrefs.SetString("LOGIN_TOKEN", _access_token);

					_allelixLogin = Instantiate(Resources.Load("Prefabs/Login")) as GameObject;
					// The launch-state flag is set before auto-login starts, so the login
					// component sees it during that call.
					_allelixLogin.GetComponent<Login>().IsPturnLoginState = true;
					_allelixLogin.GetComponent<Login>().OnPturnAutoLogin();

				} else {
					this.OnLoadLogin();
				}
			} else {
				this.OnLoadLogin();
			}
		} else {
			this.OnLoadLogin();
		}
	}

	private void OnLoadLogin() {
		// A login kept from the last session ("keep login") signs in again with its token, as a typed login (the terms first where they are due).
		if(PlayerPrefs.GetString("LOGIN_PW_SAVE_CHECK").Equals("Y") && !string.IsNullOrEmpty(PlayerPrefs.GetString("LOGIN_TOKEN"))) {
			_allelixLogin = Instantiate(Resources.Load("Prefabs/Login")) as GameObject;
			_allelixLogin.GetComponent<Login>().OnPturnAutoLogin();
			return;
		}
		// With neither a launch URL nor a kept token, the plain login scene is loaded.
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
		}		
	}

	void OK ()
	{
		exit();
	}	
	
	void showAlert (string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
	}
	
	void showAlert (string msg, string event_ok)
	{
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", event_ok,
			"Set_Label", msg));
	}
	
	void ShowSelectAlert (string msg, string event_ok, string event_cancel)
	{
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", event_ok,
			"Event_Cancel_Target", gameObject,
			"Event_Cancel_Message", event_cancel,
			"Set_Label", msg));
	}
	
	void UpdateOK ()
	{
		// The file name comes from the URL's last segment: "setup.exe" downloads as "setup.exe",
		// with a temp file "setup.tmp" beside it.
		string file_name = Path.GetFileName(_pc_install_url);
		ContentDownloadInfo info = new ContentDownloadInfo();
		info.Url = _pc_install_url;

		if(isUpdateForce.Equals("force"))
		{
			info.ForceUpdateState = true;
		}
		else
		{
			info.ForceUpdateState = false;
		}

		info.GoodsCode = "SetupFile";
        info.PcFileName = _pc_install_url_filename;
		info.DownloadFile = Path.Combine(Consts.contentsRootPath, file_name);
		info.DownloadTemp = Path.Combine(Consts.contentsRootPath, Path.ChangeExtension(file_name, "tmp"));
		info.ContentPath = Path.Combine(Consts.contentsRootPath, info.GoodsCode);

		// The progress window is told to send ProgressbarFullGage to this object when its gauge is
		// full.
		LoadingManager.ProgressbarWindow(LoadingManager.Hash(
			"Controller_Name", "Prefabs/TP300_ProgressbarController",
			"Event_FullGage_Target", gameObject,
			"Event_FullGage_Message", "ProgressbarFullGage",
			"Set_Label", "Download setup file"));
		
		GameObject tip = GameObject.Find("game_tip");
		if(tip != null)
		{
			tip.SetActive(false);
		}
		
		// The download starts only after the progress window exists and the tip is hidden.
		ContentsHelper.DoSetupDownload(info);
		
	}

	void Cancel ()
	{
		StartCoroutine(ReadyToCommonUpdate());
	}
	
	void StartIndicator()
	{
		LoadingManager.IndicatorAnimStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorAnimController")); 
	}
	
	IEnumerator DismissIndicator()
	{
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}
	
	//app exit
	void exit()
	{
		// Killing the process ends the app at once, with no further Unity shutdown steps.
		Process.GetCurrentProcess().Kill();
	}
}

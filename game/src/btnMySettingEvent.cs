/*
 * Drives the My/Options settings screen. Start reads login state from PlayerPrefs and company
 * options to choose which buttons show, then opens either the My or the Options panel. Entering My
 * mode fetches the member profile with request tp1050 and fills labels, number sprites, textures
 * and the level gauge. Button clicks arrive as SendMessage calls by method name and load a scene,
 * open an instantiated popup, or run the tp1052 logout request. HomepageLink, MyCardListProc and
 * TodayMessageProc read fields that initSceneData fills, so they depend on a finished load.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;

public class btnMySettingEvent : MonoBehaviour 
{
	public GameObject MY;
	public GameObject Option;
	public GameObject LogOutBtn;
	public GameObject myBtn;
	public GameObject OptBtn;
	public UISprite mySprite;
	public UISprite optSpite;
	
	public GameObject ListItem;
	public GameObject LevelGauge;
	public GameObject member_image_change;
	public GameObject CardList;
	public GameObject Todaymsg;
	public GameObject pointvalue;
	public GameObject levelValue;
	public GameObject mybookValue;
	public GameObject friendValue;
	public GameObject cardValue;
	public GameObject battleValue;
	
	public UITexture myProfileTexture;
	public UILabel CompanyPhone;
	public UILabel CompanyEmail;
	
	public GameObject btnTodayMessage;
	public UIButton battleBtn;
	
	string strMemberImage;
	string strHomepageURL;
	string strMemberEmail;
	
	int iMemberPoint;
	int iFriendCount;
	int iCardCount;
	int iLevelCardCount;
	string strCompanyName;
	int iMemberLevel;
	int iMygoodsCount;
	int iWinCount;
	int iLoseCount;
	
	int iMycardCount;
	string strMemberName;
	string strTodayMessage;
	string strExpire_days;
	
	/// <summary>
	/// 0 before any panel is chosen, 1 for My, 2 for Options; the mode methods use it to ignore a
	/// repeat switch.
	/// </summary>
	int mode = 0;	
	
	void Start()
	{
		// Logged in as a normal or free member shows logout and opens My mode when
		// MAIN_PROFILE_BTN is "YES", otherwise Options. Not logged in ("N") hides the My, Options
		// and logout buttons. A guest keeps only logout. Any other combination changes no buttons
		// and opens no panel.
		if((PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y") && PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal"))
			|| (PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y") && PlayerPrefs.GetString("LOGIN_TYPE").Equals("free")))
		{
			LogOutBtn.SetActive(true);
			
			if(PlayerPrefs.GetString("MAIN_PROFILE_BTN").Equals("YES"))
			{
				MyMode();
			}
			else
			{
				OptionMode();	
			}		
		}		
		else if(PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("N"))
		{
			myBtn.SetActive(false);
			OptBtn.SetActive(false);
			LogOutBtn.SetActive(false);
		}
		else if(PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y") && PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest"))
		{
			myBtn.SetActive(false);
			OptBtn.SetActive(false);
			LogOutBtn.SetActive(true);
		}
		
		// The phone label is overwritten only when a company phone is stored; otherwise it keeps
		// its scene text.
		if(ValueManager.MySetting_Company_Phone != string.Empty)
		{
			CompanyPhone.text = ValueManager.MySetting_Company_Phone.ToString();
		}
		
		if(ValueManager.MySetting_Company_Email != string.Empty)
		{
			CompanyEmail.text = "support@company.example";
		}
		// Company options default to "Y", so the button stays enabled unless the option is
		// explicitly "N" or "n".
		string message = ValueManager.getInstance.OnCompanyOption.get("use_message_yn", "Y");
		if(message.Equals("N") || message.Equals("n"))
		{
			btnTodayMessage.GetComponent<UIButton>().Disable();
		}
		else
		{
			btnTodayMessage.GetComponent<UIButton>().Enable();
		}
		
		string battle = ValueManager.getInstance.OnCompanyOption.get("use_battle_yn", "Y");
		if(battle.Equals("N") || battle.Equals("n"))
		{
			battleBtn.Disable();
		}
		else
		{
			battleBtn.Enable();
		}		
		
	}
		
	/// <summary>
	/// Reloads the profile each time it is entered from another mode, because OptionMode resets
	/// mode to 2.
	/// </summary>
	private void MyMode()
	{
		if(mode == 1)
		{
			return;	
		}
		
		mode = 1;
		
		mySprite.spriteName = "menu_my_on";
		optSpite.spriteName = "menu_options_off";
		
		MY.SetActive(true);
		Option.SetActive(false);
		
		StartCoroutine(initSceneData());
	}
	
	private void OptionMode()
	{
		if(mode == 2)
		{
			return;	
		}
		
		mode = 2;
		mySprite.spriteName = "menu_my_off";
		optSpite.spriteName = "menu_options_on";
		
		MY.SetActive(false);
		Option.SetActive(true);
	}
	
	/// <summary>
	/// Requests tp1050 and, only on no network error and result_code "0000", copies the profile
	/// into fields and widgets. The indicator stop is requested after the if-blocks, so it runs on
	/// error and non-0000 paths as well.
	/// </summary>
	private IEnumerator initSceneData()
	{
		// 인디케이터 시작
		StartCoroutine("StartIndicator"); 
		
		
		WWW www = WWWFactory.create("tp1050");
		WWWRetry retry = new WWWRetry(www, "tp1050", null);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		// Reads the request back from the retry wrapper, which holds the request whose result is
		// used.
		www = retry.WWW;
		
		if(string.IsNullOrEmpty(www.error)) {
			
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			string result_code = ht_output.getObject("result_code", string.Empty).ToString();
			
			if(result_code.Equals("0000")) {
				strHomepageURL = ht_output.getObject("homepage_url", string.Empty).ToString();
				strMemberEmail = ht_output.getObject("member_email", string.Empty).ToString();
				// Missing numeric keys default to "0"; a non-numeric value makes int.Parse throw,
				// which ends the coroutine here.
				iMemberPoint = int.Parse(ht_output.getObject("member_point", "0").ToString());
				iFriendCount = int.Parse(ht_output.getObject("friend_count", "0").ToString());
				iCardCount = int.Parse(ht_output.getObject("card_count", "0").ToString());
				iLevelCardCount = int.Parse(ht_output.getObject("level_card_count", "0").ToString());
				strCompanyName = ht_output.getObject("company_name", string.Empty).ToString();
				iMemberLevel = int.Parse(ht_output.getObject("member_level", "0").ToString());
				iMygoodsCount = int.Parse(ht_output.getObject("my_goods_count", "0").ToString());

				iLoseCount = int.Parse(ht_output.getObject("lose_count", "0").ToString());
				iMycardCount = int.Parse(ht_output.getObject("my_card_count", "0").ToString());
				iWinCount = int.Parse(ht_output.getObject("win_count", "0").ToString());
				
				strMemberName = ht_output.getObject("member_name", string.Empty).ToString();
				strTodayMessage = ht_output.getObject("today_message", string.Empty).ToString();
				strExpire_days = ht_output.getObject("expire_days", "0").ToString();
				
				// The profile image is loaded only when member_image is non-empty; the whole
				// response table is passed so the receiver reads its own keys.
				if(ht_output.getObject("member_image", string.Empty).ToString() != string.Empty)
				{
					//프로필
					GameObject MemberImg = GameObject.Find("MemberImage").transform.FindChild("Image").gameObject;
					MemberImg.SendMessage("LoadTextureFromFileOrWWW", ht_output, SendMessageOptions.DontRequireReceiver);
				}
				
				//국가아이콘
				ListItem.transform.FindChild("NationIcon").SendMessage("LoadTextureFromFileOrWWW", ht_output, SendMessageOptions.DontRequireReceiver);
				//회사레벨카드
				ListItem.transform.FindChild("btnLevelCard").transform.FindChild("levelCard").SendMessage("LoadTextureFromFileOrWWW", ht_output, SendMessageOptions.DontRequireReceiver);
				
				//회사 홈페이지
				ListItem.transform.FindChild("CompanyHomepage").GetComponent<UILabel>().text = strHomepageURL;
				//회사 이름
				ListItem.transform.FindChild("CompanyName").GetComponent<UILabel>().text = strCompanyName;
				
				//내 ID 
				UILabel gNameLabel = ListItem.transform.FindChild("LabelName").GetComponent<UILabel>();
				gNameLabel.text = strMemberName;
				
				//내 Email
				UILabel gEmailLabel = ListItem.transform.FindChild("LabelEmail").GetComponent<UILabel>();
				gEmailLabel.text = strMemberEmail;
				
				// Sizes the name label to its text and places the email 5 units past its end.
				// Example: relativeSize.x 4 with font size 20 gives width 80; with the name label
				// at x 10, the email moves to x 95.
				int nameLabelSize = (int)(gNameLabel.relativeSize.x * gNameLabel.font.size);
				gNameLabel.lineWidth = nameLabelSize;
				
				float size = nameLabelSize + gNameLabel.transform.localPosition.x + 5f;
				Vector3 vt = ListItem.transform.FindChild("LabelEmail").transform.localPosition;
				gEmailLabel.transform.localPosition = new Vector3(size, vt.y, vt.z);
				
				// Every component under ListItem gets the response table, so each texture loader
				// picks its own key.
				ListItem.BroadcastMessage("LoadTextureFromFileOrWWW", ht_output);
				
				//Today Message Value Change...
				if(strTodayMessage != string.Empty || strTodayMessage != null)
				{
					ListItem.transform.FindChild("btnTodayMessage").transform.FindChild("Label").GetComponent<UILabel>().text = strTodayMessage;
				}	

				//회사 만기일
				ListItem.transform.FindChild("Dday").transform.FindChild("CompanyExpireDay").GetComponent<UILabel>().text = "D-" + strExpire_days;
				
				//승률 퍼센트
				float fWin = (float)iWinCount;
				// 0 wins and 0 losses divide 0 by 0 and give NaN, so the check below replaces it
				// with 0. Otherwise the (int) cast truncates: 2 wins and 1 loss give 66.67, shown
				// as "66%".
				float fLose = (float)iLoseCount;
				float fPercent = (fWin / (fWin + fLose)) * 100.0f;
				if(fWin == 0.0f && fLose == 0.0f)
				{
					 fPercent = 0.0f;
				}
				string Percent = string.Concat((int)fPercent,"%");
				ListItem.transform.FindChild("BattlePercent").GetComponent<UILabel>().text = Percent;
				
				
				// Each counter object draws its number through CommonNumberToSprite.
				float fBattleValue = battleValue.GetComponent<CommonNumberToSprite>().NumberToString(iWinCount.ToString(), string.Empty);
				float fCardValue = cardValue.GetComponent<CommonNumberToSprite>().NumberToString(iMycardCount.ToString(), string.Empty);
				float fLevelValue = levelValue.GetComponent<CommonNumberToSprite>().NumberToString(iMemberLevel.ToString(), string.Empty);
				float fMybookValue = mybookValue.GetComponent<CommonNumberToSprite>().NumberToString(iMygoodsCount.ToString(), string.Empty);
				float fPointValue = pointvalue.GetComponent<CommonNumberToSprite>().NumberToString(iMemberPoint.ToString(), string.Empty);
				float fFriendValue = friendValue.GetComponent<CommonNumberToSprite>().NumberToString(iFriendCount.ToString(), string.Empty);
				
				
				// Gauge fill is the ratio of owned cards to the level's card count, e.g. 3 of 10
				// gives 0.3.
				LevelGauge.GetComponent<UISprite>().fillAmount = (float)iCardCount / (float)iLevelCardCount;
				
			}
	
		}
		
		// 인디케이터 끝
		StartCoroutine("StopIndicator"); 
	}
	                                   
	/// <summary>
	/// Reloads the profile by restarting initSceneData by name.
	/// </summary>
	private void refresh()
	{
		StartCoroutine("initSceneData");
	}
	
	private void OnDownloadFinished(object sender, EventArgs e)
	{
	}
	private void OnUploadFinished(object sender, EventArgs e)
	{
		
	}
	
	//StartIndicator
	void StartIndicator()
	{
		// Opens the loading indicator with the prefab named by Controller_Name.
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]{
								"Controller_Name", "Prefabs/LoadingIndicatorController"
								})); 
	}
	
	//StopIndicator
	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
	
	/// <summary>
	/// Guests are logged out locally: company contact values are cleared and the login scene loads
	/// with no server call. Other login types go through the LogOut request.
	/// </summary>
	private void LogoutProc()
	{
		if(PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest"))
		{
			ValueManager.MySetting_Company_Email = string.Empty;
			ValueManager.MySetting_Company_Phone = string.Empty;
			
			if(SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
			}
		}
		else
		{
			StartCoroutine("LogOut");
		}
		
	}
	
	/// <summary>
	/// Returns to the main scene when logged in and to login when not; any other LOGIN_BEFORE_AFTER
	/// value does nothing.
	/// </summary>
	private void ExitProc()
	{
		if(PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("Y"))
		{
			SceneManager manager = SceneManager.getInstance();
			if(manager != null)
			{
				manager.LoadScene(Scene.SC_MAIN.Attribute(), true);
			}
		}
		else if(PlayerPrefs.GetString("LOGIN_BEFORE_AFTER").Equals("N"))
		{
			SceneManager manager = SceneManager.getInstance();
			if(manager != null)
			{
				manager.LoadScene(Scene.SC_LOGIN.Attribute(), true);
			}
		}	
	}
	
	
	//Card Count
	private void CardProc()
	{
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
		}
	}
	
	//My Book
	private void MyBookProc()
	{
		// Like the other count buttons, this loads its scene only when a SceneManager instance
		// exists.
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
		}
	}
	
	//Friend list
	private void FriendProc()
	{
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_FRIEND.Attribute(), true);
		}
	}
	
	//Battle
	private void BattleProc()
	{
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
		}
	}
	
	//홈페이지 링크
	private void HomepageLink()
	{
		int index = strHomepageURL.IndexOf("http://");
		if(index == -1 && strHomepageURL.IndexOf("https://") == -1)
		{
			strHomepageURL = "http://" + strHomepageURL;	
		}
		Application.OpenURL(strHomepageURL);
	}
	
	//My Card List
	private void MyCardListProc()
	{
		// Level 1 members get a popup instead of the card list. Before the profile loads,
		// iMemberLevel is 0, so the list opens.
		if(iMemberLevel == 1)
		{
			//level1인 유저는 사용불가
			showPopup("SHOP_POPUP_DEF_LEVELUP_USE");
		}
		else
		{
			// The copy is named "ShopCollection" and placed at z -2, in front of the screen.
			GameObject instObj = Instantiate(CardList) as GameObject;
			instObj.name = "ShopCollection";			
			instObj.transform.localPosition = new Vector3(0,0,-2);
			instObj.transform.localScale = new Vector3(1,1,1);
		}
	}
	
	private void TodayMessageProc()
	{
		// The message popup is placed at z -1, marked for "my" use, and given the last loaded
		// message text.
		GameObject instObj = Instantiate(Todaymsg) as GameObject;
		instObj.transform.localPosition = new Vector3(0,0,-1);
		instObj.transform.localScale = new Vector3(1,1,1);
		instObj.GetComponent<TodayMessageController>()._use_type = "my";
		instObj.SendMessage("TodayMsgShow",strTodayMessage);
	}
	
	private void ProfilePhotoChange()
	{
		// Sets the target texture before opening the gallery, so the gallery knows which texture
		// to update.
		PhotoGalleryManager.texture = myProfileTexture;
						
		PhotoGalleryManager.ShowPhotoGallery();
	}
	
	
	//로그 아웃
	private IEnumerator LogOut()
	{
		//인디케이터 시작
		StartCoroutine("StartIndicator"); 
		
		//중복 로그인 체크 막기 위함
		ValueManager.isLoggedIn = false;
		
		// The server logout carries the stored login token.
		Hashtable args = new Hashtable();
		args.Add("login_token", PlayerPrefs.GetString("LOGIN_TOKEN"));
		
		WWW www = WWWFactory.create("tp1052", args);
		WWWRetry retry = new WWWRetry(www, "tp1052", args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;
		//인디케이터 끝
		StartCoroutine("StopIndicator"); 
		
		
		// A network error still sends the user to login, but without clearing the saved tokens. A
		// response with result_code other than "0000" shows its message and keeps the user here. A
		// response that does not parse into a table does nothing.
		if(string.IsNullOrEmpty(www.error))
		{
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			string result_code = string.Empty;
			string result_message = string.Empty;
			
			if(ht_output != null)
			{
				result_code = ht_output.getObject("result_code", string.Empty).ToString();
				result_message = ht_output.getObject("result_message", string.Empty).ToString();
			
				if(result_code.Equals("0000"))
				{
					//로그인 토큰값 공백
					PlayerPrefs.SetString("LOGIN_TOKEN", string.Empty);
					// On success, both tokens are blanked, password saving is switched off and
					// company contact values are cleared before the battle session ends and the
					// login scene loads.
					PlayerPrefs.SetString("SECURE_TOKEN", string.Empty);
					PlayerPrefs.SetString("LOGIN_PW_SAVE_CHECK", "N");
					ValueManager.MySetting_Company_Email = string.Empty;
					ValueManager.MySetting_Company_Phone = string.Empty;
					
					//대전 세션 로그아웃
					BattleSocketManager.BattleSessionLogout();
					
					if(SceneManager.getInstance() != null)
					{
						SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
					}
				}
				else
				{
					//에러시 토스팝업 호출
					showPopup(result_message);
				}
			}
		}
		else
		{
			if(SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), false);
			}
		}
		
	}
	
	private void showPopup(string msg)
	{
		// Shows msg as-is in an alert window built from the AlertWindowController prefab.
		PopupManager.AlertWindow(PopupManager.Hash(new object[]{
				"Controller_Name", "Prefabs/AlertWindowController",
				"Set_Label", msg}));
	}
}

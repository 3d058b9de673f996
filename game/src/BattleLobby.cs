/*
 * Runs the battle lobby screen: it plays lobby music, fetches the player's battle settings and
 * ranking from the server, and shows which book and game type are selected. StartLoadData fetches
 * the settings with job tp4102 and keeps the response as detailData, which SetEducationButton,
 * GetDetailData and the click handlers read. StartSendData posts a new book or game-type choice
 * with job tp1053 and then fetches again. The start methods store the chosen goods code in shared
 * battle values and hand off to the socket manager for a quick match or a friend invite.
 */
using UnityEngine;
using System;
using System.Collections;

public class BattleLobby : MonoBehaviour {
	#region Variables
	public GameObject EducationButtons;
	public UILabel Goods_Name;
	
	//local member
	private Hashtable detailData = null;
	/// <summary>
	/// Opponent for the next start: a member number or the QUICKMATCH marker. It is cleared on each
	/// reload.
	/// </summary>
	private string friend_member_no;
	
	public GameObject   RankingList;
	
	/// <summary>
	/// Ranking entries from the last successful load, passed on to the ranking list.
	/// </summary>
	private ArrayList		rankDataHolder = new ArrayList();
	
	public	GameObject		quickMatch;
	public	GameObject		library;
	/// <summary>
	/// Service type from the last load, copied into the shared battle values when a game starts.
	/// </summary>
	private string 			SelectEduKind;
	
	public	GameObject		fire;
	
	public GameObject btnQuickMatch;
	
	/// <summary>
	/// Goods code of the selected book, set by SetEducationButton while a book is chosen.
	/// </summary>
	private string goods_code;
		
	public GameObject goodsNewImage;
	
	private GameObject guideFinger;
	
	private string battleChapServType;
	#endregion
	#region EventHandler

	void Awake() {
		CommonFunction.BGMPlayStop();
		SoundManager.PlayBGSound(Sound.BGM_BATTLE_LOBBY, true);	
		
		// Shared flag that marks the lobby as open; OnDestroy clears it.
		ValueManagerBattle.getInstance.IsBattleLobby = true;
	}
	
	void OnDestroy() {		
		// Looks up the lobby music source by its sound name so it stops with the lobby.
		AudioSource sourceObj = SoundManager.StoredAudioSource[Sound.BGM_BATTLE_LOBBY.Name()] as AudioSource;
		if(sourceObj != null) {
			sourceObj.Stop();
		}
		
		ValueManagerBattle.getInstance.IsBattleLobby = false;
	}
	
	void Start () {
		// One-shot flag: it is cleared first so the result popup appears only on this lobby start.
		if(ValueManagerBattle.isNeedShowFinalRoundPopup) {
			ValueManagerBattle.isNeedShowFinalRoundPopup = false;
			GameObject battleResultObject = Instantiate( Resources.Load( "Prefabs/BattleResult") as GameObject) as GameObject;
		}
		
		
		string tempString = PlayerPrefs.GetString( "SENTENCE_NEW_BATTLE_PLAYED" ) ;
		// GetString gives an empty string for a missing key, so the new badge blinks until that
		// key is set and is hidden after that.
		if(tempString.Equals(string.Empty)) {
			StartCoroutine("EffectImg", goodsNewImage);	
		} else {
			goodsNewImage.SetActive(false);	
		}
		
		// Name label width tracks the background: half its x scale plus 113.
		int tempWidth = (int)(GameObject.Find("1.Bg_Sprite").transform.localScale.x / 2) + 113;
		 Goods_Name.text = string.Empty;
		 Goods_Name.lineWidth = tempWidth;
		
		StartLoadData();
	}

	#endregion

	#region  IndicatorStart, SendData, Destroy
	public void StartLoadData() {
		StartIndicator();
		StartCoroutine("SetStartLoadData");
	}
	
	private IEnumerator SetStartLoadData() {
		// Old friend rows under the grid are destroyed before the data is fetched again.
		ItemBattleFriend[] ibf = GameObject.Find("UIGrid").GetComponentsInChildren<ItemBattleFriend>();
			
		for(int i=0; i<ibf.Length; i++)
			Destroy(ibf[i].gameObject);
		
        friend_member_no = string.Empty;
       
		// Waits for the load to finish so the ranking and buttons use the new data.
		yield return StartCoroutine("LoadData", "tp4102");
		
		
		RankingList.SendMessage("SetBattleRank", rankDataHolder);
		
		
		StopIndicator();
		SetEducationButton();
	}
	
	private IEnumerator LoadData(string jobId) {
		Hashtable ht_input = new Hashtable();
		WWW www 	= WWWFactory.create(jobId, ht_input);
		
		
		WWWRetry retry 	= new WWWRetry(www, jobId, ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;
		// A transport error throws inside the coroutine, so no data is stored.
		if (string.IsNullOrEmpty(www.error) == false) {
			throw new Exception(www.error);
		}
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		// Result code 0000 is success. Any other code keeps the old data and shows a failure popup
		// whose OK returns to the main scene.
		if (ht_output["result_code"].ToString() == "0000") {
			
			// rank_list is read from a second parse of the same response text.
			rankDataHolder = JSonUtils.JSONStringToHashtable(www.text)["rank_list"] as ArrayList;
			detailData = ht_output;
			
			// On success, battle_option must hold battle_chap_serv_type, since ToString is called
			// on it.
			SelectEduKind = (detailData["battle_option"] as Hashtable)["battle_chap_serv_type"].ToString();
		} else {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
		}
	}
	
	private void NetworkOKPressed() {
        SceneManager scene = SceneManager.getInstance();
		
		if (scene != null)
		{	
			scene.LoadScene(Scene.SC_MAIN.Attribute()
			                , false);
		}
	}
	
	public void StartSendData(Hashtable ht_input, string selType) {
		StartCoroutine(SendData("tp1053", ht_input, selType));
	}
	
	private IEnumerator SendData(string jobId, Hashtable ht_input, string selType ) {
		WWW www 	= WWWFactory.create(jobId, ht_input);
		
		WWWRetry retry 	= new WWWRetry(www, jobId, ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;
		if (string.IsNullOrEmpty(www.error) == false) {
			throw new Exception(www.error);
		}
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		// The lobby data is fetched again only on success, so the buttons reflect the choice the
		// server stored.
		if (ht_output["result_code"].ToString() == "0000") {
			yield return StartCoroutine("LoadData", "tp4102");
			
			// A book choice swaps the shelf back for the quick match panel and shows the cover of
			// the first goods_list entry. A service choice only reloads, because the clicked
			// button has already marked itself.
			if(selType.Equals("book")) {
				library.SendMessage("InitBooks");
				library.SetActive(false);
				
				quickMatch.SetActive(true);
				btnQuickMatch.SetActive(true);
				
				SetEducationButton();
				
				quickMatch.transform.FindChild("SelectedBook").BroadcastMessage("LoadTextureFromFileOrWWW", (detailData["goods_list"] as IList)[0] as Hashtable);
				
				fire.SetActive(true);
			}
		}
		
		Resources.UnloadUnusedAssets();
		
	}
	
	//Book, Service 디폴트 Off
	private void SetEducationButton() {
		// Each child of EducationButtons is one game type, and its object name is matched against
		// goods flags and service names.
		UIButton[] btnEducation = new UIButton[EducationButtons.transform.childCount];
		for(int i=0; i<btnEducation.Length; i++)
			btnEducation[i] = EducationButtons.transform.GetChild(i).FindChild("btn_education").GetComponent<UIButton>();
		
		string selectBookType = string.Empty;
		for(int i=0; i<btnEducation.Length; i++) {
			// With no book chosen, every button is disabled and the placeholder cover is shown;
			// the same check repeats for each button.
			if(!string.IsNullOrEmpty((detailData["battle_option"] as Hashtable).get("battle_goods_code", string.Empty))) {
				selectBookType = btnEducation[i].transform.parent.name;
				Hashtable re_goods_list = (detailData["goods_list"] as IList)[0] as Hashtable;
				// The cover loads only while the quick match panel is visible; otherwise it is
				// cleared.
				if(quickMatch.activeSelf) 
					quickMatch.transform.FindChild("SelectedBook").BroadcastMessage("LoadTextureFromFileOrWWW", re_goods_list);
				else
					quickMatch.transform.FindChild("SelectedBook/BookCoverTexture").GetComponent<UITexture>().mainTexture = null;
				
				// A button is enabled when the book's flag named after it plus _yn is Y: a child
				// named gram checks gram_yn.
				if(re_goods_list[selectBookType + "_yn"].Equals("Y")) {
					btnEducation[i].EnableButtonSprite();
					
					string servType = ((Hashtable)detailData["battle_option"])["battle_chap_serv_type"].ToString();
					// Server codes map to button names, WR2 to gram and VO to voca, and the
					// enabled button with that name gets the selection mark.
					if(servType.Equals("WR2")) {
						servType = "gram";
					} else if(servType.Equals("VO")) {
						servType = "voca";
					}
					
					if(selectBookType.Equals(servType)) {
						btnEducation[i].transform.FindChild("SelectedRound").gameObject.SetActive(true);
					}
					
					// Name and goods code come from the first goods entry each time a button is
					// enabled.
					Goods_Name.text = re_goods_list.getObject("goods_name"  , string.Empty).ToString();	
						goods_code = re_goods_list.getObject("goods_code" , string.Empty ).ToString();
				} else {
					btnEducation[i].DisableButtonSprite();
					btnEducation[i].transform.FindChild("SelectedRound").gameObject.SetActive(false);
				}
			}
			else {
				quickMatch.transform.FindChild("SelectedBook/BookCoverSprite").gameObject.SetActive(true);
				quickMatch.transform.Find("4.Bg_Select_Good").GetComponent<UILabel>().enabled = false;  
				
				btnEducation[i].DisableButtonSprite();
			}
		}
		
	}
	
	private void DisableAllRoundSprites() {
		// The array is used only for its length, the child count.
		UIButton[] btnEducation = new UIButton[EducationButtons.transform.childCount];
		
		for(int i=0; i<btnEducation.Length; i++)
			EducationButtons.transform.GetChild(i).FindChild("btn_education/SelectedRound").gameObject.SetActive(false);
	}
	
	public bool IsSelectedService() {
		UIButton[] btnEducation = new UIButton[EducationButtons.transform.childCount];

		bool isSelected = false;
		for(int i=0; i<btnEducation.Length; i++) {
			// True when any game-type button shows its selection mark, as set by
			// SetEducationButton or by a game-type click.
			if(EducationButtons.transform.GetChild(i).FindChild("btn_education/SelectedRound").gameObject.activeSelf) {
				isSelected = true;
			}
		}
		
		return isSelected;
	}
	
	private void CreateGuideFinger(string target) {
		// Only one guide finger exists at a time; while it is alive, a second request is ignored.
		if(guideFinger == null) {
			guideFinger = Instantiate( Resources.Load("Prefabs/GuideFinger") as GameObject) as GameObject;
			guideFinger.transform.parent = quickMatch.transform;
			
			// The target names the control to point at; the click handler passes book or service.
			guideFinger.SendMessage("SetFingerPosition", target);
		}
	}
	
	private void DestroyGuideFigner() {
		if(guideFinger != null) {
			// Unity treats a destroyed object as null, so a later CreateGuideFinger can make a new
			// finger.
			Destroy(guideFinger);
		}
	}
	#endregion
		
	#region Start Battle

	//Quick Match or Friend Invite
	private void FriendSelectStart(string member_no) {
		// Both the current and the rematch copy of the goods code are saved, so a later rematch
		// reuses this book.
		ValueManagerBattle.Battle_Goods_Code 			= goods_code;
		ValueManagerBattle.Battle_Goods_Code_Rematch 	= goods_code;
		
		// An empty member number stores the goods code but starts nothing.
		if(member_no == string.Empty) {
			return;			
		}
		friend_member_no = member_no;
		GameStartCheck();
		
	}
	
	private void QuickMatchStart() {
		ValueManagerBattle.Battle_Goods_Code 			= goods_code;
		ValueManagerBattle.Battle_Goods_Code_Rematch 	= goods_code;
		// Marker that GameStartCheck turns into a quick match instead of an invite.
		friend_member_no = "QUICKMATCH";
		GameStartCheck();
	}
	
	//In the Game, Rematch start from Result Popup
	private void RematchStart(string member_no) {
		// Restores the goods code saved by the last quick match or friend start.
		ValueManagerBattle.Battle_Goods_Code = ValueManagerBattle.Battle_Goods_Code_Rematch;
		
		friend_member_no = member_no;
		GameStartCheck();
	}
	
	private void GameStartCheck() {
		// The battle screen reads this value to choose which round-finish message to send.
		ValueManagerBattle.Battle_Service_Type = SelectEduKind;
		if ("QUICKMATCH".Equals(friend_member_no)) {
			BattleSocketManager.QuickMatch(friend_member_no);
		} else {
			BattleSocketManager.InviteFriends(friend_member_no);
		}
	}
	#endregion
		
	
	#region Coroutine
	private IEnumerator EffectImg (GameObject obj) 
	{	
		// Loops until the coroutine is stopped or its object is destroyed. Each 0.8 s tween
		// restarts after 0.7 s, so the badge alternates between clear and white.
		while(true) {
			TweenColor.Begin( obj, 0.8f, Color.clear);
			yield return new WaitForSeconds(0.7f);
			TweenColor.Begin( obj, 0.8f, Color.white);
			yield return new WaitForSeconds(0.7f);
		}
	}
	#endregion
	
	private void StartIndicator() {
		LoadingManager.IndicatorStart ( LoadingManager.Hash ( 
			"Controller_Name", "Prefabs/LoadingIndicatorController"
			));
	}
	
	private void StopIndicator() {
		LoadingManager.IndicatorStop();
	}
	
	/// <summary>
	/// Response of the last successful tp4102 load; it is null until the first one succeeds.
	/// </summary>
	public Hashtable GetDetailData() {
		return detailData;
	}
}

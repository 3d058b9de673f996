/*
 * Drives the pre-battle waiting popup: it fills in the player's panel, then the rival's, and plays
 * the ready countdown. BattleMemberInfo records the rival number and fetches the player's own data
 * first, using the socket session id. initSceneData requests "tp4110", stores rank_info and
 * goods_info in shared fields, then sends setMemberInfo. setMemberInfo chooses the panel, shows
 * the level character and fills the labels and images. The rival fetch starts only after the
 * player's panel is done, because both fetches write the same MemberInfo and goodsInfo fields.
 * After the countdown, BattleVSParticle adds 1 to the server's RoundReadyCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.timecontents.tp.client;

public class BattleWatingPopup : MonoBehaviour {

	//상대방 정보 확인중
	//확인 완료시 전환
	string friend_no = null;
	/// <summary>
	/// Socket session id; setMemberInfo compares a fetched member_no with it to decide which panel
	/// to fill.
	/// </summary>
	string my_no = null;
	/// <summary>
	/// Replaced by every initSceneData response and read by setMemberInfo and the texture loaders,
	/// so only one fetch may be in flight at a time.
	/// </summary>
	Hashtable MemberInfo = null;
	Hashtable goodsInfo = null;
	public UIButton ButtonBattleWaitingCancel;
	public Camera orthCamera;
	public Camera charCamera1P;
	public Camera charCamera2P;
	public GameObject BattleReadyCount;
	public GameObject BattleSpark;

	GameObject MemberInfoObj = null;
	public GameObject MyInfoObj;
    public GameObject RivalInfoObj;
    public GameObject RivalWaitingObj;
	GameObject ProfilePhotoImage;
	GameObject characters;
	public Transform myCharPosition;
	public Transform rivalCharPosition;
	public Texture userDefaultPhoto;
	public UISprite service;
	GameObject levelPrefs;
	void Awake() {
		// The spark stays hidden until the countdown ends, and the waiting placeholder stays up
		// until rival data arrives.
		BattleSpark.SetActive(false);
		RivalWaitingObj.SetActive(true);
		ButtonBattleWaitingCancel.VisibleOnButtonSprite();
	}

	void Start() {
		// Service types other than VO and WR2 keep whatever icon sprite the scene already set.
		if(ValueManagerBattle.Battle_Service_Type.Equals("VO")){
			service.spriteName = "library_view_studyicon_Vocabulary";
		}else if(ValueManagerBattle.Battle_Service_Type.Equals("WR2")){
			service.spriteName = "library_view_studyicon_Sentencemaking";
		}

		// When an object tagged RankingChange exists, the ranking singleton is asked to tear it
		// down.
		GameObject rankingObjTag = GameObject.FindGameObjectWithTag("RankingChange");
		if (rankingObjTag != null) 
		{	
			RankingChangeController.Instance.DestroyRanking();
		}

	}

	void DismissPopup() {

		// Inside the BattleLobby scene, cancelling reloads the lobby scene instead of destroying
		// only this popup.
		if (Application.loadedLevelName.Equals("BattleLobby")) {
			SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
		} else {
			Destroy(this.gameObject);
		}

	}

	void BattleMemberInfo(string member_no) {
		// The rival number has to be stored before the own-info fetch, because setMemberInfo reads
		// it to chain the second request.
		this.friend_no = member_no;
		BattleMyInfo();
	}

	void BattleMyInfo() {
		this.my_no = BattleSocketManager._channel.SessionId;
		StartCoroutine("initSceneData", my_no);
	}
	IEnumerator initSceneData(string member_no) {

		// VocaLongTerm is the fallback when the service type is neither VO nor WR2.
		PlayType playType = PlayType.VocaLongTerm;
		if (ValueManagerBattle.Battle_Service_Type.Equals("VO")) {
			playType = PlayType.VocaLongTerm;
		} else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2")) {
			playType = PlayType.SentenceLongTerm;
		}
		
		Hashtable ht_input = new Hashtable();
		ht_input.Add("key", "value");
		ht_input.Add("member_no",member_no);
		ht_input.Add("play_type", playType.ToString());
		WWW www = WWWFactory.create("tp4110", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp4110", ht_input);
		// The retry wrapper may replace the request, so www is reassigned from retry.WWW before it
		// is read.
		yield return StartCoroutine(WWWFactory.isResult(retry));		
		www =  retry.WWW;

		if(!String.IsNullOrEmpty(www.error)) {
			// Throwing here ends the coroutine, so setMemberInfo is never called for this member
			// and the panel stays as it was.
			throw new Exception(www.error);
		}

		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		MemberInfo = (Hashtable)ht_output["rank_info"];
		goodsInfo = (Hashtable)ht_output["goods_info"];
		// The member number travels with the message, so setMemberInfo knows which panel the
		// shared fields belong to.
		SendMessage("setMemberInfo", member_no);

	}

	void setMemberInfo(string member_no) {

		// The player's panel is chosen only when the number equals the session id; any other
		// number fills the rival panel and hides the waiting placeholder.
		if (member_no == my_no) {

			MemberInfoObj = MyInfoObj;
			ValueManagerBattle.Battle_MyInfo = this.MemberInfo;
			ShowCharacter("my");

			if (!String.IsNullOrEmpty(friend_no) && friend_no != "QUICKMATCH") {
				// The second fetch starts only here, after the player's data has been shown and
				// saved, so it cannot overwrite MemberInfo before that data is used.
				StartCoroutine("initSceneData", friend_no);
			}

		} else {

			RivalWaitingObj.SetActive(false);
			RivalInfoObj.SetActive(true);

			MemberInfoObj = RivalInfoObj;
			ValueManagerBattle.Battle_RivalInfo = this.MemberInfo;
			ShowCharacter("rival");

		}

		// The photo target is looked up again on each call because MemberInfoObj switches between
		// the two panels.
		ProfilePhotoImage=MemberInfoObj.transform.FindChild("3.ProfilePhoto/member_image").gameObject;

		Hashtable ht = MemberInfo;


		SettingProfilePhoto(ht.getObject("member_image", string.Empty).ToString());
		SettingFlag(ht.getObject("flag_image", string.Empty).ToString());
		SettingNameLabel(ht.getObject("member_name", string.Empty).ToString());
		SettingCompanyNameLabel(ht.getObject("company_name", string.Empty).ToString());
		SettingWorldRankingLabel(ht.getObject("rank", string.Empty).ToString());
		SettingBookCover();
		SettingBookTitle(goodsInfo.getObject("goods_name", string.Empty).ToString());
		// prev_week_medal falls back to "0" when the key is missing; Convert.ToInt32 expects
		// numeric text.
		SettingWeeklyMedal(Convert.ToInt32(ht.getObject("prev_week_medal","0").ToString()));

		// For example, win_count 12 and win_percent 60 give "12(60%)".
		string BattleRanking = ht.getObject("win_count","0").ToString()+"("+ht.getObject("win_percent","0").ToString()+"%)";
		SettingWinBattleLabel(BattleRanking);

	}

	/// <summary>
	/// Counts 0–1 show big01, 2 shows big02, 3–4 show big03, and 5 or more show big04.
	/// </summary>
	void SettingWeeklyMedal(int count) {
		
		if (5 <= count) {
			MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big04";
			
		} else if(3 <= count){
			MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big03";
		}else if(2 <= count){
			MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big02";
		}else {
			MemberInfoObj.transform.Find("WeeklyMedal").GetComponent<UISprite>().spriteName = "weeklymedal_big01";
		}
		
	}

	void SettingFlag(string index) {
		// The flag child loads its texture from the whole MemberInfo table, not from the string
		// passed in.
		MemberInfoObj.transform.Find("4.NameSheet").transform.Find("2.Flag").BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
	}

	void SettingNameLabel(string val) {
		MemberInfoObj.transform.Find("4.NameSheet").transform.Find("3.Name").GetComponent<UILabel>().text = val;
	}

	void SettingCompanyNameLabel(string val) {
		MemberInfoObj.transform.Find("5.CompanyInfoSheet").transform.Find("2.CompanyName").GetComponent<UILabel>().text = val;
	}

	void SettingWorldRankingLabel(string val) {
		// The rank must be integer text; 12345 is shown as "12,345".
		MemberInfoObj.transform.Find("Ranking").transform.Find("WorldRankingTxt").GetComponent<UILabel>().text = int.Parse(val).ToString("#,##0");;
	}

	void SettingWinBattleLabel(string val) {
		MemberInfoObj.transform.Find("Ranking").transform.Find("BattleRankingTxt").GetComponent<UILabel>().text = val;
	}

	void SettingBookCover() {
		MemberInfoObj.transform.FindChild("BookInfo/BookCover").BroadcastMessage("LoadTextureFromFileOrWWW", goodsInfo);
	}


	void SettingBookTitle(string val) {
		MemberInfoObj.transform.FindChild("BookInfo/BookTitle").GetComponent<UILabel>().text = val;
	}

	void SettingProfilePhoto(string index) {
		// An empty member_image shows the default texture; otherwise loading is left to the
		// child's LoadTextureFromFileOrWWW handler, which gets the whole table.
		if (!String.IsNullOrEmpty(index)) {
			ProfilePhotoImage.transform.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);
		} else {

			ProfilePhotoImage.GetComponent<UITexture>().mainTexture = userDefaultPhoto;
		}
	}

	/// <summary>
	/// Waits 0.8 s and then starts the countdown sequence.
	/// </summary>
	IEnumerator BattleReadyCountStart() {

		yield return new WaitForSeconds(0.8f);
		StartCoroutine("BattleVSParticle");
	}

	/// <summary>
	/// Hides the cancel button and then shows each ready sprite for 0.8 s, playing the three, two
	/// and one sounds for the first three sprites. Every sprite but the last is hidden after its
	/// turn; the last stays up 0.8 s more before the match sound and spark. With three sprites this
	/// lasts 0.8+2.4+0.8+0.8 = 4.8 s, or 5.6 s counting BattleReadyCountStart.
	/// </summary>
	IEnumerator BattleVSParticle() {


		ButtonBattleWaitingCancel.VisibleOffButtonSprite();
		UISprite[] readyCount = BattleReadyCount.GetComponentsInChildren<UISprite>();
		yield return new WaitForSeconds(0.8f);
		for (int i = 0; i < readyCount.Length; i++) {
			if (i == 0) {
				SoundManager.PlaySound(Sound.EFF_BT_ROOM_THREE);
			} else if (i == 1) {
				SoundManager.PlaySound(Sound.EFF_BT_ROOM_TWO);
			} else if (i == 2) {
				SoundManager.PlaySound(Sound.EFF_BT_ROOM_ONE);
			}
			readyCount[i].enabled = true;
			yield return new WaitForSeconds(0.8f);

			if (i < readyCount.Length - 1)
				readyCount[i].enabled = false;
		}

		yield return new WaitForSeconds(0.8f);
		readyCount[readyCount.Length - 1].enabled = false;
		SoundManager.PlaySound(Sound.EFF_BT_ROOM_MATCH);
		BattleSpark.SetActive(true);
		yield return new WaitForSeconds(0.8f);

		// Reports this client as ready by adding 1 to the server-side RoundReadyCount.
		BattleSocketManager.AddServerValue("RoundReadyCount", 1);
	}

	/// <summary>
	/// Puts the rival side back into waiting: it removes the 2P character, so a later
	/// ShowCharacter("rival") is not skipped by its guard, and removes the rival level icons.
	/// </summary>
	void SetRivalInfo2Waiting() {

		if (transform.FindChild("Characters2P") != null) {
			Destroy(transform.FindChild("Characters2P").gameObject);
		}

		Transform levelPos = RivalInfoObj.transform.FindChild("LevelPosition");
		
		if (levelPos.childCount > 0 ) {
			// Destroy is deferred to the end of the frame, so childCount stays the same during the
			// loop and indexing by i reaches every child.
			for (int i=0;i<levelPos.childCount;i++) {
				Destroy(levelPos.GetChild(i).gameObject);
			}
		}

		RivalInfoObj.SetActive(false);
		RivalWaitingObj.SetActive(true);


	}

	void ShowCharacter(string memberType) {

		// && binds tighter than ||, so each side returns early only when its own named character
		// already exists under this popup.
		if (memberType.Equals("my") && transform.FindChild("Characters1P") || memberType.Equals("rival") && transform.FindChild("Characters2P")) {
			return;
		}

		int Level = int.Parse(MemberInfo["member_level"].ToString());
		// The number of level icons cycles 1–3 within each group; for example level 4 gives 1,
		// level 5 gives 2 and level 6 gives 3.
		int levelFlower = Level % 3;
		levelFlower = levelFlower == 0 ? 3 : levelFlower;
		// The integer Random.Range excludes its maximum, so this picks clips "Take 001" to "Take
		// 008".
		int randomClip = UnityEngine.Random.Range(1, 9);
		string levelPath = "Level1To3";

		AnimationClip clip = Instantiate(Resources.Load("Animations/Take 00" + randomClip)) as AnimationClip;

		
		// Each group of three levels picks one character prefab and one icon prefab path; a level
		// outside 1–18 matches no case, so characters keeps its earlier value (null on the first
		// call) and levelPath stays Level1To3.
		switch (Level) {
		case 1:
			characters = Instantiate(Resources.Load("Particles/Prefabs/01_character")) as GameObject;

			levelPath = "Level1To3";
			break;	
		case 2:
			characters = Instantiate(Resources.Load("Particles/Prefabs/01_character")) as GameObject;

			levelPath = "Level1To3";
			break;
		case 3:
			characters = Instantiate(Resources.Load("Particles/Prefabs/01_character")) as GameObject;
			levelPath = "Level1To3";
			break;
		case 4:
			characters = Instantiate(Resources.Load("Particles/Prefabs/02_character")) as GameObject;

			levelPath = "Level4To6";
			break;
		case 5:
			characters = Instantiate(Resources.Load("Particles/Prefabs/02_character")) as GameObject;

			levelPath = "Level4To6";
			break;
		case 6:
			characters = Instantiate(Resources.Load("Particles/Prefabs/02_character")) as GameObject;

			levelPath = "Level4To6";
			break;
		case 7:
			characters = Instantiate(Resources.Load("Particles/Prefabs/05_character")) as GameObject;
			levelPath = "Level7To9";
			break;
		case 8:
			characters = Instantiate(Resources.Load("Particles/Prefabs/05_character")) as GameObject;

			levelPath = "Level7To9";
			break;
		case 9:
			characters = Instantiate(Resources.Load("Particles/Prefabs/05_character")) as GameObject;

			levelPath = "Level7To9";
			break;
		case 10:
			characters = Instantiate(Resources.Load("Particles/Prefabs/06_character")) as GameObject;
			levelPath = "Level10To12";
			break;
		case 11:
			characters = Instantiate(Resources.Load("Particles/Prefabs/06_character")) as GameObject;

			levelPath = "Level10To12";
			break;
		case 12:
			characters = Instantiate(Resources.Load("Particles/Prefabs/06_character")) as GameObject;

			levelPath = "Level10To12";
			break;
		case 13:
			characters = Instantiate(Resources.Load("Particles/Prefabs/04_character")) as GameObject;
			levelPath = "Level13To15";
			break;
		case 14:
			characters = Instantiate(Resources.Load("Particles/Prefabs/04_character")) as GameObject;
			levelPath = "Level13To15";
			break;
		case 15:
			characters = Instantiate(Resources.Load("Particles/Prefabs/04_character")) as GameObject;
			levelPath = "Level13To15";
			break;
		case 16:
			characters = Instantiate(Resources.Load("Particles/Prefabs/03_character")) as GameObject;
			
			levelPath = "Level16To18";
			break;
		case 17:
			characters = Instantiate(Resources.Load("Particles/Prefabs/03_character")) as GameObject;

			levelPath = "Level16To18";
			break;
		case 18:
			characters = Instantiate(Resources.Load("Particles/Prefabs/03_character")) as GameObject;
			levelPath = "Level16To18";
			break;
		}

		if (characters != null) {
			// The character is parented to the popup so the guard at the top can find it by name,
			// and it goes away with the popup.
			characters.transform.parent = this.transform;
			characters.GetComponent<Animation>().AddClip(clip, "Take");
			characters.GetComponent<Animation>().Play("Take");

			if (memberType.Equals("my")) {
				characters.name = "Characters1P";
				// The player's character sits 0.4 units left of the 1P camera, and the rival's 0.4
				// units right of the 2P camera.
				characters.transform.position = new Vector3(charCamera1P.transform.position.x - 0.4f, characters.transform.position.y,characters.transform.position.z);
				
				for (int i=0;i<levelFlower;i++) {
					levelPrefs = Instantiate(Resources.Load("Prefabs/" + levelPath)) as GameObject;

					levelPrefs.transform.parent = MyInfoObj.transform.FindChild("LevelPosition");
					levelPrefs.name= "levelPrefs1P";
					levelPrefs.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomLeft;
					levelPrefs.GetComponent<UISprite>().MakePixelPerfect();
					// Icons stack upward 90 units apart: 0, 90 and 180 for three icons.
					levelPrefs.transform.localPosition = new Vector3(0f, 90f * i, 0f);
				}
			} else {
				characters.name = "Characters2P";
				characters.transform.position = new Vector3(charCamera2P.transform.position.x + 0.4f, characters.transform.position.y,characters.transform.position.z);
				
				for (int i=0;i<levelFlower;i++) {
					levelPrefs = Instantiate(Resources.Load("Prefabs/" + levelPath)) as GameObject;
					levelPrefs.transform.parent = RivalInfoObj.transform.FindChild("LevelPosition");
					levelPrefs.name= "levelPrefs2P";
					levelPrefs.GetComponent<UISprite>().pivot = UIWidget.Pivot.BottomRight;
					levelPrefs.GetComponent<UISprite>().MakePixelPerfect();
					levelPrefs.transform.localPosition = new Vector3(0f, 90f * i, 0f);
				}
			}
			
			// Local z is zeroed after parenting so the character sits on the popup's plane.
			characters.transform.localPosition = new Vector3(characters.transform.localPosition.x, characters.transform.localPosition.y, 0f);
		}
	}
	void OnDestroy(){

		// Frees loaded assets that are no longer referenced, such as the instantiated clip and
		// prefabs, once the popup is gone.
		Resources.UnloadUnusedAssets();
	}
}

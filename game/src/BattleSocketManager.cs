#pragma warning disable 618
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using com.timecontents.tp;
using com.timecontents.tp.client;
using com.timecontents.tp.message;
using WebSocketSharp;

public class BattleSocketManager : MonoBehaviour
{

	public static TpChannel _channel;
	
	public static TpRoom _room;
	
	public static OfferEventArgs _offer;
	
	public bool makePersistent = true;
	
	public static BattleSocketManager Instance
	{ 
		get; 
		private set; 
	}

	public static TpMessage sentenceDataHolder;

	public static int[] arrNineOwnCheck;
	
	public static int battleRoundCount;
	
	public static int myBattlePoint;

	public static string rivalBattlePoint;
	
	private static int winRoundCount;

	private GameObject battleNoticeBarPrefs;

	private bool _isCounting;
	
	void Awake ()  
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		if (makePersistent) DontDestroyOnLoad(gameObject);
	}
	
	public static bool IsChannelOpened
	{
		get { return (_channel != null && _channel.IsAlive); }
	}
	
	[RPCMethod]
	public string GetRivalBattlePoint()
	{
		return myBattlePoint.ToString();
	}
	
	[RPCMethod]
	public void UseItem(string sItem)
	{
		if (string.IsNullOrEmpty(sItem) || !Enum.IsDefined(typeof(Item), sItem))
			return;

		Perform.OnMainThread (() => {
			ItemManager.UseItem((Item)Enum.Parse(typeof(Item), sItem), StudyType.All, false);
		});
	}

	[RPCMethod]
	public void SendBattleGoodsCode(string goodsCode)
	{
		Perform.OnMainThread (() => {
			ValueManagerBattle.Battle_Goods_Code_Rematch = goodsCode;
		});
	}

	[RPCMethod]
	public void AllSentenceFinished()
	{
		Perform.OnMainThread (() => {
						SentenceMakingBattle.isAllSentenceFinished = true;
						GameObject SentenceMaking = GameObject.Find ("SentenceMaking");
						if (SentenceMaking != null)
								SentenceMaking.SendMessage ("FinishOneRound");
				});
	}
	
	//하나가 답을 맞췄다
	[RPCMethod]
	public void OnRemoveCorrectDice(string text)
	{
		
		Perform.OnMainThread(()=>{
			
			GameObject[] dices = GameObject.FindGameObjectsWithTag("dice");
			bool isFind = false;
			foreach (GameObject go in dices)
			{

				UILabel[] labels = go.GetComponentsInChildren<UILabel>();
				if(labels != null)
				{
					foreach(UILabel label in labels)
					{
						if(label.text.Equals(text))
						{
							isFind = true;
							break;
						}
					}
				}

				if (isFind)
				{
					SoundManager.PlaySound(Sound.EFF_OTHER_CORRECT_DICE_REMOVE);
					
					if (go != null)
					{
						go.GetComponent<Dice>().OnDiceDestoryParticle(false);
					}
					
					break;
				}
			}
			
		});
	}

//	--------------------------------------------	2019-02-13
	[RPCMethod]
	public void OnSentenceClearAndRemoveAllDice()
	{
		Perform.OnMainThread(()=>{

			GameObject.Find("SentenceManager").GetComponent<NewSentenceBattleManager>().On5TimerAnimationStop();

			GameObject[] dices = GameObject.FindGameObjectsWithTag("dice");
			foreach (GameObject go in dices)
			{
				if (go != null) {
					GameObject.Destroy(go);
				}
			}
			
			
			GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().RoundManager.GetComponent<NewSentenceBattleRoundManager>().IsOtherRoundAdd();
			if (GameObject.Find("SentenceManager").GetComponent<NewSentenceBattleManager>().InCorrectTimer.activeSelf) {
				GameObject.Find("SentenceManager").GetComponent<NewSentenceBattleManager>().InCorrectTimer.GetComponent<NewSentenceBattleIncorrectTimerManager>().OnStopAnimation();
			}
			GameObject.Find("SentenceMaking").GetComponent<SentenceMakingBattle>().OnNextSentenceSetting();
		});
	}

	[RPCMethod]
	public int[] GetNineOwnCheck() {
		SetDefaultFloorCount ();
		return arrNineOwnCheck;
	}

	private void SetDefaultFloorCount() {
		arrNineOwnCheck = new int[9];
		int[] arrTemp = new int[10];

		for(int i=0; i<10; i++) {
			arrTemp[i] = i;
		}
		ExtensionMethods.ShuffleArray (arrTemp);

		for (int i=0; i<arrNineOwnCheck.Length; i++) {
			if(i == 4) {
				if(0 <= arrTemp[i] && arrTemp[i] <= 6) {
					arrNineOwnCheck[i] = 2;
				}

				else if(7 <= arrTemp[i] && arrTemp[i] <= 8) {
					arrNineOwnCheck[i] = 3;
				}

				else {
					arrNineOwnCheck[i] = 1;
				}
			}
			
			else if(i == 2 || i == 6) {
				if(0 <= arrTemp[i] && arrTemp[i] <= 6) {
					arrNineOwnCheck[i] = 1;
				}
				else {
					arrNineOwnCheck[i] = 2;
				}
			}

			else if(0 <= arrTemp[i] && arrTemp[i] <= 8) {
				arrNineOwnCheck[i] = 1;
			}
			else {
				arrNineOwnCheck[i] = 2;
			}
		}
	}
//	--------------------------------------------

	public static void Connect2BattleServer(string secureToken, string targetEp)
	{
		if(_channel != null) {
			_channel.Dispose();
			_channel = null;
		}

		TpChannel _Tmp_channel = null;

		try {
			_Tmp_channel = new TpChannel(secureToken);
			_Tmp_channel.Connect(targetEp);

			_channel = _Tmp_channel;
			Instance.ChannelEventRegister();
		}catch(Exception) {
			if(_Tmp_channel != null) {
				_Tmp_channel.Dispose();
			}
		}
	}

	public static void LogoutFromBattleServer(TpChannel channel)
	{
		if(channel != null) {
			channel.Dispose();
			channel = null;
		}

		Perform.OnMainThread (() => {
			if(SceneManager.getInstance() != null && !Application.loadedLevelName.Equals(Scene.SC_LOGIN.Attribute() ) )
				SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
		});
	}

	private void MessageBox (string msg) {
		PopupManager.AlertWindow (PopupManager.Hash (
				"Controller_Name", "Prefabs/AlertWindowController",
				"Event_OK_Target", this.gameObject,
				"Event_OK_Message", "MainSceneLoad",
				"Set_Label", msg
				));
	}

	private void MainSceneLoad () {
		if(SceneManager.getInstance() != null && !Application.loadedLevelName.Equals(Scene.SC_LOGIN.Attribute() ) )
			SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
	}
	//------------------------------------BATTLE SOCKET MANAGER OUTPUT METHOD------------------------------------
	#region BATTLE SOCKET OUTPUT METHOD...
	/// <summary>
	/// 늘공 - 초대하기
	/// </summary>
	/// <param name="target_id">Target_id.</param>
	public static void InviteFriends(string target_id)
	{
		PlayType playType = PlayType.VocaLongTerm;
		
		if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
		{
			playType = PlayType.VocaLongTerm;
		}
		else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
		{
			playType = PlayType.SentenceLongTerm;
		}

		try
		{
			_channel.Offer(playType, target_id);
		}
		catch(AlreadyJoinedException)
		{
			LogoutFromBattleServer(_channel);
		}
		catch(Exception)
		{
			LogoutFromBattleServer(_channel);
		}
	}

	public static void QuickMatch(string target_id)
	{
		PlayType playType = PlayType.VocaLongTerm;
		
		if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
		{
			playType = PlayType.VocaLongTerm;
		}
		else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
		{
			playType = PlayType.SentenceLongTerm;
		}
		
		try
		{
			_channel.OfferQuickMatch(playType);
		}
		catch(AlreadyJoinedException)
		{
			LogoutFromBattleServer(_channel);
		}
		catch(Exception)
		{
			LogoutFromBattleServer(_channel);
		}
	}
	
	/// <summary>
	/// 늘공 - 배틀 초대 수락
	/// </summary>
	public static void AcceptBattleInvite()
	{
		// 초대
		if (_offer != null)
		{
			_offer.Accept();
		}
	}
	/// <summary>
	/// 늘공 - 배틀 초대 취소
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public static void RejectBattleInvite(bool flg)
	{
		// 초대 거부
		if (_offer != null)
		{
			_offer.Reject(flg);
		}
	}

	/// <summary>
	/// 정답 업데이트
	/// </summary>
	public static void OnCorrectAnswer(int point)
	{
		_room.AddServerValue ("BalanceBarValue", BattleBalanceBar.balanceBarDirection);
	}
	
	/// <summary>
	/// 문장 배틀 - Start 싱크
	/// </summary>
	public static void OnSentenceBattleStartSync() 
	{ 
		_room.AddServerValue("SentenceBattleStartSync", 1);
	}
	
	/// <summary>
	/// 오답 업데이트
	/// </summary>
	public static void OnWrongAnswer()
	{
	}
	
	/// <summary>
	/// 라운드당 서버에 저장하는 변수 초기화
	/// </summary>
	public static void InitRound()
	{
		myBattlePoint = 0;
		rivalBattlePoint = "0";
	}
	
	/// <summary>
	/// 배틀 시작시 초기화
	/// </summary>
	public static void InitBattle()
	{
		battleRoundCount = 0;
	}
	
	/// <summary>
	/// 로그인후 대기상태 TpSessionState.CONNECTED로 변경
	/// </summary>
	public static void ChangeChannelState(SessionStateType state)
	{
		if(IsChannelOpened)
		{
			try
			{
				if(_channel.SessionState != state) {
					_channel.SessionState = state;
				}
			}
			catch(Exception)
			{
				LogoutFromBattleServer(_channel);
			}
		}
	}

	/// <summary>
	/// 아이템사용
	/// </summary>
	public static void UseItemByName(Item item)
	{
		if(_room != null)
		{
			_room.RPC("UseItem", item.Name());
		}
	}

	/// <summary> 롬 세션에 서버 값 추가하기 </summary>
	public static void AddServerValue(string key, int _value)
	{		
		_room.AddServerValue(key, _value);
	}
	
	/// <summary> 로그오프 </summary>
	public static void BattleSessionLogout()
	{
		if (_channel != null) 
		{
			_channel.Dispose();
			_channel = null;
		}
	}

	//--------------------------------------------	2019-02-14 added. 라운드 결과 노출 지연
	/// <summary> 여타의 이유로 다른 사람의 문장 연습이 끝난 것!!!!! </summary>
	public static void SentenceFinished() 
	{
		SentenceMakingBattle.isAllSentenceFinished = true;
		_room.RPC("AllSentenceFinished");
	}

	#endregion
	//------------------------------------BATTLE SOCKET MANAGER OUTPUT METHOD------------------------------------END

	#region BATTLE EVENT...
	//------------------------------------BATTLE SOCKET EVENT------------------------------------
	void OnOpen(object sender, EventArgs e)
	{
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnOpen    " + e);
		#endif		
	}

	void OnSessionInit(object sender, EventArgs e)
	{
		Perform.OnMainThread (() => { 
			GameObject battleBtn = GameObject.Find("BattleBtn"); 
			if( battleBtn != null)
			{
				UIButton BBtn = battleBtn.GetComponent<UIButton>();
				ExtensionFunction.EnableButtonSprite(BBtn);
			}
		});

		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnSessionInit    " + e);
		#endif		
	}

	void OnJoined(object sender, JoinedEventArgs e)
	{
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnJoined    " + e.Room.RoomId);
			foreach(var s in e.Room.JoinedList) {
				DebugPrint.DKBlueLog("OnJoined    " + s.SessionId);
			}
		#endif		

		_room = e.Room;
		_room.setRPCTarget(this);

		// 서버 변수 초기화                
		_room.SetServerValue("SentenceBattleStartSync", 0f);
		
		_isCounting = false;
		
		ValueManagerBattle.Battle_Service_Type = _room.PlayType.ToString();
		
		RoomEventRegister();
		
		Perform.OnMainThread (() => {
			GameObject battleLobby = GameObject.Find("BattleLobbyPrefs");
			if (battleLobby != null) battleLobby.SetActive(false);

			if (GameObject.FindGameObjectWithTag("BattleWaitingPopup") == null)
			{
				GameObject waitingPopup = Instantiate(Resources.Load("Prefabs/BattleWaitingPopupPrefs") as GameObject) as GameObject;
				waitingPopup.SendMessage("BattleMyInfo", _channel.SessionId);

			}
		});
	}

	void OnOffer(object sender, OfferEventArgs offer)
	{
		_offer = offer;
	
		Perform.OnMainThread (() => {
			StartCoroutine (SetMemberInfo (offer.SenderId, offer.PlayType));
		});
	}

	void OnOfferCanceled(object sender, EventArgs e)
	{
		Perform.OnMainThread (() => {
			if (battleNoticeBarPrefs != null) battleNoticeBarPrefs.SendMessage("DismissNoticeBar");
		});
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnOfferCanceled    " + e);
		#endif	
	}

	IEnumerator SetMemberInfo(string member_no, PlayType playType) {
		Hashtable ht_input = new Hashtable ();
		
		ht_input.Add ("member_no", member_no);
		ht_input.Add ("play_type", playType.ToString ());
		
		WWW www = WWWFactory.create ("tp4110", ht_input);
		WWWRetry retry = new WWWRetry (www, "tp4110", ht_input);
		
		yield return StartCoroutine (WWWFactory.isResult (retry));
		
		www = retry.WWW;
		
		if (!string.IsNullOrEmpty (www.error)) {
			Debug.Log ("SetMemberInfo:" + www.error);
			_offer.Reject(false);
		} else {
			Hashtable ht_output = JSonUtils.JSONStringToHashtable (www.text);
			ValueManagerBattle.Battle_RivalInfo = (Hashtable)(ht_output ["rank_info"]);			
			/// 플레이타입 저장
			ValueManagerBattle.Battle_Service_Type = playType.ToString ();
			if (battleNoticeBarPrefs == null) battleNoticeBarPrefs = Instantiate(Resources.Load("Prefabs/BattleNoticeBarPrefs")) as GameObject;
		}
	}
	
	void OnOfferResult(object sender, OfferResultEventArgs e)
	{
		if (e.OfferResult != OfferResultType.Accept)
		{			
			string local_key = string.Empty;
			string replace_label = string.Empty;

			switch (e.OfferResult)
			{
			case OfferResultType.Cancel : 
				local_key = "BAT_POPUP_DEF_EXIT_ROOM";
				break;
			case OfferResultType.Rejected : 
				local_key = "BAT_POPUP_DEF_RIVAL_BUSY";
				break;
			case OfferResultType.Reject :
				local_key = "BAT_POPUP_DEF_REJECT";
				replace_label = ValueManagerBattle.Battle_RivalInfo.getObject("member_name", string.Empty).ToString();
				break;
			case OfferResultType.TimeOut : 
				local_key = "BAT_POPUP_DEF_TRY_LATER"; 
				break;
			}
			
			Perform.OnMainThread(()=>{
				PopupManager.AlertWindow(PopupManager.Hash(
					"Controller_Name", "Prefabs/AlertWindowController",
					"Set_Label", local_key,
					"Replace_Label", replace_label
				));
			});

		}
		else
		{
			_room.SetServerValue("RoundReadyCount", 0);
		}

		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnOfferResult    " + e);
		#endif	
	}

	void OnClose(object sender, EventArgs e)
	{
		ChannelEventUnRegister();
		
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnClose    " + e);
		#endif	
	}
	
	void OnDisconnecting(object sender, DisconnectingEventArgs e)
	{
		Perform.OnMainThread (() => {
			Debug.Log ("LogoutFromBattleServer: >>> " + Application.loadedLevelName);
			Instance.MessageBox ("BAT_POPUP_DEF_DUPL_LOGOUT");
		});

		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnDisconnecting    " + e);
		#endif	
	}

	void OnError(object sender, ErrorEventArgs e)
	{
		ChannelEventUnRegister();
		
		LogoutFromBattleServer(_channel);
		
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnError    " + e);
		#endif	
	}
	
	void OnRoomOpen(object sender, EventArgs e)
	{
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnRoomOpen    " + e);
		#endif		
	}
	
	void OnRoomSessionInit(object sender, EventArgs e)
	{
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnRoomSessionInit    " + e);
		#endif		
	}

	IEnumerator SendRoundResultWhenError() {
		BattleResult.room_id = _room.RoomId;
		
		Hashtable ht_input = new Hashtable ();
		ht_input ["room_id"] = _room.RoomId; 
		ht_input ["round_no"] = battleRoundCount.ToString();
		ht_input ["score"] = Mathf.Abs(myBattlePoint).ToString();

		WWW www = WWWFactory.create ("tp4120", ht_input);
		WWWRetry retry = new WWWRetry (www, "tp4120", ht_input);
		
		yield return StartCoroutine (WWWFactory.isResult (retry));
		
		www = retry.WWW;
		
		ValueManagerBattle.isNeedShowFinalRoundPopup = true;

		string local_key = "BAT_POPUP_DEF_EXIT_ROOM";
		
		Perform.OnMainThread(()=>{
			PopupManager.AlertWindow(PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Event_OK_Target", this.gameObject,
				"Event_OK_Message", "OnOkButtonPressed",
				"Set_Label", local_key
			));
		});
		
		yield return new WaitForSeconds (3f);
		
		if (_room != null) {
			_room.RequestClose ();
		}
	}

	void OnOkButtonPressed() {
		
		if(_room != null)
			_room.RequestClose();
	}
	
	void OnStateChanged(object sender, StateChangedEventArgs e)
	{
		foreach(var s in e.JoinedList) {
			Debug.Log(" session_id=" + s.SessionId);
		}

		if (e.JoinedList.Length == 1)
		{
			if (e.MySession.SessionState == SessionStateType.CONNECTED)
			{
				Perform.OnMainThread(() => {
					GameObject waitingPopup = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
					if (waitingPopup != null) waitingPopup.SendMessage("SetRivalInfo2Waiting");
				}); 
			}
			else if (e.MySession.SessionState == SessionStateType.READY)
			{
				string local_key = "BAT_POPUP_DEF_EXIT_ROOM";
				Perform.OnMainThread(()=>{
					PopupManager.AlertWindow(PopupManager.Hash(
						"Controller_Name", "Prefabs/AlertWindowController",
						"Event_OK_Target", this.gameObject,
						"Event_OK_Message", "OnOkButtonPressed",
						"Set_Label", local_key
					));
				});
				if (_room != null)
				{
					_room.RequestClose();
				}
			}
			else if (e.MySession.SessionState == SessionStateType.READY_COMPLETE)
			{
				Perform.OnMainThread (() => {
					StartCoroutine("SendRoundResultWhenError");
				});
			}
			else if (e.MySession.SessionState == SessionStateType.ROUND_READY)
			{
				Perform.OnMainThread (() => {
					StartCoroutine("SendRoundResultWhenError");
				});
			}
			


		}
		else if (e.OtherSession.SessionState == SessionStateType.JOINED)
		{
			Perform.OnMainThread(() => {
				GameObject waitingPopup = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
				if (waitingPopup != null)
				{
					string sessionId = e.OtherSession.SessionId;
					waitingPopup.SendMessage("BattleMemberInfo", sessionId);
				}
			});
		}
		else if (e.MySession.SessionState == SessionStateType.CONNECTED && e.OtherSession.SessionState == SessionStateType.CONNECTED)
		{
			Perform.OnMainThread(() => {
				GameObject waitingPopup = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
				if (waitingPopup != null)
				{
					string sessionId = e.OtherSession.SessionId;
					waitingPopup.SendMessage("BattleMemberInfo", sessionId);
				}
			});

			_room.SessionState = SessionStateType.READY;
		}
		else if (e.MySession.SessionState == SessionStateType.READY && e.OtherSession.SessionState == SessionStateType.READY)
		{
			try
			{
				if (_room.PlayType == PlayType.VocaLongTerm)
				{
					if(e.JoinedList[0].SessionId != e.MySession.SessionId) {
						double[] coll = (double[])_room.RPC("GetNineOwnCheck");					
						IEnumerable<int> intCollection = coll.Select((doubleValue) => (int)doubleValue);
						arrNineOwnCheck = intCollection.ToArray();
					}
				}
				
				// 서버에서 문장 데이터 가져오기
				sentenceDataHolder = _room.GetSentList();
				
				_room.SessionState = SessionStateType.READY_COMPLETE;
			}
			catch (Exception)
			{
				// Without the floors or the sentences the battle cannot start, so the room is left as when the rival goes.
				Perform.OnMainThread(() => PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController",
					"Event_OK_Target", this.gameObject, "Event_OK_Message", "OnOkButtonPressed", "Set_Label", "BAT_POPUP_DEF_EXIT_ROOM")));
				if (_room != null) _room.RequestClose();
			}
		}
		else if (e.MySession.SessionState == SessionStateType.READY_COMPLETE && e.OtherSession.SessionState == SessionStateType.READY_COMPLETE)
		{
			Perform.OnMainThread(() => {
				GameObject waitingPopup = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
				if (waitingPopup != null)
				{
					waitingPopup.SendMessage("BattleReadyCountStart");
				}
			});
		}
		else if (e.MySession.SessionState == SessionStateType.ROUND_READY && e.OtherSession.SessionState == SessionStateType.ROUND_READY)
		{
			// 방장 확인
			if (_room.MySession.SessionId.Equals(e.JoinedList[0].SessionId)) BattleBalanceBar.balanceBarDirection = 1;
			else BattleBalanceBar.balanceBarDirection = -1;
			
			Perform.OnMainThread (() => {
				// 완료조건 충족시 바로 배틀씬으로 넘어감
				InitBattle();
				
				winRoundCount = 0;
				InitRound();
				
				// 문장 바틀인 경우 WinRound를 0으로 셋팅하여 준다.
				if (_room.PlayType == PlayType.SentenceLongTerm)
					_room.SetServerValue("WinRoundCount", 0);

				// 배틀 시작
				if (_room.PlayType == PlayType.VocaLongTerm)
					SceneManager.getInstance().LoadScene(Scene.SC_VC_BAT.Attribute(), true);
				else if (_room.PlayType == PlayType.SentenceLongTerm)
					SceneManager.getInstance().LoadScene(Scene.SC_SM_BAT.Attribute(), true);
				else throw new Exception();
			});
		}
	}

	void OnServerValueChanged(object sender, ServerValueChangedEventArgs e)
	{
		//------------문장 배틀 시작 싱크
		if("SentenceBattleStartSync".Equals(e.Name))
		{
			Perform.OnMainThread(()=>{
				GameObject SentenceMaking = GameObject.Find("SentenceMaking");
				if (SentenceMaking != null && (double)e.Value == 2)
					SentenceMaking.GetComponent<SentenceMakingBattle>().OnDataSettingAndStartBattle();
			});
		}
		//실시간 밸런스 바
		else if ("BalanceBarValue".Equals(e.Name))
		{		
			Perform.OnMainThread(()=>{
				
				GameObject battleBalanceBarPrefs = GameObject.Find("BattleBalanceBarPrefs");
				if (battleBalanceBarPrefs != null) battleBalanceBarPrefs.SendMessage("BalanceBarValue", e.Value);
			});
		}
		else if ("OneRoundFinishValue".Equals(e.Name))
		{
			//퀵매칭시 유저가 나가버렸을때 잘못된 옵쎄트를 받지 않는다.
			if (_room == null || _room.SessionState == SessionStateType.CLOSED) {
				return;
			}

			//라운드 끝나는 조건 체크
			if (int.Parse(e.Value.ToString()) == 2) 
			{
				Perform.OnMainThread(() => {				
					ValueManagerBattle.isNeedShowFinalRoundPopup = true;
					BattleResult.room_id = _room.RoomId;
					_room.OnStateChanged -= OnStateChanged;
					_room.RequestClose();
				});
				return;
			}
		}
		else if ("WinRoundCount".Equals(e.Name))
		{
			winRoundCount = Mathf.Abs(int.Parse(e.Value.ToString()));
			
			// 조건비교하여 우승자 찾는다.
			object rivalPoint = _room.RPC("GetRivalBattlePoint");
			rivalBattlePoint = rivalPoint.ToString();
			int gap = (Mathf.Abs(myBattlePoint) - Mathf.Abs(int.Parse(rivalBattlePoint)));

		 	if (gap > 0)
			{
				// 비긴 경우(점수가 같은 경우)는 네트워크 통신으로 보내지 않음
				_room.AddServerValue("OneRoundFinishValue", 1);
			}
		}
		else if ("RoundReadyCount".Equals(e.Name))
		{
			if (int.Parse(e.Value.ToString()) == 2) 
			{
				_room.SessionState = SessionStateType.ROUND_READY;
			}
		}
	}
	
	void OnRoomClose(object sender, CloseEventArgs e)
	{		
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("OnRoomClose    " + e);
		#endif		

		Perform.OnMainThread (() => {
			GameObject waitingPopup = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
			if (waitingPopup != null) waitingPopup.SendMessage("DismissPopup");
		});

		if (battleRoundCount > 0 && _room.SessionState == SessionStateType.CLOSED)
		{
			Perform.OnMainThread(() => {
				SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), true);
			});
		}

		if (_room != null)
		{
			_room.Dispose();
			_room = null;
		}
	}
	
	void OnRoomError(object sender, ErrorEventArgs e)
	{
		#if UNITY_EDITOR
			DebugPrint.DKRedLog("OnRoomError    " + e);
		#endif	

		Perform.OnMainThread (() => {
			GameObject waitingPopup = GameObject.FindGameObjectWithTag("BattleWaitingPopup");
			if (waitingPopup != null) waitingPopup.SendMessage("DismissPopup");
		});
		
		if (_room != null) 
		{ 
			_room.Dispose();
			_room = null;
		}
	}
	
	void RoomEventRegister()
	{		
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("!!! Call Room event resigter !   " + _channel);
		#endif		
		
		if (_room != null)
		{
			_room.OnOpen += OnRoomOpen;
			_room.OnSessionInit += OnRoomSessionInit;
			_room.OnStateChanged += OnStateChanged;
			_room.OnServerValueChanged += OnServerValueChanged;
			_room.OnClose += OnRoomClose;
			_room.OnError += OnRoomError;
		}
	}

	void ChannelEventRegister()
	{
		#if UNITY_EDITOR
			DebugPrint.DKBlueLog("!!! Call resigter !   " + _channel);
		#endif
		
		_channel.OnDisconnecting += OnDisconnecting;
		_channel.OnOpen += OnOpen;
		_channel.OnSessionInit += OnSessionInit;
		_channel.OnOfferResult += OnOfferResult;
		_channel.OnError += OnError;
		_channel.OnJoined += OnJoined;
		_channel.OnOffer += OnOffer;
		_channel.OnOfferCanceled += OnOfferCanceled;
		_channel.OnClose += OnClose;
	}
	
	void ChannelEventUnRegister()
	{
		if(_channel != null)
		{
			_channel.OnOpen -= OnOpen;
			_channel.OnSessionInit -= OnSessionInit;
			_channel.OnOfferResult -= OnOfferResult;
			_channel.OnError -= OnError;
			_channel.OnJoined -= OnJoined;
			_channel.OnOffer -= OnOffer;
			_channel.OnOfferCanceled -= OnOfferCanceled;
			_channel.OnClose -= OnClose;
			_channel.OnDisconnecting -= OnDisconnecting;
		}
	}
	//------------------------------------BATTLE SOCKET EVENT------------------------------------END
	#endregion
	//------------------------------------BATTLE SOCKET MANAGER APPLICATION EVENT HANDLING------------------------------------
	//------------------------------------BATTLE SOCKET MANAGER APPLICATION EVENT HANDLING------------------------------------END
	void OnApplicationFocus(bool focusStatus) {
		if(focusStatus == true) {
			DisableSystemUI.DisableNavUI ();
		}
	}

	void OnApplicationPause(bool pauseStatus) {
	}

	void OnApplicationQuit() {
	}
 }

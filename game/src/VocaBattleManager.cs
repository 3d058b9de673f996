/*
 * Runs one round of a two-player battle on a 3x3 board of cubes. Each cube keeps a floor list
 * whose last entry is the current owner: player type 0 or 1, or -1 for none. Start works out this
 * player's type from join order, loads one sentence pair per cube, lays out and wires the cubes,
 * and ReadyGo then enables input. Tapping zooms into a floor; the cubes report back through event
 * handlers that write room server values ("vsgauage", "winner") or send the SetCubeInfo RPC, and
 * the change callbacks queue their work through Perform.OnMainThread. A completed line sets
 * "request_finish", which runs FinishRound once, and SendFinishResult reports the score before
 * closing the room.
 */
using System;
using System.Collections;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using com.timecontents.tp;
using com.timecontents.tp.client;
using System.Collections.Generic;

public class VocaBattleManager : MonoBehaviour ,IItemUseable
{
	
	public Camera Camera2d;
	
	public GameObject CubeParents;
	
	public GameObject MainPanel;

	public GameObject TapParticle;

	public GameObject TimeOverParticle;

	public GameObject BingoParticle;

	public GameObject GameOverParticle;

	public GameObject GrayLayer;

	public GameObject BalanceBar;

	public GameObject ClearLayer;
	
	private GameObject _singleSet;

	private VocaBattleCube _selectedCube;

	private GameObject _selectFloor;
	
	private GameObject _selectFloorButtonLeft;
	private GameObject _selectFloorButtonRight;
	private GameObject _selectFloorInputLabel;



	private Vector3 _vZoomInScale = Vector3.one;

	/// <summary>
	/// Board scale while no floor is selected, so all nine cubes fit on screen; CubeEnter tweens to
	/// _vZoomInScale and back.
	/// </summary>
	private Vector3 _vZoomOutScale = new Vector3(0.3f, 0.3f, 0.3f);

	/// <summary>
	/// Seconds for every zoom tween; CorrectAddFloor also waits this long before touching the cube.
	/// </summary>
	private float _fInOutSpeed = 0.1f;

	private float _fCubeStartPositionX = -670f;

	private float _fCubeStartPositionY = 700f;

	private float _fCubeMargin = 770f;
	
	/// <summary>
	/// Translated sentence per cube index, filled in Start with the Korean, Chinese, Japanese,
	/// Vietnamese or Arabic-converted field.
	/// </summary>
	private ArrayList _arrNineKorWords;
	
	private ArrayList _arrNineEngWords;
	
	/// <summary>
	/// Per-cube starting floor count; Num_CubeParentPositionSetting sizes each FloorList from it.
	/// </summary>
	private int[] _arrNineOwnCheck;
	
	/// <summary>
	/// Shuffled "0"/"1" strings built by CubeInSetting and handed to the selected cube.
	/// </summary>
	private string[] _arrRandPos;
	
	private string _strCorrectWord;

	/// <summary>
	/// Latest combo count, taken from the ComboManager event sender; CorrectAddFloor grants a bonus
	/// floor at 10 or more.
	/// </summary>
	private int _comboCount = 0;

	/// <summary>
	/// Result of the last Bingo check, read again by SendFinishResult.
	/// </summary>
	private bool _isBingo = false;
	
	/// <summary>
	/// Set when a "winner" value arrives and cleared after CorrectAddFloor; while set, the combo
	/// bonus floor is not given.
	/// </summary>
	private bool _isComboBattleState = false;

	/// <summary>
	/// Scratch grid for BingoAlarm: 1 where the opponent owns the top floor, 0 where this player
	/// owns it or it is empty.
	/// </summary>
	private int[,] _arrBingoAlarm;
	
	/// <summary>
	/// Guards "request_finish" so FinishRound runs only once even if the value changes again.
	/// </summary>
	private bool isGameFinished = false;

	private VocaBattleCube[] _cubeList;

	private TpRoom _room;

	private VocaBattleGameInfo _vocaBattleGameInfo;	
		
	// Use this for initialization
	void Start () {
		
		ComboManager.ComboIng += new EventHandler(ComboIng);

		_room = BattleSocketManager._room;
		_room.setRPCTarget(this);

		_room.OnServerValueChanged += new EventHandler<ServerValueChangedEventArgs>(OnServerValueChanged);
		
		BattleSocketManager.battleRoundCount = 1;
		
		int number = -1;
		// The first session in JoinedList plays as type 0 and the other as type 1; gauge signs and
		// ownership checks depend on this.
		if (_room.JoinedList[0].SessionId == _room.MySession.SessionId) {
			number = 0;
		} else {
			number = 1;
		}

		_vocaBattleGameInfo = new VocaBattleGameInfo ();
		_vocaBattleGameInfo.PlayerType = number;
		
		// Every cube receives the same VocaBattleGameInfo object, so later changes to it (IsVs,
		// BattleCube) are visible to all of them.
		CubeParents.BroadcastMessage("SetGameInfo",_vocaBattleGameInfo,SendMessageOptions.DontRequireReceiver);
		
		CubeParents.transform.localScale = _vZoomOutScale;
		
		_arrNineKorWords = new ArrayList();
		_arrNineEngWords = new ArrayList();
		_arrNineOwnCheck = new int[9];
		_arrBingoAlarm = new int[3, 3];

		_arrNineOwnCheck = BattleSocketManager.arrNineOwnCheck;
		
		// The holder must be a dictionary whose "list" entry has at least nine sentence entries,
		// one per cube index.
		IList list = (((Dictionary<string, object>)BattleSocketManager.sentenceDataHolder) ["list"] as IList);
		foreach(IDictionary sentenceData in list)
		{	
			// An Arabic language preference is checked first and wins over any country code.
			if(((Language)Language.Arabic).ToString().Equals(PlayerPrefs.GetString("Language")))
			{
				_arrNineKorWords.Add(sentenceData["l_trans_sent_kr"].ToString().ConvertToArabic());
			}
			else if(ValueManager.getInstance.OnCountryCode.Equals("CN"))
			{
				_arrNineKorWords.Add(sentenceData["l_trans_sent_cn"].ToString());
			}
			else if(ValueManager.getInstance.OnCountryCode.Equals("JP"))
			{
				_arrNineKorWords.Add(sentenceData["l_trans_sent_jp"].ToString());
			}
			else if(ValueManager.getInstance.OnCountryCode.Equals("VN"))
			{
				_arrNineKorWords.Add(sentenceData["l_trans_sent_vn"].ToString());
			}
			else
			{
				_arrNineKorWords.Add(sentenceData["l_trans_sent_kr"].ToString());
			}
			
			_arrNineEngWords.Add(sentenceData["eng_sentence"].ToString());
		}

		// Requires both word lists to be filled, since each cube reads its sentence pair by index.
		Num_CubeParentPositionSetting();
		// Input stays off until ReadyGo finishes the countdown.
		CubeSetActiveState(false);
		
		// Both shared values start at zero before either player acts.
		_room.SetServerValue ("BalanceBarValue", (object)0);
		_room.SetServerValue ("vsgauage", (object)0);

		SoundManager.StopLoopingSound ();

		ClearLayer.SetActive (false);

		StartCoroutine ("ReadyGo");
	
	}
	
	/// <summary>
	/// Places the nine cube parents in a 3x3 grid, gives each its sentence pair and event handlers,
	/// and seeds its floor list. Rows step down by the margin every three cubes: index 0 lands at
	/// (-670, 700), index 2 at (870, 700), index 3 at (-670, -70) and index 8 at (870, -840).
	/// </summary>
	private void Num_CubeParentPositionSetting ()
	{
		var vPosX = _fCubeStartPositionX;
		var vPosY = _fCubeStartPositionY;
		var vParentPositiion = new Vector3 ();
		
		_cubeList = new VocaBattleCube[9];
		
		for (var index = 0; index < 9; index++) {
			// Each parent must exist under the name "<index>_CubeParent", or the transform access
			// below fails.
			var go = GameObject.Find (index + "_CubeParent");
			
			if (index != 0 && (index % 3 == 0)) {
				vPosX = _fCubeStartPositionX;
				vPosY = (vPosY - _fCubeMargin);
				vParentPositiion = new Vector3 (vPosX, vPosY, 0f);
				go.transform.localPosition = vParentPositiion;
				vPosX = vPosX + _fCubeMargin;
			} else {
				vParentPositiion = new Vector3 (vPosX, vPosY, 0f);
				go.transform.localPosition = vParentPositiion;
				vPosX = vPosX + _fCubeMargin;
			}

			var cube = new CubeInfo ();
			cube.CubeIndex = index;

			_cubeList [index] = go.GetComponent<VocaBattleCube> ();
			_cubeList [index].SetWord (_arrNineKorWords [index].ToString (), _arrNineEngWords [index].ToString ());

			//이벤트 핸들러
			_cubeList [index].OnCubeStateInfoChanged = CubeStateChangeEventHandler;
			
			_cubeList [index].OnBattleStart = CubeBattleStartedEventHandler;
			
			_cubeList [index].OnBattleEnd = CubeBattleEndEventHandler;
			
			_cubeList [index].OnVsGauageChanging = VocaBattleCubeVsModeGauageEventHandler;
			
			_cubeList [index].OnCubeOut = VocaBattleCubeOutEventHandler;
			
			_cubeList [index].OnBingoAlarm = VocaBattleCubeBingoAlarmEventHandler;

			_cubeList [index]._info.CubeIndex = index;

			// A cube with N starting floors gets N entries of -1, meaning no floor is owned yet.
			cube.FloorList = new int[_arrNineOwnCheck[index]];
			for (var num = 0; num < _arrNineOwnCheck[index]; num++) {
				cube.FloorList[num] = -1;
			}

			_cubeList [index].SetInfo (cube);
		}
	}

	/// <summary>
	/// Shows the ready/go effect for two seconds, then lifts the gray layer, enables the cubes,
	/// starts the music and balance bar countdown, and spawns the item carrier.
	/// </summary>
	private IEnumerator ReadyGo()
	{
		var readyGoParticle = Instantiate (Resources.Load ("Particles/Prefabs/_ReadyGo")) as GameObject;
		readyGoParticle.transform.localPosition = new Vector3(0,0,7f);
		SoundManager.PlaySound (Sound.EFF_STU_RDY);
		
		yield return new WaitForSeconds (1f);
		
		SoundManager.PlaySound (Sound.EFF_STU_GO);
		
		yield return new WaitForSeconds (1f);

		TweenAlpha.Begin (GrayLayer.gameObject, 0.3f, 0f);
		GrayLayer.SetActive (false);

		CubeSetActiveState (true);

		SoundManager.PlayBGSound (Sound.BGM_BATTLE_GAME,true);

		BalanceBar.SetActive (true);
		BalanceBar.SendMessage ("StartCountdown");

		var itemCarrier = Instantiate (Resources.Load ("Prefabs/GameItemCarrier")) as GameObject;
		itemCarrier.transform.localPosition = new Vector3 (0f, 0f, -2f);
		itemCarrier.transform.localScale = Vector3.one;
		itemCarrier.transform.localRotation = Quaternion.identity;

		if (readyGoParticle != null)
		{
			NGUITools.Destroy(readyGoParticle.gameObject);
		}
	}

	/// <summary>
	/// Ignored while a floor is already selected, so only one zoom-in can run at a time; CubeOut
	/// and CorrectAddFloor clear _selectFloor again.
	/// </summary>
	private void CubeIn(GameObject floor)
	{
		if(floor == null) return;
		if(_selectFloor != null) return;
		StartCoroutine("CubeEnter", floor);
	}

	private IEnumerator CubeEnter(GameObject floor)
	{
		_selectFloor = floor;
		_selectedCube = _selectFloor.transform.parent.GetComponent<VocaBattleCube>();

		var vPosParent = _selectFloor.transform.parent.transform.localPosition;
		var vPos = _selectFloor.transform.localPosition;

		// Moves the board by the negative of the floor and parent positions to center the tapped
		// floor; a floor at (0,0) in cube 0 shifts the board to (670, -700).
		TweenPosition.Begin(CubeParents.gameObject, _fInOutSpeed, new Vector3(-vPos.x - vPosParent.x, -vPos.y - vPosParent.y, 0f));
		TweenScale.Begin(CubeParents.gameObject, _fInOutSpeed, _vZoomInScale);
		
		var tapParticle = Instantiate(TapParticle) as GameObject;
		tapParticle.transform.parent = _selectFloor.transform.parent.transform;
		tapParticle.transform.localPosition = vPos;

		CubeSetActiveState (false);

		// A floor without a Panel_Sub has no answer game, so control goes straight to
		// CubeInStopCoroutine.
		if( _selectFloor.transform.FindChild("Panel_Sub") == null) {
			//subcube없는 경우
			CubeInStopCoroutine();
			yield break;
		}

		_singleSet = _selectFloor.transform.FindChild("Panel_Sub").transform.FindChild("SingleCount").gameObject;

		CubeInSingleGame();
		CubeInSetting();
		
		var cube = _cubeList[_selectedCube.Index];

		// The label objects found by CubeInSingleGame and the array from CubeInSetting must be
		// ready before these calls.
		cube.SetGameObjects(_selectFloorButtonLeft, _selectFloorButtonRight, _selectFloorInputLabel, _singleSet);

		cube.SetRandomPositionArray(_arrRandPos);

		cube.SetJoinState(_vocaBattleGameInfo.PlayerType, true);

		cube.InitCombomanager ();

		cube.CubeLeftRightButtonSetting ();

		// If the cube's current floor has changed within 0.8 s, for example through a SetCubeInfo
		// update, the entry is redone.
		yield return new WaitForSeconds(0.8f);

		if(floor != _selectedCube.CurrentFloor)
		{
			CubeInStopCoroutine();
		}
	}
	
	/// <summary>
	/// A cube with five floors is treated as closed and the board zooms out; otherwise the entry
	/// restarts on the cube's current floor.
	/// </summary>
	private void CubeInStopCoroutine ()
	{
		StopCoroutine("CubeEnter");
		if(_selectedCube._info.FloorList.Length == 5) {
			CubeOut();
		} else {
			StartCoroutine("CubeEnter", _selectedCube.CurrentFloor);
		}
	}

	/// <summary>
	/// Returns the board to the zoomed-out view and re-enables input; clearing _selectFloor lets
	/// CubeIn accept the next tap.
	/// </summary>
	private void CubeOut()
	{
		CubeOutSingleGame();

		TweenPosition.Begin(CubeParents.gameObject, _fInOutSpeed, Vector3.zero);
		TweenScale.Begin(CubeParents.gameObject, _fInOutSpeed, _vZoomOutScale);
		
		CubeSetActiveState (true);
		
		if (_selectedCube == null) { return; }

		VocaBattleCube cube = _cubeList[_selectedCube.Index];
		cube.SetJoinState (_vocaBattleGameInfo.PlayerType, false);
		_selectFloor = null;
	}

	public void CorrectCubeOut ()
	{
		StartCoroutine ("CorrectAddFloor");
	}
	
	/// <summary>
	/// Zooms out, waits for the tween, then adds this player's floor and reports a correct answer.
	/// With the combo bonus (not in a combo battle, combo at least 10, three floors or fewer) it
	/// adds two floors and reports twice. It ends with a bingo check.
	/// </summary>
	private IEnumerator CorrectAddFloor()
	{
		TweenPosition.Begin(CubeParents.gameObject, _fInOutSpeed, Vector3.zero);
		TweenScale.Begin(CubeParents.gameObject, _fInOutSpeed, _vZoomOutScale);
		
		yield return new WaitForSeconds(_fInOutSpeed);
		
		var cube = _cubeList[_selectedCube.Index];

		if(!_isComboBattleState && _comboCount >= 10 && cube._info.FloorList.Length <= 3)
		{
			cube.AddFloor(_vocaBattleGameInfo.PlayerType);
			yield return new WaitForSeconds (0.2f);
			BattleSocketManager.OnCorrectAnswer (1);
		}
		
		cube.AddFloor(_vocaBattleGameInfo.PlayerType);
		cube.SetJoinState (_vocaBattleGameInfo.PlayerType, false);
		BattleSocketManager.OnCorrectAnswer (1);

		CubeSetActiveState(true);
		
		if(_isComboBattleState)
		{
			_isComboBattleState = false;
		}

		Bingo();

		_selectFloor = null;
	}

	/// <summary>
	/// Switches the floor to its answering panels and caches the Label children of the left and
	/// right buttons and the input field; the input text is cleared for a new answer.
	/// </summary>
	private void CubeInSingleGame()
	{
		_selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.SetActive(true);
		_selectFloor.GetComponent<VocaBattleClickEventReceiver>().OwnSet.SetActive(false);
		_selectFloor.GetComponent<VocaBattleClickEventReceiver>().SingleCount.SetActive(true);
		
		_selectFloorButtonLeft = _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.transform.FindChild("Button_Left").gameObject;
		_selectFloorButtonRight = _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.transform.FindChild("Button_Right").gameObject;
		_selectFloorInputLabel= _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.transform.FindChild("Input").gameObject;

		_selectFloorButtonLeft = _selectFloorButtonLeft.transform.FindChild("Label").gameObject;
		_selectFloorButtonRight = _selectFloorButtonRight.transform.FindChild("Label").gameObject;
		_selectFloorInputLabel = _selectFloorInputLabel.transform.FindChild("Label").gameObject;

		_selectFloorInputLabel.GetComponent<UILabel>().text = string.Empty;
	}
	
	private void CubeOutSingleGame()
	{
		// Does nothing when no floor is selected or the selected floor is no longer the cube's
		// current one.
		if(_selectFloor == null || _selectFloor != _selectedCube.CurrentFloor) { return; }

		_selectFloorInputLabel.GetComponent<UILabel>().text = string.Empty;
		_selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.SetActive(false);
		_selectFloor.GetComponent<VocaBattleClickEventReceiver>().OwnSet.SetActive(true);
		_selectFloor.GetComponent<VocaBattleClickEventReceiver>().SingleCount.SetActive(false);
	}
	
	private void CubeInSetting()
	{
		_strCorrectWord =_arrNineEngWords[_selectedCube.Index].ToString();
		
		// Holds five entries per letter of the answer, alternating "0" and "1" before the shuffle;
		// a 3-letter word gives 15 entries, eight "0" and seven "1".
		_arrRandPos = new string[_strCorrectWord.Length * 5];
		for (var num = 0; num < _strCorrectWord.Length * 5; num++) {			
			if ((num % 2) == 0) {
				_arrRandPos[num] = "0";
			} else {
				_arrRandPos[num] = "1";
			}
		}
		
		_arrRandPos.ShuffleArray();
	}
	
	/// <summary>
	/// Turns tap input on or off for the cubes named "0" to "8"; the lock colliders are switched
	/// off in both cases.
	/// </summary>
	private void CubeSetActiveState (bool isState)
	{
		for (var i = 0; i < 9; i++) {
			var cube = GameObject.Find (i.ToString ());
			
			var cubeLock = GameObject.Find ("Lock" + i.ToString ());
			
			if (cube != null) {
				cube.GetComponent<BoxCollider>().enabled = isState;
			}
			
			if (cubeLock != null) {
				cubeLock.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Maps cube i to column i%3 and row i/3, marking cells whose top floor is this player's. It
	/// then checks rows, columns and both diagonals. Owning cubes 2, 4 and 6 fills [2,0], [1,1] and
	/// [0,2], the second diagonal. A full line sends "request_finish" with this player's type.
	/// </summary>
	private void Bingo()
	{
		var bingoList = new int[3,3];
		
		for( var i = 0; i < _cubeList.Length; i++ )
		{
			bingoList[i%3,i/3] = (_cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length-1] == _vocaBattleGameInfo.PlayerType) ? 1 : 0;
		}
		
		_isBingo = false;

		var sum = 0;
		var sum2 = 0;

		for( var y = 0; y < 3; y++ )
		{
			for( var x = 0; x < 3; x++ )
			{
				sum += bingoList[x, y];
			}
			
			if( sum == 3 )
			{
				_isBingo = true;
				break;
			}

			sum = 0;
		}

		for( var x = 0; x < 3; x++ )
		{
			for( var y = 0; y < 3; y++ )
			{
				sum2 += bingoList[x, y];
			}
			
			if( sum2 == 3 )
			{
				_isBingo = true;
				break;
			}
			
			sum2 = 0;
		}
		
		if(bingoList[0,0] + bingoList[1,1] + bingoList [2,2] == 3 || bingoList [2,0] + bingoList[1,1] + bingoList[0,2] == 3)
		{
			_isBingo = true;
		}
		
		if (_isBingo) {
			_room.SetServerValue ("request_finish", _vocaBattleGameInfo.PlayerType);
		}
	}

	/// <summary>
	/// Shakes the cubes that would complete an opponent line: for every row, column or diagonal
	/// summing to 2, temp holds its one non-opponent cell. If cubes 0 and 1 are the opponent's and
	/// cube 2 is empty, row 0 sums to 2 and cube 2 shakes unless it has five floors.
	/// </summary>
	private IEnumerator BingoAlarm()
	{
		var arrShakeObject = new ArrayList ();

		var arrIndex = new int[9];

		var temp = 0;

		var sum = 0;
		for (int i =0; i<_cubeList.Length;i++) {
			_arrBingoAlarm [i % 3, i / 3] = (_cubeList [i]._info.FloorList [_cubeList [i]._info.FloorList.Length - 1] == _vocaBattleGameInfo.PlayerType) ? 0 : 1;
			// Empty cubes count as 0, the same as cubes this player owns.
			if(_cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length - 1]==-1)
				_arrBingoAlarm[i % 3, i / 3] = 0;
		}

		for (int y=0;y < 3;y++) {
			for (int x = 0; x < 3; x++) {
				if(_arrBingoAlarm[x,y] == 0)
				{
					temp = y * 3 + x;
				}
				sum += _arrBingoAlarm [x, y];
			}
			if(sum==2 && _cubeList[temp]._info.FloorList.Length!= 5)
			{	
				arrIndex[temp] = 1;
			}
			sum = 0;
			temp = 0;
		}

		for (int x = 0; x < 3;x++) {
			for (int y=0;y < 3;y++) {
				if(_arrBingoAlarm[x,y] == 0)
				{
					temp = y * 3 + x;
				}
				sum += _arrBingoAlarm [x, y];
			}
			if(sum==2 && _cubeList[temp]._info.FloorList.Length!= 5)
			{	
				arrIndex[temp] = 1;
			}
			sum = 0;
			temp = 0;
		}

		for (int x=0; x < 3; x++)
		{
			if(_arrBingoAlarm[x,x] == 0)
			{
				temp = (x) * 3 + x;
			}
			sum += _arrBingoAlarm[x, x];
		}
		if(sum==2 && _cubeList[temp]._info.FloorList.Length != 5)
		{
			arrIndex[temp] = 1;
		}
		sum = 0;
		temp = 0;

		for (int x = 0; x < 3; x++) {
			if(_arrBingoAlarm[x,2-x] == 0)
			{
				temp = x + (2 - x) * 3;
			}
			sum += _arrBingoAlarm[x, 2-x];
		}
		if(sum==2 && _cubeList[temp]._info.FloorList.Length != 5)
		{
			arrIndex[temp] = 1;
		}

		for (int index = 0; index < 9; index++) {

			if(arrIndex[index] == 1)
			{
				arrShakeObject.Add(GameObject.Find(index.ToString () + "_CubeParent"));
			}
		}

		// Scale up with a bounce for 0.2 s, then back to normal size.
		foreach (GameObject go in arrShakeObject) {
			var ts = TweenScale.Begin(go.gameObject,0.2f, new Vector3(1.3f,1.3f,1f));
			ts.method = UITweener.Method.BounceIn;
		}

		yield return new WaitForSeconds (0.2f);

		foreach (GameObject go in arrShakeObject) {
			var ts = TweenScale.Begin(go.gameObject,0.2f, Vector3.one);
			ts.method = UITweener.Method.BounceOut;
		}
	}

	private void HintView()
	{
		
	}
	
	/// <summary>
	/// The score is the number of cubes whose top floor this player owns, 0 to 9, sent with the
	/// bingo flag and room id under request "tp4120".
	/// </summary>
	private IEnumerator SendFinishResult()
	{
		int scoreSum = 0;
		for(var i = 0; i < _cubeList.Length; i++)
		{
			scoreSum += _cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length-1] == _vocaBattleGameInfo.PlayerType ? 1 : 0;
		}
		
		string bingo_yn = "N";
		if ( _isBingo )
		{
			bingo_yn = "Y";
		}
		else
		{
			bingo_yn = "N";
		}
		
		var ht_input = new Hashtable();
		ht_input["room_id"] = _room.RoomId;
		ht_input["round_no"] = "1";
		ht_input["score"] = scoreSum.ToString();
		ht_input["bingo_yn"] = bingo_yn;
		
		var www = WWWFactory.create("tp4120", ht_input);
		var retry = new WWWRetry(www, "tp4120", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		// A transport error is thrown, so the room is not closed on that path.
		if(!String.IsNullOrEmpty(www.error))
			throw new Exception(www.error);
		
		var ht_output = JSonUtils.JSONStringToHashtable(www.text);
		// Only a "0000" result code shows the end effect; bingo comes first, then time-over when
		// the balance bar timeout is -1, otherwise game over.
		if("0000".Equals(ht_output["result_code"].ToString()))
		{			
			BattleResult.room_id = _room.RoomId;
			ValueManagerBattle.isNeedShowFinalRoundPopup = true;
			if(_isBingo)
			{
				var bingoParticle = Instantiate(BingoParticle) as GameObject;
				bingoParticle.transform.localPosition = new Vector3(0f,0f,8.5f);
				SoundManager.PlaySound (Sound.EFF_BT_VO_BINGO);
			}
			else if(!_isBingo && BattleBalanceBar.balanceBarTimeout==-1)
			{
				var timeoverParticle = Instantiate(TimeOverParticle) as GameObject;
				timeoverParticle.transform.localPosition = new Vector3(0f,0.6f, 4.5f);
				SoundManager.PlaySound (Sound.EFF_BT_VO_TIMEOVER);
			}
			else
			{
				var timeoverParticle = Instantiate(GameOverParticle) as GameObject;
				timeoverParticle.transform.localPosition = new Vector3(0f,0.6f, 4.5f);
				SoundManager.PlaySound (Sound.EFF_BT_VO_GAMEOVER);
			}
				
			// The effect plays for three seconds before the room closes.
			yield return new WaitForSeconds(3f);


			_room.RequestClose();
		}
		else
		{
			// On any other result code, a popup offers NetworkOKPressed, which returns to the
			// battle lobby.
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);

			_room.RequestClose();
		}
	}
	
	private void NetworkOKPressed ()
	{
		if (SceneManager.getInstance () != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute() , false);
		}
	}
	
	/// <summary>
	/// Ends the round in a fixed order: block input, stop item effects, zoom out, stop the
	/// countdown, then report the result.
	/// </summary>
	public void FinishRound()
	{
		ClearLayer.SetActive (true);

		StopItemEffect ();
		CubeOut();
		CubeSetActiveState (false);



		BalanceBar.SendMessage("StopCountdown");
		StartCoroutine("SendFinishResult");
	}

	public void EarthQuake()
	{
		SoundManager.PlaySound (Sound.EFF_EARTHQUAKE);
		var _position = new Vector3(1,1,0);
		// Shakes the main panel for 8 seconds, 0.19 units on x and y.
		iTween.ShakePosition (MainPanel.gameObject, 0.19f * _position, 8f);
	}
	
	public void BlackInk()
	{
		Instantiate(Resources.Load("Particles/Prefabs/_Item_Black_Ink"));
	}
	
	/// <summary>
	/// Any exception from stopping the shake or removing ink objects is swallowed, so FinishRound
	/// continues.
	/// </summary>
	public void StopItemEffect()
	{
		try
		{
			iTween.Stop("ShakePosition");
	    }
	    catch (Exception)
	    {
	    }
		try
	    {
			var objs = GameObject.FindGameObjectsWithTag("ItemBlackInk");
			foreach(GameObject go in objs)
			{
				if(go != null)
				{
	            	Destroy(go);
				}
			}
	    }
	    catch (Exception)
	    {
	    }
	}

	/// <summary>
	/// Handles shared room values; the gauge and winner work is queued through
	/// Perform.OnMainThread.
	/// </summary>
	private void OnServerValueChanged(object sender, ServerValueChangedEventArgs e)
	{
		if(e.Name == "vsgauage")
		{
			Perform.OnMainThread(new Task(() =>
			{
				var value = int.Parse(e.Value.ToString());
				// The gauge is stored from player 0's side; player 1 flips the sign, so a server
				// value of 3 shows as -3 for player 1.
				var num = (_vocaBattleGameInfo.PlayerType == 0 ? 1 : -1);
				value = value *= num;
				
				if(_vocaBattleGameInfo.IsVs)
				{
					_vocaBattleGameInfo.BattleCube.SetGauage( value );
				}
			}));
		}
		else if(e.Name == "winner")
		{
			Perform.OnMainThread(new Task(() =>
			{
				_isComboBattleState = true;
				
				var winner = int.Parse(e.Value.ToString());
				// -1 means the match on the cube had no winner, so both sides just zoom out.
				if(winner == -1)
				{
					CubeOut();
					return;
				}
				
				if (winner == _vocaBattleGameInfo.PlayerType)
				{
					CorrectCubeOut();
				}
				else
				{
					CubeOut();
				}
			}));
		}
		else if(e.Name == "request_finish")
		{
			// The flag is set before the task is queued, so later notifications cannot queue
			// FinishRound again.
			if (!isGameFinished) {
				isGameFinished = true;
				Perform.OnMainThread (new Task (() => {
					FinishRound ();	
				}));	
			}
		}	
	}

	public void VocaBattleCubeBingoAlarmEventHandler(object sender, VocaBattleCubeBingoAlarmEventArgs e)
	{
		StartCoroutine("BingoAlarm");
	}

	public void VocaBattleCubeOutEventHandler(object sender, VocaBattleCubeOutEventArgs e)
	{
		CorrectCubeOut();
	}
	
	/// <summary>
	/// Player 0 pushes the shared gauge up and player 1 down, by 2 in fever and 1 otherwise,
	/// matching the sign flip in OnServerValueChanged.
	/// </summary>
	public void VocaBattleCubeVsModeGauageEventHandler(object sender, VocaBattleCubeVsModeGauageEventArgs e)
	{
		var value = 0;
		if(e.IsFever)
		{
			value = (_vocaBattleGameInfo.PlayerType == 0 ? 2 : -2);
		}
		else
		{
			value = (_vocaBattleGameInfo.PlayerType == 0 ? 1 : -1);
		}
		
		_room.AddServerValue("vsgauage", (double)value);
	}
	
	/// <summary>
	/// Sets the starting gauge from the cube's value, converted to player 0's sign.
	/// </summary>
	public void CubeBattleStartedEventHandler(object sender, VocaBattleStartEventArgs e)
	{
		if(!_room.IsAlive) return;
		
		var num = (_vocaBattleGameInfo.PlayerType == 0 ? 1 : -1);
		var vsgauageValue = e.GauageValue * num;
		_room.SetServerValue("vsgauage", vsgauageValue); 	
	}
	
	public void CubeBattleEndEventHandler(object sender, VocaBattleEndEventArgs e)
	{
		if(!_room.IsAlive) return;
		
		_room.SetServerValue("winner", e.Winner);
	}


	
	/// <summary>
	/// Sends the changed cube state as JSON to the other client through the SetCubeInfo RPC, from a
	/// thread-pool thread.
	/// </summary>
	public void CubeStateChangeEventHandler(object sender, CubeStateChangedEventArgs e)
	{
		if(!_room.IsAlive) return;
		
		var str = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize( e.CubeInfo );
		
		System.Threading.ThreadPool.QueueUserWorkItem(delegate(object o) {
			_room.RPC("SetCubeInfo", str);
		});
	}

	/// <summary>
	/// Applies a cube state received by RPC; empty states and out-of-range indexes are ignored and
	/// parse errors are swallowed.
	/// </summary>
	[RPCMethod]
	public void SetCubeInfo(string str)
	{
		try
		{
			var cubeStateInfo = JsonReader.Deserialize<CubeInfo>(str);
			if (cubeStateInfo == null || cubeStateInfo.FloorList == null || cubeStateInfo.FloorList.Length == 0)
			{
				return;
			}
			
			Perform.OnMainThread(new Task (() => { 
				if (_cubeList == null || cubeStateInfo.CubeIndex < 0 || cubeStateInfo.CubeIndex >= _cubeList.Length)
				{
					return;
				}
				_cubeList[cubeStateInfo.CubeIndex].SetInfo(cubeStateInfo);
			}));
		}
		catch(Exception)
		{
		}
	}
	
	/// <summary>
	/// The item name must match an Item enum name; only earthquake and black ink are handled.
	/// </summary>
	[RPCMethod]
	public void UseItem(string sItem)
	{
		Perform.OnMainThread(new Task (() => {
			
			var item = (Item)Enum.Parse(typeof(Item), sItem);
			
			if (item == Item.ITEM_EARTHQUAKE)
			{
				EarthQuake();
			}
			else if(item == Item.ITEM_BLACK_INK)
			{
				BlackInk();
			}
			else
			{
				throw new Exception("not support item");
			}
		}));
	}

	void showErrorPopup(string msg)
	{
		PopupManager.AlertWindow(
			PopupManager.Hash(
				"Controller_Name", "Prefabs/AlertWindowController",
				"Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
				"Sprite_BG","Bg_01_SD/img_popup_type03",
				"Set_Label" , msg
				));
	}

	/// <summary>
	/// The combo count arrives as the event sender and is parsed from its string form.
	/// </summary>
	private void ComboIng(object sender, EventArgs e)
	{
		_comboCount = int.Parse (sender.ToString ());
	}

	/// <summary>
	/// Stops the battle music and removes the handler from the static combo event, so the destroyed
	/// manager no longer receives it.
	/// </summary>
	private void OnDestroy()
	{
		var str = (string)Sound.BGM_BATTLE_GAME.Name();
		
		var aud = SoundManager.StoredAudioSource[str] as AudioSource;
		if (aud != null) {
			aud.Stop ();
		}
		ComboManager.ComboIng -= new EventHandler(ComboIng);
	}
}

/*
 * Runs one word cube in the vocabulary battle: it stacks a floor object for each word, checks
 * letter clicks against the current word, and switches between solo play and a two-player versus
 * mode with a gauge and a countdown. Before clicks arrive it needs the word (SetWord), the buttons
 * and labels (SetGameObjects), the random-position array and the game info (SetGameInfo). Shared
 * state lives in _info, whose FloorList is rebuilt from the child VocaBattleFloor components and
 * whose join flags decide the mode. Changes leave through the public event handler fields, which
 * are invoked directly and so must be assigned. In solo play finished words light check sprites;
 * in versus play each correct letter raises a gauge event, and the gauge fraction decides the
 * winner.
 */
using UnityEngine;
using System;

public class VocaBattleCube : MonoBehaviour 
{
    /// <summary>
    /// Each handler below is called without a null check by the method that raises it, with this
    /// cube as sender.
    /// </summary>
    public EventHandler<CubeStateChangedEventArgs> OnCubeStateInfoChanged;
    public EventHandler<VocaBattleCubeVsModeGauageEventArgs> OnVsGauageChanging;
    public EventHandler<VocaBattleStartEventArgs> OnBattleStart;
    public EventHandler<VocaBattleEndEventArgs> OnBattleEnd;
    public EventHandler<VocaBattleCubeOutEventArgs> OnCubeOut;
    public EventHandler<VocaBattleCubeBingoAlarmEventArgs> OnBingoAlarm;
    /// <summary>
    /// Floor backgrounds: yellow for the local player's floors, red for the opponent's, and the
    /// Lock textures for a fifth floor, which is sealed.
    /// </summary>
    public Texture YellowCube;
    public Texture RedCube;
    public Texture LockCube_Y;
    public Texture LockCube_R;

    /// <summary>
    /// Shown only in versus mode, placed beside the newest floor; SetGauage writes its slider
    /// value.
    /// </summary>
    public GameObject VsGauagebar;
    public GameObject CurrentFloor;

    private GameObject _inputLabel;
    private GameObject _buttonLeft;
    private GameObject _buttonRight;
    private GameObject _singleSet;
    private GameObject _playingCube;
    private GameObject _mainCamera;

    /// <summary>
    /// Holds the cube index, the owner of each floor and one join flag per player; created in
    /// Awake, so it exists before any Start runs.
    /// </summary>
    public CubeInfo _info;
    private string _strFloorLabel;
    /// <summary>
    /// Shuffled before each letter; the entry at the current letter index picks the button for the
    /// correct letter, "0" meaning left.
    /// </summary>
    private string[] _arrRandPos;
    /// <summary>
    /// Words finished in the current round; it indexes the single0, single1, … check sprites and
    /// feeds the battle start index.
    /// </summary>
    private int _iSingleCount;

    /// <summary>
    /// Offsets from the previous floor for the second to fifth floor, chosen by the floor count
    /// after adding.
    /// </summary>
    private float _fFl2x = -13f;
    private float _fFl2y = 35f;

    private float _fFl3x = 31f;
    private float _fFl3y = 47f;

    private float _fFl4x = -40f;
    private float _fFl4y = 35f;

    private float _fFl5x = 18f;
    private float _fFl5y = 43f;

    /// <summary>
    /// Total letters the cube holds (floors × word length), set when both players have joined; it
    /// scales the gauge.
    /// </summary>
    private float _maxChar;
    /// <summary>
    /// Gauge as a fraction from 0 to 1: 0.5 is even, above it favours the local player.
    /// </summary>
    private float _vsGauageValue;
    private int _gauageValue;

    private VocaBattleGameInfo _vocaBattleGameInfo;
    private VocaWordInfo _wordInfo;

    /// <summary>
    /// Seconds the wrong-answer marker stays and the buttons stay locked.
    /// </summary>
    private float _fIncorrectDelay = 1f;
    /// <summary>
    /// Length of the floor tweens, and the wait before the particle and before the new floor's
    /// collider is enabled.
    /// </summary>
    private float _addFloorDelay = 0.2f;

    void Awake()
    {
        _info = new CubeInfo();
        _mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void Start()
    {
        ComboManager.getInstance.Init();
    }

    public int Index
    {
        get
        {
            return _info.CubeIndex;
        }
    }

    /// <summary>
    /// kor labels each new floor; eng becomes the word that letter clicks are matched against.
    /// </summary>
    public void SetWord(string kor, string eng)
    {
        _strFloorLabel = kor;
        _wordInfo = new VocaWordInfo(eng);
    }

    public void InitCombomanager()
    {
    	ComboManager.getInstance.Init();
    }

    public void SetGameObjects(GameObject left, GameObject right, GameObject input, GameObject singleSet)
    {
        _buttonLeft = left;
        _buttonRight = right;
        _inputLabel = input;
        _singleSet = singleSet;
    }

    public void SetRandomPositionArray(string[] array)
    {
        _arrRandPos = array;
    }

    void SetGameInfo(VocaBattleGameInfo gameInfo)
    {
        _vocaBattleGameInfo = gameInfo;
    }

    /// <summary>
    /// Maps the gauge from the range −_maxChar…+_maxChar onto 0…1: with _maxChar 10, gauge 0 gives
    /// (0+10)/20 = 0.5, gauge 10 gives 1 and gauge −10 gives 0. When the value read back from the
    /// slider reaches either end, the battle ends.
    /// </summary>
    public void SetGauage(int gauage)
    {
        _gauageValue = gauage;
        float charCount = _maxChar;

        float divValue = 1 / (charCount * 2);
        float value = gauage + charCount;

        _vsGauageValue = value * divValue;
        VsGauagebar.GetComponent<UISlider>().sliderValue = _vsGauageValue;

        if ((VsGauagebar.GetComponent<UISlider>().sliderValue >= 1)
            || (VsGauagebar.GetComponent<UISlider>().sliderValue <= 0))
        {
            BattleEndEvent();
        }
    }

    /// <summary>
    /// Applies a state received from elsewhere: floors beyond those already built are added in
    /// order, then the other player's join flag is copied with localOnly false, so the change is
    /// not broadcast back. The local player's own flag is skipped.
    /// </summary>
    public void SetInfo(CubeInfo info)
    {
        if (_info.FloorList.Length < info.FloorList.Length)
        {
            for (int i = _info.FloorList.Length; i < info.FloorList.Length; i++)
            {
                AddFloor(info.FloorList[i]);
            }

            // Only the newest entry is checked; a floor owned by a player (not −1) raises the
            // bingo alarm.
            if (info.FloorList[info.FloorList.Length - 1] != -1)
            {
                VocaBattleCubeBingoAlarmEventArgs e = new VocaBattleCubeBingoAlarmEventArgs();
                OnBingoAlarm(this, e);
            }
        }

        for (int i = 0; i < info.JoinState.Length; i++)
        {
            if (_vocaBattleGameInfo.PlayerType != i)
            {
                SetJoinState(i, info.JoinState[i], false);
            }
        }
    }

    /// <summary>
    /// Entry point for local changes; passing true makes the new state go out through ChangeEvent.
    /// </summary>
    public void SetJoinState(int playType, bool state)
    {
        SetJoinState(playType, state, true);
    }

    /// <summary>
    /// Repeated flags return at once, so setting a flag twice neither switches modes nor raises
    /// events. Afterwards both flags decide the mode: both joined is versus, only the other player
    /// shows the playing marker, anything else is solo.
    /// </summary>
    void SetJoinState(int playType, bool state, bool localOnly)
    {
        if (_info.JoinState[playType] == state)
        {
            return;
        }

        _info.JoinState[playType] = state;

        bool localState = _info.JoinState[_vocaBattleGameInfo.PlayerType];
        bool otherState = _info.JoinState[_vocaBattleGameInfo.PlayerType == 0 ? 1 : 0];

        // The local player joining starts the word from its first letter with no finished words.
        if (playType == _vocaBattleGameInfo.PlayerType)
        {
            if (state)
            {
                _wordInfo.Reset();
                _iSingleCount = 0;            
            }
        }

        if (localState && otherState != false)
        {
            VsGameMode(true);
            UserPlaying(false);
            // For example, 3 floors of a 5-letter word give 15.
            _maxChar = _info.FloorList.Length * _wordInfo.GetCount();

            // When the opponent's join completes the pair, the local side reports its progress as
            // a letter count: 2 finished words of a 5-letter word at letter 3 give 2×5+3 = 13.
            if (playType != _vocaBattleGameInfo.PlayerType)
            {
                int index = (_iSingleCount * _wordInfo.GetCount()) + _wordInfo.GetCurrentIndex();
                BattleStartEvent(index);
            }
        }
        else if (otherState)
        {
            VsGameMode(false);
            UserPlaying(true);
        }
        else
        {
            // The other player is out while the local one is still in a versus game, so the gauge
            // is turned into solo progress before the mode is left.
            if (localState && _vocaBattleGameInfo.IsVs)
            {
                EndBattleAndContinuePlaying();
            }

            VsGameMode(false);
            UserPlaying(false);
        }

        // Only changes made here are broadcast, so states applied from SetInfo are not echoed.
        if(localOnly)
        {
            ChangeEvent();
        }
    }

    /// <summary>
    /// Turns the gauge into finished words by integer division: gauge 7 with a 3-letter word gives
    /// 2 and lights single0 and single1; a gauge of 0 or less lights none. A matching singleN child
    /// must exist for each index.
    /// </summary>
    void EndBattleAndContinuePlaying()
    {
        _singleSet.SetActive(true);

        if (_gauageValue <= 0)
        {
            _iSingleCount = 0;
        }
        else
        {
            _iSingleCount = _gauageValue / _wordInfo.GetCount();
        }

        for (int i = 0; i < _iSingleCount; i++)
        {
            GameObject single = _singleSet.transform.FindChild("single"+i.ToString()).transform.FindChild("Sprite").gameObject;
            single.GetComponent<UISprite>().spriteName = "img_battle_check_on";

        }
    }

    void VsGameMode(bool isState)
    {
        // Only the newest floor keeps the bare cube index as its name, because addFloor renames
        // older floors with an _END suffix.
        GameObject _SelectCube = GameObject.Find(_info.CubeIndex.ToString());
        if (isState)
        {
        	ComboManager.getInstance.Init();
            SoundManager.PlaySound(Sound.EFF_BT_VO_PLAYING);            

            VsGauagebar.SetActive(true);

            // The gauge sits 260 units left of and 5 above the newest floor, at a fixed z of −10.
            Vector3 vDistance = new Vector3(-260f, 5f, -10f);
            Vector3 vFloorPos = _SelectCube.transform.localPosition;

            VsGauagebar.transform.localPosition = new Vector3(vDistance.x + vFloorPos.x, vDistance.y + vFloorPos.y, vDistance.z);

            _SelectCube.transform.FindChild("Panel_Sub").transform.FindChild("SingleCount").gameObject.SetActive(false);

            // The shared game info points at this cube only while the battle runs and is cleared
            // when it leaves.
            _vocaBattleGameInfo.BattleCube = this;
            StartCoroutine("VsModeCountdown");
        }
        else
        {
            // Stopping by name matches the coroutine because it was started by the same name.
            StopCoroutine("VsModeCountdown");
            CountDownObjectDelete();
            _vocaBattleGameInfo.BattleCube = null;
            VsGauagebar.SetActive(false);
        }
    }

    public void AddFloor(int playerType)
    {
        StartCoroutine(addFloor(playerType));
    }

    /// <summary>
    /// iNowOwnCnt is the floor count once this floor is added. The first floor sits at zero; each
    /// later one is offset from the previous top floor, so the second, on a floor at (0,0,0), lands
    /// at (−13, 35, −2). The new floor grows the FloorList before the coroutine first yields.
    /// </summary>
    System.Collections.IEnumerator addFloor(int playerType)
    {
        int iNowCube = _info.CubeIndex;
        int iNowOwnCnt = gameObject.GetComponentsInChildren(typeof(VocaBattleFloor)).Length + 1;
        Vector3 vPos = Vector3.zero;
        GameObject selectFloor = GameObject.Find(iNowCube.ToString());

        if(-1 == playerType)
        {
            FillFllorList();

        }
        // 기존의 층이 있을 경우 
        if (selectFloor != null)
        {
            // The old top floor stops taking clicks and is renamed so that the next lookup by
            // index finds the new floor.
            selectFloor.GetComponent<BoxCollider>().enabled = false;
            vPos = selectFloor.transform.localPosition;
            selectFloor.name = iNowCube.ToString() + "_END";
        }

        if (iNowOwnCnt == 2)
            vPos = new Vector3(vPos.x + _fFl2x, vPos.y + _fFl2y, vPos.z - 2f);
        else if (iNowOwnCnt == 3)
            vPos = new Vector3(vPos.x + _fFl3x, vPos.y + _fFl3y, vPos.z - 2f);
        else if (iNowOwnCnt == 4)
            vPos = new Vector3(vPos.x + _fFl4x, vPos.y + _fFl4y, vPos.z - 2f);
        else if (iNowOwnCnt == 5)
            vPos = new Vector3(vPos.x + _fFl5x, vPos.y + _fFl5y, vPos.z - 2f);

        GameObject addFloor = Instantiate(Resources.Load("Prefabs/VocaBattleCube1")) as GameObject;
        addFloor.transform.parent = gameObject.transform;

        // A floor stacked on another starts at scale 4 and tweens down to 1 over _addFloorDelay;
        // the first floor starts at 1.
        if (selectFloor != null)
            addFloor.transform.localScale = new Vector3(4f, 4f, 4f);
        else
            addFloor.transform.localScale = Vector3.one;

        addFloor.transform.localPosition = vPos;
        GameObject addsubPanel = addFloor.transform.FindChild("Panel_Sub").gameObject;
        addFloor.transform.FindChild("Panel_Label").transform.FindChild("_CorrectLabel").GetComponent<UILabel>().text = _strFloorLabel;
        if (selectFloor != null)
        {
            addFloor.transform.FindChild("Panel_Label").transform.FindChild("_CorrectLabel").GetComponent<UILabel>().color = new Vector4(0f, 0f, 0f, 1f);
        }

        GameObject calbezoParent = null;
        GameObject calbezoMaxWidth = null;

        // For JP the plain label is hidden (alpha 0) and a Calbezo label is shown instead.
        if (ValueManager.getInstance.OnCountryCode == "JP")
        {
            addFloor.transform.FindChild("Panel_Label").transform.FindChild("_CorrectLabel").GetComponent<UILabel>().color = new Vector4(0f, 0f, 0f, 0f);
            calbezoParent = addFloor.transform.FindChild("Panel_Label").transform.FindChild("CalbezoLabelParent").gameObject;
            calbezoMaxWidth = addFloor.transform.FindChild("Panel_Label").transform.FindChild("CalbezoLabelMaxWidth").gameObject;
            OnCalbezoLabelSetting(calbezoParent, calbezoMaxWidth, _strFloorLabel);
        }

        // A fifth floor is named Lock plus the index, so lookups by the bare index no longer match
        // it.
        addFloor.name = iNowCube.ToString();
        if (iNowOwnCnt == 5)
        {
            addFloor.name = "Lock" + iNowCube.ToString();
        }

        addFloor.GetComponent<VocaBattleFloor>().State = playerType;
        addFloor.SendMessage("SetGameInfo", _vocaBattleGameInfo);
        addFloor.GetComponent<VocaBattleFloor>().AddOwnCheck(_info);

        // The owner decides the texture; a floor with owner −1 keeps the prefab's texture and gets
        // no particle.
        if (playerType == _vocaBattleGameInfo.PlayerType)
        {
            // Cube Color Change
            addFloor.transform.FindChild("Cube_bg").gameObject.GetComponent<UITexture>().mainTexture = YellowCube;

            // The fifth floor is sealed: no collider, and its sub panel and label panel are
            // removed.
            if (iNowOwnCnt == 5)
            {
                addFloor.transform.FindChild("Cube_bg").gameObject.GetComponent<UITexture>().mainTexture = LockCube_Y;
                addFloor.GetComponent<BoxCollider>().enabled = false;
                NGUITools.Destroy(addsubPanel.gameObject);
                NGUITools.Destroy(addFloor.transform.FindChild("Panel_Label").gameObject);
            }
        }
        else if (playerType != -1)
        {
            addFloor.transform.FindChild("Cube_bg").gameObject.GetComponent<UITexture>().mainTexture = RedCube;
            if (iNowOwnCnt == 5)
            {
                addFloor.transform.FindChild("Cube_bg").gameObject.GetComponent<UITexture>().mainTexture = LockCube_R;
                addFloor.GetComponent<BoxCollider>().enabled = false;
                NGUITools.Destroy(addsubPanel.gameObject);
                NGUITools.Destroy(addFloor.transform.FindChild("Panel_Label").gameObject);
            }
        }

        addsubPanel.transform.FindChild("SingleCount").gameObject.SetActive(false);
        TweenPosition.Begin(addFloor.gameObject, _addFloorDelay, vPos);
        TweenScale.Begin(addFloor.gameObject, _addFloorDelay, Vector3.one);

        if (playerType != -1)
        {
            StartCoroutine("AddFloorParticle", addFloor);
        }

        // Only the top floor keeps a sub panel, so the controls move up with each new floor.
        if (selectFloor != null)
        {
            NGUITools.Destroy(selectFloor.transform.FindChild("Panel_Sub").gameObject);
        }

        CurrentFloor = addFloor;
        // Run after parenting so the new floor is counted, and before the yield, so callers such
        // as SetInfo see the longer list at once.
        FillFllorList();
        yield return new WaitForSeconds(_addFloorDelay);

		// Enabled only after the tween ends, and never on the sealed fifth floor.
		if (iNowOwnCnt != 5) {
			addFloor.GetComponent<BoxCollider> ().enabled = true;
		}
    }

    /// <summary>
    /// Waits for the floor tween, then plays the sound, punches this cube's scale and drops a
    /// particle at the origin of the floor's parent.
    /// </summary>
    System.Collections.IEnumerator AddFloorParticle(GameObject obj)
    {
        yield return new WaitForSeconds(_addFloorDelay);
        SoundManager.PlaySound(Sound.EFF_BT_VO_ADDFLOOR);
        iTween.PunchScale(gameObject, iTween.Hash("x", 3.1f, "y", 3.1f, "time", _addFloorDelay));
        GameObject dropParticle = Instantiate(Resources.Load("Particles/Prefabs/_VocaBattle_Drop")) as GameObject;
        dropParticle.transform.parent = obj.transform.parent.transform;
        dropParticle.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Receives the clicked label object from the click receiver. A wrong letter resets the combo
    /// and locks the buttons for a moment, then returns without reshuffling, so the same pair
    /// stays. A right letter is appended to the input label, which is cleared when a word starts;
    /// versus mode raises a gauge event per letter, while solo mode counts finished words.
    /// </summary>
    void CubeAlphabetButton(GameObject obj)
    {
        string c = obj.GetComponent<UILabel>().text;

        if (_wordInfo.EqualsChar(c) == false)
        {
            ComboManager.getInstance.IncorrectAnswer();
            ComboManager.getInstance.Init();            
            StartCoroutine(IncorrectClickEvent(obj.transform.parent.gameObject));
            return;
        }

        ComboManager.getInstance.CorrectAnswer();

        if (_wordInfo.GetCurrentIndex() == 0)
        {
            _inputLabel.GetComponent<UILabel>().text = string.Empty;
        }

        _wordInfo.NextChar();
        _inputLabel.GetComponent<UILabel>().text += _wordInfo.NextDp();

        if (_vocaBattleGameInfo.IsVs)
        {
            VocaBattleCubeVsModeGauageEventArgs e = new VocaBattleCubeVsModeGauageEventArgs(ComboManager.getInstance.IsFevered);
            OnVsGauageChanging(this, e);

            if (_wordInfo.IsCompleted())
            {
                _wordInfo.Reset();
            }
        }
        else
        {
            if (_wordInfo.IsCompleted() == true)
            {
                GameObject single = _singleSet.transform.FindChild("single" + _iSingleCount.ToString()).transform.FindChild("Sprite").gameObject;
                single.GetComponent<UISprite>().spriteName = "img_battle_check_on";

                _iSingleCount++;
                _wordInfo.Reset();

                // For example, a cube with 3 floors needs 3 finished words; the count goes back to
                // 0 before OnCubeOut is raised.
                if (_iSingleCount == gameObject.GetComponentsInChildren(typeof(VocaBattleFloor)).Length)
                {
                    _iSingleCount = 0;
                    VocaBattleCubeOutEventArgs e = new VocaBattleCubeOutEventArgs();
                    OnCubeOut(this, e);
                }
            }
        }

        CubeLeftRightButtonSetting();

    }
    /// <summary>
    /// Puts the current correct letter on one button and a random wrong letter on the other. The
    /// loop draws again until EqualsChar rejects the letter, so both buttons never show the right
    /// answer. _arrRandPos must have an entry for every letter index.
    /// </summary>
    public void CubeLeftRightButtonSetting()
    {
        _arrRandPos.ShuffleArray();
            
        if ("0".Equals(_arrRandPos[_wordInfo.GetCurrentIndex()].ToString()))
        {
            _buttonLeft.GetComponent<UILabel>().text = _wordInfo.GetCurrentWordChar();
            while (true)
            {
                char cc = RandomAlphabet();

                if (_wordInfo.EqualsChar(cc.ToString()) == false)
                {
                    _buttonRight.GetComponent<UILabel>().text = cc.ToString();
                    break;
                }
            }
        }
        else
        {
            _buttonRight.GetComponent<UILabel>().text = _wordInfo.GetCurrentWordChar();
            while (true)
            {
                char cc = RandomAlphabet();

                if (_wordInfo.EqualsChar(cc.ToString()) == false)
                {
                    _buttonLeft.GetComponent<UILabel>().text = cc.ToString();
                    break;
                }
            }
        }
    }

    char RandomAlphabet()
    {
        // The upper bound is exclusive, so num is 0…25 and 97+num runs from 'a' to 'z'.
        int num = UnityEngine.Random.Range(0, 26);
        char let = (char)(97 + num);
        return let;
    }

    /// <summary>
    /// Blocks both letter buttons and the exit button, turns their backgrounds red and shows a
    /// marker where the clicked button sits; after _fIncorrectDelay it removes the marker and
    /// restores everything.
    /// </summary>
    System.Collections.IEnumerator IncorrectClickEvent(GameObject Button)
    {
        GameObject _SelectCube = GameObject.Find(_info.CubeIndex.ToString());

        _buttonLeft.transform.parent.GetComponent<BoxCollider>().enabled = false;
        _buttonRight.transform.parent.GetComponent<BoxCollider>().enabled = false;
        _buttonLeft.transform.parent.gameObject.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;
        _buttonRight.transform.parent.gameObject.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;

        _SelectCube.transform.FindChild("Panel_Sub").transform.FindChild("Common").transform.FindChild("ButtonExitCube").GetComponent<BoxCollider>().enabled = false;

        GameObject IncorrectObj = Instantiate(Resources.Load("Prefabs/VocaBattleIncorrect")) as GameObject;

        IncorrectObj.transform.parent = Button.transform.parent;
        IncorrectObj.transform.localScale = Vector3.one;
        IncorrectObj.transform.localPosition = Button.transform.localPosition;
        // The punch lasts 1 − 0.3 = 0.7 s, so it ends before the marker is destroyed.
        iTween.PunchScale(IncorrectObj.gameObject, iTween.Hash("x", 0.1f, "y", 0.1f, "time", _fIncorrectDelay - 0.3f));
        yield return new WaitForSeconds(_fIncorrectDelay);

        NGUITools.Destroy(IncorrectObj.gameObject);

        _buttonLeft.transform.parent.GetComponent<BoxCollider>().enabled = true;
        _buttonRight.transform.parent.GetComponent<BoxCollider>().enabled = true;
        _buttonLeft.transform.parent.gameObject.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
        _buttonRight.transform.parent.gameObject.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;

        _SelectCube.transform.FindChild("Panel_Sub").transform.FindChild("Common").transform.FindChild("ButtonExitCube").GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Keeps at most one playing marker, set 5 units in front of the newest floor; clearing the
    /// field after destroying lets a later call create it again.
    /// </summary>
    void UserPlaying(bool isState)
    {
        GameObject _SelectCube = GameObject.Find(_info.CubeIndex.ToString());

        if (isState && _SelectCube != null)
        {
            if (_playingCube != null)
                return;

            Vector3 vFloorPos = _SelectCube.transform.localPosition;

            _playingCube = Instantiate(Resources.Load("Prefabs/VocaBattleUserPlaying")) as GameObject;

            _playingCube.transform.parent = _SelectCube.transform.parent;
            _playingCube.transform.localScale = Vector3.one;
            _playingCube.name = "GamePlaying";
            _playingCube.transform.localPosition = new Vector3(vFloorPos.x, vFloorPos.y, vFloorPos.z - 5f);
        }
        else
        {
            if (_playingCube != null)
            {
                NGUITools.Destroy(_playingCube);
                _playingCube = null;
            }
        }
    }

    /// <summary>
    /// Ten one-second ticks, then the battle ends. nowTime is decremented before the checks, so
    /// icons appear only on the last three ticks (2, 1, 0): the first keeps the prefab's sprite and
    /// the others switch to ico_countdown_2 and ico_countdown_1. Each icon starts at 1.5× scale,
    /// shrinks to 1 over 0.2 s and is deleted after its second.
    /// </summary>
    System.Collections.IEnumerator VsModeCountdown()
    {
        int nowTime = 10;
        float othrographicSize = _mainCamera.GetComponent<Camera>().orthographicSize;
        float tweenDelay = 0.2f;
        Vector3 vPos = Vector3.one;
        Vector3 mainIcoPos = new Vector3(Screen.width * 0.5f * othrographicSize - 100f, 250f, -5f);
        Vector3 mainIcoScale = new Vector3((vPos.x * 1.5f), (vPos.y * 1.5f), vPos.z);
        while (nowTime > 0)
        {
            nowTime -= 1;

            if (nowTime == 2)
            {
                GameObject countdown = Instantiate(Resources.Load("Prefabs/VocaBattleVsCountDown")) as GameObject;
                // Placed under this cube's grandparent, not under the cube.
                countdown.transform.parent = gameObject.transform.parent.transform.parent;
                countdown.transform.localPosition = mainIcoPos;
                countdown.transform.localScale = Vector3.one;
                countdown.name = "VocaBattleVsCountDown";
                countdown.transform.localScale = mainIcoScale;
                TweenScale.Begin(countdown.gameObject, tweenDelay, vPos);
            }
            else if (nowTime == 1)
            {
                GameObject countdown = Instantiate(Resources.Load("Prefabs/VocaBattleVsCountDown")) as GameObject;
                countdown.transform.parent = gameObject.transform.parent.transform.parent;
                countdown.transform.localPosition = mainIcoPos;
                countdown.transform.localScale = Vector3.one;
                countdown.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = ("ico_countdown_2");
                countdown.name = "VocaBattleVsCountDown";
                countdown.transform.localScale = mainIcoScale;
                TweenScale.Begin(countdown.gameObject, tweenDelay, vPos);
            }
            else if (nowTime == 0)
            {
                GameObject countdown = Instantiate(Resources.Load("Prefabs/VocaBattleVsCountDown")) as GameObject;
                countdown.transform.parent = gameObject.transform.parent.transform.parent;
                countdown.transform.localPosition = mainIcoPos;
                countdown.transform.localScale = Vector3.one;
                countdown.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = ("ico_countdown_1");
                countdown.name = "VocaBattleVsCountDown";
                countdown.transform.localScale = mainIcoScale;
                TweenScale.Begin(countdown.gameObject, tweenDelay, vPos);
            }

            yield return new WaitForSeconds(1f);
            CountDownObjectDelete();
        }

        BattleEndEvent();
    }

    /// <summary>
    /// Lookup is by name, so it removes one countdown icon per call.
    /// </summary>
    private void CountDownObjectDelete()
    {
        GameObject countdown = GameObject.Find("VocaBattleVsCountDown");

        if (countdown != null)
        {
            NGUITools.Destroy(countdown.gameObject);
        }

    }

    public void ChangeEvent()
    {
        CubeStateChangedEventArgs e = new CubeStateChangedEventArgs(_info);
        OnCubeStateInfoChanged(this, e);
    }

    public void BattleStartEvent(int curr)
    {
        VocaBattleStartEventArgs e = new VocaBattleStartEventArgs(curr);
        OnBattleStart(this, e);
    }

    /// <summary>
    /// Gauge above 0.5 means the local player wins, below 0.5 the opponent, exactly 0.5 gives −1.
    /// Only player type 0 raises OnBattleEnd, so a single side reports the result.
    /// </summary>
    public void BattleEndEvent()
    {
        _iSingleCount = 0;
        int winnerType = -1;

        if (_vsGauageValue > 0.5f)
        {
            winnerType = _vocaBattleGameInfo.PlayerType;
        }
        else if (_vsGauageValue < 0.5f)
        {
            winnerType = _vocaBattleGameInfo.PlayerType == 0 ? 1 : 0;
        }
        else if (_vsGauageValue == 0.5f)
        {
            winnerType = -1;
        }
        if (_vocaBattleGameInfo.PlayerType == 0)
        {
            VocaBattleEndEventArgs e = new VocaBattleEndEventArgs(winnerType);

            OnBattleEnd(this, e);
        }
    }

    /// <summary>
    /// Rebuilds the owner list from the State of each child floor, in the order
    /// GetComponentsInChildren returns them.
    /// </summary>
    private void FillFllorList()
    {
        VocaBattleFloor[] arr = gameObject.GetComponentsInChildren<VocaBattleFloor>();
        int[] floorList = new int[arr.Length];

        for (int i = 0; i < arr.Length; i++)
        {
            floorList[i] = arr[i].State;
        }

        _info.FloorList = floorList;
    }

    /// <summary>
    /// Doubles the label's scale, then shifts it left by its length: a third of the total word
    /// length on one line, or half the width object's x scale when lines wrap, with z −1.
    /// </summary>
    void OnCalbezoLabelSetting(GameObject parent, GameObject width, string str)
    {
        parent.transform.localScale = new Vector3(2f, 2f, 2f);
        parent.SendMessage("setLabel", str);

		int lineCount = parent.GetComponent<Calbezo_Explain> ().LineChangeCount;

        if (lineCount == 0)
        {
            float x = parent.GetComponent<Calbezo_Explain>().CalbezoTotalWordLength / 3f;
            parent.transform.localPosition = new Vector3(-x, parent.transform.localPosition.y, -1f);
        }
        else
        {
            parent.transform.localPosition = new Vector3(-width.transform.localScale.x / 2f, parent.transform.localPosition.y, -1f);
        }
       
    }
}

/// <summary>
/// Cube out and the bingo alarm carry no data besides the sender.
/// </summary>
public class VocaBattleCubeOutEventArgs : EventArgs
{
    public VocaBattleCubeOutEventArgs()
        : base()
    { }
}

public class VocaBattleCubeBingoAlarmEventArgs : EventArgs
{
    public VocaBattleCubeBingoAlarmEventArgs()
        : base()
    { }
}

/// <summary>
/// IsFever is ComboManager's fever flag at the moment of a correct letter.
/// </summary>
public class VocaBattleCubeVsModeGauageEventArgs : EventArgs
{
    public bool IsFever { get; private set; }

    public VocaBattleCubeVsModeGauageEventArgs(bool isFever)
        : base()
    {
        this.IsFever = isFever;
    }
}

/// <summary>
/// Winner is a player type, or −1 for a draw.
/// </summary>
public class VocaBattleEndEventArgs : EventArgs
{
    public int Winner { get; private set; }

    public VocaBattleEndEventArgs(int winner)
        : base()
    {
        this.Winner = winner;
    }
}

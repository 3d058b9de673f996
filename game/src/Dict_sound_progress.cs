/*
 * Runs one dictation round per sentence. initGameData fetches the chapter list with tp4007 and
 * picks a starting sentence. GameDataSetting then builds the answer data, the time limit and the
 * sound path, and opens the MP3. OnOpenFinished either shows the ReadyGo prefab, whose end event
 * starts ListingGauage, or starts ListingGauage directly; that coroutine plays the clip and then
 * hands _arrListData to sequence_01. Later replays go through the mp3PlaySequence methods, whose
 * key in _strFunctionKey tells OnOpenFinished and playGaming which sequence to continue. Much
 * state is shared through PlayerPrefs keys and static fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.timecontents.tp.client;

public class Dict_sound_progress : MonoBehaviour
{
    public GameObject sequence_01;
    public GameObject sequence_02;
    public GameObject sequence_03;
    public float fDictSe01TotTimes;
    public float fDictSe02TotTimes;
    public float fDictSe03TotTimes;
    public float fDictSe01RemainTime;
    public float fDictSe02RemainTime;
    public float fDictSe03RemainTime;
    public GameObject BG;
    public int iListCount;
    /// <summary>
    /// Counts every sentence in the response, not only the filtered ones, and sets the index range
    /// for decoy picking.
    /// </summary>
    public static int iTotalListCount;
    /// <summary>
    /// Sentences actually played: in missions only those with pass_yn N, or the whole list when
    /// none remain.
    /// </summary>
    public ArrayList arrListHashDataList;
    public Hashtable htNowData;
    public GameObject TimeGauage;
    public GameObject ReadyGoEvent;
    /// <summary>
    /// Listening duration for both gauge coroutines; it is replaced by MP3Player.Length each time a
    /// clip finishes opening.
    /// </summary>
    private float _listenTime = 1f;
    private float _nowTime = 0f;
    private float _fill = 0f;
    private ArrayList _arrListData;
    private CommonFunction _commonfunction = new CommonFunction();
    /// <summary>
    /// Set by each mp3PlaySequence method and read by OnOpenFinished and playGaming to pick the
    /// follow-up sequence.
    /// </summary>
    private string _strFunctionKey;
    /// <summary>
    /// Holds DICT_DATA_LIST_NUMBER as it was before the scan, restored when the tutorial flag is
    /// set.
    /// </summary>
    private int _saveTutorialToGameListnumber = 0;
    private string[] _arrS02Label;
    private ArrayList _arrS02LabelState;
    private string _strFileName;
    private string _strFullPath;
    /// <summary>
    /// True when the scan found a starting sentence; it makes OnOpenFinished show the ReadyGo intro
    /// once.
    /// </summary>
    private bool _isReadyGo = false;
    /// <summary>
    /// Marks the first clip open after GameDataSetting, as opposed to a sequence replay.
    /// </summary>
    private bool _isGameDataSetting = false;
    private string _strReadyGoNum;
    private string _chapterName;
    /// <summary>
    /// Derived from the goods_level letter (default C) through Rule.GoodsLevel and used to scale
    /// the time limit.
    /// </summary>
    public static float fDifficulty = 0;
    private string mission_seq = string.Empty;
    private bool missionRestart = false;
    /// <summary>
    /// Unfiltered response list; decoy sentences are drawn from it by index.
    /// </summary>
    private ArrayList arrListHashDataListAll;
    /// <summary>
    /// Number of sentences in arrListHashDataList, shown as the chapter total.
    /// </summary>
    private int iTotalListTmpCount = 0;

    public static StudyRunTimeCalculator RunTimer;

    /// <summary>
    /// Static and shared across instances; only RandThree draws from it.
    /// </summary>
    private static System.Random r = new System.Random();

    /// <summary>
    /// Y when mission_seq is anything but "0"; this switches the request and the sentence selection
    /// to mission rules.
    /// </summary>
    public static string MissionYN = "N";
    public static bool missionClear = false;

    private void Start()
    {
        BattleSocketManager.ChangeChannelState(SessionStateType.DICT_GAME);

        RunTimer = new StudyRunTimeCalculator();

        SoundManager.PlayBGSound(Sound.BGM_STU_DT, true);

        //ReadyGo Init Delegate 등록
        ReadyGoInit.ReadyGoEnd += ReadyGoEnd;

        // Both events are static, so OnDestroy removes these handlers again.
        MP3Player.OnPlayError += OnPlayError;

        sequence_01.SetActive(false);
        sequence_02.SetActive(false);
        sequence_03.SetActive(false);
        PlayerPrefs.SetString("DICT_GAME_MODE", "GAME");
        // 풀리스트 넘버 조절
        if (string.Empty.Equals(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER")))
            PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", 0);
        // 타임오버시 재도전 세팅
        PlayerPrefs.SetString("DICT_TIMEOVER_TRYAGAIN", "N");

        // 미션챕터 여부 확인
        MissionYN = "N";
        mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
        if (!mission_seq.Equals("0"))
            MissionYN = "Y";

        // All further setup, including the first sentence, waits for this network coroutine.
        StartCoroutine("initGameData");
    }

    /// <summary>
    /// 제한 시간이 하나도 없을 경우 나오는 #1(청취 연습)
    /// </summary>
    /// <returns></returns>
    private IEnumerator ListingGauage()
    {
        // Background music fades to silence over 0.6 seconds while the clip plays and returns to
        // full volume afterwards.
        AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (source != null)
            SoundManager.TweenVolumeTo(source, 0f, 0.6f);

        //게이지 일단 멈춰
        TimeGauage.SendMessage("PauseTimeGauage");
        // _listenTime was set to the clip length in OnOpenFinished, so the loop lasts as long as
        // the sound.
        _nowTime = 0.0f;
        Study_TimeGauage_Manager.isItemState = false;
        MP3Player.Play();
        int iItweenRunningTime = 0;
        while (_nowTime < _listenTime)
        {
            // Fill drains linearly from 1 to 0; for a 2-second clip it is 0.75 at 0.5 seconds.
            _fill = Mathf.Lerp(1f, 0f, _nowTime / _listenTime);
            _nowTime += Time.deltaTime;

            // One BG punch per half second of elapsed time, e.g. at 0, 0.5, 1.0 and 1.5 for a
            // 2-second clip.
            if (iItweenRunningTime * 0.5f <= _nowTime)
            {
                iItweenRunningTime++;
                iTween.PunchScale(BG, iTween.Hash("x", 15, "y", 15, "time", 0.5f));
            }

            transform.GetComponent<UISprite>().fillAmount = _fill;
            yield return null;
        }

        if (source != null)
            SoundManager.TweenVolumeTo(source, 1f, 0.6f);

        transform.GetComponent<UISprite>().fillAmount = 0f;
        // Halts other coroutines on this behaviour; the lines below still run because no yield
        // follows.
        StopAllCoroutines();
        TimeGauage.SendMessage("ReStartTimeGauage");
        TimeGauage.SendMessage("StartTimeGauage");
        Study_TimeGauage_Manager.isItemState = true;

        // Hides the gauge's parent; the fill is then reset to 1 so the sprite starts full on the
        // next replay.
        transform.parent.gameObject.SetActive(false);

        _nowTime = 0.0f;
        transform.GetComponent<UISprite>().fillAmount = 1f;

        // sequence_01 receives the data built in GameDataSetting: the English sentence, the decoy
        // English text, then three shuffled choices.
        sequence_01.SetActive(true);
        sequence_01.SendMessage("InitData", _arrListData);
    }

    /// <summary>
    /// Each replay method records which sequence to continue, subscribes OnOpenFinished (which
    /// removes itself after one call) and opens the current sentence file.
    /// </summary>
    private void mp3PlaySequence01Regame()
    {
        _strFunctionKey = "mp3PlaySequence01Regame";
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.Open(_strFullPath);
    }

    private void mp3PlaySequence02()
    {
        _strFunctionKey = "mp3PlaySequence02";
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.Open(_strFullPath);
    }

    private void mp3PlaySequence02Regame()
    {
        _strFunctionKey = "mp3PlaySequence02Regame";
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.Open(_strFullPath);
    }

    private void mp3PlaySequence03()
    {
        _strFunctionKey = "mp3PlaySequence03";

        // With DICT_SE01_ONELIFE at Y the clip is not replayed: the flag is cleared and
        // sequence_03 starts at once.
        if ("Y".Equals(PlayerPrefs.GetString("DICT_SE01_ONELIFE")))
        {
            PlayerPrefs.SetString("DICT_SE01_ONELIFE", "N");
            PlaySeq03();
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            MP3Player.OnOpenFinished += OnOpenFinished;
            MP3Player.Open(_strFullPath);
        }
    }

    private void mp3PlaySequence03Regame()
    {
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.Open(_strFullPath);
        _strFunctionKey = "mp3PlaySequence03Regame";
    }

    private IEnumerator playGaming()
    {
        AudioSource source = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
        if (source != null)
            SoundManager.TweenVolumeTo(source, 0f, 0.6f);

        //게이지 일단 멈춰
        TimeGauage.SendMessage("PauseTimeGauage");
        Study_TimeGauage_Manager.isItemState = false;
        _nowTime = 0.0f;
        MP3Player.Play();
        int iItweenRunningTime = 0;
        while (_nowTime < _listenTime)
        {
            _fill = Mathf.Lerp(1f, 0f, _nowTime / _listenTime);
            _nowTime += Time.deltaTime;

            if (iItweenRunningTime * 0.5f <= _nowTime)
            {
                iItweenRunningTime++;
                iTween.PunchScale(BG, iTween.Hash("x", 15, "y", 15, "time", 0.5f));
            }
            transform.GetComponent<UISprite>().fillAmount = _fill;
            yield return null;
        }

        if (source != null)
            SoundManager.TweenVolumeTo(source, 1f, 0.6f);

        transform.GetComponent<UISprite>().fillAmount = 0f;
        StopAllCoroutines();
        Study_TimeGauage_Manager.isItemState = true;

        // The key stored by the method that opened the clip decides which sequence object
        // continues; an unknown key only hides the gauge.
        if (_strFunctionKey == "mp3PlaySequence01Regame")
            PlaySeq01Re();
        else if (_strFunctionKey == "mp3PlaySequence02")
            PlaySeq02();
        else if (_strFunctionKey == "mp3PlaySequence02Regame")
            PlaySeq02Re();
        else if (_strFunctionKey == "mp3PlaySequence03")
            PlaySeq03();
        else if (_strFunctionKey == "mp3PlaySequence03Regame")
            PlaySeq03Re();
        transform.parent.gameObject.SetActive(false);

        transform.GetComponent<UISprite>().fillAmount = 1f;
        // Only StartTimeGauage is sent here, without the ReStartTimeGauage that ListingGauage
        // sends first.
        TimeGauage.SendMessage("StartTimeGauage");
    }

    /// <summary>
    /// Rebuilds the three label objects of sequence_01 instead of sending InitData again.
    /// </summary>
    private void PlaySeq01Re()
    {
        sequence_01.SetActive(true);

        sequence_01.SendMessage("makeLabelObject1");
        sequence_01.SendMessage("makeLabelObject2");
        sequence_01.SendMessage("makeLabelObject3");
    }

    private void PlaySeq02()
    {
        sequence_02.SetActive(true);
        sequence_02.SendMessage("InitData", _arrListData);
    }

    private void PlaySeq02Re()
    {

    }

    /// <summary>
    /// sequence_03 needs the sound path and the label texts and states from sequence 02; old labels
    /// are cleared before new ones are set, and InitData comes last.
    /// </summary>
    private void PlaySeq03()
    {
        sequence_03.SetActive(true);
        sequence_03.GetComponent<Dict_Sequence03_Setting>().SetSoundPath(_strFullPath);
        sequence_03.SendMessage("DeleteLabelObject");
        sequence_03.SendMessage("set_label_state", _arrS02LabelState);
        sequence_03.SendMessage("set_label", _arrS02Label);
        sequence_03.SendMessage("InitData");
    }

    private void PlaySeq03Re()
    {

    }

    /// <summary>
    /// Keeps a reference to the given list, not a copy, for PlaySeq03 to forward.
    /// </summary>
    private void SE02_labelState(ArrayList arr)
    {
        _arrS02LabelState = new ArrayList();
        _arrS02LabelState = arr;
    }

    /// <summary>
    /// PlaySeq03 also sends _arrS02LabelState, so SE02_labelState is expected to have run before
    /// this starts sequence 03.
    /// </summary>
    private void SE02_label(string[] arr)
    {
        _arrS02Label = arr;
        mp3PlaySequence03();
    }

    /// <summary>
    /// 미션 초기화
    /// </summary>
    public void initGameDataRestart()
    {
        // missionRestart lets initGameData leave for the chapter list when every mission sentence
        // is already passed.
        missionRestart = true;
        PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", 0);
        // An empty sentence_code makes the scan pick the first unpassed sentence rather than a
        // specific one.
        ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
        StartCoroutine("initGameData");
    }

    /// <summary>
    /// 게임 시작 시 호출 빈셀받아쓰기 데이터 셋팅
    /// </summary>
    /// <returns></returns>
    private IEnumerator initGameData()
    {
        StartCoroutine("StartIndicator");
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString());
        ht_input.Add("chapter_code", ValueManager.getInstance.hashValue["chapter_code"].ToString());
        ht_input.Add("country_code", ValueManager.getInstance.OnCountryCode);
        // The request differs only by mission_seq, which is sent when MissionYN is Y.
        if (MissionYN.Equals("Y"))
            ht_input.Add("mission_seq", mission_seq);

        // www 처리 시작
        WWW www = WWWFactory.create("tp4007", ht_input);
        // www 호출이 성공 했는지 실패 했는지 결과를 받아 옵니다 
        // 호출이 실패 했으면 재시도 횟수 만큼 재호출 합니다.
        WWWRetry retry = new WWWRetry(www, "tp4007", ht_input);
        // Waits for the retry helper; its WWW may be a later attempt than the one created above,
        // so it is read back.
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        // A remaining error stops the indicator and throws, ending this coroutine with no game set
        // up.
        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        StartCoroutine("StopIndicator");
        // "0000" marks success; any other code is shown in a popup and the dictation tutorial
        // scene is loaded.
        if (ht_output["result_code"].ToString() == "0000")
        {
            arrListHashDataList = new ArrayList();
            arrListHashDataListAll = ht_output["list"] as ArrayList;

            // 미션일 경우 미클리어 문장만 가져옴
            if (MissionYN.Equals("Y"))
            {
                ArrayList tmpArr = new ArrayList();
                tmpArr = ht_output["list"] as ArrayList;
                for (int i = 0; i < tmpArr.Count; i++)
                {
                    Hashtable tmpHt = tmpArr[i] as Hashtable;
                    // A missing pass_yn counts as N, so that sentence stays in the mission list.
                    if (tmpHt.getObject("pass_yn", "N").ToString().Equals("N"))
                        arrListHashDataList.Add(tmpHt);
                }

                // All mission sentences already passed: on a restart the player goes to the
                // mission chapter list; otherwise missionClear is set and the whole list is
                // replayed.
                if (arrListHashDataList.Count == 0)
                {
                    if (missionRestart.Equals(true))
                    {
                        // 미션 재시작시 다 맞은 상태면 팝업 후 나가기.
                        StopAllCoroutines();
                        // StopAllCoroutines also stops this coroutine, so it does not resume past
                        // the following yield.
                        CommonFunction.MissionChapterListGo();
                        yield return null;
                    }
                    missionClear = true;
                    arrListHashDataList = new ArrayList();
                    arrListHashDataList = ht_output["list"] as ArrayList;
                }
            }
            else
                arrListHashDataList = ht_output["list"] as ArrayList;

            // 전체 갯수
            iTotalListCount = arrListHashDataListAll.Count;

            // 보여주는 갯수
            iTotalListTmpCount = arrListHashDataList.Count;
            // Stored as the last valid index, e.g. 5 sentences give 4.
            PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT", iTotalListTmpCount - 1);

            // 난이도 세팅
            Hashtable ht_Difficulty = new Hashtable();
            ht_Difficulty = ht_output.getObject("goods_info", new Hashtable()) as Hashtable;
            // char.Parse needs a single character; a missing goods_info or goods_level falls back
            // to C.
            fDifficulty = Rule.GoodsLevel(char.Parse(ht_Difficulty.getObject("goods_level", "C").ToString()));

            Hashtable ht_chapterNum = new Hashtable();
            ht_chapterNum = ht_output["chapter_info"] as Hashtable;
            // Missions always show ReadyGo number 1 and leave _chapterName unchanged.
            _strReadyGoNum = "1";
            if (MissionYN.Equals("N"))
            {
                _strReadyGoNum = ht_chapterNum.getObject("chapter_number", "1").ToString();
                _chapterName = ht_chapterNum.getObject("chapter_name", string.Empty).ToString();
            }

            // The stored number is saved before being overwritten with -1, the not-found marker
            // for the scan below.
            _saveTutorialToGameListnumber = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
            PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", -1);

            for (int i = 0; i < iTotalListTmpCount; i++)
            {
                Hashtable htClearYN = arrListHashDataList[i] as Hashtable;

                // Without a sentence_code the first sentence not yet passed (mission) or completed
                // (normal) is chosen; with one, the sentence with that chap_sent_cd. For example,
                // complete_yn Y, Y, N picks index 2.
                if (string.Empty.Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString()))
                {
                    if (MissionYN.Equals("Y"))
                    {
                        if ("N".Equals(htClearYN["pass_yn"].ToString()))
                        {
                            PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", i);
                            break;
                        }
                    }
                    else
                    {
                        if ("N".Equals(htClearYN["complete_yn"].ToString()))
                        {
                            PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", i);
                            break;
                        }
                    }
                }
                else
                {
                    if (htClearYN["chap_sent_cd"].ToString().Equals(ValueManager.getInstance.hashValue["sentence_code"].ToString()))
                    {
                        PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", i);
                        break;
                    }
                }
            }

            // An empty list ends here with a popup whose OK goes to the library.
            if (arrListHashDataList.Count == 0)
            {
                // 학습 문장이 없을 때
                OnShowPopup("COM_MSG_CONTENTS_ERROR");
                yield break;
            }

            // Coming from the tutorial, the number saved before the scan replaces the scan result,
            // and the flag is cleared.
            if ("Y".Equals(PlayerPrefs.GetString("DICT_TUTO_STATE"))) //튜토리얼 이라면
            {
                PlayerPrefs.SetString("DICT_TUTO_STATE", "N");
                PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", _saveTutorialToGameListnumber);
            }

            // -1 means nothing matched, so play starts at index 0 without the ReadyGo intro; a
            // found index shows ReadyGo first.
            if (PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == -1)
            {
                PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", 0);
                GameDataSetting();
            }
            else
            {
                _isReadyGo = true;
                GameDataSetting();
            }
        }
        else
        {
            showErrorPopup(ht_output["result_code"].ToString());
            if (SceneManager.getInstance() != null)
                SceneManager.getInstance().LoadScene(Scene.SC_DT_TUT.Attribute(), true);
        }
    }

    /// <summary>
    /// 팝업 띄움
    /// </summary>
    /// <param name="msg"></param>
    private void OnShowPopup(string msg)
    {
        // The OK button sends GotoLibrary to this object.
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Event_OK_Target", this.gameObject,
            "Event_OK_Message", "GotoLibrary",
            "Set_Label", msg
        ));
    }

    /// <summary>
    /// 라이브러리 메인으로...
    /// </summary>
    private void GotoLibrary()
    {
        if (SceneManager.getInstance() != null)
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
    }

    /// <summary>
    /// Prepares the sentence at DICT_DATA_LIST_NUMBER: resets counters and gauge, computes the time
    /// limit, builds the choice data and opens its MP3, continuing in OnOpenFinished.
    /// </summary>
    private void GameDataSetting()
    {
        ComboManager.getInstance.Init();

        // Removing first keeps OnOpenFinished from being subscribed twice when it is added again
        // at the end.
        MP3Player.OnOpenFinished -= OnOpenFinished;
        RunTimer.Start();
        fDictSe01TotTimes = 0;
        fDictSe02TotTimes = 0;
        fDictSe03TotTimes = 0;
        fDictSe01RemainTime = 0;
        fDictSe02RemainTime = 0;
        fDictSe03RemainTime = 0;
        StopAllCoroutines();
        TimeGauage.SendMessage("ReStartTimeGauage");
        TimeGauage.SendMessage("PauseTimeGauage");

        PlayerPrefs.SetInt("DICT_SE01_SE02_CLICK_COUNT", 0);
        PlayerPrefs.SetInt("DICT_SE03_CLICK_COUNT", 0);
        PlayerPrefs.SetInt("DICT_SE03_SPELL_COUNT", 0);
        PlayerPrefs.SetString("DICT_CHAPTER_SEND_CODE", string.Empty);

        //긁어온 문장 하나 골라내기
        htNowData = arrListHashDataList[PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER")] as Hashtable;

        //1. 타임게이지 라벨 보냄
        Hashtable ht_study_time_label = new Hashtable();
        ht_study_time_label["GameName"] = "Dictation";
        // Shown 1-based, so index 0 displays as sentence 1 of iTotalListTmpCount.
        ht_study_time_label["NowChapterNumber"] = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") + 1;
        ht_study_time_label["TotalChapterNumber"] = iTotalListTmpCount;
        ht_study_time_label["ChapterName"] = ValueManager.getInstance.hashValue["goods_name"].ToString();

        // Missions always label the gauge BASIC; otherwise DICTATION_MODE decides, and any value
        // but BASIC means EXPERT.
        if (MissionYN.Equals("Y"))
        {
            ht_study_time_label["GameMode"] = "BASIC";
        }
        else
        {
            if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
                ht_study_time_label["GameMode"] = "BASIC";
            else
                ht_study_time_label["GameMode"] = "EXPERT";
        }
        ht_study_time_label["chapter_code"] = ValueManager.getInstance.hashValue["chapter_code"].ToString();
        ht_study_time_label["chap_serv_type"] = "DI";
        ht_study_time_label["goods_code"] = ValueManager.getInstance.hashValue["goods_code"].ToString();
        ht_study_time_label["chap_sent_cd"] = htNowData["chap_sent_cd"].ToString();

        Study_TimeGauage_Manager.ht_label_setting = ht_study_time_label;


        // 2. 데이타 가져옴
        string sentenceEnglish = htNowData["eng_sentence"].ToString();
        string sentenceKorean = htNowData["l_trans_sent_kr"].ToString();

        if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
            sentenceKorean = ExtensionMethods.ConvertToArabic(htNowData["l_trans_sent_kr"].ToString());

        sentenceEnglish = System.Text.RegularExpressions.Regex.Replace(sentenceEnglish.Trim(), @"[ ]{2,}", " ");
        int length = sentenceEnglish.Split(' ').Length;
        Study_TimeGauage_Manager.isItemState = false;
        Study_TimeGauage_Manager.fNowTime = 0.01f;
        // Each sentence starts with three lives and an almost empty elapsed time.
        Study_TimeGauage_Manager.iLifeCount = 3;

        // Time limit: BASIC is 1.5 + words × 0.6 × fDifficulty, otherwise 1 + words × 0.5 ×
        // fDifficulty; 5 words at difficulty 1 give 4.5 or 3.5. The floors only apply when
        // fDifficulty is negative, since length is at least 1.
        if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
        {
            if (1.5f + (length * 0.6f * fDifficulty) < 1.5f)
                Study_TimeGauage_Manager.fTotalTime = 1.5f;
            else
            {
                float timer = 1.5f + (length * 0.6f * fDifficulty);
                Study_TimeGauage_Manager.fTotalTime = timer;
            }
        }
        else
        {
            if (1 + length * 0.5f * fDifficulty < 1)
                Study_TimeGauage_Manager.fTotalTime = 1;
            else
            {
                float timer = 1 + (length * 0.5f * fDifficulty);
                Study_TimeGauage_Manager.fTotalTime = timer;
            }
        }
        // The same limit times 1000, e.g. 4.5 becomes 4500.
        fDictSe01TotTimes = Study_TimeGauage_Manager.fTotalTime * 1000;

        List<int> nums = new List<int>();
        HashSet<int> set = new HashSet<int>();

        // Draws until every index from 0 to iTotalListCount - 1 is present, so the set ends
        // holding all of them; the list takes the set's enumeration order.
        while (set.Count < iTotalListCount)
        {
            set.Add(UnityEngine.Random.Range(0, iTotalListCount));
        }
        nums = new List<int>(set);

        // 문제 되는 인덱스 제거
        int i2;
        // Drops the current sentence number so it is not offered as its own decoy.
        for (i2 = 0; i2 < iTotalListCount; i2++)
        {
            if (nums[i2] == PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER"))
            {
                nums.RemoveAt(i2);
                break;
            }
        }

        // 디코이용 영어 문장 뽑아냄
        ArrayList decoy_sentence_eng = new ArrayList();
        ArrayList decoy_sentence_kor = new ArrayList();
        if (nums.Count >= 0)
        {
            for (int i = 0; i < nums.Count; i++)
            {
                // nums holds indexes into the unfiltered list, so decoys may come from any
                // sentence of the chapter.
                Hashtable ht = arrListHashDataListAll[nums[i]] as Hashtable;
                decoy_sentence_eng.Add(ht["eng_sentence"].ToString());

                if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
                    decoy_sentence_kor.Add(ExtensionMethods.ConvertToArabic(ht["l_trans_sent_kr"].ToString()));
                else
                    decoy_sentence_kor.Add(ht["l_trans_sent_kr"].ToString());
            }
        }

        // 혹시 정답과 같을 경우
        for (int i = 0; i < decoy_sentence_kor.Count; i++)
        {
            // A translation equal to the correct one is removed so the same text is not offered as
            // a wrong choice.
            if (sentenceKorean.Equals(decoy_sentence_kor[i]))
                decoy_sentence_kor.RemoveAt(i);
        }

        ArrayList decoys = new ArrayList();

        // The correct answer sits at index 0 before shuffling; with fewer than two decoys the free
        // slots repeat what is available, so there are always three choices.
        decoys.Add(sentenceKorean);
        if (decoy_sentence_kor.Count == 0)
        {
            decoys.Add(sentenceKorean);
            decoys.Add(sentenceKorean);
        }
        else if (decoy_sentence_kor.Count == 1)
        {
            decoys.Add(decoy_sentence_kor[0].ToString());
            decoys.Add(decoy_sentence_kor[0].ToString());
        }
        else
        {
            decoys.Add(decoy_sentence_kor[0].ToString());
            decoys.Add(decoy_sentence_kor[1].ToString());
        }

        List<int> randomList = new List<int>();
        // A shuffled permutation of 0, 1, 2 that orders the three choices.
        randomList = RandThree();

        _arrListData = new ArrayList();
        // _arrListData[0] is the sentence to dictate, [1] the decoy English text and [2] to [4]
        // the choices.
        _arrListData.Add(sentenceEnglish);

        // EXPERT PLAY
        if (decoy_sentence_eng.Count <= 2)
        {
            string tmpStr = string.Empty;

            if (iTotalListCount != 1)
                tmpStr = decoy_sentence_eng[0].ToString() + " " + decoy_sentence_eng[0].ToString();

            _arrListData.Add(tmpStr);
        }
        else
        {
            // With three or more decoys, the first three English sentences are joined with spaces
            // into one string.
            string tmpStr = decoy_sentence_eng[0].ToString() + " " + decoy_sentence_eng[1].ToString() + " " + decoy_sentence_eng[2].ToString();

            _arrListData.Add(tmpStr);
        }

        // 문제 보기 섞기
        for (int i = 0; i < decoys.Count; i++)
        {
            // DICT_CORRECT_NUMBER gets the 1-based slot of the correct text; with order 2, 0, 1 it
            // is 2. When a decoy repeats the correct text, the last matching slot wins.
            _arrListData.Add(decoys[randomList[i]].ToString());
            if (decoys[randomList[i]].ToString() == sentenceKorean)
                PlayerPrefs.SetInt("DICT_CORRECT_NUMBER", i + 1);
        }

        PlayerPrefs.SetString("DICT_CHAPTER_SEND_CODE", htNowData["chap_sent_cd"].ToString());

        _strFileName = Path.GetFileName(htNowData["sound_nm"].ToString());
        // Sound path is contentsRootPath, then the goods_code folder, then only the file name
        // taken from sound_nm.
        _strFullPath = Consts.contentsRootPath + ValueManager.getInstance.hashValue["goods_code"].ToString() + Path.DirectorySeparatorChar + _strFileName;

        // Tells OnOpenFinished that this open starts a new sentence rather than a sequence replay.
        _isGameDataSetting = true;
        StopAllCoroutines();
        TimeGauage.SendMessage("ReStartTimeGauage");
        TimeGauage.SendMessage("PauseTimeGauage");
        Study_TimeGauage_Manager.fNowTime = 0.01f;

        // A missing file loads the library scene.
        if (!File.Exists(_strFullPath))
        {
            if (SceneManager.getInstance() != null)
                SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), true);
        }
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.Open(_strFullPath);
    }

    /// <summary>
    /// ReadyGo 끝나면 실행 - 게임 진행
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReadyGoEnd(object sender, EventArgs e)
    {
        // Handler for ReadyGoInit.ReadyGoEnd, subscribed in Start; the listening phase begins only
        // after the intro.
        StartCoroutine("ListingGauage");
    }

    /// <summary>
    /// 학습 콘텐츠 오픈에 실패했을 때
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPlayError(object sender, EventArgs e)
    {
        // Unsubscribes first so a repeated error shows only one popup.
        MP3Player.OnPlayError -= OnPlayError;
        OnShowPopupSound("COM_MSG_MP3_ERROR");
    }

    /// <summary>
    /// 팝업 띄움
    /// </summary>
    /// <param name="msg"></param>
    private void OnShowPopupSound(string msg)
    {
        // OK calls OnSoundErrorNextPlay, which reports the failure and then leaves for the
        // library.
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Event_OK_Target", this.gameObject,
            "Event_OK_Message", "OnSoundErrorNextPlay",
            "Set_Label", msg
        ));
    }

    private void OnSoundErrorNextPlay()
    {
        StartCoroutine(initErrorReportSend());
    }

    /// <summary>
    /// 오픈에 실패한 경우 보내야 함.
    /// </summary>
    /// <returns></returns>
    private IEnumerator initErrorReportSend()
    {
        // The report carries no sentence code, only goods, chapter and the DI service type.
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
        ht_input.Add("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());
        ht_input.Add("chap_serv_type", "DI");
        ht_input.Add("chap_sent_cd", string.Empty);
        ht_input.Add("division", "S");  // 콘텐츠
        ht_input.Add("report_content", "MP3 Not found.");
        // www 처리 시작
        WWW www = WWWFactory.create("tp4030", ht_input);
        // www 호출이 성공 했는지 실패 했는지 결과를 받아 옵니다 
        // 호출이 실패 했으면 재시도 횟수 만큼 재호출 합니다.
        WWWRetry retry = new WWWRetry(www, "tp4030", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        // A failed report throws, and the scene change below does not happen.
        if (!string.IsNullOrEmpty(www.error))
            throw new Exception(www.error);

        if (SceneManager.getInstance() != null)
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(), false);
    }


    private void OnOpenFinished(object sender, EventArgs e)
    {
        // Unsubscribing here makes the handler run once per Open; the clip length then becomes the
        // listening time.
        MP3Player.OnOpenFinished -= OnOpenFinished;
        _listenTime = MP3Player.Length;
        Study_TimeGauage_Manager.isItemState = true;

        //커지고하는 애니메이션 실행
        if (_isGameDataSetting)
        {
            // Both flags are cleared so later opens of the same sentence count as replays.
            _isGameDataSetting = false;
            if (_isReadyGo)
            {
                _isReadyGo = false;
                // The prefab's ReadyGoInit gets the chapter number and name; its end event reaches
                // ReadyGoEnd.
                ReadyGoEvent = Instantiate(Resources.Load("Prefabs/ReadyGo")) as GameObject;
                ReadyGoEvent.GetComponent<ReadyGoInit>().setLabel(_strReadyGoNum, _chapterName);
            }
            else if (_isReadyGo == false)
            {
                StartCoroutine("ListingGauage");
            }
        }
        else if (_isGameDataSetting == false)
        {
            if (_strFunctionKey == "mp3PlaySequence01Regame")
            {
                StartCoroutine(playGaming());
            }
            else if (_strFunctionKey == "mp3PlaySequence02")
            {
                StartCoroutine(playGaming());
            }
            else if (_strFunctionKey == "mp3PlaySequence02Regame")
            {
                StartCoroutine(playGaming());
            }
            else if (_strFunctionKey == "mp3PlaySequence03")
            {
                // N replays the clip before sequence 03; any other value clears the flag and
                // starts sequence_03 without listening.
                if ("N".Equals(PlayerPrefs.GetString("DICT_SE01_ONELIFE")))
                {
                    StartCoroutine(playGaming());
                }
                else
                {
                    PlayerPrefs.SetString("DICT_SE01_ONELIFE", "N");
                    PlaySeq03();
                }
            }
            else if (_strFunctionKey == "mp3PlaySequence03Regame")
            {
                StartCoroutine(playGaming());
            }
        }
    }

    /// <summary>
    /// 문제배열 셔플
    /// </summary>
    /// <returns></returns>
    private List<int> RandThree()
    {
        // Fisher–Yates shuffle of 0, 1, 2: each step swaps position i with a random position at or
        // below it, so all six orders are equally likely.
        List<int> random_list = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            random_list.Add(i);
        }

        for (int i = random_list.Count - 1; i > 0; i--)
        {
            int rnd = r.Next(i + 1);
            int temp = random_list[i];
            random_list[i] = random_list[rnd];
            random_list[rnd] = temp;
        }

        return random_list;
    }

    /// <summary>
    /// 로딩인디케이터 시작
    /// </summary>
    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(
            "Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    /// <summary>
    /// 로딩인디케이터 종료
    /// </summary>
    private void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }

    /// <summary>
    /// Show Error Popup
    /// </summary>
    private void showErrorPopup(string msg)
    {
        // Unlike the other popups, this one sets no OK target.
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
            "Sprite_BG", "Bg_01_SD/img_popup_type03",
            "Set_Label", msg
        ));
    }

    /// <summary>
    /// 페이지 나갈 때
    /// </summary>
    private void OnDestroy()
    {
        // MP3Player and ReadyGoInit events are static, so handlers are removed here to stop calls
        // into this destroyed object.
        MP3Player.OnPlayError -= OnPlayError;


        // RunTimer was started in GameDataSetting; the channel then returns to DEFAULT.
        RunTimer.Stop();

        BattleSocketManager.ChangeChannelState(SessionStateType.DEFAULT);


        ReadyGoInit.ReadyGoEnd -= ReadyGoEnd;

        MP3Player.OnOpenFinished -= OnOpenFinished;
        StopAllCoroutines();

        MP3Player.Stop();
    }
}

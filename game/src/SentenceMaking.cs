using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class SentenceMaking : MonoBehaviour
{

    public GameObject studyTimeGauage;
    public GameObject sentenceManager;
    public GameObject readyGO;
	public GameObject particleCamera;

    int currSentenceIndex = -1;
    ArrayList chapterDataHolder;
    Hashtable chapterInfo;
    Hashtable goodsInfo;
    Hashtable scoreDataHolder;
    Hashtable currSentenceData;

    bool isTryAgainReplay = false;
    static bool isTimeGauageOver = false;

    StudyRunTimeCalculator _runTime;
    int _tryAgainCount = 0;
    bool _isTryAgainReplay = false;
	bool _isSentenceCodeExist =false;

    void Awake()
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.SENTENCE_MAKING);
        SoundManager.PlayBGSound(Sound.BGM_STU_SM, true);
    }

    void Start()
    {
        if (particleCamera != null)
        {
            particleCamera.SetActive(false);
        }
        _runTime = new StudyRunTimeCalculator();
        isTimeGauageOver = false;

        PlayerPrefs.DeleteKey("ReadyGoPlayed");
        PlayerPrefs.SetString("SENTENCE_MODE", "EXPERT");

        EventRegister();

        StartCoroutine(LoadData("tp4010"));
    }

    IEnumerator SavePlayingLog(Hashtable ht_input)
    {
        WWW www = WWWFactory.create("tp1053", ht_input);//<< Save Playing Log
        WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }
    }

    IEnumerator LoadData(string jobId)
    {
        Hashtable ht_input = new Hashtable();
        ht_input["goods_code"] = ValueManager.getInstance.hashValues["goods_code"];
        ht_input["chapter_code"] = ValueManager.getInstance.hashValues["chapter_code"];
        ht_input["country_code"] = ValueManager.getInstance.OnCountryCode;

        WWW www = WWWFactory.create(jobId, ht_input);
        WWWRetry retry = new WWWRetry(www, jobId, ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }

        chapterDataHolder = JSonUtils.JSONStringToHashtable(www.text)["list"] as ArrayList;
        chapterInfo = JSonUtils.JSONStringToHashtable(www.text)["chapter_info"] as Hashtable;
        goodsInfo = JSonUtils.JSONStringToHashtable(www.text)["goods_info"] as Hashtable;

        if (chapterDataHolder.Count == 0)
        {
            OnShowPopup("COM_MSG_CONTENTS_ERROR");
            yield break;
        }
        else
        {
            currSentenceData = Sentence2Play();
            ValueManager.getInstance.hashValues["sentence_code"] = string.Empty;
            if (currSentenceData != null)
            {
                sentenceManager.SendMessage("PrepareSentence", currSentenceData);
            }
            else
            {
                var func = new CommonFunction();
                func.ChapterClearGo();
            }
        }
    }

    void OnShowPopup(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(
            PopupManager.Key.Controller_Name, "Prefabs/AlertWindowController",
            PopupManager.Key.Event_OK_Target, gameObject,
            PopupManager.Key.Event_OK_Message, "GotoLibrary",
            #if __ENABLE_TEST2__
            PopupManager.Key.Set_Label, msg
            #else
            PopupManager.Key.Set_Label, Localization.Get(msg)
            #endif
        ));
    }

    void GotoLibrary()
    {
        if(SceneManager.getInstance()!=null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
        }
    }

    Hashtable Sentence2Play()
    {
        Hashtable ht = ValueManager.getInstance.hashValues;

        if (!_isSentenceCodeExist)
        {
            _isSentenceCodeExist =true;
            for (int i = 0; i < chapterDataHolder.Count; i++)
            {
                Hashtable htOne = chapterDataHolder[i] as Hashtable;
                if (htOne != null)
                {
                    if (string.IsNullOrEmpty(ht.get("sentence_code", string.Empty)))
                    {
                        if (htOne["complete_yn"].Equals("N"))
                        {
                            currSentenceIndex = i;
                            return htOne;
                        }
                    }
                    else
                    {
                        if (ht.get("sentence_code", string.Empty).Equals(htOne["chap_sent_cd"]))
                        {
                            currSentenceIndex = i;
                            return htOne;
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("currSentenceIndex" + currSentenceIndex);
            currSentenceIndex++;
            Debug.Log("currSentenceIndex" + currSentenceIndex);
            if (chapterDataHolder.Count > currSentenceIndex)
            {
                Hashtable htOne = chapterDataHolder[currSentenceIndex] as Hashtable;
                return htOne;
            }
            return null;
        }

        return null;
    }

    private void PrepareSentenceMK()
    {
        isTimeGauageOver = false;

        char goodsLevel = char.Parse(goodsInfo.getObject("goods_level", "C").ToString());

        if (_isTryAgainReplay)
        {
            _isTryAgainReplay = false;
            Study_TimeGauage_Manager.fTotalTime *= 1.5f;
        }
        else
        {
            float gaugeLength = SM_Life_Time.TimeGaugeLength(SentenceManager.words.Length,goodsLevel);
            Study_TimeGauage_Manager.fTotalTime = gaugeLength;
        }

        Study_TimeGauage_Manager.isItemState = true;

        _runTime.Start();

        if (string.IsNullOrEmpty(PlayerPrefs.GetString("ReadyGoPlayed")))
        {
            if (particleCamera != null)
            {
                particleCamera.SetActive(false);
            }

            Hashtable ht = new Hashtable();
            ht["GameName"] = "SentenceMaking";
            ht["NowChapterNumber"] = (currSentenceIndex + 1).ToString();
            ht["TotalChapterNumber"] = chapterDataHolder.Count.ToString();
            ht["ChapterName"] = ValueManager.getInstance.hashValues.get("goods_name", string.Empty);
            ht["GameMode"] = "Expert";
            ht["chapter_code"] = ValueManager.getInstance.hashValues.get("chapter_code", string.Empty);
            ht["chap_serv_type"] = "WR";
            ht["goods_code"] = ValueManager.getInstance.hashValues.get("goods_code", string.Empty);
            ht["chap_sent_cd"] = currSentenceData.get("chap_sent_cd", string.Empty);
            Study_TimeGauage_Manager.ht_label_setting = ht;


            readyGO.SetActive(true);
            readyGO.GetComponent<ReadyGoInit>().setLabel(chapterInfo.getObject("chapter_number", "0").ToString(), chapterInfo.getObject("chapter_name", string.Empty).ToString());
            PlayerPrefs.SetString("ReadyGoPlayed", "YES");
        }
        else
        {
            StartSentenceMK();
        }
    }

    private void StartSentenceMK()
    {
        studyTimeGauage.SendMessage("ReStartTimeGauage");
        ComboManager.getInstance.Init();
        sentenceManager.SendMessage("Cast");
    }

    private void FinishTheGame()
    {
        SoundManager.StopNoLoopingSound();
        PlaySentenceSound();
        ResetTheGame();
    }

    private void ResetTheGame()
    {
        studyTimeGauage.SendMessage("PauseTimeGauage");
        sentenceManager.SendMessage("DisableAllControllers");
        sentenceManager.SendMessage("ResetCameraPosition");

        GameObject[] diceTaggedGO = GameObject.FindGameObjectsWithTag("dice");
        foreach (GameObject go in diceTaggedGO)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
    }

    private void PlaySentenceSound()
    {
        AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if(bgm != null)
        {
            SoundManager.TweenVolumeTo (bgm, 0f, 0.3f);
        }

        try
        {
            string mp3File = Consts.contentsRootPath + ValueManager.getInstance.hashValues["goods_code"] + Path.DirectorySeparatorChar + currSentenceData["sound_nm"];
            if (File.Exists(mp3File))
            {
                MP3Player.Open(mp3File);
            }
            else
            {
                StartCoroutine(CheckScore("tp4024"));
            }
        }
        catch (Exception)
        {
            StartCoroutine(CheckScore("tp4024"));
        }
    }
	
    IEnumerator CheckScore(string jobId)
    {
        Hashtable ht_input = new Hashtable();
        ht_input["goods_code"] = ValueManager.getInstance.hashValues.get("goods_code", string.Empty);
        ht_input["chapter_code"] = ValueManager.getInstance.hashValues.get("chapter_code", string.Empty);
        ht_input["chap_sent_cd"] = currSentenceData.get("chap_sent_cd", string.Empty);
        ht_input["run_time"] = _runTime.Stop();
        ht_input["hint_view"] = ItemManager.iUseItemAmount.ToString();
        ht_input["click_count"] = DiceController.diceTapCount.ToString();
        ht_input["combo"] = ComboManager.getInstance.comboCount.ToString();
        ht_input["fake_count"] = SentenceManager.fakeWordsAmount;

        #region GAUGE_33
        float fill = studyTimeGauage.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount;
        fill = fill * 100f / 3f;
        int life = Study_TimeGauage_Manager.iLifeCount - 1; //after this wrong another life will be deprived
        if (life <= 0)
        {
            life = 0;
        }

        float gauge = fill + life * 100f / 3f;

        if (isTimeGauageOver)
        {
            gauge = 0;
        }

        if (gauge > 100f)
        {
            gauge = 100f;
        }
        else if(gauge <0f)
        {
            gauge = 0f;
        }
        ht_input["gauge"] = gauge.ToString();
        #endregion

        ht_input["try_again_count"] = _tryAgainCount.ToString();

        if (isTimeGauageOver)
        {
            ht_input["remain_life"] = "0";
            ht_input["remain_time"] = "0";
            ht_input["fever"] = "1";
        }
        else
        {
            ht_input["remain_life"] = Study_TimeGauage_Manager.iLifeCount.ToString();
            ht_input["remain_time"] = (((Study_TimeGauage_Manager.fTotalTime*1000f) - Study_TimeGauage_Manager.runLifeTime)).ToString();
            ht_input["fever"] = (ComboManager.getInstance.feverCount + 1).ToString();
        }

        WWW www = WWWFactory.create(jobId, ht_input);
        WWWRetry retry = new WWWRetry(www, jobId, ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (!string.IsNullOrEmpty(www.error))
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            throw new Exception(www.error);
        }

        scoreDataHolder = JSonUtils.JSONStringToHashtable(www.text);
        if ("N".Equals(scoreDataHolder["result_yn"]))
        {
            GameObject go = studyTimeGauage.GetComponent<Study_TimeGauage_Manager>().TryAgain;
            go.SetActive(true);
            go.GetComponent<Study_TryAgain_Manager>().label.text = "-" + scoreDataHolder["remove_point"];
        }
        else
        {
            GameObject StepScorePrefab = Resources.Load("Prefabs/StepClear") as GameObject;
            GameObject scObj = Instantiate(StepScorePrefab) as GameObject;

            scObj.transform.localPosition = new Vector3(0, 0, 0);
            scObj.transform.localScale = new Vector3(1, 1, 1);

            Hashtable ht = new Hashtable();
            ht["add_point"] = scoreDataHolder["add_point"];
            ht["plus_point"] = scoreDataHolder["plus_point"];
            ht["score"] = scoreDataHolder["score"];
            ht["high_score"] = scoreDataHolder["high_score"];
            ht["starcount"] = scoreDataHolder["starcount"];
            GameScore_Multiscreen.ht_Score_Setting = ht;

            scObj.SendMessage("SettingData");
        }

    }
	

    void EventRegister()
    {
        Study_TimeGauage_Manager.TimeGauageOver += TimeGauageOver;
        Study_TimeGauage_Manager.OnClickMode += OnClickMode;
        Study_TimeGauage_Manager.OnClickTutorial += OnClickTutorial;
        Study_TimeGauage_Manager.OnClickReplay += OnClickReplay;
        Study_TimeGauage_Manager.OnClickPauseExit += OnClickPauseExit;
        Study_TimeGauage_Manager.OnClickPause += OnClickPause;
        Study_TimeGauage_Manager.OnClickHome += OnClickHome;
        Study_TimeGauage_Manager.OnClickList += OnClickList;

        ReadyGoInit.ReadyGoEnd += ReadyGoEnd;

        Study_TryAgain_Manager.TryAgain_List += TryAgain_List;
        Study_TryAgain_Manager.TryAgain_Replay += TryAgain_Replay;
        Study_TryAgain_Manager.TryAgain_Next += TryAgain_Next;

        GameScore_Multiscreen.StepScoreEnd += StepScoreEnd;

        MP3Player.OnPlayFinished += OnPlayFinished;
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.OnPlayError += OnPlayError;

        ComboManager.ComboFinished += OnComboFinished;
        ComboManager.FeverStart += FeverStart;

        MissionReward.MissionRewardEnd += MissionRewardEnd;
    }

    void EventUnRegister()
    {
        Study_TimeGauage_Manager.TimeGauageOver -= TimeGauageOver;
        Study_TimeGauage_Manager.OnClickMode -= OnClickMode;
        Study_TimeGauage_Manager.OnClickTutorial -= OnClickTutorial;
        Study_TimeGauage_Manager.OnClickReplay -= OnClickReplay;
        Study_TimeGauage_Manager.OnClickPauseExit -= OnClickPauseExit;
        Study_TimeGauage_Manager.OnClickPause -= OnClickPause;
        Study_TimeGauage_Manager.OnClickHome -= OnClickHome;
        Study_TimeGauage_Manager.OnClickList -= OnClickList;

        ReadyGoInit.ReadyGoEnd -= ReadyGoEnd;

        Study_TryAgain_Manager.TryAgain_List -= TryAgain_List;
        Study_TryAgain_Manager.TryAgain_Replay -= TryAgain_Replay;
        Study_TryAgain_Manager.TryAgain_Next -= TryAgain_Next;

        GameScore_Multiscreen.StepScoreEnd -= StepScoreEnd;

        MP3Player.OnPlayFinished -= OnPlayFinished;
        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.OnPlayError -= OnPlayError;

        ComboManager.ComboFinished -= OnComboFinished;
        ComboManager.FeverStart -= FeverStart;

        MissionReward.MissionRewardEnd -= MissionRewardEnd;
    }

    void TimeGauageOver(object sender, EventArgs e)
    {
        isTimeGauageOver = true;
        SoundManager.StopNoLoopingSound();
        ResetTheGame();
        StartCoroutine("CheckScore", "tp4024");
    }

    void OnClickMode(object sender, EventArgs e)
    {
        Hashtable ht = new Hashtable ();
		ht.Add("wr_game_type", "BASIC");
        StartCoroutine(SavePlayingLog(ht));

        if(SceneManager.getInstance()!=null)
        {
            ValueManager.getInstance.hashValues["sentence_code"] = currSentenceData.get("chap_sent_cd", string.Empty);
            SceneManager.getInstance().LoadScene(Scene.SC_SM_BAS.Attribute());
        }
    }

    void OnClickTutorial(object sender, EventArgs e)
    {
        MP3Player.Stop();
        if(SceneManager.getInstance()!=null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_SM_EXP_TUT.Attribute(), true);
        }
    }

    void OnClickReplay(object sender, EventArgs e)
    {
        MP3Player.Stop();
        SoundManager.StopNoLoopingSound();
        ResetTheGame();
        sentenceManager.SendMessage("PrepareSentence", currSentenceData);
    }

    void OnClickPauseExit(object sender, EventArgs e)
    {
        _runTime.Resume();
        MP3Player.Play();
    }

    void OnClickPause(object sender, EventArgs e)
    {
        _runTime.Pause();
        MP3Player.Pause();
    }

    void OnClickHome(object sender, EventArgs e)
    {
        MP3Player.Stop();
    }

    void OnClickList(object sender, EventArgs e)
    {
        MP3Player.Stop();
    }

    void ReadyGoEnd(object sender, EventArgs e)
    {
        if (particleCamera != null)
        {
            particleCamera.SetActive(true);
        }
        StartSentenceMK();
    }

    void TryAgain_List(object sender, EventArgs e)
    {
        if(SceneManager.getInstance()!=null)
        {
            ValueManager.getInstance.hashValues["sentence_code"] = string.Empty;
            SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute());
        }
    }

    void TryAgain_Replay(object sender, EventArgs e)
    {
        _tryAgainCount += 1;
        _isTryAgainReplay = true;
        sentenceManager.SendMessage("PrepareSentence", currSentenceData);
    }

    void TryAgain_Next(object sender, EventArgs e)
    {
        _tryAgainCount = 0;

		if (!string.IsNullOrEmpty(ValueManager.getInstance.hashValue.get("sentence_code", string.Empty)))
        {
            int c1 = 0;
            foreach (Hashtable htRead in chapterDataHolder)
            {
                c1 += 1;
                if (htRead["complete_yn"].Equals("N"))
                {
                    break;
                }
            }

            int c2 = 0;
            foreach (Hashtable htRead in chapterDataHolder)
            {
                c2 += 1;
                if (ValueManager.getInstance.hashValues["sentence_code"].Equals(htRead["chap_sent_cd"]))
                {
                    break;
                }
            }

            if (c1 != c2)
            {
                if(SceneManager.getInstance()!=null)
                {
                    ValueManager.getInstance.hashValues["sentence_code"] = string.Empty;
                    SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), true);
                }
            }
            else
            {
                if (chapterDataHolder.Count > c2)
                {
                    ValueManager.getInstance.hashValue["sentence_code"] = (chapterDataHolder[c2] as Hashtable)["chap_sent_cd"];
                    StartCoroutine("LoadData", "tp4010");
                }
                else
                {
                    ValueManager.getInstance.hashValues["sentence_code"] = string.Empty;
                    var func = new CommonFunction();
                    func.ChapterClearGo();
                }
            }
        }
        else
        {
            if (chapterDataHolder.Count > currSentenceIndex+1)
            {
                currSentenceData = chapterDataHolder[++currSentenceIndex] as Hashtable;
                sentenceManager.SendMessage("PrepareSentence", currSentenceData);
            }
            else
            {
                var func = new CommonFunction();
                func.ChapterClearGo();
            }
        }
    }

    void StepScoreEnd(object sender, EventArgs e)
    {
        OnAfterScoreOrMissionClear();
    }

    void MissionRewardEnd(object sender, EventArgs e)
    {
        OnAfterScoreOrMissionClear();
    }

    void OnAfterScoreOrMissionClear()
    {
		if (!string.IsNullOrEmpty(ValueManager.getInstance.hashValue.get("sentence_code", string.Empty)))
        {
            int c1 = 0;
            foreach (Hashtable htRead in chapterDataHolder)
            {
                c1 += 1;
                if (htRead["complete_yn"].Equals("N"))
                {
                    break;
                }
            }

            int c2 = 0;
            foreach (Hashtable htRead in chapterDataHolder)
            {
                c2 += 1;
                if (ValueManager.getInstance.hashValues["sentence_code"].Equals(htRead["chap_sent_cd"]))
                {
                    break;
                }
            }

            if (c1 != c2)
            {
                if(SceneManager.getInstance()!=null)
                {
                    ValueManager.getInstance.hashValues["sentence_code"] = string.Empty;
                    SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), true);
                }
            }
            else
            {
                if (chapterDataHolder.Count > c2)
                {
                    ValueManager.getInstance.hashValue["sentence_code"] = (chapterDataHolder[c2] as Hashtable)["chap_sent_cd"];
                    StartCoroutine("LoadData", "tp4010");
                }
                else
                {
                    ValueManager.getInstance.hashValues["sentence_code"] = string.Empty;
                    var func = new CommonFunction();
                    func.ChapterClearGo();
                }
            }
        }
        else
        {
            StartCoroutine("LoadData", "tp4010");
        }
    }
    

    void ResetTimeGauage()
    {
        studyTimeGauage.SendMessage("ReStartTimeGauage");
        studyTimeGauage.SendMessage("StartTimeGauage");
    }

    void MinusTimeGauage()
    {
        studyTimeGauage.SendMessage("MinusTimeGauage", SM_Life_Time.worngAnswer());
    }

    void PauseTimeGauage()
    {
        studyTimeGauage.SendMessage("PauseTimeGauage");
    }

    void OnPlayFinished(object sender, EventArgs e)
    {
        StartCoroutine("CheckScore", "tp4024");

        AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if(bgm != null)
        {
            SoundManager.TweenVolumeTo (bgm, 1f, 1f);
        }
    }

    void OnOpenFinished(object sender, EventArgs e)
    {
        MP3Player.Play();
    }

    void OnPlayError(object sender, EventArgs e)
    {
        MP3Player.OnPlayError -= OnPlayError;
        OnShowPopupSound("COM_MSG_MP3_ERROR");
    }

    void OnShowPopupSound(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(
            PopupManager.Key.Controller_Name, "Prefabs/AlertWindowController",
            PopupManager.Key.Event_OK_Target, gameObject,
            PopupManager.Key.Event_OK_Message, "OnSoundErrorNextPlay",
            #if __ENABLE_TEST2__
			PopupManager.Key.Set_Label, msg
			#else
			PopupManager.Key.Set_Label, Localization.Get(msg)
			#endif
        ));
    }

    void OnSoundErrorNextPlay()
    {
        StartCoroutine(initErrorReportSend());
    }

    IEnumerator initErrorReportSend()
    {
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", (ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty)).ToString());
        ht_input.Add("chapter_code", (ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty)).ToString());
        ht_input.Add("chap_serv_type", "WR");
        ht_input.Add("chap_sent_cd", string.Empty);
        ht_input.Add("division", "S");
        ht_input.Add("report_content", "MP3 Not found.");

        WWW www = WWWFactory.create("tp4030", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4030", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }

        if(SceneManager.getInstance()!=null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
        }
    }

    void OnComboFinished(object sender, EventArgs e)
    {
    }

    void FeverStart(object sender, EventArgs e)
    {
    }

    void OnDestroy()
    {
        _runTime.Stop();
        EventUnRegister();
        MP3Player.Stop();

        AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_SM.Name()] as AudioSource;
        if (bgm != null)
        {
            bgm.Stop();
        }

        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.LOGOUT);
    }
}

/*
 * Routes the dictation game's UI, timer, try-again, score and reward events to scene changes.
 * Start subscribes handlers to static events on Study_TimeGauage_Manager, Study_TryAgain_Manager,
 * GameScore_Multiscreen and MissionReward, and OnDestroy removes the same handlers. Most handlers
 * repeat one reset: clear Se03's labels while it is still active, show the parent of Mp3Play, hide
 * Se01 to Se03, then send a message to Mp3Play to load data. Progress through the item list lives
 * in PlayerPrefs: a DICT_DATA_LIST_NUMBER equal to DICT_DATA_LIST_TOTAL_COUNT means the last item
 * was played, otherwise the number is raised by one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Dict_EventHandler : MonoBehaviour 
{
  public GameObject Se01;
  public GameObject Se02;
  public GameObject Se03;
  public GameObject Mp3Play;
  public GameObject TimeGauage;
  public GameObject Tryagain;
  public GameObject StepScoreEvent;

  /// <summary>
  /// Found by name in Start; only TimeGauageLifeCount uses it, to store remaining time on its
  /// Dict_sound_progress component.
  /// </summary>
  private GameObject _dictation_soundTimeGauage;
  
  private CommonFunction _commonfunction = new CommonFunction();
  
  // Use this for initialization
  void Start () 
  {
    // Sequence01 Event
    Study_TimeGauage_Manager.OnClickReplay += OnClickReplay;
    Study_TimeGauage_Manager.OnClickHome += OnClickHome;
    Study_TimeGauage_Manager.OnClickItem += OnClickItem;
    Study_TimeGauage_Manager.OnClickList += OnClickList;
    Study_TimeGauage_Manager.OnClickMode += OnClickMode;
    Study_TimeGauage_Manager.OnClickTutorial += OnClickTutorial;
    Study_TimeGauage_Manager.OnClickPauseExit += OnClickPauseExit;
    Study_TimeGauage_Manager.OnClickPause += OnClickPause;
    
    Study_TimeGauage_Manager.TimeGauageOver += TimeGauageOver;
    Study_TimeGauage_Manager.TimeGauageLifeCount += TimeGauageLifeCount;
    
    Study_TryAgain_Manager.TryAgain_List += TryAgain_List;
    Study_TryAgain_Manager.TryAgain_Replay += TryAgain_Replay;
    Study_TryAgain_Manager.TryAgain_Next += TryAgain_Next;
    
    GameScore_Multiscreen.StepScoreEnd += StepScoreEnd;
    GameScore_Multiscreen.StepScoreReplay += StepScoreReplay;
    
    MissionReward.MissionRewardEnd += MissionRewardEnd;

    // GameObject.Find returns only active objects, so this object must be active and named exactly
    // this when Start runs.
    _dictation_soundTimeGauage = GameObject.Find("Dictation_soundTimeGauage");

  }
  
  /// <summary>
  /// Pauses the shared static timer; the MP3 player is paused only if its object is active, and
  /// OnClickPauseExit mirrors both steps.
  /// </summary>
  void OnClickPause(object sender, EventArgs e)
  {
    Dict_sound_progress.RunTimer.Pause();
    if(Mp3Play.activeSelf) MP3Player.Pause();
  }
  
  void OnClickPauseExit(object sender, EventArgs e)
  {
    Dict_sound_progress.RunTimer.Resume();
    if(Mp3Play.activeSelf) MP3Player.Play();
  }
  
  /// <summary>
  /// Restarts the current item. The Se03 activeSelf check must run before Se03 is hidden, or its
  /// labels would be left behind; the gauge restarts before Mp3Play reloads the data.
  /// </summary>
  void OnClickReplay(object sender, EventArgs e)
  {
    if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
    MP3Player.Stop();
    Mp3Play.transform.parent.gameObject.SetActive(true);
    Se01.SetActive(false);
    Se02.SetActive(false);
    Se03.SetActive(false);
    
    TimeGauage.SendMessage("ReStartTimeGauage");
    Mp3Play.SendMessage("GameDataSetting");
  }

  void OnClickHome(object sender, EventArgs e)
  {
  }
  
   void OnClickItem(object sender, EventArgs e)
  { 
  }
  
  void OnClickList(object sender, EventArgs e)
  {
    StopAllCoroutines();
  }
  
  /// <summary>
  /// Flips DICTATION_MODE: "BASIC" becomes "EXPERT", and any other value, including an unset key
  /// read as an empty string, becomes "BASIC". The new mode is logged without waiting, then the
  /// item restarts with the same reset as OnClickReplay.
  /// </summary>
  void OnClickMode(object sender, EventArgs e)
  {
    MP3Player.Stop();
    
    Hashtable ht_log = new Hashtable();
    if(PlayerPrefs.GetString("DICTATION_MODE").Equals("BASIC"))
    {
      PlayerPrefs.SetString("DICTATION_MODE","EXPERT");
      ht_log.Add("di_game_type", "EXPERT");
    }else
    {
      PlayerPrefs.SetString("DICTATION_MODE","BASIC");
      ht_log.Add("di_game_type", "BASIC");
    }
    StartCoroutine(SavePlayingLog(ht_log));
    
    if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
    Mp3Play.transform.parent.gameObject.SetActive(true);
    Se01.SetActive(false);
    Se02.SetActive(false);
    Se03.SetActive(false);

    TimeGauage.SendMessage("ReStartTimeGauage");
    Mp3Play.SendMessage("GameDataSetting");
  }

  /// <summary>
  /// Marks both tutorial flags as seen locally and in the log, then loads the tutorial scene only
  /// if a scene manager instance exists.
  /// </summary>
  void OnClickTutorial(object sender, EventArgs e)
  {
    PlayerPrefs.SetString("DICTATION_TUTORIAL_PLAYED", "Y");
    PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", "Y");
    
    Hashtable ht_log = new Hashtable();
    ht_log.Add("tutorial_di_basic_yn", "Y");
    ht_log.Add("tutorial_di_expert_yn", "Y");
    StartCoroutine(SavePlayingLog(ht_log));
    
    // 튜토리얼 보고 온 경우
    PlayerPrefs.SetString("DICT_TUTO_STATE","Y");
    
    if(SceneManager.getInstance() != null)
    {
      SceneManager.getInstance().LoadScene(Scene.SC_DT_TUT.Attribute(), true);
    }
  }

  /// <summary>
  /// Ends the round on timeout: DICT_TIMEOVER_TRYAGAIN becomes Y, all sequences are hidden and
  /// StepClear goes to StepScoreEvent; no data is reloaded here.
  /// </summary>
  void TimeGauageOver(object sender, EventArgs e)
  {
    MP3Player.Stop();
    if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
    PlayerPrefs.SetString("DICT_TIMEOVER_TRYAGAIN","Y");
    
    Mp3Play.transform.parent.gameObject.SetActive(true);
    Se01.SetActive(false);
    Se02.SetActive(false);
    Se03.SetActive(false);

    StepScoreEvent.SendMessage("StepClear");
  }
  
    /// <summary>
    /// Only a sender whose ToString is "1" acts; any other sender leaves both sequences running.
    /// Se01 and Se02 use Unity's object test, false when unassigned or destroyed.
    /// </summary>
    void TimeGauageLifeCount(object sender, EventArgs e)
  {
    //sender = 1 or 2
    if(Se01 && Se01.activeSelf && sender.ToString() == "1")
    {
      // Remaining time is the total times 1000 minus elapsed life time, e.g. fTotalTime 30 and
      // runLifeTime 12000 give 18000.
      _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;
      
      // Sequence01 Object Stop
      GameObject[] objs = GameObject.FindGameObjectsWithTag("dict_Inco");
      foreach (GameObject obj in objs) 
      {
        // DestroyImmediate removes the tagged objects now, before Sequence02 playback is requested
        // below, not at frame end as Destroy would.
        DestroyImmediate(obj);
      }
      PlayerPrefs.SetString("DICT_SE01_ONELIFE","Y");
      Mp3Play.transform.parent.gameObject.SetActive(true);
      Se01.SetActive(false);
      Mp3Play.SendMessage("mp3PlaySequence02");
    }
    
    // Sequence02 Object Stop
    if(Se02 && Se02.activeSelf && sender.ToString() == "1")
    {
      _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = Study_TimeGauage_Manager.fTotalTime * 1000 - Study_TimeGauage_Manager.runLifeTime;
      Mp3Play.transform.parent.gameObject.SetActive(true);
      // Sent before Se02 is deactivated, since Unity does not deliver SendMessage to inactive
      // objects.
      Se02.SendMessage("CheckAllSetActive");
      Se02.SetActive(false);
    }
  }
  
  void TryAgain_List(object sender, EventArgs e)
  {
    
  }
  
  /// <summary>
  /// Replays the same item; unlike OnClickReplay it neither stops the MP3 player nor restarts the
  /// gauge, and the list number stays unchanged.
  /// </summary>
  void TryAgain_Replay(object sender, EventArgs e)
  {
    if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
    
    Mp3Play.transform.parent.gameObject.SetActive(true);
    Se01.SetActive(false);
    Se02.SetActive(false);
    Se03.SetActive(false);
    
    Mp3Play.SendMessage("GameDataSetting");  
  }
  
  /// <summary>
  /// E.g. number 3 of 5 becomes 4 and GameDataSetting loads it. At 5 of 5 the total resets to 0 and
  /// the number is left as is; mission mode then goes to the mission chapter list if cleared or
  /// restarts the data, and normal mode goes to chapter clear.
  /// </summary>
  void TryAgain_Next(object sender, EventArgs e)
  {
    if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
    
    if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT"))
    {
      PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT",0);
      
      if(Dict_sound_progress.MissionYN.Equals("Y"))
      {  
        if(Dict_sound_progress.missionClear.Equals(true))
        {
          CommonFunction.MissionChapterListGo();
        }else
        {
          Mp3Play.SendMessage("initGameDataRestart");
        }
      }else
      {
        //Chapter 클리어
        _commonfunction.ChapterClearGo();
      }
    }else
    {
      int iDICT_DATA_LIST_NUMBER = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
      iDICT_DATA_LIST_NUMBER = iDICT_DATA_LIST_NUMBER + 1;
      PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", iDICT_DATA_LIST_NUMBER);
      
      Mp3Play.transform.parent.gameObject.SetActive(true);
      Se01.SetActive(false);
      Se02.SetActive(false);
      Se03.SetActive(false);
      
      Mp3Play.SendMessage("GameDataSetting");
    }
  }

  /// <summary>
  /// A non-null mission list spawns the MissionChapterClear prefab and hands it the list.
  /// Otherwise, only for a "Y" try-again result, it ends or advances the list like TryAgain_Next,
  /// except that mission mode at the end always restarts.
  /// </summary>
  void StepScoreEnd(object sender, EventArgs e)
  {
    Hashtable arrMissionList = Dict_Step_Celar_Handler.arrMissionList;
    if(null != arrMissionList)
    {
      GameObject item_mission = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
      item_mission.SendMessage("setMissionChapterClear", arrMissionList);
    }else
    {
      string sDICT_TIMEOVER_TRYAGAIN = Dict_Step_Celar_Handler.strTryAgainResult;
      // With the literal on the left, a null result simply fails the comparison and nothing
      // happens.
      if("Y".Equals(sDICT_TIMEOVER_TRYAGAIN))
      {
        if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT"))
        {
          PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT",0);

          if(Dict_sound_progress.MissionYN.Equals("Y"))
          {
            if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
      
            Mp3Play.transform.parent.gameObject.SetActive(true);
            Se01.SetActive(false);
            Se02.SetActive(false);
            Se03.SetActive(false);
            Mp3Play.SendMessage("initGameDataRestart");
          }else
          {
            //Chapter 클리어
            _commonfunction.ChapterClearGo();
          }
        }else
        {
          if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
      
          int iDICT_DATA_LIST_NUMBER = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
          iDICT_DATA_LIST_NUMBER = iDICT_DATA_LIST_NUMBER + 1;
          PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", iDICT_DATA_LIST_NUMBER);
          
          Mp3Play.transform.parent.gameObject.SetActive(true);
          Se01.SetActive(false);
          Se02.SetActive(false);
          Se03.SetActive(false);
          Mp3Play.SendMessage("GameDataSetting");
        }
        
      }
    }
  }
  
  void StepScoreReplay(object sender, EventArgs e)
  {
    if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
      
    Mp3Play.transform.parent.gameObject.SetActive(true);
    Se01.SetActive(false);
    Se02.SetActive(false);
    Se03.SetActive(false);
    Mp3Play.SendMessage("GameDataSetting");
  }
  
  /// <summary>
  /// Same advance logic as StepScoreEnd for a "Y" result, but the end of the list always goes to
  /// chapter clear with no mission check.
  /// </summary>
  void MissionRewardEnd(object sender, EventArgs e)
  {
    string sDICT_TIMEOVER_TRYAGAIN = Dict_Step_Celar_Handler.strTryAgainResult;
    if("Y".Equals(sDICT_TIMEOVER_TRYAGAIN))
    {
      if(PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER") == PlayerPrefs.GetInt("DICT_DATA_LIST_TOTAL_COUNT"))
      {
        PlayerPrefs.SetInt("DICT_DATA_LIST_TOTAL_COUNT",0);
        
        //Chapter 클리어
        _commonfunction.ChapterClearGo();
      }else
      {
        if(Se03.activeSelf) Se03.GetComponent<Dict_Sequence03_Setting>().DeleteLabelObject();
        
        int iDICT_DATA_LIST_NUMBER = PlayerPrefs.GetInt("DICT_DATA_LIST_NUMBER");
        iDICT_DATA_LIST_NUMBER = iDICT_DATA_LIST_NUMBER + 1;
        PlayerPrefs.SetInt("DICT_DATA_LIST_NUMBER", iDICT_DATA_LIST_NUMBER);
        
        Mp3Play.transform.parent.gameObject.SetActive(true);
        Se01.SetActive(false);
        Se02.SetActive(false);
        Se03.SetActive(false);
        Mp3Play.SendMessage("GameDataSetting");
      }
    }
  }
  
  /// <summary>
  /// Stops music, coroutines and MP3 playback, then removes every handler added in Start, since the
  /// static events would otherwise keep calling this destroyed component.
  /// </summary>
  void OnDestroy()
  {
    AudioSource gameBGM = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
    if(gameBGM != null)
    {
      gameBGM.Stop();
    }
    StopAllCoroutines();
    MP3Player.Stop();
    
    // Sequence01 Event
    Study_TimeGauage_Manager.OnClickReplay -= OnClickReplay;
    Study_TimeGauage_Manager.OnClickHome -= OnClickHome;
    Study_TimeGauage_Manager.OnClickItem -= OnClickItem;
    Study_TimeGauage_Manager.OnClickList -= OnClickList;
    Study_TimeGauage_Manager.OnClickMode -= OnClickMode;
    Study_TimeGauage_Manager.OnClickTutorial -= OnClickTutorial;
    Study_TimeGauage_Manager.OnClickPauseExit -= OnClickPauseExit;
    Study_TimeGauage_Manager.OnClickPause -= OnClickPause;
    
    Study_TimeGauage_Manager.TimeGauageOver -= TimeGauageOver;
    Study_TimeGauage_Manager.TimeGauageLifeCount -= TimeGauageLifeCount;
    
    Study_TryAgain_Manager.TryAgain_List -= TryAgain_List;
    Study_TryAgain_Manager.TryAgain_Replay -= TryAgain_Replay;
    Study_TryAgain_Manager.TryAgain_Next -= TryAgain_Next;
    
    GameScore_Multiscreen.StepScoreEnd -= StepScoreEnd;
    GameScore_Multiscreen.StepScoreReplay -= StepScoreReplay;
    
    MissionReward.MissionRewardEnd -= MissionRewardEnd;
    
    ValueManager.getInstance.hashValue["sentence_code"] = string.Empty; // PaPaGo 쿼리에 문장코드 넣기
  }
  
  
  
  /// <summary>
  /// Posts the given fields as request "tp1053", waits through WWWRetry and WWWFactory.isResult,
  /// and throws if the final request has an error. Callers do not yield on it, so the exception
  /// ends only this coroutine.
  /// </summary>
  IEnumerator SavePlayingLog(Hashtable ht_input)
  {
  
    WWW www = WWWFactory.create("tp1053", ht_input);
    WWWRetry retry = new WWWRetry(www, "tp1053", ht_input);
    yield return StartCoroutine(WWWFactory.isResult(retry));
    www = retry.WWW;
    
    if (!string.IsNullOrEmpty(www.error))
    {
      throw new Exception(www.error);
    }
  }
}

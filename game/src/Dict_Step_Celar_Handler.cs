/*
 * Reports a finished dictation step to the server as request "tp4022" and shows either a score
 * panel or a try-again penalty, depending on the reply. StepClear gathers the combo count and the
 * summed section times from the gauge's Dict_sound_progress component. It then starts
 * initGameData, which adds PlayerPrefs counters, shows a loading indicator while the request runs
 * and branches on the reply. _feverCount is kept current by the ComboManager.FeverStart event
 * between Start and OnDestroy. Static strTryAgainResult and arrMissionList hold the reply for
 * other code to read.
 */
using System;
using UnityEngine;
using System.Collections;


public class Dict_Step_Celar_Handler : MonoBehaviour
{   
	public GameObject StepScorePrefab;
	public GameObject TopParents;
	public GameObject TimeGauage_TryAgain;
	
	/// <summary>
	/// arrMissionList is set to null when each request begins and is filled again only when the
	/// reply's result_code is "0000".
	/// </summary>
	public static string strTryAgainResult;
	public static Hashtable arrMissionList;
	
    /// <summary>
    /// Holds the last value raised by ComboManager.FeverStart; the request sends this value plus
    /// one.
    /// </summary>
    private int _feverCount;
    private int _totalComboCount;
	private int _s1s2s3TotalTime;
	private int _s1s2s3RemainTime;
	private GameObject _dictation_soundTimeGauage;

    private void Awake()
    {
		// Awake runs before Start, so the gauge is located before any later step reads it.
		// FindGameObjectWithTag returns null when no object has the tag, and every later
		// GetComponent call would then throw.
		_dictation_soundTimeGauage = GameObject.FindGameObjectWithTag("Dictation_soundTimeGauage");
    }
	
	private void Start ()
    {
        // This is a static event, so the handler is removed again in OnDestroy; otherwise the
        // event would keep referring to a destroyed object.
        ComboManager.FeverStart += FeverStart;
        _feverCount = 0;
    }
	
	private void StepClear ()
    {
		// Section-three combos are averaged per spelling with integer division, and a spell count
		// of zero would divide by zero. Example: se02 = 5, se03 = 10, spell count 3 gives 5 + 10/3
		// = 5 + 3 = 8.
		if (PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT") == 0) {
			_totalComboCount = Dict_Seq02_Button.iSe02ComboCount;
		} else {
			_totalComboCount = Dict_Seq02_Button.iSe02ComboCount + (Dict_Seq03_Button.iSe03ComboCount/PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT"));
		}
		
		// The float seconds are summed and then cast, so the fraction is dropped. Example: 30.6 +
		// 20.5 + 10.2 = 61.3 becomes 61.
		_s1s2s3TotalTime = (int)(_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01TotTimes +
		 						 _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes +
		 						 _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes);
		 						 
		_s1s2s3RemainTime = (int)(_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime +
		  						  _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime +
		  						  _dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime);
		
        StartCoroutine("initGameData");
	}
	
	private IEnumerator initGameData()
    {
		arrMissionList = null;
        StartCoroutine("StartIndicator");
        Hashtable ht_input = new Hashtable();
        ht_input.Add("goods_code", ValueManager.getInstance.hashValue["goods_code"].ToString());
        ht_input.Add("chapter_code", ValueManager.getInstance.hashValue["chapter_code"].ToString());
        ht_input.Add("chap_sent_cd", PlayerPrefs.GetString("DICT_CHAPTER_SEND_CODE").ToString());
        
        // A try-again after a time-over reports zero remaining time and zero life instead of the
        // measured values.
        if ("Y".Equals(PlayerPrefs.GetString("DICT_TIMEOVER_TRYAGAIN"))) {
        	ht_input.Add("remain_time", "0");
        	ht_input.Add("remain_life", "0");
        } else {
       		ht_input.Add("remain_time", _s1s2s3RemainTime.ToString());
        	ht_input.Add("remain_life", PlayerPrefs.GetInt("DICT_LIFE_COUNT").ToString());
        }
        
        ht_input.Add("tot_time", _s1s2s3TotalTime.ToString());
        ht_input.Add("run_time", Dict_sound_progress.RunTimer.Stop());
        ht_input.Add("hint_view", ItemManager.iUseItemAmount.ToString());
        ht_input.Add("click_count", PlayerPrefs.GetInt("DICT_SE01_SE02_CLICK_COUNT").ToString());
        ht_input.Add("combo", _totalComboCount);
        ht_input.Add("fever", (_feverCount + 1).ToString());
        ht_input.Add("s3click_count", PlayerPrefs.GetInt("DICT_SE03_CLICK_COUNT").ToString());
        ht_input.Add("s3spell_count", PlayerPrefs.GetInt("DICT_SE03_SPELL_COUNT").ToString());
        
        if ("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
            ht_input.Add("expert_yn", "N"); //기본학습
        else
            ht_input.Add("expert_yn", "Y"); //전문학습
		
		// mission_seq is sent only when the step is played as a mission.
		if (Dict_sound_progress.MissionYN.Equals("Y"))
		{
			ht_input.Add("mission_seq", ValueManager.getInstance.hashValue["mission_seq"].ToString());
		}

        WWW www = WWWFactory.create("tp4022", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4022", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        // After the wait, www is read back from retry, so the checks below use the request object
        // that retry holds.
        www = retry.WWW;

        // The indicator is stopped before the throw, because the exception ends this coroutine and
        // the stop further down would never run.
        if (!string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("StopIndicator");
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        StartCoroutine("StopIndicator");
        // Only "0000" clears the gauge times and shows a panel. "9999" and any other code change
        // nothing here.
        if (ht_output["result_code"].ToString().Equals("0000"))
        {
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01TotTimes = 0;
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes = 0;
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes = 0;
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = 0;
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = 0;
			_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime = 0;
			
			strTryAgainResult = ht_output["result_yn"].ToString();
			arrMissionList = ht_output["mission_clear_list"] as Hashtable;
			// The time-over flag is checked before result_yn and is reset to "N", so the next
			// clear reports normal time and life again.
			if ("Y".Equals(PlayerPrefs.GetString("DICT_TIMEOVER_TRYAGAIN"))) {
				PlayerPrefs.SetString("DICT_TIMEOVER_TRYAGAIN", "N");
				GameObject TryObj = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().TryAgain;
				TryObj.SetActive(true);
				TryObj.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_output["remove_point"].ToString();
			} else if (ht_output["result_yn"].ToString().Equals("Y")) {
				Hashtable ht = new Hashtable();
				// On each success the prefab set in the Inspector is replaced by the Resources
				// copy. The instance is placed under TopParents at local position zero and scale
				// one.
				StepScorePrefab = Resources.Load("Prefabs/StepClear") as GameObject;
				GameObject scObj = Instantiate(StepScorePrefab) as GameObject;
				scObj.transform.parent = TopParents.transform;
				scObj.transform.localPosition = new Vector3(0, 0, 0);
				scObj.transform.localScale = new Vector3(1, 1, 1);
				ht["add_point"] = ht_output["add_point"].ToString();
				ht["plus_point"] = ht_output["plus_point"].ToString();
				ht["score"] = ht_output["score"].ToString();
				ht["high_score"] = ht_output["high_score"].ToString();
				ht["starcount"] = ht_output["starcount"].ToString();
				ht["MissionYN"] = Dict_sound_progress.MissionYN;
				
				if (ht_output["mission_info"] != null) {
					ht["mission_info"] = ht_output["mission_info"] as Hashtable;
				}
				
				// The score table is stored in the static field before SendMessage, so SettingData
				// can read it during that synchronous call.
				GameScore_Multiscreen.ht_Score_Setting = ht;
				scObj.SendMessage("SettingData");
			} else {
				GameObject TryObj = TimeGauage_TryAgain.GetComponent<Study_TimeGauage_Manager>().TryAgain;
				TryObj.SetActive(true);
				TryObj.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_output["remove_point"].ToString();
			}
        }
        else if (ht_output["result_code"].ToString().Equals("9999"))
        {
        }
    }
	
	private void StartIndicator ()
    {
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    private void StopIndicator ()
    {
		LoadingManager.IndicatorStop();
    }

    private void FeverStart (object sender, System.EventArgs e)
    {
        // sender is unboxed as an int; any other type throws InvalidCastException.
        _feverCount = (int)sender;
    }

    /// <summary>
    /// Besides removing the event handler, the gauge's section times are zeroed so that stale
    /// totals are not kept after this object is destroyed.
    /// </summary>
    private void OnDestroy ()
    {
        ComboManager.FeverStart -= FeverStart;
		
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01TotTimes = 0;
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02TotTimes = 0;
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03TotTimes = 0;
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe01RemainTime = 0;
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe02RemainTime = 0;
		_dictation_soundTimeGauage.GetComponent<Dict_sound_progress>().fDictSe03RemainTime = 0;
    }
}

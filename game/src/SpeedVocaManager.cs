/*
 * Runs a three-round speed vocabulary quiz: it loads the chapter's words from the server, plays
 * them round by round against a shared time gauge, and reports the result for scoring. Start
 * subscribes to UI and animation events and starts initGameData, which either builds a fresh word
 * list or offers to resume a saved session. Each round intro raises RoundGoEvent, which calls
 * OnStudtyInit. OnStudtyInit picks the next word or advances the round, and every answer or bomb
 * explosion leads back into it. The word lists, the current index and the incorrect-index lists
 * are shared by all of these steps. On destruction a paused session is serialized and handed to a
 * save object.
 */
using UnityEngine;
using System.Collections;
using Pathfinding.Serialization.JsonFx;

public class SpeedVocaManager : MonoBehaviour 
{
	public GameObject TimeGauge;
	public GameObject TopLabel;
	public GameObject SelectView;
	public GameObject BombAnimation;
	public GameObject WordCount;
	public UISprite RoundNumberSprite;

	/// <summary>
	/// Starts at 1 so that the int value can be appended to "icon_mission_num" to name the round
	/// sprite, e.g. ROUND_2 gives "icon_mission_num2".
	/// </summary>
	public enum Round
	{
		ROUND_1 = 1,
		ROUND_2,
		ROUND_3
	}

	/// <summary>
	/// Order matters: OnIncorrectSetting raises a word's state with += 1 up to BOMB_4 and picks the
	/// time penalty from it. Words that reach BOMB_4 in round 2 make up round 3.
	/// </summary>
	public enum BombState
	{
		BOMB_1 = 0,
		BOMB_2,
		BOMB_3,
		BOMB_4
	}

	private CommonFunction _commonfunction = new CommonFunction();

	/// <summary>
	/// Run time carried over from a resumed save, as a decimal string; it is added to the current
	/// timer's value when saving and scoring.
	/// </summary>
	private string _totalRunTime = "0";

	/// <summary>
	/// Index into _wordList during rounds 1 and 2, but into _round3WordList during round 3.
	/// </summary>
	private int _curIndex;
	private string _chapterSentCd;

	private bool _isTryagain;

	private GameObject _roundGo;

	private ArrayList _dataList;
	private Hashtable _outputData;

	/// <summary>
	/// Words built from the server list or restored from a save; rounds 1 and 2 walk it in order
	/// using each word's isPlayed flag.
	/// </summary>
	private System.Collections.Generic.List<SpeedVocaWordInfo> _wordList;
	// 3회차용 wordList
	private System.Collections.Generic.List<SpeedVocaWordInfo> _round3WordList;


	/// <summary>
	/// Queue of _curIndex values answered wrongly and not yet replayed. OnStudtyInit takes from its
	/// head once a pass is finished, and OnIncorrectSetting appends without duplicates.
	/// </summary>
	private System.Collections.Generic.List<int> _wordIncorrectAnswerIndex;
	/// <summary>
	/// The incorrect list that OnSaveData writes out: a copy taken each time a replay is popped,
	/// plus every new wrong index.
	/// </summary>
	private System.Collections.Generic.List<int> _wordIncorrectAnswerIndexSave;
	private Round _currentRound;

	private SpeedVocaSaveData _saveInfo;

	/// <summary>
	/// Comma-separated chap_sent_cd of every word, sent to the score request.
	/// </summary>
	private string _chapSentCdList;


	private bool _isBGM2PlayState;

	private StudyRunTimeCalculator _runtime;

	private GameObject _SaveObject;

	/// <summary>
	/// Static and reset to "N" on every Start; becomes "Y" when mission_seq is anything but "0",
	/// which switches requests, resume and scoring to mission behaviour.
	/// </summary>
	public static string MissionYN = "N";
	private string mission_seq = string.Empty;

	/// <summary>
	/// True only while the pause menu is open (set in OnClickPause, cleared in OnClickPauseExit),
	/// so OnDestroy saves only a scene left from the pause menu.
	/// </summary>
	private bool _isSaveData;
	/// <summary>
	/// Set by Replay and passed to the save object along with the data.
	/// </summary>
	private bool _isReplayDontSaveData;

	private bool _isIncorrectListRemove;

	private bool missionRestart = false;
	private bool missionClear = false;

	// Use this for initialization
	void Start () 
	{
		// Puts the socket into chapter state; OnDestroy switches it back to PUSH.
		BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.CHAPTER);

		// The save-connection object is created up front because OnDestroy either hands it the
		// data or destroys it.
		_SaveObject = (GameObject)Instantiate(Resources.Load("Prefabs/SpeedVocaSaveDataConnect"));

		OnEventAdd();

		_runtime = new StudyRunTimeCalculator();

		MissionYN = "N";
		// mission_seq must be present in the shared value table; a value of "0" means this is not
		// a mission.
		mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
		if(!mission_seq.Equals("0"))
		{
			MissionYN = "Y";
		}
		if(ValueManager.getInstance != null)
		{
			ValueManager.getInstance.hashValue["study_kind"] = "svoca";
		}

		// Everything else waits for the server response, so no word data exists until initGameData
		// has finished.
		StartCoroutine(initGameData());
	}	

	/// <summary>
	/// Every handler added here must be removed in OnDestroy, since these are static events that
	/// would otherwise keep calling a destroyed manager.
	/// </summary>
	private void OnEventAdd ()
	{
		Study_TimeGauage_Manager.OnClickReplay			+= OnClickReplay;
		Study_TimeGauage_Manager.OnClickHome			+= OnClickHome;
		Study_TimeGauage_Manager.OnClickList			+= OnClickList;
		Study_TimeGauage_Manager.OnClickTutorial 		+= OnClickTutorial;
		Study_TimeGauage_Manager.OnClickPauseExit 		+= OnClickPauseExit;
		Study_TimeGauage_Manager.OnClickPause 			+= OnClickPause;
		Study_TimeGauage_Manager.TimeGauageOver			+= TimeGauageOver;
		Study_TryAgain_Manager.TryAgain_Replay			+= TryAgain_Replay;

		RoundGo.RoundGoEvent							+= RoundGoEvent;
		
		SpeedVocaBombAnimationSetting.OnBombExplosion	+= OnBombExplosion;

		GameScore_Multiscreen.StepScoreEnd				+= StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay			+= StepScoreReplay;
	}

	void OnDestroy()
	{
		// The timer is stopped before OnSaveData, which reads the timer again.
		_runtime.Stop();

		Study_TimeGauage_Manager.OnClickReplay			-= OnClickReplay;
		Study_TimeGauage_Manager.OnClickHome			-= OnClickHome;
		Study_TimeGauage_Manager.OnClickList			-= OnClickList;
		Study_TimeGauage_Manager.OnClickTutorial 		-= OnClickTutorial;
		Study_TimeGauage_Manager.OnClickPauseExit 		-= OnClickPauseExit;
		Study_TimeGauage_Manager.OnClickPause 			-= OnClickPause;
		Study_TimeGauage_Manager.TimeGauageOver			-= TimeGauageOver;
		Study_TryAgain_Manager.TryAgain_Replay			-= TryAgain_Replay;

		RoundGo.RoundGoEvent							-= RoundGoEvent;
		
		SpeedVocaBombAnimationSetting.OnBombExplosion	-= OnBombExplosion;

		GameScore_Multiscreen.StepScoreEnd				-= StepScoreEnd;
		GameScore_Multiscreen.StepScoreReplay			-= StepScoreReplay;

		// Saving happens only when the object is destroyed while paused; otherwise the unused save
		// object is destroyed.
		if(_isSaveData)
		{
			OnSaveData();
		}
		else
		{
			Destroy(_SaveObject);
		}

		Debug.Log ("app background -> foground");

		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
		// Battle/Multi socket
		BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.PUSH);

		AudioSource audio = (AudioSource)SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()];
		if(audio != null)
		{
			audio.volume = 0.3f;
			audio.Stop();
		}
	}

	/// <summary>
	/// The OK button sends "OnSoundErrorNextPlay" to this object by name, so renaming that method
	/// breaks the popup.
	/// </summary>
	void OnShowPopup(string msg)
	{
		PopupManager.AlertWindow (PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", "OnSoundErrorNextPlay",
			"Set_Label", msg
			));
	}

	void OnSoundErrorNextPlay()
	{
		StartCoroutine(initErrorReportSend());
	}

	/// <summary>
	/// Reports a missing MP3 for this chapter through request tp4030 and then returns to the
	/// library scene. A failed request throws, so the scene change does not happen.
	/// </summary>
	IEnumerator initErrorReportSend()
	{
		Hashtable ht_input = new Hashtable();
		
		ht_input.Add ("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
		ht_input.Add ("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());
		
		ht_input.Add ("chap_serv_type", "SVO");			// chap_serv_type
		ht_input.Add ("chap_sent_cd", string.Empty);			// chap_sent_cd
		ht_input.Add ("division", "S");					// division
		ht_input.Add ("report_content", "MP3 Not found.");	// report_content

		// 서버에 쏴보자
		WWW www = WWWFactory.create ( "tp4030", ht_input);
		
		WWWRetry retry = new WWWRetry(www, "tp4030", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			throw new System.Exception(www.error);
		}

		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
		}
	}

	/// <summary>
	/// Loads the chapter words through tp4018. When result_code is "0000" with a non-empty list, it
	/// resets the gauge and the round, then starts fresh or offers a resume. An empty list sends
	/// the user to the library, and any other result shows the network popup.
	/// </summary>
	IEnumerator initGameData()
	{
		StartCoroutine("StartIndicator");

		Hashtable ht_input = new Hashtable();

		ht_input["goods_code"] = ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty);
		ht_input["chapter_code"] = ValueManager.getInstance.hashValues.getObject("chapter_code", string.Empty);
		ht_input["country_code"] = ValueManager.getInstance.OnCountryCode;
		if(MissionYN.Equals("Y"))
		{
			ht_input["mission_seq"] = mission_seq;
		}

		// 서버에 쏴보자
		WWW www = WWWFactory.create ( "tp4018", ht_input);
		
		WWWRetry retry = new WWWRetry(www, "tp4018", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// Throwing ends the coroutine here, after the indicator is stopped and the popup is
			// shown.
			throw new System.Exception(www.error);
		}
		
		_outputData = JSonUtils.JSONStringToHashtable(www.text);
		
		// result_code를 체크해서 결과처리를 하도록 하자
		if("0000".Equals(_outputData.getObject("result_code", string.Empty).ToString()))
		{
			_dataList = _outputData.getObject("list", new ArrayList()) as ArrayList;

			// 데이터가 없으면 Library로 가도록 하자
			if(_dataList.Count == 0)
			{
				OnShowPopupNoData("COM_MSG_CONTENTS_ERROR");
				yield return null;
			}
			// 있으면  초기화하자
			else
			{
				_currentRound = Round.ROUND_1;
				RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
				RoundNumberSprite.MakePixelPerfect();

				// Restart then pause leaves the gauge full but not counting until a round actually
				// starts.
				TimeGauge.SendMessage("ReStartTimeGauage");
				TimeGauge.SendMessage("PauseTimeGauage");

				Hashtable chapter_info = new Hashtable ();
				chapter_info = _outputData.getObject ("chapter_info", new Hashtable ()) as Hashtable;
				
				// 여기에 데이터 가공해서 넘김다
				Hashtable timegauage = new Hashtable ();
				
				timegauage ["GameName"] = "Speed Vocabulary";
				timegauage ["NowChapterNumber"] = chapter_info.getObject ("chapter_number", "1").ToString();
				timegauage ["TotalChapterNumber"] = chapter_info.getObject ("total_chapter_count", "1").ToString();
				timegauage ["ChapterName"] = ValueManager.getInstance.hashValue.getObject ("goods_name", string.Empty).ToString();
				timegauage ["GameMode"] = "Basic";
				timegauage ["chapter_code"] = ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString();
				timegauage ["chap_serv_type"] = "SVO";
				timegauage ["goods_code"] = ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString();
				// The label table is static and shared with the gauge manager; OnStudtyInit later
				// adds chap_sent_cd to it for each word.
				Study_TimeGauage_Manager.ht_label_setting = timegauage;

				_isTryagain = false;

				_runtime.Start();

				Hashtable resume_data = _outputData.getObject ("resume_data", new Hashtable ()) as Hashtable;
				
				// resume_data가 없으면 초기화해서 로딩한다.
				if (string.IsNullOrEmpty(resume_data.getObject("json_data", string.Empty).ToString()))
				{
					OnWordInfoInit();
				}
				// resume_data가 있으면
				else
				{
					// Missions never resume; they always start fresh, and the saved data is left
					// as it is.
					if(MissionYN == "Y") 
					{
						OnWordInfoInit();
					}
					else
					{
						// The server copy of the resume data is deleted before the user answers.
						// Choosing OK still works because the JSON is kept in _outputData and read
						// again by OnPopupOk.
						StartCoroutine(OnDeleteSaveData());
						OnShowPopupSaveData(Localization.Localize("COM_MSG_SVO_RESUME_YN"));
					}
				}

				StartCoroutine("StopIndicator");
			}
		}
		else
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
	}

	void OnShowPopupNoData(string msg)
	{
		PopupManager.AlertWindow (PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", "GotoLibrary",
			"Set_Label", msg
			));
	}

	void GotoLibrary()
	{
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute());
		}
	}

	/// <summary>
	/// Builds a fresh word list from _dataList, with every word at BOMB_1 and unplayed, and resets
	/// both incorrect lists. It then sizes the counter and the gauge and shows the round intro,
	/// whose RoundGoEvent starts the first word.
	/// </summary>
	void OnWordInfoInit()
	{
		_wordList = new System.Collections.Generic.List<SpeedVocaWordInfo>();
		_wordIncorrectAnswerIndex = new System.Collections.Generic.List<int>();
		_wordIncorrectAnswerIndexSave = new System.Collections.Generic.List<int>();

		_chapSentCdList = string.Empty;
		for(int i=0 ; i<_dataList.Count ; i++)
		{
			Hashtable item = _dataList[i] as Hashtable;

			SpeedVocaWordInfo info = new SpeedVocaWordInfo();

			info.word = item.getObject("eng_sentence", string.Empty).ToString();
			info.transWord = item.getObject("l_trans_sent_kr", string.Empty).ToString();
			info.chap_sent_cd = item.getObject("chap_sent_cd", string.Empty).ToString();

			// No comma after the last code, e.g. codes A, B and C give "A,B,C".
			if(i == _dataList.Count - 1)
			{
				_chapSentCdList += info.chap_sent_cd;
			}
			else
			{
				_chapSentCdList += info.chap_sent_cd + ",";
			}

			info.bombState = BombState.BOMB_1;

			// A sound path is kept only if the file exists on disk, so a word may have no sound
			// path at all. The second sound is also limited to the KR country code.
			string sound_nm_path = Consts.contentsRootPath + ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString() + System.IO.Path.DirectorySeparatorChar + item.getObject("sound_nm", string.Empty).ToString();
			string hyeryun_sound_path = Consts.contentsRootPath + ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString() + System.IO.Path.DirectorySeparatorChar + item.getObject("hyeryun_sound", string.Empty).ToString();
			
			// 파일을 체크해서 있으면 해당 정보 추가
			if(System.IO.File.Exists(sound_nm_path))
				info.sound_nm_full_path = sound_nm_path;

			if (System.IO.File.Exists (hyeryun_sound_path) && ValueManager.getInstance.OnCountryCode.Equals ("KR")) {
				info.hyeryun_sound_full_path = hyeryun_sound_path;
			}

			_wordList.Add(info);
		}

		WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_dataList.Count);
		// Integer arithmetic before assignment: 10 words give 10 * 5 / 3 = 16 seconds, and 2 words
		// give 3.
		Study_TimeGauage_Manager.fTotalTime = _dataList.Count * 5 / 3;
		
		Hashtable chapter_info = new Hashtable ();
		chapter_info = _outputData.getObject ("chapter_info", new Hashtable ()) as Hashtable;
		_roundGo = (GameObject)Instantiate(Resources.Load("Prefabs/RoundGo"));
		string chapNum = "1";
		// Mission mode always labels the intro as chapter "1".
		if(MissionYN.Equals("N"))
		{
			chapNum = chapter_info.getObject ("chapter_number", "1").ToString();
		}
		_roundGo.GetComponent<RoundGo>().OnSetLabel (chapNum, chapter_info.getObject ("chapter_name", string.Empty).ToString());
		_roundGo.GetComponent<RoundGo>().OnRoundStart(_currentRound);
	}	

	/// <summary>
	/// Restores a session from the saved JSON (deserialized with JsonFx). A null result falls back
	/// to a fresh start. The word lists, round, incorrect queue, gauge time, life and remaining
	/// count all come from the save. The save-copy list starts empty.
	/// </summary>
	void OnJsonDataLoad (string data)
	{
		Debug.Log("Json Data Load");

		_chapSentCdList = string.Empty;
		_saveInfo = new SpeedVocaSaveData();
		_saveInfo = JsonReader.Deserialize<SpeedVocaSaveData>(data);

		if(_saveInfo == null)
		{
			OnWordInfoInit();
			return;
		}

		_wordList = new System.Collections.Generic.List<SpeedVocaWordInfo>(_saveInfo.WordInfo);
		
		if(_saveInfo.WordIncorrectList != null)
		{
			_wordIncorrectAnswerIndex = new System.Collections.Generic.List<int>(_saveInfo.WordIncorrectList);
		}
		else
		{
			_wordIncorrectAnswerIndex = new System.Collections.Generic.List<int>();
		}
		_wordIncorrectAnswerIndexSave = new System.Collections.Generic.List<int>();

		// Earlier run time is kept apart so initScore and OnSaveData can add the new session's
		// time to it.
		_totalRunTime = _saveInfo.Run_time;

		_currentRound = _saveInfo.Round;
		RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
		RoundNumberSprite.MakePixelPerfect();

		if(_saveInfo.R3WordInfo != null)
		{
			_round3WordList = new System.Collections.Generic.List<SpeedVocaWordInfo>(_saveInfo.R3WordInfo);
		}

		// These gauge values are statics, so they must be set before the StartTimeGauage and
		// PauseTimeGauage messages below.
		Study_TimeGauage_Manager.fTotalTime 		= _saveInfo.TotalTime;
		Study_TimeGauage_Manager.fNowTime 			= _saveInfo.CurrentTime;	
		Study_TimeGauage_Manager.iLifeCount			= _saveInfo.Life;
		TimeGauge.SendMessage("LifeSpriteChange", _saveInfo.Life);

		TimeGauge.SendMessage("StartTimeGauage");
		TimeGauge.SendMessage("PauseTimeGauage");

		for(int i=0 ; i<_wordList.Count ; i++)
		{
			// The separator is left off at position _dataList.Count - 1, which is the last entry
			// when the saved list has as many words as the server list.
			if(i == _dataList.Count - 1)
			{
				_chapSentCdList += _wordList[i].chap_sent_cd;
			}
			else
			{
				_chapSentCdList += _wordList[i].chap_sent_cd + ",";
			}
		}

		// The counter resumes from the saved remaining count rather than the full word count.
		WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_saveInfo.RemainWordCount);

		Debug.Log("----------------Load Data----------------");

		if(_wordIncorrectAnswerIndex != null)
		{
			foreach(int item in _wordIncorrectAnswerIndex)
			{
				Debug.Log(" incorrect index = " + item);
			}
		}

		Hashtable chapter_info = new Hashtable ();
		chapter_info = _outputData.getObject ("chapter_info", new Hashtable ()) as Hashtable;
		_roundGo = (GameObject)Instantiate(Resources.Load("Prefabs/RoundGo"));
		string chapNum = "1";
		if(MissionYN.Equals("N"))
		{
			chapNum = chapter_info.getObject ("chapter_number", "1").ToString();
		}
		_roundGo.GetComponent<RoundGo>().OnSetLabel (chapNum, chapter_info.getObject ("chapter_name", string.Empty).ToString());
		_roundGo.GetComponent<RoundGo>().OnRoundStart(_currentRound);
	}

	/// <summary>
	/// Raised when the round intro finishes: it makes sure the background music is running, then
	/// presents the next word.
	/// </summary>
	void RoundGoEvent (object sender, System.EventArgs e)
	{
		AudioSource audio = (AudioSource)SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()];
		if(audio != null)
		{
			// If the stored source already holds this background clip, it is replayed at low
			// volume (none while background sound is off); otherwise the clip is started through
			// SoundManager.
			if(Sound.BGM_STU_SVO_01.Attribute().IndexOf(audio.clip.name) != -1)
			{
				audio.Play();
				audio.volume = SoundManager.isBgsound ? 0.05f : 0f;
			}
			else
			{
				SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01, true);
			}
		}
		else
		{
			SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01, true);
		}




		OnStudtyInit();
	}
	
	/// <summary>
	/// Central step after every answer, explosion or round intro. In rounds 1 and 2 it picks the
	/// first unplayed word. When the pass is done, it replays queued wrong words, or resets and
	/// moves to the next round. Round 3 does the same over _round3WordList and ends with scoring.
	/// It does nothing while _isTryagain is set, so a time-out cannot advance play.
	/// </summary>
	void OnStudtyInit()
	{
		_isIncorrectListRemove = false;
		if(_isTryagain)
		{
			return;
		}

		if(_wordList.Count > 0)
		{
			TopLabel.GetComponent<UILabel>().text = string.Empty;

			// If every word is played, this search finds nothing and _curIndex keeps its old
			// value; the branch below then replaces it.
			if((_currentRound == Round.ROUND_1) || (_currentRound == Round.ROUND_2))
			{
				// 해당 round가 끝났는지 체크하자
				// quchk가 false인 첫번째 인덱스를 찾는다
				for(int i=0 ; i<_wordList.Count ; i++)
				{
					if(!_wordList[i].isPlayed)
					{
						_curIndex = i;
						break;
					}
				}

				// 끝까지 다 한거라면
				if(_wordList[_wordList.Count - 1].isPlayed)
				{
					// 틀린 문제가 있다면
					if(_wordIncorrectAnswerIndex.Count > 0)
					{
						// 그 문제의 문제를 가지고 round를 돌리자
						_isIncorrectListRemove = true;
						// Replay order, e.g. queue [2,5]: word 2 is replayed and the queue becomes
						// [5]. If word 2 is missed again it is appended, giving [5,2], so a word
						// repeats until it is answered correctly.
						_curIndex = _wordIncorrectAnswerIndex[0];
						_wordIncorrectAnswerIndexSave = new System.Collections.Generic.List<int>(_wordIncorrectAnswerIndex);
						_wordIncorrectAnswerIndex.RemoveAt(0);
					}
					// 없으면
					else
					{
						// 초기화해서 round 2를 시작하자
						BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
						SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
						GetComponent<SpeedVocaRound1>().OnSoundStop();
						GetComponent<SpeedVocaRound2>().OnSoundStop();

						_curIndex = 0;
						
						_wordIncorrectAnswerIndex = new System.Collections.Generic.List<int>();
						_wordIncorrectAnswerIndexSave = new System.Collections.Generic.List<int>();
						WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_dataList.Count);
						
						// Words keep their bomb state across the reset, so in round 2 a word
						// starts at the level it reached in round 1.
						foreach(SpeedVocaWordInfo info in _wordList)
						{
							info.isPlayed = false;
						}

						// 다음 회차
						if(_currentRound == Round.ROUND_1)
						{
							_currentRound = Round.ROUND_2;
							RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
							RoundNumberSprite.MakePixelPerfect();

						}
						// 3 회차
						else if(_currentRound == Round.ROUND_2)
						{
							// Round 3 uses only words whose bomb reached BOMB_4. The list holds
							// the same objects as _wordList, so flags set in round 3 also show on
							// those entries.
							_round3WordList = new System.Collections.Generic.List<SpeedVocaWordInfo>();
							foreach(SpeedVocaWordInfo info in _wordList)
							{
								if((info.bombState == BombState.BOMB_4))
								{
									_round3WordList.Add(info);
								}
							}
							
							// If no word reached BOMB_4, round 3 is skipped and scoring starts at
							// once.
							if(_round3WordList.Count != 0)
							{
								_currentRound = Round.ROUND_3;
								RoundNumberSprite.spriteName = "icon_mission_num" + ((int)_currentRound).ToString();
								RoundNumberSprite.MakePixelPerfect();
								WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_round3WordList.Count);
							}
							else
							{
								BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
								SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
								GetComponent<SpeedVocaRound1>().OnSoundStop();
								GetComponent<SpeedVocaRound2>().OnSoundStop();
								
								StartCoroutine(initScore());
								
								return;
							}
						}
						
						// Returning here waits for the intro; its RoundGoEvent calls this method
						// again to present the first word of the new round.
						_roundGo.SetActive(true);
						_roundGo.GetComponent<RoundGo>().OnRoundStart(_currentRound);
						return;
					}
				}

				// Marks which word the round component should treat as the answer;
				// OnSelectButtonEvent and OnSaveData clear it again.
				_wordList[_curIndex].isRightAnswer = true;

				if(_currentRound == Round.ROUND_1)
				{
					gameObject.GetComponent<SpeedVocaRound1>().OnInit(_wordList, _wordList[_curIndex]);
				}
				else if(_currentRound == Round.ROUND_2)
				{
					gameObject.GetComponent<SpeedVocaRound2>().OnInit(_wordList, _wordList[_curIndex]);
				}
			}
			else if(_currentRound == Round.ROUND_3)
			{
				// 해당 round가 끝났는지 체크하자
				// quchk가 false인 첫번째 인덱스를 찾는다
				for(int i=0 ; i<_round3WordList.Count ; i++)
				{
					if(!_round3WordList[i].isPlayed)
					{
						_curIndex = i;
						break;
					}
				}
				
				// 끝까지 다 한거라면
				if(_round3WordList[_round3WordList.Count - 1].isPlayed)
				{
					// 틀린 문제가 있다면
					if(_wordIncorrectAnswerIndex.Count > 0)
					{
						// 그 문제의 문제를 가지고 round를 돌리자
						_isIncorrectListRemove = true;
						_curIndex = _wordIncorrectAnswerIndex[0];
						_wordIncorrectAnswerIndexSave = new System.Collections.Generic.List<int>(_wordIncorrectAnswerIndex);
						_wordIncorrectAnswerIndex.RemoveAt(0);
					}
					// 없으면
					else
					{
						// 끝
						BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
						SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
						GetComponent<SpeedVocaRound3>().OnSoundStop();
						
						StartCoroutine(initScore());
						
						return;
					}
				}

				_round3WordList[_curIndex].isRightAnswer = true;
				
				// Round 3 also receives the full word list, but the target is taken from the round
				// 3 list.
				gameObject.GetComponent<SpeedVocaRound3>().OnInit(_wordList, _round3WordList[_curIndex]);
			}

			AudioSource audio = (AudioSource)SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()];
			// Background music is muted for words at BOMB_4 and for all of round 3, and kept low
			// otherwise.
			if((_wordList[_curIndex].bombState == BombState.BOMB_4) || (_currentRound == Round.ROUND_3))
			{
				if((audio != null) && (Sound.BGM_STU_SVO_01.Attribute().IndexOf(audio.clip.name) != -1))
				{
					audio.volume = 0f;
				}
			}
			else
			{
				if(Sound.BGM_STU_SVO_01.Attribute().IndexOf(audio.clip.name) != -1)
				{
					audio.volume = SoundManager.isBgsound ? 0.05f : 0f;
				}
				else
				{
					SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01, true);
				}
			}

			// Tells the gauge manager which sentence is on screen, taken from the list that
			// _curIndex refers to in this round.
			Study_TimeGauage_Manager.ht_label_setting["chap_sent_cd"] = (_currentRound == Round.ROUND_3) ? _round3WordList[_curIndex].chap_sent_cd : _wordList[_curIndex].chap_sent_cd;
		}
		else
		{
			// An empty word list goes straight to scoring.
			StartCoroutine(initScore());
		}
	}

	/// <summary>
	/// Handles an answer choice. The word is marked played whichever way it went. A correct answer
	/// lowers the remaining count and moves on right away. A wrong one only changes the bomb
	/// animation: the penalty and the incorrect-list entry are applied only in
	/// OnBombExplosionSetting.
	/// </summary>
	public void OnSelectButtonEvent(bool isCorrect)
	{
		GetComponent<SpeedVocaRound1>().OnSoundStop();
		GetComponent<SpeedVocaRound2>().OnSoundStop();
		GetComponent<SpeedVocaRound3>().OnSoundStop();

		SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnOnlyCorrectButtonEffect();

		if((_currentRound == Round.ROUND_1) || (_currentRound == Round.ROUND_2))
		{
			_wordList[_curIndex].isPlayed = true;
			_wordList[_curIndex].isRightAnswer = false;
		}
		else
		{
			_round3WordList[_curIndex].isPlayed = true;
			_round3WordList[_curIndex].isRightAnswer = false;
		}

		if(isCorrect)
		{
			// 애니메이션 중지
			// 옳다구리

			SoundManager.PlaySVOSound(Sound.EFF_STU_DT_COR, false);

			BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();

			WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnWordCountDegree();
			
			OnStudtyInit();
		}
		else
		{
			BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnPathMoveEnd();
		}
	}

	/// <summary>
	/// Applies a wrong answer's time penalty by bomb level: 1, 2, 3 or 5 seconds for BOMB_1 to
	/// BOMB_4. It then pauses the gauge and queues _curIndex once. Only rounds 1 and 2 raise the
	/// bomb level, and it stops at BOMB_4.
	/// </summary>
	void OnIncorrectSetting()
	{
		if((_currentRound == Round.ROUND_1) || (_currentRound == Round.ROUND_2))
		{
			// 초시계 음수 처리
			if(_wordList[_curIndex].bombState == BombState.BOMB_1)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f);
			}
			else if(_wordList[_curIndex].bombState == BombState.BOMB_2)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 2f);
			}
			else if(_wordList[_curIndex].bombState == BombState.BOMB_3)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 3f);
			}
			else if(_wordList[_curIndex].bombState == BombState.BOMB_4)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 5f);
			}
			else
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f);
			}
			TimeGauge.SendMessage("PauseTimeGauage");
			
			// 레벨 올림 처리
			if(_wordList[_curIndex].bombState != BombState.BOMB_4)
			{
				_wordList[_curIndex].bombState += 1;
			}
		}
		else
		{
			if(_round3WordList[_curIndex].bombState == BombState.BOMB_1)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f);
			}
			else if(_round3WordList[_curIndex].bombState == BombState.BOMB_2)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 2f);
			}
			else if(_round3WordList[_curIndex].bombState == BombState.BOMB_3)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 3f);
			}
			else if(_round3WordList[_curIndex].bombState == BombState.BOMB_4)
			{
				TimeGauge.SendMessage("MinusTimeGauage", 5f);
			}
			else
			{
				TimeGauge.SendMessage("MinusTimeGauage", 1f);
			}
			TimeGauge.SendMessage("PauseTimeGauage");
			
		}

		// 틀린 word 저장
		// 이미 존재하는 index이면 더 저장할 필요없다.
		bool isExistIndex = false;
		// The duplicate check keeps a word from appearing twice in the queue, for example when it
		// was already queued before the replay.
		foreach (int item in _wordIncorrectAnswerIndex)
		{
			if(item == _curIndex)
			{
				isExistIndex = true;
			}
		}
		if(!isExistIndex)
		{
			_wordIncorrectAnswerIndex.Add(_curIndex);
			//세이브용 리스트 추가
			_wordIncorrectAnswerIndexSave.Add(_curIndex);
		}
	}

	void OnBombExplosion (object sender, System.EventArgs e)
	{
		StartCoroutine(OnBombExplosionSetting());
	}

	/// <summary>
	/// A bomb explosion counts as a wrong answer. The word is marked played and input is disabled.
	/// After a one-second pause OnStudtyInit presents the next word. OnStopAllAction's
	/// StopAllCoroutines can cancel it during that wait.
	/// </summary>
	IEnumerator OnBombExplosionSetting()
	{
		OnIncorrectSetting();

		GetComponent<SpeedVocaRound1>().OnSoundStop();
		GetComponent<SpeedVocaRound2>().OnSoundStop();
		GetComponent<SpeedVocaRound3>().OnSoundStop();

		if((_currentRound == Round.ROUND_1) || (_currentRound == Round.ROUND_2))
		{
			_wordList[_curIndex].isPlayed = true;
			_wordList[_curIndex].isRightAnswer = false;
		}
		else
		{
			_round3WordList[_curIndex].isPlayed = true;
			_round3WordList[_curIndex].isRightAnswer = false;
		}

		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();
		SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);
		yield return new WaitForSeconds(1);

		OnStudtyInit();

	}



	#region vocabulary action

	/// <summary>
	/// The flag is set before the scene reload so that it is passed to the save object when
	/// OnDestroy runs.
	/// </summary>
	void OnClickReplay (object sender, System.EventArgs e)
	{
		_isReplayDontSaveData = true;
		OnStopAllAction();

		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute());
		}
	}

	void OnClickHome (object sender, System.EventArgs e)
	{
		OnStopAllAction();
	}

	void OnClickList (object sender, System.EventArgs e)
	{
		OnStopAllAction();
	}

	/// <summary>
	/// _chapterSentCd is passed under "sentence_code" before the tutorial scene loads.
	/// </summary>
	void OnClickTutorial (object sender, System.EventArgs e)
	{
		ValueManager.getInstance.hashValue["sentence_code"] = _chapterSentCd;

		OnStopAllAction();

		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO_TUT.Attribute());
		}
	}
	/// <summary>
	/// Leaving the pause menu clears the save flag. It restarts the looping bomb sound that
	/// OnClickPause paused, but only if the bomb animation is still running.
	/// </summary>
	void OnClickPauseExit (object sender, System.EventArgs e)
	{
		_runtime.Resume();

		_isSaveData = false;

		if(BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().IsBombPlayState)
		{
			SoundManager.PlaySVOSound(Sound.EFF_SVO_15, true);
		}
	}

	/// <summary>
	/// Pausing arms saving, so leaving the scene from the pause menu keeps the session.
	/// </summary>
	void OnClickPause (object sender, System.EventArgs e)
	{
		_runtime.Pause();

		_isSaveData = true;

		AudioSource audio = (AudioSource)SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()];
		if((audio != null) && (Sound.EFF_SVO_15.Attribute().IndexOf(audio.clip.name) != -1)
		   && audio.isPlaying)
		{
			audio.Pause();
		}
	}

	/// <summary>
	/// The time-out ends play as a failure. _isTryagain blocks OnStudtyInit and makes initScore
	/// send gauge 0 with complete_yn "N". initScore is started after OnStopAllAction, so
	/// StopAllCoroutines does not cancel it.
	/// </summary>
	void TimeGauageOver (object sender, System.EventArgs e)
	{
		Study_TimeGauage_Manager.runLifeTime = 0;

		AudioSource audio = (AudioSource)SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()];
		if((audio != null) && (Sound.BGM_STU_SVO_01.Attribute().IndexOf(audio.clip.name) != -1))
		{
			audio.volume = 0f;
		}

		_isTryagain = true;
		OnStopAllAction();
		StartCoroutine(initScore());
	}

	/// <summary>
	/// Try Again reloads the scene in missions. Otherwise it replays only the current round: flags,
	/// queues and the counter are reset, but bomb levels and the round number stay.
	/// </summary>
	void TryAgain_Replay (object sender, System.EventArgs e)
	{
		_runtime.ReStart();

		_isBGM2PlayState = false;

		if(MissionYN.Equals("Y"))
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute());
		}
		else
		{
			// This must be cleared before OnStudtyInit below, which returns at once while it is
			// set.
			_isTryagain = false;
			OnStopAllAction();
			
			_curIndex = 0;
			_wordIncorrectAnswerIndex = new System.Collections.Generic.List<int>();
			_wordIncorrectAnswerIndexSave = new System.Collections.Generic.List<int>();
			if((_currentRound == Round.ROUND_1) || (_currentRound == Round.ROUND_2))
			{
				foreach(SpeedVocaWordInfo info in _wordList)
				{
					info.isPlayed = false;
					info.isRightAnswer = false;
				}
				
				WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_wordList.Count);
			}
			else
			{
				foreach(SpeedVocaWordInfo info in _round3WordList)
				{
					info.isPlayed = false;
					info.isRightAnswer = false;
				}
				WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_round3WordList.Count);
			}
			
			OnStudtyInit();

		}

	}

	#endregion


	/// <summary>
	/// Serializes the session into the save object for upload. isRightAnswer is cleared on every
	/// word so a restored game has no word already marked. The saved run time is the earlier total
	/// plus the current timer; for example "30" plus "12" gives "42".
	/// </summary>
	void OnSaveData()
	{
		_saveInfo = new SpeedVocaSaveData();
		foreach(SpeedVocaWordInfo item in _wordList)
		{
			item.isRightAnswer = false;
		}
		// The save-copy list is stored, not the live queue, so words already popped for replay
		// since the last copy are kept in the save.
		_saveInfo.WordIncorrectList = _wordIncorrectAnswerIndexSave;

		_saveInfo.RemainWordCount = WordCount.GetComponent<SpeedVocaWordCountGroupManager>().GetRemainWordCount();
		_saveInfo.Run_time = (int.Parse(_totalRunTime) + int.Parse(_runtime.Stop())).ToString();

		_saveInfo.WordInfo = _wordList;
		_saveInfo.Round = _currentRound;

		_saveInfo.TotalTime = Study_TimeGauage_Manager.fTotalTime;
		_saveInfo.CurrentTime = Study_TimeGauage_Manager.fNowTime;
		_saveInfo.Life = Study_TimeGauage_Manager.iLifeCount;

		if(_round3WordList != null)
		{
			foreach(SpeedVocaWordInfo item in _round3WordList)
			{
				item.isRightAnswer = false;
			}
			_saveInfo.R3WordInfo = _round3WordList;
		}

		string jsonDataStr = JsonWriter.Serialize(_saveInfo);

		Hashtable ht = new Hashtable();
		ht.Add("chap_serv_type", "SVO");
		ht.Add ("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
		ht.Add ("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());
		if(MissionYN.Equals("Y"))
		{
			ht["mission_seq"] = mission_seq;
		}
		ht.Add ("json_data", jsonDataStr);

		// Passes the replay flag along with the data.
		_SaveObject.GetComponent<SpeedVocaSaveDataConnect>().OnSaveData(ht, _isReplayDontSaveData);
	}

	/// <summary>
	/// Deletes the server-side resume data through tp4031; the response is not examined.
	/// </summary>
	IEnumerator OnDeleteSaveData()
	{
		// 이어하기 데이터 삭제 
		Hashtable ht_input = new Hashtable();
		ht_input.Add("chap_serv_type", "SVO");
		ht_input.Add ("goods_code", ValueManager.getInstance.hashValue.getObject("goods_code", string.Empty).ToString());
		ht_input.Add ("chapter_code", ValueManager.getInstance.hashValue.getObject("chapter_code", string.Empty).ToString());
		if(MissionYN.Equals("Y"))
		{
			ht_input["mission_seq"] = mission_seq;
		}
		
		WWW www = WWWFactory.create ( "tp4031", ht_input);
		
		WWWRetry retry = new WWWRetry(www, "tp4031", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
	}
	/// <summary>
	/// Handlers for the step-clear score screen used in missions: go to the mission chapter list or
	/// reload this scene.
	/// </summary>
	void StepScoreEnd(object sender, System.EventArgs e)
	{
		CommonFunction.MissionChapterListGo();
	}

	void StepScoreReplay(object sender, System.EventArgs e)
	{
		if(SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute());
		}
	}

	#region Connect

	/// <summary>
	/// Sends the result through tp4028: the sentence codes, word count, total run time and a 0 to
	/// 100 gauge score. On result_yn "Y" a mission shows the step-clear screen and other chapters
	/// show the chapter-clear screen. Otherwise the Try Again panel shows the points lost.
	/// </summary>
	IEnumerator initScore()
	{
		StartCoroutine("StartIndicator");
		Hashtable ht_input = new Hashtable();

		ht_input["goods_code"] = ValueManager.getInstance.hashValue["goods_code"].ToString();
		ht_input["chapter_code"] = ValueManager.getInstance.hashValues["chapter_code"];
		ht_input["chap_sent_cd_list"] = _chapSentCdList;
		if(MissionYN.Equals("Y"))
		{
			ht_input["mission_seq"] = mission_seq;
		}
		ht_input["word_count"] = _dataList.Count.ToString();
		ht_input["run_time"] = (long.Parse(_runtime.Stop()) + long.Parse(_totalRunTime)).ToString();

		// The score combines the gauge fill with lives beyond the first. For example, fill 0.5
		// with 3 lives gives 50/3 + 2*100/3, about 83.3. Zero or negative lives count as 0, and
		// the total is clamped to 0 to 100.
		float fill = TimeGauge.GetComponent<Study_TimeGauage_Manager>().TimeGauage.GetComponent<UISprite>().fillAmount;
		fill = fill * 100 / 3f;
		int life = Study_TimeGauage_Manager.iLifeCount - 1;
		if(life <= 0)
		{
			life = 0;
		}
		float gauge = fill + (life * 100 / 3f);
		if(_isTryagain)
		{
			gauge = 0;
		}

		if(gauge > 100)
		{
			gauge = 100;
		}
		else if(gauge < 0)
		{
			gauge = 0;
		}
		
		ht_input["gauge"] = gauge.ToString();
		
		if(_isTryagain)
		{
			ht_input["complete_yn"] = "N";
		}
		else
		{
			ht_input["complete_yn"] = "Y";
		}
		// 서버에 쏴보자
		WWW www = WWWFactory.create ( "tp4028", ht_input);
		
		WWWRetry retry = new WWWRetry(www, "tp4028", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new System.Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		
		// response code를 체크해서 결과처리를 하도록 하자
		if("0000".Equals(ht_output.getObject("result_code", string.Empty).ToString()))
		{
			// result_yn  체크
			if("Y".Equals(ht_output.getObject("result_yn", string.Empty).ToString()))
			{
				if(MissionYN == "Y") 
				{
					// The score table is static, so it must be filled before SettingData is sent
					// to the step-clear object.
					Hashtable ht = new Hashtable();
					
					GameObject scObj = (GameObject)Instantiate(Resources.Load("Prefabs/StepClear"));
					scObj.transform.localPosition = new Vector3(0f, 0f, 0f);
					scObj.transform.localScale = new Vector3(1f, 1f, 1f);
					
					ht["add_point"] = ht_output.getObject("add_point", string.Empty).ToString();
					ht["plus_point"] = ht_output.getObject("plus_point", "0").ToString();
					ht["score"] = ht_output.getObject("score", "0").ToString();
					ht["high_score"] = ht_output.getObject("high_score", "0").ToString();
					ht["starcount"] = ht_output.getObject("starcount", "0").ToString();
					ht["MissionYN"] = MissionYN;
					if(ht_output["mission_info"] != null)
					{
						ht["mission_info"] = ht_output["mission_info"] as Hashtable;
					}
					GameScore_Multiscreen.ht_Score_Setting = ht;
					scObj.SendMessage("SettingData");
				} 
				else 
				{
					_commonfunction.ChapterClearGo();
				}
			}
			else
			{
				// 실패하였으므로 Try Again
				GameObject TryObj = TimeGauge.GetComponent<Study_TimeGauage_Manager>().TryAgain;
				TryObj.SetActive(true);
				// remove_point is read without a default, so the response must include it when
				// result_yn is not "Y".
				TryObj.GetComponent<Study_TryAgain_Manager>().label.text = "-" + ht_output["remove_point"].ToString();
			}
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}


		StartCoroutine("StopIndicator");
	}

	#endregion


	/// <summary>
	/// Stops all three round sounds, the bomb animation and the answer buttons. StopAllCoroutines
	/// ends every coroutine on this behaviour, including a pending explosion delay or a network
	/// request, and the loading indicator coroutines too.
	/// </summary>
	void OnStopAllAction()
	{
		// 사운드를 정지시키자

		GetComponent<SpeedVocaRound1>().OnSoundStop();
		GetComponent<SpeedVocaRound2>().OnSoundStop();
		GetComponent<SpeedVocaRound3>().OnSoundStop();

		// 폭발하는 모습은 중지
		BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnAnimationStop();

		// 하단 버튼 클릭 못하게 처리

		SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnActiveState(false);

		// 코루틴 종료
		StopAllCoroutines();
	}

	/// <summary>
	/// OK and Cancel call OnPopupOk and OnPopupCancel by name on this object: OK resumes from the
	/// saved JSON and Cancel starts fresh.
	/// </summary>
	void OnShowPopupSaveData(string msg)
	{
		PopupManager.SelectWindow (PopupManager.Hash(
			"Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", "OnPopupOk",
			"Event_Cancel_Target", gameObject,
			"Event_Cancel_Message", "OnPopupCancel",
			"Set_Label", msg
			));
	}

	private void OnPopupOk()
	{
		// Reads the resume JSON from the tp4018 response kept in _outputData, since the server
		// copy was deleted when the popup was shown.
		Hashtable resume_data = _outputData.getObject ("resume_data", new Hashtable ()) as Hashtable;
		OnJsonDataLoad(resume_data.getObject("json_data", string.Empty).ToString());
	}

	private void OnPopupCancel()
	{
		OnWordInfoInit();
	}

	/// <summary>
	/// Started by name through StartCoroutine, so renaming these two methods breaks those calls.
	/// </summary>
	void StartIndicator ()
	{
		LoadingManager.IndicatorStart (LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
			));
	}
	
	void StopIndicator ()
	{
		LoadingManager.IndicatorStop ();
	}




}

/*
 * Drives one sentence battle round over the shared battle room. Awake hooks the slider timeout,
 * resets the round's server values and counts the round, and Start asks the socket layer to sync
 * the start. OnDataSettingAndStartBattle loads the sentence list, hands the current sentence and a
 * neighbouring one to NewSentenceBattleManager, and starts the slider timer. Each solved sentence
 * comes back through OnNextSentenceSetting, which either loads the next sentence or ends the
 * round. FinishOneRound stops the timer, clears the dice and items, and starts SendRoundResult,
 * which posts the score and updates the shared values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



public class SentenceMakingBattle : MonoBehaviour
{   
	public GameObject sentenceManager;
	public GameObject particleCamera;

	private ArrayList _dataList;
	private Hashtable _currentData;
	private Hashtable chapterInfo;
	private Hashtable goodsInfo;
	private Hashtable scoreDataHolder;

	private int currSentenceIndex;

	private static bool isTimeGauageOver;
	/// <summary>
	/// Reset in Awake; FinishTheGame ends the round only while this is false.
	/// </summary>
	public static bool isAllSentenceFinished;

    public GameObject RoundManager;
    public GameObject BattleSliderBar;

    void Awake()
	{
        // The event is static, so OnDestroy removes this handler to keep it from firing on a
        // destroyed component.
        SentenceBattleLeftTimer.OnSliderBarEnd += OnSliderBarEnd;

        Study_TimeGauage_Manager.isItemState = true;
        
        SoundManager.StopLoopingSound();
        SoundManager.PlayBGSound(Sound.BGM_BATTLE_GAME, true);

        // Both shared values start each round at zero.
        BattleSocketManager._room.SetServerValue("BalanceBarValue", 0);
        BattleSocketManager._room.SetServerValue("OneRoundFinishValue", 0);

        BattleSocketManager.battleRoundCount += 1;
        BattleSocketManager.InitRound();

        
        isAllSentenceFinished = false;
    }

	void Start(){
		BattleSocketManager.OnSentenceBattleStartSync();
    }

    public void OnDataSettingAndStartBattle()
    {
        // Expects sentenceDataHolder to be a string-keyed dictionary whose "list" entry is a list
        // of sentence records; the cast throws otherwise.
        _dataList = new ArrayList(((Dictionary<string, object>)BattleSocketManager.sentenceDataHolder)["list"] as IList);
        IDictionary ht = (IDictionary)_dataList[currSentenceIndex];
        _currentData = new Hashtable(ht);
        Hashtable fake = new Hashtable();
        // Index 0 borrows its fake words from sentence 1, and every later index borrows from the
        // previous sentence (the last two branches do the same). The list therefore needs at least
        // two entries, or reading index 1 throws.
        if (currSentenceIndex == 0)
        {
            fake = new Hashtable((IDictionary)_dataList[currSentenceIndex + 1]);
        }
        else if (currSentenceIndex != (_dataList.Count - 1))
        {
            fake = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
        }
        else
        {
            fake = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
        }

        if (_currentData != null)
            sentenceManager.GetComponent<NewSentenceBattleManager>().OnPrepareSentence(_currentData, fake);

        // The timer starts after the sentence has been prepared, and preparing it already casts
        // the dice.
        BattleSliderBar.GetComponent<SentenceBattleLeftTimer>().OnTimerStart();
    }

    public void OnNextSentenceSetting()
    {
        // The index advances before the win check. On a win the round is reported and finished;
        // otherwise the next sentence is loaded if one exists, and nothing happens once the list
        // is used up.
        currSentenceIndex++;

        if (RoundManager.GetComponent<NewSentenceBattleRoundManager>().IsMyWin)
        {
            BattleSocketManager.SentenceFinished();
            FinishOneRound();
        }
        else
        {
            if (_dataList.Count > currSentenceIndex)
            {
                _currentData = new Hashtable((IDictionary)_dataList[currSentenceIndex]);
                Hashtable fake = new Hashtable();
                if (currSentenceIndex == 0)
                {

                    fake = new Hashtable((IDictionary)_dataList[currSentenceIndex + 1]);
                }
                else if (currSentenceIndex != (_dataList.Count - 1))
                {
                    fake = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
                }
                else
                {
                    fake = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
                }

                if (_currentData != null)
                    sentenceManager.GetComponent<NewSentenceBattleManager>().OnPrepareSentence(_currentData, fake);
            }
        }
    }

    /// <summary>
    /// Deactivating and then reactivating the particle camera restarts it, after which Cast is run
    /// on the sentence manager by name.
    /// </summary>
    public void OnPrepareSentenceMK()
    {
        if (particleCamera != null)
        {
            particleCamera.SetActive(false);
        }
        if (particleCamera != null)
        {
            particleCamera.SetActive(true);
        }
        sentenceManager.SendMessage("Cast");
    }

    /// <summary>
    /// Timeout ends the round no matter how many sentences have been solved.
    /// </summary>
    private void OnSliderBarEnd(object sender, EventArgs e)
    {
        BattleSocketManager.SentenceFinished();
        FinishOneRound();
    }

    /// <summary>
    /// Stops input and restores the camera on the SentenceManager object by name, destroys all
    /// dice, then advances to the next sentence. When no sentence is left, it reports and finishes
    /// the round, but only if isAllSentenceFinished is still false.
    /// </summary>
    void FinishTheGame(){

		GameObject smo = GameObject.Find("SentenceManager");
		if(smo != null){
			smo.SendMessage("DisableAllControllers");
			smo.SendMessage("ResetCameraPosition");
        }
		GameObject[] objects = GameObject.FindGameObjectsWithTag("dice");
		foreach(GameObject go in objects){
			if(go != null){
				Destroy(go);
			}
		}

        currSentenceIndex++;

        if (_dataList.Count > currSentenceIndex)
        {
            _currentData = new Hashtable((IDictionary)_dataList[currSentenceIndex]);
            if (_currentData != null)
            {
                Hashtable fake = new Hashtable();
                if (currSentenceIndex == 0)
                {
                    
                    fake = new Hashtable((IDictionary)_dataList[currSentenceIndex + 1]);
                }
                else if (currSentenceIndex != (_dataList.Count - 1))
                {
                    fake = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
                }
                else
                {
                    fake = new Hashtable((IDictionary)_dataList[currSentenceIndex - 1]);
                }

                if (_currentData != null)
                    smo.GetComponent<NewSentenceBattleManager>().OnPrepareSentence(_currentData, fake);
            }

        }
        else if(!isAllSentenceFinished){
			BattleSocketManager.SentenceFinished ();
			FinishOneRound();
		}
	}

    void FinishOneRound()
    {
        // Any exception in these steps is caught and dropped, so the steps after a failing one are
        // skipped without notice.
        try
        {

            BattleSliderBar.GetComponent<SentenceBattleLeftTimer>().OnTimerStop();

            GameObject[] objects = GameObject.FindGameObjectsWithTag("dice");
            foreach (GameObject go in objects)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
            
            Study_TimeGauage_Manager.isItemState = false;

            ItemManager.StopItem(Item.ITEM_BLACK_INK);
            ItemManager.StopItem(Item.ITEM_EARTHQUAKE);

			StartCoroutine("SendRoundResult");
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Posts the room id, round "1" and this player's win count through the retrying request, then
    /// compares battle points by absolute value. Example: mine -120 and rival 100 give 120 - 100 =
    /// 20 &gt; 0, so balanceBarDirection is added to WinRoundCount; a tie or a smaller value adds 1
    /// to OneRoundFinishValue.
    /// </summary>
    IEnumerator SendRoundResult()
    {
        Hashtable ht_input = new Hashtable();

        ht_input["room_id"] = BattleSocketManager._room.RoomId;
        ht_input["round_no"] = "1";
        ht_input["score"] = RoundManager.GetComponent<NewSentenceBattleRoundManager>().MyWinCount;
        
        WWW www = WWWFactory.create("tp4120", ht_input);

        WWWRetry retry = new WWWRetry(www, "tp4120", ht_input);

        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (!String.IsNullOrEmpty(www.error))
        {
            // Thrown after the first yield, so FinishOneRound's try does not catch it; the
            // coroutine stops and no server values are changed.
            throw new Exception(www.error);
        }

        object retObj = BattleSocketManager._room.RPC("GetRivalBattlePoint");

        BattleSocketManager.rivalBattlePoint = retObj.ToString();
        
        int pointDiff = Mathf.Abs(BattleSocketManager.myBattlePoint) - Mathf.Abs(int.Parse(BattleSocketManager.rivalBattlePoint));

        if (pointDiff > 0)
        {
            BattleSocketManager._room.AddServerValue("WinRoundCount", (double)BattleBalanceBar.balanceBarDirection);
        }
        else
        {
            BattleSocketManager._room.AddServerValue("OneRoundFinishValue", 1d);
        }
    }
    
    /// <summary>
    /// Undoes Awake: drops the timeout handler, stops the stored battle music and sets isItemState
    /// back to true, since FinishOneRound sets it to false.
    /// </summary>
    void OnDestroy()
    {
        SentenceBattleLeftTimer.OnSliderBarEnd -= OnSliderBarEnd;

        AudioSource bgmSource = SoundManager.StoredAudioSource[Sound.BGM_BATTLE_GAME.Name()] as AudioSource;

        if (bgmSource != null)
        {
            bgmSource.Stop();
        }

        Study_TimeGauage_Manager.isItemState = true;
    }
}

/*
 * Fetches and shows the final result of a finished battle. Awake reads the rival's member number
 * into targetNo for a rematch and, only if it is not empty, starts initSceneData. That coroutine
 * sends the static room_id, fills the two point labels and plays the win or lose sound. It then
 * hands each player's rank info, tagged with winner state, bingo flag and play type, to
 * MyInfoResult and RivalInfoResult. Each side's weekly medal sprite is picked from its
 * previous-week medal count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

public class BattleResult : MonoBehaviour 
{
    /// <summary>
    /// Static and sent with the result request, so it must be set before this object's Awake runs.
    /// </summary>
    public static string 	room_id;

    public UILabel			txt_BattlePoint;
	public UILabel			txt_LevelPoint;
    public UILabel 			targetNo;
    public GameObject		MyInfoResult;
    public GameObject		RivalInfoResult;
    
    // Use this for initialization
    void Awake()
    {
        // get target member no for Rematch. because const value did not work well. 
        {
	        if (ValueManagerBattle.getInstance != null)
	        {
		        targetNo.text 	= ExtensionMethods.getObject(ValueManagerBattle.Battle_RivalInfo, "member_no", string.Empty).ToString();
	        }
	        
	        // With no rival member number the result is never requested, and the labels and info
	        // panels keep their scene values.
	        if (targetNo.text == string.Empty) return;
        }
        
        // get battle final result.
        BattleFinalResult();
    }

    void OnDestroy()
    {
        SoundManager.StopNoLoopingSound();
    }

    void BattleFinalResult()
    {
        StartCoroutine("initSceneData");
    }

    IEnumerator initSceneData()
    {
        // data
        Hashtable ht_input = new Hashtable();
        ht_input.Add("key", "value");

		ht_input.Add("room_id", room_id);
        WWW www = WWWFactory.create("tp4130", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp4130", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // A network error shows the failure popup, whose OK returns to the battle lobby.
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
            yield break;
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);        
		
        // Only "0000" counts as success. Any other code shows the same failure popup as a network
        // error.
        if (ht_output["result_code"].ToString() == "0000")
        {
            txt_BattlePoint.text = ht_output.getObject("add_point", "0").ToString();			//승리, 패배 포인트
            txt_LevelPoint.text = ht_output.getObject("plus_point", "0").ToString();

            string WinnerState = "N";
			
			string bingo_yn = ht_output.getObject("bingo_yn", "N").ToString();
			string play_type = ht_output.getObject("play_type", "WR2").ToString();

            string my_win = ht_output.getObject("win_yn", "N").ToString();
            string other_win_yn = ht_output.getObject("other_win_yn", "N").ToString();

			// Each side's WinnerState comes only from its own flag, so nothing here forces exactly
			// one winner.
			if (my_win == "Y")
			{
				WinnerState = "Y";
			}
			
            Hashtable htMyRankInfo = (Hashtable)ht_output["my_rank_info"];
            htMyRankInfo["WinnerState"] = WinnerState;				//내 승리 여부
			htMyRankInfo["bingo_yn"] = bingo_yn;	
			htMyRankInfo["play_type"] = play_type;
			
			//내 승리 여부에 따라 UI 다르게.
			if (WinnerState == "Y")
				SoundManager.PlaySound(Sound.EFF_BT_WIN);
			else
				SoundManager.PlaySound(Sound.EFF_BT_LOSE);

			
            MyInfoResult.SendMessage("setData", htMyRankInfo);
            
            // The same variable is reused for the rival: reset to "N", then set from other_win_yn.
            WinnerState = "N";
            
            if (other_win_yn == "Y")
            {
                WinnerState = "Y";
            }
            
            // A missing prev_week_medal counts as 0 medals.
            int myMedalCount = System.Convert.ToInt32(htMyRankInfo.getObject("prev_week_medal", "0").ToString());

            UISprite myMedal = MyInfoResult.transform.FindChild("WeeklyMedal").GetComponent<UISprite>();
            
            OnSettingMedalImage(myMedal, myMedalCount);

            Hashtable htOtherRankInfo = (Hashtable)ht_output["other_rank_info"];
            htOtherRankInfo["WinnerState"] = WinnerState;
			htOtherRankInfo["bingo_yn"] = bingo_yn;
			htOtherRankInfo["play_type"] = play_type;
            RivalInfoResult.SendMessage("setData", htOtherRankInfo);
            
            int rivalMedalCount = System.Convert.ToInt32(htOtherRankInfo.getObject("prev_week_medal", "0").ToString());
            
            UISprite rivalMedal = RivalInfoResult.transform.FindChild("WeeklyMedal").GetComponent<UISprite>();
            
            OnSettingMedalImage(rivalMedal, rivalMedalCount);
        }
        else
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);        
        }
    }

    void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {
            // Both the network error and a bad result code end up here, returning to the battle
            // lobby scene.
            SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), false);
        }
    }

    /// <summary>
    /// Counts 0-1 use small01, 2 uses small02, 3-4 use small03, and 5 or more use small04. Negative
    /// counts also fall to small01.
    /// </summary>
    private void OnSettingMedalImage(UISprite image, int count)
    {
        if(count >= 5)
        {
            image.spriteName = "weeklymedal_small04"; //5
        }
        else if(count >= 3)
        {
            image.spriteName = "weeklymedal_small03"; //3
        }
        else if(count >= 2)
        {
            image.spriteName = "weeklymedal_small02";
        }
        else
        {
            image.spriteName = "weeklymedal_small01"; //0
        }
    }
}

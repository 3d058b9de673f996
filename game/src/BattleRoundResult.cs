/*
 * Shows the result of one battle round. A coroutine takes the round's hashtable, marks each side
 * as winner or not by comparing scores, and writes that into the shared battle info for both
 * players. It hands each player's info to its result panel and, after three seconds, loads the
 * next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattleRoundResult : MonoBehaviour
{
	private Hashtable MemberInfo;
	private Hashtable htRoundResult;
		
	#region unity UI UX
	public UISprite _Round;
	public GameObject MyInfoResult;
	public GameObject RivalInfoResult;

	#endregion

	#region Private Method 
	IEnumerator SetRoundCount(Hashtable ht)
	{
		htRoundResult = ht;
		string RoundCount = htRoundResult.getObject("RoundCount", "1").ToString();
		
		// Both players' info must exist; otherwise the coroutine stops before showing anything or
		// changing scene.
		if(ValueManagerBattle.Battle_MyInfo == null || ValueManagerBattle.Battle_RivalInfo == null)
		{
			yield break;
		}

		// RoundCount 2 gives the sprite title_round2; a missing key falls back to round 1.
		_Round.spriteName = "title_round" + RoundCount;

		string WinnerState = "N";
		// int.Parse throws if a score value is not an integer string.
		int myscore = int.Parse(htRoundResult.getObject("MyScore", "0").ToString());
		int rivalscore = int.Parse(htRoundResult.getObject("RivalScore", "0").ToString());

		if(myscore > rivalscore)
		{
			WinnerState = "Y";
		}
		// Written into the shared hashtable so the panel reads WinnerState and score through
		// setData.
		ValueManagerBattle.Battle_MyInfo["WinnerState"] = WinnerState;
		ValueManagerBattle.Battle_MyInfo["score"] = myscore;

		if(WinnerState=="Y")
		{
			SoundManager.PlaySound(Sound.EFF_BT_WIN_SCRIPT);
		}else{
			SoundManager.PlaySound(Sound.EFF_BT_LOSE_SCRIPT);
		}

		MyInfoResult.SendMessage("setData",ValueManagerBattle.Battle_MyInfo);
		
		// On a tie, such as 3 to 3, both sides stay N, so neither panel shows a win and the lose
		// sound plays.
		WinnerState = "N";
		if(myscore < rivalscore)
		{
			WinnerState = "Y";
		}
		
		ValueManagerBattle.Battle_RivalInfo["WinnerState"] = WinnerState;
		ValueManagerBattle.Battle_RivalInfo["score"] = rivalscore;
		RivalInfoResult.SendMessage("setData",ValueManagerBattle.Battle_RivalInfo);

		yield return new WaitForSeconds(3);
		
		SceneManager.getInstance ().LoadScene (Scene.SC_SM_BAT.Attribute(), true);
	}
	
	#endregion
	
	#region Main Method
	void OnDestroy()
	{
		// Stops a win or lose sound still playing when this object is destroyed.
		SoundManager.StopNoLoopingSound();
	}
	#endregion
}

/*
 * Shows the total medal count from rank_info in a label, skipping the update when given the same
 * hashtable instance as the last call.
 */
using UnityEngine;
using System;
using System.Collections;

public class MissionMedalSetting : MonoBehaviour {

	public	UISprite	WeeklyMedal;
	public	UISprite	DailyMedal;
	public	UILabel		WeeklyLable;
	public	UILabel		DailyLable;
	public	UILabel		MedalCount;

	Hashtable	_htOutData = new Hashtable();

	public void OnDataSetting(Hashtable ht_out)
	{
		if(_htOutData == ht_out)
			return;

		_htOutData = ht_out;

		// 데이터 보정시 이용할 테이블
		Hashtable	ht_list = new Hashtable();
		ArrayList	al_list = ht_out["mission_list"] as ArrayList;
		ht_list			 	= ht_out["rank_info"] as Hashtable;
		
		// A missing total_medal shows 0.
		int medal = Convert.ToInt32(ht_list.getObject("total_medal", "0"));
		
		MedalCount.text				= medal.ToString();
	}
}

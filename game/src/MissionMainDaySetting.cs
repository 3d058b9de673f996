/*
 * Fills a weekly mission screen from one server result. It skips work when given the same
 * hashtable instance as the last call, clears old NumberToImage objects, draws rank and medal
 * totals as sprite numbers, and passes rank_info to the weekly medal component. It then dates each
 * day button and attaches mission entries that match in order.
 */
using UnityEngine;
using System;
using System.Collections;

public class MissionMainDaySetting : MonoBehaviour {

	public GameObject[]	DayButtons;
	public GameObject	RankNumber;
	public GameObject	MedalNumber;
	public GameObject	WeeklyMedal;
	Hashtable			_htOutData = new Hashtable();

	public void OnDataSetting(Hashtable ht_out, DateTime startDate)
	{
		// This is a reference comparison, so a new hashtable with identical content is processed
		// again.
		if(_htOutData == ht_out)
			return;

		_htOutData = ht_out;

		// 데이터 보정시 이용할 테이블
		Hashtable	ht_list = new Hashtable();
		ArrayList	al_list = ht_out["mission_list"] as ArrayList;
		ht_list			 	= ht_out["rank_info"] as Hashtable;

		GameObject[] obj = GameObject.FindGameObjectsWithTag("NumberToImage");
		if (obj != null)
		{
			for (int i = 0; i < obj.Length; ++i) 
			{
				NGUITools.Destroy(obj[i].gameObject);
			}
		}

		var movePointMultiple = RankNumber.GetComponent<CommonNumberToSprite>().NumberToString(ExtensionMethods.getObject(ht_list, "my_rank", 0).ToString(), string.Empty);
		var medalMovePointMultiple = MedalNumber.GetComponent<CommonNumberToSprite>().NumberToString(ExtensionMethods.getObject(ht_list, "total_medal", 0).ToString(), string.Empty);

		// NumberToString returns a value that is scaled by localScale.x and added to the fixed
		// base x of 195 (rank) or 350 (medal).
		RankNumber.transform.localPosition = new Vector3(195 + (movePointMultiple * RankNumber.transform.localScale.x), RankNumber.transform.localPosition.y, RankNumber.transform.localPosition.z);
		MedalNumber.transform.localPosition = new Vector3(350 + (medalMovePointMultiple * MedalNumber.transform.localScale.x), MedalNumber.transform.localPosition.y, MedalNumber.transform.localPosition.z);

		WeeklyMedal.GetComponent<MissionWeekDayMedalSetting>().OnMedalImageSetting( ht_list, startDate );

		int currentIndex = 0;
		Hashtable	dayMission	= new Hashtable();
		for(int nIndex = 0; nIndex < DayButtons.Length; nIndex++)
		{
			// Each button gets startDate minus its weekday plus nIndex plus 1. A Wednesday
			// startDate (3) therefore gives button 0 that week's Monday, while a Sunday startDate
			// gives the following Monday.
			DayButtons[nIndex].GetComponent<MissionWeekDayButtonSetting>().setDate( startDate.AddDays(Convert.ToInt32(DayOfWeek.Sunday) - Convert.ToInt32(startDate.DayOfWeek) + nIndex + 1));
			DayButtons[nIndex].GetComponent<MissionWeekDayButtonSetting>().OnNotMissionSetting();

			// mission_list is walked with a single cursor, and an entry is consumed only when its
			// date matches the current button. The list must therefore be in date order; an entry
			// that matches no button stops all later entries from being shown.
			if(currentIndex < al_list.Count)
			{
				dayMission = al_list[currentIndex] as Hashtable;

				if(DayButtons[nIndex].GetComponent<MissionWeekDayButtonSetting>().isSameDate(dayMission))
				{
					DayButtons[nIndex].GetComponent<MissionWeekDayButtonSetting>().OnDataSetting( dayMission );
					currentIndex++;
				}
			}
		}
	}
}

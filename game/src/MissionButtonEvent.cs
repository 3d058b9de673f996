/*
 * Plays the click sound, then routes the click by targetName as a SendMessage to whichever mission
 * objects currently exist: the mission main screen (exit, tab switches, day arrows), the ranking
 * pager, or the weekly result popup. Each target is looked up independently, and an unmatched name
 * does nothing.
 */
using System;
using UnityEngine;

public class MissionButtonEvent : MonoBehaviour
{
	public string targetName;

	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		GameObject missionMain = GameObject.FindGameObjectWithTag("missionMain");
		GameObject missionRanking = GameObject.FindGameObjectWithTag("MissionRanking");
		GameObject weeklyResultPopup = GameObject.Find("MissionWeeklyRankingResultPopup");
		if (missionMain != null)
		{
			if ("btn_Exit".Equals(this.targetName))
			{
				missionMain.SendMessage("ExitEvent");
			}
			else if ("MissionButton".Equals(this.targetName))
			{
				missionMain.SendMessage("OnMissionMain");
			}
			else if ("MissionRankingButton".Equals(this.targetName))
			{
				missionMain.SendMessage("OnMissionRanking");
			}
			else if ("MissionMedalButton".Equals(this.targetName))
			{
				missionMain.SendMessage("OnMissionMedal");
			}
			else if ("DayLeft".Equals(this.targetName))
			{
				// true marks the left arrow and false the right.
				missionMain.SendMessage("OnLeftRightDayButton", true);
			}
			else if ("DayRight".Equals(this.targetName))
			{
				missionMain.SendMessage("OnLeftRightDayButton", false);
			}
		}
		if (missionRanking != null)
		{
			if ("btn_Prev".Equals(this.targetName))
			{
				missionRanking.SendMessage("PrevPaging");
			}
			else if ("btn_Next".Equals(this.targetName))
			{
				missionRanking.SendMessage("NextPaging");
			}
		}
		if (weeklyResultPopup != null && "WeeklyExit".Equals(this.targetName))
		{
			weeklyResultPopup.SendMessage("OnExitPopup");
		}
	}
}

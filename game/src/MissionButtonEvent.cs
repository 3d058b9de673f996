using System;
using UnityEngine;

public class MissionButtonEvent : MonoBehaviour
{
	public string targetName;

	/// <summary>
	/// Each targetName is routed to the one screen that handles it; screens not open are skipped,
	/// and unknown names do nothing beyond the click sound.
	/// </summary>
	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		GameObject gameObject = GameObject.FindGameObjectWithTag("missionMain");
		GameObject gameObject2 = GameObject.FindGameObjectWithTag("MissionRanking");
		GameObject gameObject3 = GameObject.Find("MissionWeeklyRankingResultPopup");
		if (gameObject != null)
		{
			if ("btn_Exit".Equals(this.targetName))
			{
				gameObject.SendMessage("ExitEvent");
			}
			else if ("MissionButton".Equals(this.targetName))
			{
				gameObject.SendMessage("OnMissionMain");
			}
			else if ("MissionRankingButton".Equals(this.targetName))
			{
				gameObject.SendMessage("OnMissionRanking");
			}
			else if ("MissionMedalButton".Equals(this.targetName))
			{
				gameObject.SendMessage("OnMissionMedal");
			}
			else if ("DayLeft".Equals(this.targetName))
			{
				// true for the left button, false for the right.
				gameObject.SendMessage("OnLeftRightDayButton", true);
			}
			else if ("DayRight".Equals(this.targetName))
			{
				gameObject.SendMessage("OnLeftRightDayButton", false);
			}
		}
		if (gameObject2 != null)
		{
			if ("btn_Prev".Equals(this.targetName))
			{
				gameObject2.SendMessage("PrevPaging");
			}
			else if ("btn_Next".Equals(this.targetName))
			{
				gameObject2.SendMessage("NextPaging");
			}
		}
		if (gameObject3 != null && "WeeklyExit".Equals(this.targetName))
		{
			gameObject3.SendMessage("OnExitPopup");
		}
	}
}

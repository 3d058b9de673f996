using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The mission-clear reward popup (Prefabs/MissionClear): shows the cleared missions one after another
/// (a day's all-clear with its medal), marks each all-clear medal as shown, and raises
/// MissionRewardEnd when the last one is closed.
/// </summary>
public class MissionReward : MonoBehaviour
{
	public static event EventHandler MissionRewardEnd;

	public UILabel missionName;
	public UILabel rewardPoint;
	public UISprite medal;

	IList missions = new ArrayList();
	int index;

	/// <summary>The rewards the chapter clear stored for this screen, shown once.</summary>
	void MissionClearReward()
	{
		IList stored = MissionChapterClear.missionClearLst ?? new ArrayList();
		MissionChapterClear.missionClearLst = null;
		MissionClearReward(stored);
	}

	void MissionClearReward(IList list)
	{
		missions = list;
		index = 0;
		ShowCurrent();
	}

	void ShowCurrent()
	{
		if (index >= missions.Count)
		{
			if (MissionRewardEnd != null)
				MissionRewardEnd(this, EventArgs.Empty);
			Destroy(gameObject);
			return;
		}
		IDictionary mission = missions[index] as IDictionary;
		missionName.text = mission.get("mission_name", string.Empty);
		rewardPoint.text = mission.get("reward_point", mission.get("reward_stnd", string.Empty));
		medal.gameObject.SetActive(mission.Contains("attend_medal"));
		medal.spriteName = "dailymedal_small0" + mission.get("attend_medal", "1");
		string shownKey = mission.get("misssionClearKey", string.Empty);
		if (shownKey != string.Empty)
			PlayerPrefs.SetString(shownKey, "Y");
	}

	/// <summary>The popup's OK button.</summary>
	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		index++;
		ShowCurrent();
	}
}

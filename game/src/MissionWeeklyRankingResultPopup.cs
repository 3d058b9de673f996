using System.Collections;
using UnityEngine;

/// <summary>
/// Last week's mission result, shown once a week over the mission screen: the rank and the medals
/// of the week before, from prev_medal_info in the tp1200 answer. WeeklyExit hides it again.
/// </summary>
public class MissionWeeklyRankingResultPopup : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel medalLabel;

	public void OnDataSetting(Hashtable data)
	{
		Hashtable prev = data.getObject("prev_medal_info", new Hashtable()) as Hashtable ?? new Hashtable();
		rankLabel.text = prev.getObject("my_rank", "-").ToString();
		medalLabel.text = prev.getObject("week_medal", "0").ToString();
	}

	void OnExitPopup()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Shows a chapter clear result passed in as a Hashtable, playing a sound and laying out the reward
 * point. When "mission_pass_yn" is "Y", it stores the mission name and reward in the static
 * missionClearLst and swaps the next and list buttons for OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionChapterClear : MonoBehaviour
{
	public GameObject PassMark;

	public GameObject point;

	public GameObject btnNext;

	public GameObject btnList;

	public GameObject btnOK;

	/// <summary>
	/// Replaced with a new one-entry list on each passed mission; it stays as it was otherwise.
	/// </summary>
	public static IList missionClearLst;

	private Hashtable hashResult;

	private CommonFunction _commonFunction = new CommonFunction();

	private void Awake()
	{
		this.btnOK.SetActive(false);
	}

	private void setMissionChapterClear(Hashtable ht)
	{
		this.hashResult = ht;
		SoundManager.PlaySound(Sound.EFF_MIS_POT);
		if (ht.getObject("mission_pass_yn", "N").ToString().Equals("Y"))
		{
			Hashtable hashtable = new Hashtable();
			hashtable["reward_point"] = ht.getObject("mission_reward_point", string.Empty).ToString();
			hashtable["mission_name"] = ht.getObject("mission_name", string.Empty).ToString();
			MissionChapterClear.missionClearLst = new List<IDictionary>();
			MissionChapterClear.missionClearLst.Add(hashtable);
			this.btnNext.SetActive(false);
			this.btnList.SetActive(false);
			this.btnOK.SetActive(true);
		}
		this.setPoint();
	}

	private void setPoint()
	{
		float num = this.point.GetComponent<CommonNumberToSprite>().NumberToString(this.hashResult.getObject("chap_reward_point", "0").ToString(), string.Empty);
		// The value NumberToString returns, divided by four, becomes the point's x position; a
		// return of 40 places it at 10.
		num /= 4f;
		this.point.transform.localPosition = new Vector3(num, this.point.transform.localPosition.y, this.point.transform.localPosition.z);
	}
}

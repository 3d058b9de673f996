using System.Collections;
using UnityEngine;

/// <summary>
/// The day's missions (scene MissionList, opened from a day of the week): asks for the missions of
/// ValueManager's OnMissionDate and hands the answer to the grid's MissionListItemFactory, which builds
/// the mission and chapter rows; first the reward of a mission just passed. ExitEvent returns to the week.
/// </summary>
public class MissionList : MonoBehaviour
{
	public GameObject Grid;

	IEnumerator Start()
	{
		// A mission passed in its study: its reward, which the mission chapter result stored.
		if (MissionChapterClear.missionClearLst != null)
			new CommonFunction().PopupResultCheck("MissionClear");
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
		Hashtable args = new Hashtable();
		args.Add("mission_date", ValueManager.getInstance.OnMissionDate);
		WWW www = WWWFactory.create("tp1210", args);
		WWWRetry retry = new WWWRetry(www, "tp1210", args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		LoadingManager.IndicatorStop();

		Hashtable ht_output = string.IsNullOrEmpty(www.error) ? JSonUtils.JSONStringToHashtable(www.text) : null;
		if (ht_output == null || !"0000".Equals(ht_output.get("result_code", string.Empty)))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "ExitEvent", gameObject);
			yield break;
		}
		Grid.SendMessage("Create", ht_output);
	}

	void ExitEvent()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(Scene.SC_MISSION.Attribute(), true);
	}
}

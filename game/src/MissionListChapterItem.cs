using System.Collections;
using UnityEngine;

/// <summary>
/// One chapter row of the mission list (Prefabs/ChapterItem): its name and study kind, its passed
/// sentences of all and its pass mark. The chapters of a mission not in play are locked; a click on
/// another opens its sentences (MissionChapterList) for its mission.
/// </summary>
public class MissionListChapterItem : MonoBehaviour
{
	public UILabel ChapterName;
	public UILabel StudyKind;
	public UILabel SentenceCount;
	public GameObject PassMark;
	public GameObject Lock;

	IDictionary _data;

	void SetDataForView(IDictionary data)
	{
		_data = data;
		ChapterName.text = data.get("chapter_name", string.Empty);
		StudyKind.text = new CommonFunction().SelStudyKindName(data.get("study_kind", string.Empty));
		SentenceCount.text = data.get("complete_sent_count", "0") + "/" + data.get("sent_count", "0");
		PassMark.SetActive(data.get("pass_yn", "N") == "Y");
		bool inPlay = data.get("mission_play_yn", "N") == "Y";
		Lock.SetActive(!inPlay);
		GetComponent<BoxCollider>().enabled = inPlay;
	}

	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		Hashtable values = ValueManager.getInstance.hashValue;
		foreach (string key in new[] { "mission_seq", "goods_code", "goods_name", "chapter_code", "study_kind" })
			values[key] = _data.get(key, string.Empty);
		CommonFunction.MissionListGo();
	}
}

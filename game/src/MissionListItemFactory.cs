/*
 * Builds a scrolling mission list from server data. Create adds a MissionInfoItem for each
 * mission, followed by a ChapterItem for each of its chapters, copies mission fields into every
 * chapter dictionary, and notes the first playable, unfinished chapter. It then queues a
 * mission-clear popup for today's medal info, enlarges the last chapter's collider, lays out the
 * grid and scrolls to the noted chapter.
 */
using System.Collections;
using System.Collections.Generic;
public class MissionListItemFactory : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Dictionaries handed to the MissionClear popup; the list is rebuilt on every Create call and
    /// filled only by AddMissionClearPopupData.
    /// </summary>
    private IList _missionClearPopupList;

    public MissionListItemFactory()
    {
    }

    private void Create(Hashtable data)
    {
        _missionClearPopupList = new List<IDictionary>();
        int chapterIndex = 0;
        // A value of -1 means no chapter to scroll to has been found.
        int playIndex = -1;
        // mission_list must be present: a missing list yields null, and the foreach then throws;
        // chap_list below has the same rule.
        IList missionList = data.get<IList>("mission_list", null);
        foreach(IDictionary mission in missionList) {
            UnityEngine.GameObject gameObject = NGUITools.AddChild(this.gameObject, UnityEngine.Resources.Load("Prefabs/MissionInfoItem") as UnityEngine.GameObject);
            gameObject.SendMessage("SetDataForView", mission);
            gameObject.transform.parent = this.transform;
            gameObject.transform.localPosition = UnityEngine.Vector3.zero;
            gameObject.transform.localScale = UnityEngine.Vector3.one;
            IList chapterList = mission.get<IList>("chap_list", null);
            foreach(IDictionary chapter in chapterList) {
                UnityEngine.GameObject chapterItem = NGUITools.AddChild(this.gameObject, UnityEngine.Resources.Load("Prefabs/ChapterItem") as UnityEngine.GameObject);
                // Each chapter item gets only its own dictionary, so the mission fields it needs
                // are copied into it.
                chapter.Add("mission_seq", mission.get("mission_seq", "0"));
                chapter.Add("goods_code", mission.get("goods_code", "0"));
                chapter.Add("goods_version", mission.get("goods_version", "1"));
                chapter.Add("goods_name", mission.get("goods_name", string.Empty));
                chapter.Add("mission_play_yn", mission.get("mission_play_yn", "N"));
                chapterItem.SendMessage("SetDataForView", chapter);
                chapterItem.transform.parent = this.transform;
                chapterItem.transform.localPosition = UnityEngine.Vector3.zero;
                chapterItem.transform.localScale = UnityEngine.Vector3.one;
                // Numbering runs across all missions; e.g. missions with 2 and 3 chapters give
                // chapterItem0 to chapterItem4. The lookups below find items by these names.
                chapterItem.name = "chapterItem" + chapterIndex.ToString();
                // The first chapter whose mission_play_yn is Y and whose complete_sent_count is
                // below sent_count becomes the scroll target; e.g. sent 3 and completed 1
                // qualifies.
                if (playIndex < 0 && chapter.get("mission_play_yn", "N") == "Y" && int.Parse(chapter.get("complete_sent_count", "0")) < int.Parse(chapter.get("sent_count", "0"))) {
                    playIndex = chapterIndex;
                }
                chapterIndex++;
            }
        }
        IDictionary medalInfo = data.get<IDictionary>("medal_info", null);
        if (medalInfo != null) {
            this.AddMissionClearPopupData(medalInfo);
        }
        this.CreateMissionClearPopup();
        // Needs at least one chapter: with none, chapterIndex is 0, the name becomes
        // chapterItem-1, and FindChild finds nothing.
        UnityEngine.BoxCollider component = this.transform.FindChild("chapterItem" + (chapterIndex - 1).ToString()).GetComponent<UnityEngine.BoxCollider>();
        component.center = new UnityEngine.Vector3(component.center.x, -135f, component.center.z);
        component.size = new UnityEngine.Vector3(component.size.x, 470f, component.size.z);
        // Reposition must run first, because the localPosition reads below depend on the grid
        // layout.
        this.transform.GetComponent<UIGrid>().Reposition();
        UIScrollBar scrollBar = this.transform.parent.parent.FindChild("Scroll Bar").GetComponent<UIScrollBar>();
        // Scrolls only when the target is not the first chapter and the bar is smaller than 1,
        // that is, when the content is taller than the view.
        if (playIndex > 0 && (double)scrollBar.barSize < 1.0) {
            // Clamps the target so the list never scrolls past its end; e.g. last item at -1000
            // gives minY -640, and a target of -800 becomes -640.
            float minY = this.transform.FindChild("chapterItem" + (chapterIndex - 1).ToString()).localPosition.y + 360f;
            float targetY = this.transform.FindChild("chapterItem" + playIndex.ToString()).localPosition.y;
            if (minY > targetY) {
                targetY = minY;
            }
            // Raises the list by |targetY| - 36 over 0.5 s in local space; e.g. targetY -640 moves
            // it up 604.
            iTween.MoveTo(this.gameObject, iTween.Hash(new object[]
			{
				"x",
				this.transform.localPosition.x,
				"y",
				this.transform.localPosition.y + UnityEngine.Mathf.Abs(targetY) - 36f,
				"z",
				this.transform.localPosition.z,
				"easeType",
				iTween.EaseType.easeInOutBack,
				"time",
				0.5f,
				"isLocal",
				true
			}));
        }
    }

    private void AddMissionClearPopupData(IDictionary data)
    {
        // The key combines medal, member number and mission date. Data is queued only when
        // PlayerPrefs has no entry for this key and the mission date equals today's yyyyMMdd.
        string text = "missionAllClear_" + data.get("attend_medal", "1") + "_" + ValueManager.getInstance.MemberNo + "_" + ValueManager.getInstance.OnMissionDate;
        if (!UnityEngine.PlayerPrefs.HasKey(text) && System.DateTime.Now.ToString("yyyyMMdd") == ValueManager.getInstance.OnMissionDate) {
            data.Add("reward_stnd", "4");
            data.Add("misssionClearKey", text);
            this._missionClearPopupList.Add(data);
        }
    }

    private void CreateMissionClearPopup()
    {
        if (this._missionClearPopupList.Count > 0) {
            // A single popup receives the whole queued list.
            UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/MissionClear")) as UnityEngine.GameObject;
            gameObject.SendMessage("MissionClearReward", this._missionClearPopupList);
            gameObject.transform.localPosition = UnityEngine.Vector3.zero;
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu (object "Main" of the Main scene). Once after each login it shows the notices and
/// missions not yet seen, one after another (each popup sends ShowNextNoticeWindow when it closes),
/// and the event banners; its buttons open the other screens. The battle button is drawn usable while
/// the battle channel is open, and leads on only then. Reaching it marks the session as after login
/// (LOGIN_BEFORE_AFTER "Y", which Login sets back to "N"): the options screen then offers the MY tab
/// and logout, and its exit returns here.
/// </summary>
public class Main : MonoBehaviour
{
	public GameObject BattleBtn;

	static readonly Dictionary<string, Scene> menu = new Dictionary<string, Scene> {
		{ "LibraryBtn", Scene.SC_LIB_MAIN }, { "MissionBtn", Scene.SC_MISSION }, { "RankingBtn", Scene.SC_RANKING },
		{ "MessageBtn", Scene.SC_MSG }, { "FriendBtn", Scene.SC_FRIEND }, { "ShopBtn", Scene.SC_SHOP_GATE },
		{ "BattleBtn", Scene.SC_BT_LOBBY }, { "OptionBtn", Scene.SC_MY_OPT } };

	Queue<Hashtable> popups = new Queue<Hashtable>();

	void Start()
	{
		PlayerPrefs.SetString("LOGIN_BEFORE_AFTER", "Y");
		UIButton battle = BattleBtn.GetComponent<UIButton>();
		if (BattleSocketManager.IsChannelOpened)
			battle.EnableButtonSprite();
		else
			battle.DisableButtonSprite();

		if (PlayerPrefs.GetString("MAIN_NOTICE").Equals("YES"))
			Unseen(ValueManager.getInstance.noticeValues, "MAIN_NOTICE_ARTICLE_SEQ", "article_seq");
		if (PlayerPrefs.GetString("MAIN_MISSION").Equals("YES"))
			Unseen(ValueManager.getInstance.missionValues, "MAIN_MISSION_ARTICLE_SEQ", "mission_seq");
		PlayerPrefs.SetString("MAIN_NOTICE", "NO");
		PlayerPrefs.SetString("MAIN_MISSION", "NO");

		if (PlayerPrefs.GetString("MAIN_EVENT").Equals("YES"))
		{
			PlayerPrefs.SetString("MAIN_EVENT", "NO");
			float depth = -10;
			foreach (Hashtable ht in ValueManager.getInstance.afterEvent)
			{
				if (string.IsNullOrEmpty(ht.getObject("popup_image", string.Empty).ToString()))
					continue;
				PopupManager.EventWindow(PopupManager.Hash("Controller_Name", "Prefabs/EventWindowController",
					"Event_Window_ID", System.DateTime.Now.ToString("yyyyMMdd"), "depth", depth++,
					"popup_seq", ht.getObject("popup_seq", "0").ToString(),
					"popup_image", ht.getObject("popup_image", string.Empty).ToString(),
					"popup_url", ht.getObject("popup_url", string.Empty).ToString()));
			}
		}
		ShowNextNoticeWindow();
	}

	/// <summary>Queues the entries whose "/member_seq/" mark the popup has not yet stored.</summary>
	void Unseen(ArrayList list, string seenKey, string seqKey)
	{
		string seen = PlayerPrefs.GetString(seenKey);
		foreach (Hashtable ht in list)
			if (seen.IndexOf("/" + ValueManager.getInstance.MemberNo + "_" + ht.getObject(seqKey, "0") + "/") == -1)
				popups.Enqueue(ht);
	}

	void ShowNextNoticeWindow()
	{
		if (popups.Count > 0)
			PopupManager.MissionWindow(PopupManager.Hash("Controller_Name", "Prefabs/NoticeWindowControllerNew", "data", popups.Dequeue()));
	}

	/// <summary>The menu buttons send their own object; its name says the screen.</summary>
	void OnMenu(GameObject button)
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if (button == BattleBtn && !BattleSocketManager.IsChannelOpened)
			return;
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(menu[button.name].Attribute(), true);
	}
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu (object "Main" of the Main scene). Once after each login it shows the notices and
/// missions not yet seen, one after another (each popup sends ShowNextNoticeWindow when it closes),
/// and the event banners; then a member who has not yet written today's message is asked for it
/// (IS_TODAY_MESSAGE), and once that popup is gone (MAIN_TODAY_MESSAGE "YES") last week's ranking
/// shows, unless its close put it off until a time still to come (IS_LAST_WEEK_RANKING). Its buttons
/// open the other screens; a guest gets the join prompt for the members' screens and the payment
/// prompt for the shop. The battle button is drawn usable while the battle channel is open, and leads
/// on only then. Reaching it marks the session as after login (LOGIN_BEFORE_AFTER "Y", which Login
/// sets back to "N"): the options screen then offers the MY tab and logout, and its exit returns here.
/// </summary>
public class Main : MonoBehaviour
{
	public GameObject BattleBtn;
	public GameObject TodayMessage;
	public GameObject LastWeekRanking;

	static readonly string[] membersOnly = { "MessageBtn", "FriendBtn", "BattleBtn" };

	static readonly Dictionary<string, Scene> menu = new Dictionary<string, Scene> {
		{ "LibraryBtn", Scene.SC_LIB_MAIN }, { "MissionBtn", Scene.SC_MISSION }, { "RankingBtn", Scene.SC_RANKING },
		{ "MessageBtn", Scene.SC_MSG }, { "FriendBtn", Scene.SC_FRIEND }, { "ShopBtn", Scene.SC_SHOP_GATE },
		{ "BattleBtn", Scene.SC_BT_LOBBY }, { "OptionBtn", Scene.SC_MY_OPT } };

	Queue<Hashtable> popups = new Queue<Hashtable>();

	bool afterLogin, todayMessage;

	void Start()
	{
		afterLogin = PlayerPrefs.GetString("MAIN_NOTICE").Equals("YES");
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
		{
			PopupManager.MissionWindow(PopupManager.Hash("Controller_Name", "Prefabs/NoticeWindowControllerNew", "data", popups.Dequeue()));
			return;
		}
		if (afterLogin && !PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest")
			&& (PlayerPrefs.GetString("IS_TODAY_MESSAGE") == string.Empty || PlayerPrefs.GetString("IS_TODAY_MESSAGE").Equals("YES")))
		{
			PlayerPrefs.SetString("MAIN_TODAY_MESSAGE", "NO");
			todayMessage = true;
			Instantiate(TodayMessage);
		}
		else
			ShowLastWeekRanking();
		afterLogin = false;
	}

	void Update()
	{
		if (todayMessage && PlayerPrefs.GetString("MAIN_TODAY_MESSAGE").Equals("YES"))
		{
			todayMessage = false;
			ShowLastWeekRanking();
		}
	}

	void ShowLastWeekRanking()
	{
		if (!PlayerPrefs.GetString("MAIN_LAST_WEEK_RANKING").Equals("YES"))
			return;
		PlayerPrefs.SetString("MAIN_LAST_WEEK_RANKING", "NO");
		string until = PlayerPrefs.GetString("IS_LAST_WEEK_RANKING");
		if (until == string.Empty || System.DateTime.ParseExact(until, "yyyyMMddHHmmss", null) <= System.DateTime.Now)
			LastWeekRanking.SetActive(true);
	}

	/// <summary>The menu buttons send their own object; its name says the screen.</summary>
	void OnMenu(GameObject button)
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if (PlayerPrefs.GetString("LOGIN_TYPE").Equals("guest"))
		{
			if (button.name == "ShopBtn")
			{
				PopupManager.SelectWindowWithPayment(true);
				return;
			}
			if (System.Array.IndexOf(membersOnly, button.name) >= 0)
			{
				PopupManager.SelectWindowWithJoin("MAIN_GUEST_MSG_FREE_MEMBER_REGIST");
				return;
			}
		}
		if (button == BattleBtn && !BattleSocketManager.IsChannelOpened)
			return;
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(menu[button.name].Attribute(), true);
	}
}

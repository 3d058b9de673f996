/*
 * Sets up Main's popups: the today's-message prefab, the last-week ranking window and its row
 * prefabs. Both row prefabs go through RankingRow; only the flag differs, true for the player's
 * own row. LastWeekRanking builds the whole ranking window, wires its tabs, grid and two subject
 * menus, then returns it hidden. SubjectMenu makes each subject a radio button in one group, and
 * Digits hands a number's key, sprite and digit prefab to VocaSettingNumber.
 */
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Main's popups: today's message (tag today_msg_controller; the MY tab opens it too), and last
		/// week's ranking, hidden content of the Main scene that loads itself when Main shows it (tag
		/// last_ranking_controller): the world, campus and battle tabs, the subject menus, and the rows.
		/// </summary>
		static partial void MainPopups()
		{
			Engine.Prefabs["Prefabs/TodayMessage"] = root =>
			{
				root.tag = "today_msg_controller";
				// Every child button's receiver gets its own object name as targetName.
				TodayMessageController today = Add(root, typeof(TodayMessageController)).GetComponent<TodayMessageController>();
				today.grayLayer = Child(root, "GrayLayer", typeof(UITexture), typeof(BoxCollider));
				today.panel = Child(root, "Panel");
				today.msgInput = Child(today.panel, "MsgInput", typeof(UIInput), typeof(BoxCollider)).GetComponent<UIInput>();
				foreach (string name in new[] { "MSG_X_BTN", "MSG_OK_BTN", "MSG_C_BTN" })
					Child(today.panel, name, typeof(BoxCollider), typeof(TodayMessageClickEventReceiver)).GetComponent<TodayMessageClickEventReceiver>().targetName = name;
			};
			// false marks other players' rows and true marks the player's own row.
			Engine.Prefabs["Prefabs/LastWeekRankingItem"] = row => RankingRow(row, false);
			Engine.Prefabs["Prefabs/MyLastWeekRankingItem"] = row => RankingRow(row, true);
		}

		static GameObject LastWeekRanking()
		{
			GameObject root = Obj("LastWeekRanking", "last_ranking_controller", typeof(LastWeekRankingController));
			LastWeekRankingController ranking = root.GetComponent<LastWeekRankingController>();
			ranking.grayLayer = Child(root, "GrayLayer", typeof(UITexture));
			GameObject main = Child(root, "MainWindow");
			Child(main, "MainTitle", typeof(UISprite));
			Child(main, "NODATA").SetActive(false);
			// The scroll panel's UIPanel is stored, and its gameObject is the parent of the row
			// grid.
			ranking.scrollPanel = Child(main, "ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel)).GetComponent<UIPanel>();
			LastWeekRankingUIGridInitialization rows = Child(ranking.scrollPanel.gameObject, "Grid", typeof(UIGrid), typeof(LastWeekRankingUIGridInitialization)).GetComponent<LastWeekRankingUIGridInitialization>();
			// One loaded prefab fills the grid's normal and battle row slots and the controller's
			// prefs; the player's own row uses a second prefab for both slots.
			rows.itemPrefabs = rows.itemBattlePrefabs = ranking.prefs = (GameObject)Resources.Load("Prefabs/LastWeekRankingItem");
			rows.myItemPrefabs = rows.myItemBattlePrefabs = (GameObject)Resources.Load("Prefabs/MyLastWeekRankingItem");
			UISprite[] tabs = new UISprite[3];
			string[] names = { "ALL_BTN", "ACADEMY_BTN", "BATTLE_BTN", "SELECT_BTN", "OK_BTN", "CLOSE_BTN" };
			// All six buttons send their own name. Only the first three (ALL, ACADEMY, BATTLE) are
			// tabs whose Background sprites are kept, in order, for world, campus and battle.
			for (int i = 0; i < names.Length; i++)
			{
				GameObject button = Child(main, names[i], typeof(BoxCollider), typeof(LastWeekRankingClickEventReceiver));
				button.GetComponent<LastWeekRankingClickEventReceiver>().targetName = names[i];
				if (i < tabs.Length) tabs[i] = Child(button, "Background", typeof(UISprite)).GetComponent<UISprite>();
			}
			ranking.worldBtnSprite = tabs[0];
			ranking.campusBtnSprite = tabs[1];
			ranking.battleBtnSprite = tabs[2];
			// This button is named SelectBtn but sends SELECT_HIDE_BTN, which differs from its
			// name.
			Child(Child(root, "MenuPanel"), "SelectBtn", typeof(BoxCollider), typeof(LastWeekRankingClickEventReceiver)).GetComponent<LastWeekRankingClickEventReceiver>().targetName = "SELECT_HIDE_BTN";
			// The normal menu lists seven subjects, while the battle menu lists three with WR2 in
			// place of WR.
			ranking.RadioRoot = SubjectMenu(Child(root, "SelectBox"), "RadioRoot", "ALL", "VO", "WR", "SP", "LI", "DI", "V2");
			ranking.RadioRoot_battle = SubjectMenu(Child(root, "SelectBox_Battle"), "RadioRoot_battle", "ALL", "VO", "WR2");
			// The window is built hidden.
			root.SetActive(false);
			return root;
		}

		/// <summary>A subject menu: one radio button per subject, named Checkbox_X, sending Check_X.</summary>
		static GameObject SubjectMenu(GameObject box, string rootName, params string[] subjects)
		{
			Child(box, "MenuBG");
			Child(box, "RadioLines");
			GameObject radio = Child(box, rootName);
			foreach (string subject in subjects)
			{
				GameObject c = Checkbox(radio, "Checkbox_" + subject, typeof(LastWeekMenuClickEventReceiver));
				// Every checkbox points radioButtonRoot at the same parent, so NGUI treats them as
				// one radio group where checking one unchecks the others.
				c.GetComponent<UICheckbox>().radioButtonRoot = radio.transform;
				c.GetComponent<LastWeekMenuClickEventReceiver>().targetName = "Check_" + subject;
			}
			return radio;
		}

		/// <summary>A number under the key drawn in digit sprites, one per character (VocaSettingNumber's LoadNumber).</summary>
		static GameObject Digits(GameObject number, string key, string sprite)
		{
			VocaSettingNumber digits = Add(number, typeof(VocaSettingNumber)).GetComponent<VocaSettingNumber>();
			digits.key_name = key;
			digits.sprite_name = sprite;
			// The digit sprites are built from Prefabs/RankingNumber, loaded through
			// Resources.Load.
			digits.pref = (GameObject)Resources.Load("Prefabs/RankingNumber");
			return number;
		}
	}
}

using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The weekly ranking screen: the controller (found by name by the click receivers), the objects
		/// it finds as it wakes, the world, campus and battle tabs (TypeManager hides the world tab where the
		/// academy has no world ranking), the countdown, the scroll panel (tag scroll_panel) whose grid builds
		/// the rows, the close button, and the subject menus (MenuBtn shows them): one for the study
		/// rankings, one for battle.
		/// </summary>
		static partial void Ranking()
		{
			Engine.Scenes["Ranking"] = () =>
			{
				GameObject root = Obj("WeekRankingController", null, typeof(WeekRankingController), typeof(TypeManager));
				WeekRankingController ranking = root.GetComponent<WeekRankingController>();
				TypeManager type = root.GetComponent<TypeManager>();
				Type click = typeof(WeekRankingClickEventReceiver);
				GameObject main = Child(root, "MainWindow");
				Child(main, "NODATA").SetActive(false);
				Child(main, "_ScrollBG");
				GameObject scroll = Child(main, "ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				scroll.tag = "scroll_panel";
				ranking.scrollPanel = scroll.GetComponent<UIPanel>();
				ranking._uigrid = Child(scroll, "Grid", typeof(UIGrid), typeof(WeekRankingUIGridInitialization)).GetComponent<UIGrid>();
				WeekRankingUIGridInitialization rows = ranking._uigrid.GetComponent<WeekRankingUIGridInitialization>();
				rows.itemPrefabs = (GameObject)Resources.Load("Prefabs/WeekRankingItem");
				rows.myItemPrefabs = (GameObject)Resources.Load("Prefabs/MyWeekRankingItem");
				rows.itemBattlePrefabs = (GameObject)Resources.Load("Prefabs/WeekRankingBattleItem");
				rows.myItemBattlePrefabs = (GameObject)Resources.Load("Prefabs/MyWeekRankingBattleItem");
				ranking.prefs = rows.itemPrefabs;
				Child(main, "MainTitle", typeof(UISprite));
				Child(Child(main, "DdayBtn", typeof(UIButton)), "Label", typeof(UILabel));
				Receiver(main, "CLOSE_BTN", click, "CLOSE_BTN");
				type.WWR_AllBtn = Receiver(main, "WorldBtn", click, "WORLD_BTN");
				type.WWR_AcademyBtn = Receiver(main, "CampusBtn", click, "ACADEMY_BTN");
				type.WWR_BattleBtn = Receiver(main, "BattleBtn", click, "BATTLE_BTN");
				ranking.worldBtnSprite = Child(type.WWR_AllBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				ranking.campusBtnSprite = Child(type.WWR_AcademyBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				ranking.battleBtnSprite = Child(type.WWR_BattleBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				Receiver(main, "MenuBtn", click, "SELECT_BTN");
				GameObject menuWindow = Child(root, "MenuWindow");
				Receiver(Child(menuWindow, "MenuPanel"), "SelectBtn", click, "SELECT_HIDE_BTN").SetActive(false);
				ranking.RadioRoot = Menu(menuWindow, "Menu", "ALL", "VO", "WR", "SP", "LI", "DI", "V2");
				ranking.RadioRoot_battle = Menu(menuWindow, "Menu_Battle", "ALL", "VO", "WR2");
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/WeekRankingItem"] = row => WeekRankingRow(row, false, false);
			Engine.Prefabs["Prefabs/MyWeekRankingItem"] = row => WeekRankingRow(row, true, false);
			Engine.Prefabs["Prefabs/WeekRankingBattleItem"] = row => WeekRankingRow(row, false, true);
			Engine.Prefabs["Prefabs/MyWeekRankingBattleItem"] = row => WeekRankingRow(row, true, true);
			Engine.Prefabs["Prefabs/RankingPaging"] = root => Paging(root, "ranking");
			Engine.Prefabs["Prefabs/RankingNumber"] = root => Add(root, typeof(UISprite));
		}

		/// <summary>A subject menu: its background, lines and radio buttons Checkbox_ALL, Checkbox_VO… (MenuClickEventReceiver's Check_ names).</summary>
		static GameObject Menu(GameObject menuWindow, string name, params string[] subjects)
		{
			GameObject menu = Child(menuWindow, name);
			Child(menu, "MenuBG");
			Child(menu, "RadioLines");
			GameObject radios = Child(menu, "RadioRoot");
			foreach (string subject in subjects)
			{
				GameObject radio = Checkbox(radios, "Checkbox_" + subject, typeof(MenuClickEventReceiver));
				radio.GetComponent<UICheckbox>().radioButtonRoot = radios.transform;
				radio.GetComponent<MenuClickEventReceiver>().targetName = "Check_" + subject;
			}
			return radios;
		}

		/// <summary>
		/// A ranking row (the member's own, first, on its own background): the rank as digits (LoadNumber),
		/// or for the first three a medal (LoadNumberTop3), the member's picture, the name and email labels the grid lines up by
		/// their tags, the academy and the score.
		/// </summary>
		static void RankingRow(GameObject row, bool mine)
		{
			row.tag = "RankingItem";
			Child(row, "BG", typeof(UISprite)).GetComponent<UISprite>().spriteName = mine ? "ranking_list_box_my_bg" : "ranking_list_box_bg";
			VocaSettingNumber number = Child(row, "RankNumber", typeof(VocaSettingNumber)).GetComponent<VocaSettingNumber>();
			number.key_name = "rank";
			number.sprite_name = "ranking_num_";
			number.pref = (GameObject)Resources.Load("Prefabs/RankingNumber");
			SettingSpriteName medal = Child(row, "RankMedal", typeof(UISprite), typeof(SettingSpriteName)).GetComponent<SettingSpriteName>();
			medal.key_name = "rank";
			medal.sprite_name = "result_icon_medal_0";
			Texture(Child(row, "Photo"), "member_image");
			TextLabels(row, "NameLabel", "member_name", "EmailLabel", "member_email", "AreaLabel", "company_name");
			Child(row, "ScoreLabel", typeof(UILabel), typeof(SettingNumberWithComma)).GetComponent<SettingNumberWithComma>().key_name = "score";
			Find(row, "NameLabel").tag = "name_label";
			Find(row, "EmailLabel").tag = "email_label";
		}

		/// <summary>
		/// A row of the weekly ranking, its member's labels in "MainObject", which its script sizes and places to "_ScrollBG";
		/// a battle row also shows the share of battles won.
		/// </summary>
		static void WeekRankingRow(GameObject row, bool mine, bool battle)
		{
			RankingRow(row, mine);
			Add(row, typeof(BoxCollider));
			GameObject main = Child(row, "MainObject");
			foreach (string label in new[] { "NameLabel", "EmailLabel", "AreaLabel" }) Find(row, label).transform.parent = main.transform;
			if (battle)
			{
				WeekRankingMultiScreenBattle size = Add(row, typeof(WeekRankingMultiScreenBattle)).GetComponent<WeekRankingMultiScreenBattle>();
				size.Background = Find(row, "BG");
				size.MainObject = main;
				size.Score = Find(row, "ScoreLabel");
				Child(row, "WinPercent", typeof(UILabel), typeof(SettingTextForRanking)).GetComponent<SettingTextForRanking>().key_name = "win_percent";
			}
			else
			{
				WeekRankingMultiScreen size = Add(row, typeof(WeekRankingMultiScreen)).GetComponent<WeekRankingMultiScreen>();
				size.Background = Find(row, "BG");
				size.MainObject = main;
				size.Score = Find(row, "ScoreLabel");
			}
		}
	}
}

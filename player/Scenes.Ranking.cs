using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The weekly ranking screen: the controller (found by name by the click receivers), the objects
		/// it finds as it wakes, the scroll panel (tag scroll_panel) whose grid builds the rows, and the
		/// close button.
		/// </summary>
		static partial void Ranking()
		{
			Engine.Scenes["Ranking"] = () =>
			{
				GameObject root = Obj("WeekRankingController", null, typeof(WeekRankingController));
				WeekRankingController ranking = root.GetComponent<WeekRankingController>();
				GameObject main = Child(root, "MainWindow");
				Child(main, "NODATA").SetActive(false);
				GameObject scroll = Child(main, "ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				scroll.tag = "scroll_panel";
				ranking.scrollPanel = scroll.GetComponent<UIPanel>();
				ranking._uigrid = Child(scroll, "Grid", typeof(UIGrid), typeof(WeekRankingUIGridInitialization)).GetComponent<UIGrid>();
				WeekRankingUIGridInitialization rows = ranking._uigrid.GetComponent<WeekRankingUIGridInitialization>();
				rows.itemPrefabs = rows.myItemPrefabs = (GameObject)Resources.Load("Prefabs/WeekRankingItem");
				Child(main, "MainTitle", typeof(UISprite));
				Child(Child(main, "DdayBtn", typeof(UIButton)), "Label", typeof(UILabel));
				Child(main, "CLOSE_BTN", typeof(BoxCollider), typeof(WeekRankingClickEventReceiver)).GetComponent<WeekRankingClickEventReceiver>().targetName = "CLOSE_BTN";
				GameObject menuWindow = Child(root, "MenuWindow");
				Child(menuWindow, "MenuPanel");
				foreach (string name in new[] { "Menu", "Menu_Battle" })
				{
					GameObject menu = Child(menuWindow, name);
					Child(menu, "MenuBG");
					Child(menu, "RadioLines");
				}
				Obj("Perform", null, typeof(Perform));
			};
			// A ranking row: the name and email labels the grid lines up by their tags.
			Engine.Prefabs["Prefabs/WeekRankingItem"] = row =>
			{
				row.tag = "RankingItem";
				Child(row, "NameLabel", typeof(UILabel)).tag = "name_label";
				Child(row, "EmailLabel", typeof(UILabel)).tag = "email_label";
			};
		}
	}
}

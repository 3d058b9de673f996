using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The weekly mission screen: the controller (tag missionMain) with its tab buttons and three tabs,
		/// of which the day tab shows first with the seven day buttons and the week's medal; the ranking tab (tag MissionRanking)
		/// with its grid of rows and the medal tab wait hidden; the week label with the day arrows; the weekly
		/// result popup, which the buttons find by name, with its exit; the exit button.
		/// </summary>
		static partial void Mission()
		{
			Engine.Scenes["Mission"] = () =>
			{
				GameObject root = Obj("MissionMultiscreen", "missionMain", typeof(MissionMultiscreen));
				MissionMultiscreen screen = root.GetComponent<MissionMultiscreen>();
				screen.MainExitBtn = MissionButton(root, "btn_Exit");
				screen.MainButton = MissionButton(root, "MissionButton", typeof(UISprite));
				screen.RankingButton = MissionButton(root, "MissionRankingButton", typeof(UISprite));
				screen.MedalButton = MissionButton(root, "MissionMedalButton", typeof(UISprite));
				screen.DayGameObject = Child(root, "Week");
				Child(screen.DayGameObject, "Daylabel", typeof(UILabel));
				MissionButton(screen.DayGameObject, "DayLeft");
				MissionButton(screen.DayGameObject, "DayRight");

				screen.MissionMain = Child(root, "MissionMain", typeof(MissionMainDaySetting));
				GameObject[] days = new GameObject[7];
				for (int i = 0; i < days.Length; i++)
					days[i] = Child(screen.MissionMain, "Day" + (i + 1), typeof(BoxCollider), typeof(MissionWeekDayButtonSetting));
				screen.MissionMain.GetComponent<MissionMainDaySetting>().DayButtons = days;
				GameObject medal = screen.MissionMain.GetComponent<MissionMainDaySetting>().WeeklyMedal = Child(screen.MissionMain, "WeeklyMedal", typeof(UISprite), typeof(MissionWeekDayMedalSetting));
				medal.GetComponent<MissionWeekDayMedalSetting>().MedalImage = medal.GetComponent<UISprite>();

				screen.MissionRanking = Child(root, "MissionRanking", typeof(MissionRanking));
				screen.MissionRanking.tag = "MissionRanking";
				screen.MissionRanking.GetComponent<MissionRanking>().GridObject = Child(Child(screen.MissionRanking, "Panel", typeof(UIPanel), typeof(UIDraggablePanel)), "Grid", typeof(UIGrid));
				screen.MissionMedal = Child(root, "MissionMedal", typeof(MissionMedalSetting));
				screen.MissionRanking.SetActive(false);
				screen.MissionMedal.SetActive(false);
				screen.MissionWeeklyRankingResultPopup = Child(root, "MissionWeeklyRankingResultPopup", typeof(MissionWeeklyRankingResultPopup));
				MissionButton(screen.MissionWeeklyRankingResultPopup, "WeeklyExit");
				Obj("Perform", null, typeof(Perform));
			};
			// A ranking row: the parts MissionRankingItem finds, and the member's name.
			Engine.Prefabs["Prefabs/MissionRankingItem"] = row =>
			{
				Add(row, typeof(MissionRankingItem));
				GameObject o = Child(row, "Object");
				foreach (string name in new[] { "BG", "rank_sprite", "weeklyMedal" }) Child(o, name, typeof(UISprite));
				foreach (string name in new[] { "rank_number", "medal_number" }) Child(o, name, typeof(CommonNumberToSprite));
				Texture(Child(o, "Photo"), "member_image");
				Child(o, "NameLabel", typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = "member_name";
			};
			// The ranking's pages (over 20 rows): its buttons, which MissionButtonEvent sends to the ranking.
			Engine.Prefabs["Prefabs/MissionPaging"] = root =>
			{
				Paging paging = Add(root, typeof(Paging)).GetComponent<Paging>();
				paging.prevButton = MissionButton(root, "btn_Prev", typeof(UIButton)).GetComponent<UIButton>();
				paging.nextButton = MissionButton(root, "btn_Next", typeof(UIButton)).GetComponent<UIButton>();
			};
		}

		/// <summary>A button that MissionButtonEvent sends on by its target name (its own name).</summary>
		static GameObject MissionButton(GameObject parent, string name, params System.Type[] scripts)
		{
			GameObject b = Child(parent, name, typeof(BoxCollider), typeof(MissionButtonEvent));
			b.GetComponent<MissionButtonEvent>().targetName = name;
			return Add(b, scripts);
		}
	}
}

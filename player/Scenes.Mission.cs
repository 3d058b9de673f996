using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The weekly mission screen: the controller (tag missionMain) with its three tabs, of which the
		/// day tab shows first with the seven day buttons; the ranking tab (tag MissionRanking) and the
		/// medal tab wait hidden; the weekly result popup, which the buttons find by name; the exit button.
		/// </summary>
		static partial void Mission()
		{
			Engine.Scenes["Mission"] = () =>
			{
				GameObject root = Obj("MissionMultiscreen", "missionMain", typeof(MissionMultiscreen));
				MissionMultiscreen screen = root.GetComponent<MissionMultiscreen>();
				screen.MainExitBtn = Child(root, "btn_Exit", typeof(BoxCollider), typeof(MissionButtonEvent));
				screen.MainExitBtn.GetComponent<MissionButtonEvent>().targetName = "btn_Exit";

				screen.MissionMain = Child(root, "MissionMain", typeof(MissionMainDaySetting));
				GameObject[] days = new GameObject[7];
				for (int i = 0; i < days.Length; i++)
					days[i] = Child(screen.MissionMain, "Day" + (i + 1), typeof(BoxCollider), typeof(MissionWeekDayButtonSetting));
				screen.MissionMain.GetComponent<MissionMainDaySetting>().DayButtons = days;

				screen.MissionRanking = Child(root, "MissionRanking", typeof(MissionRanking));
				screen.MissionRanking.tag = "MissionRanking";
				screen.MissionMedal = Child(root, "MissionMedal", typeof(MissionMedalSetting));
				screen.MissionRanking.SetActive(false);
				screen.MissionMedal.SetActive(false);
				screen.MissionWeeklyRankingResultPopup = Child(root, "MissionWeeklyRankingResultPopup", typeof(MissionWeeklyRankingResultPopup));
				Obj("Perform", null, typeof(Perform));
			};
		}
	}
}

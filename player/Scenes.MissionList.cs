using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// A day's missions: the controller, the scroll panel whose grid (MissionListItemFactory) builds a
		/// mission row and its chapter rows for each mission, the scroll bar it reads, and the exit to the
		/// week; the all-clear medal popup.
		/// </summary>
		static partial void MissionList()
		{
			Engine.Scenes["MissionList"] = () =>
			{
				GameObject root = Obj("MissionList", null, typeof(MissionList));
				GameObject grid = Child(Child(root, "Panel", typeof(UIPanel), typeof(UIDraggablePanel)), "Grid", typeof(UIGrid), typeof(MissionListItemFactory));
				grid.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
				root.GetComponent<MissionList>().Grid = grid;
				Child(root, "Scroll Bar", typeof(UIScrollBar));
				Message(Child(root, "btn_Exit"), root, "ExitEvent");
				Obj("Perform", null, typeof(Perform));
			};
			// A mission row: its names, the chapter progress bar with its numbers, the pass stars or the clear mark.
			Engine.Prefabs["Prefabs/MissionInfoItem"] = row =>
			{
				Add(row, typeof(MissionListMissionItem));
				foreach (string name in new[] { "MissionName", "GoodsName" }) Child(row, name, typeof(UILabel));
				GameObject bar = Child(row, "ProgressBar", typeof(UISlider));
				foreach (string name in new[] { "TotalCount", "ClearCount" }) Child(bar, name, typeof(CommonNumberToSprite));
				Child(bar, "Division", typeof(UISprite)).SetActive(false);
				GameObject pass = Child(row, "PassMark");
				for (int i = 1; i <= 3; i++) Child(pass, "Star" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "ico_passmark_star_off";
				pass.SetActive(false);
				Child(row, "MissionClear", typeof(UISprite)).SetActive(false);
			};
			Engine.Prefabs["Prefabs/ChapterItem"] = row =>
			{
				Add(row, typeof(BoxCollider), typeof(MissionListChapterItem));
				MissionListChapterItem chapter = row.GetComponent<MissionListChapterItem>();
				chapter.PassMark = Child(row, "PassMark", typeof(UISprite));
				chapter.PassMark.GetComponent<UISprite>().spriteName = "ico_pass";
				chapter.Lock = Child(row, "Lock", typeof(UISprite));
				chapter.Lock.GetComponent<UISprite>().spriteName = "ico_lock";
			};
			// The reward popup (tag MissionClear, which CommonFunction looks up) with its OK button.
			Engine.Prefabs["Prefabs/MissionClear"] = root =>
			{
				root.tag = "MissionClear";
				Add(root, typeof(MissionReward));
				Message(Child(root, "btn_ok"), root, "OnClick");
			};
		}
	}
}

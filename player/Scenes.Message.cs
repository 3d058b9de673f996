using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Message: the notice and letter tabs of MessageWindowController (found by that name). It opens
		/// on the notices, built into its grid from the notice row prefab; CloseBtn leads back to Main.
		/// </summary>
		static partial void Message()
		{
			Engine.Scenes["Message"] = () =>
			{
				GameObject root = Obj("MessageWindowController", null, typeof(MessageWindowController));
				MessageWindowController window = root.GetComponent<MessageWindowController>();
				window._grid = Child(root, "Grid", typeof(UIGrid), typeof(MessageUIGridInitialization)).GetComponent<UIGrid>();
				window.noticeItemPrefabs = (GameObject)Resources.Load("Prefabs/NoticeItem");
				window.CloseBtn = Child(root, "CloseBtn", typeof(BoxCollider), typeof(MessageClickEventReceiver));
				window.CloseBtn.GetComponent<MessageClickEventReceiver>().targetName = "CLOSE_BTN";
				Obj("Perform", null, typeof(Perform));
			};
			// A notice row: its labels show the keys of the tp2000 row that MessageSettingText names.
			Engine.Prefabs["Prefabs/NoticeItem"] = row =>
			{
				row.tag = "_NoticeItem";
				foreach (string[] label in new[] { new[] { "Title", "article_title" }, new[] { "Date", "notice_start_dtime" } })
					Child(row, label[0], typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = label[1];
			};
		}
	}
}

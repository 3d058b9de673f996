using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// MyFriendList: MyFriendController on "MyFriend" finds "MainWindow" with its NODATA view and the
		/// buttons of "ButtonGroup02", and the friend grid "Grid" by its tag "rootGrid". It opens on the
		/// member's friends; CloseBtn leads back to Main.
		/// </summary>
		static partial void MyFriendList()
		{
			Engine.Scenes["MyFriendList"] = () =>
			{
				GameObject root = Obj("MyFriend", null, typeof(MyFriendController), typeof(TypeManager));
				GameObject main = Child(root, "MainWindow");
				Child(main, "NODATA");
				GameObject buttons = Child(main, "ButtonGroup02");
				foreach (string name in new[] { "DeleteBtn", "SelectBtn", "CompleteBtn" }) Child(buttons, name).SetActive(false);
				Child(buttons, "ModifyBtn");
				Child(buttons, "SearchBtn");
				Child(buttons, "CloseBtn", typeof(BoxCollider), typeof(MyFriendClickEventReceiver)).GetComponent<MyFriendClickEventReceiver>().targetName = "CLOSE_BTN";
				GameObject grid = Child(main, "Grid", typeof(UIGrid), typeof(FriendUIGridInitialization));
				grid.tag = "rootGrid";
				root.GetComponent<MyFriendController>().prefs = grid.GetComponent<FriendUIGridInitialization>().itemPrefabs = (GameObject)Resources.Load("Prefabs/FriendItem");
				Obj("Perform", null, typeof(Perform));
			};
			// A friend row: the labels MyFriendController numbers, and the name that FriendSettingText shows.
			Engine.Prefabs["Prefabs/FriendItem"] = row =>
			{
				row.tag = "FriendItem";
				foreach (string name in new[] { "MsgBtn", "Checkbox" }) Child(Child(row, name), "Label", typeof(UILabel));
				Find(row, "Checkbox").SetActive(false);
				FriendSettingText text = Child(Child(row, "UserGroup"), "NameLabel", typeof(UILabel), typeof(FriendSettingText)).GetComponent<FriendSettingText>();
				text.key_name = "member_name";
				text.key_name02 = "member_email";
			};
		}
	}
}

using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// MyFriendList: MyFriendController on "MyFriend" finds "MainWindow" with its NODATA view, the tab
		/// buttons (the new tab with its count badge), the buttons of "ButtonGroup02", and the friend grid
		/// "Grid" by its tag "rootGrid". It opens on the member's friends; CloseBtn leads back to Main. The
		/// search, profile and message windows open over it.
		/// </summary>
		static partial void MyFriendList()
		{
			Engine.Scenes["MyFriendList"] = () =>
			{
				GameObject root = Obj("MyFriend", null, typeof(MyFriendController), typeof(TypeManager));
				MyFriendController friends = root.GetComponent<MyFriendController>();
				Type click = typeof(MyFriendClickEventReceiver);
				GameObject main = Child(root, "MainWindow");
				Child(main, "NODATA").SetActive(false);
				GameObject tabs = Child(main, "ButtonGroup01");
				friends.myBtn = Receiver(tabs, "MyBtn", click, "MY_BTN");
				friends.myBtnSprite = Child(friends.myBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				friends.newBtn = Receiver(tabs, "NewBtn", click, "NEW_BTN");
				friends.newBtnSprite = Child(friends.newBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				friends.countBG = Child(friends.newBtn, "CountBG");
				friends.countLabel = Text(friends.countBG, "CountLabel");
				friends.recomBtn = Receiver(tabs, "RecommendBtn", click, "RECOMMEND_BTN");
				friends.recommendBtnSprite = Child(friends.recomBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				GameObject buttons = Child(main, "ButtonGroup02");
				foreach (string[] b in new[] { new[] { "DeleteBtn", "DELETE_BTN" }, new[] { "SelectBtn", "SELECT_BTN" }, new[] { "CompleteBtn", "COPLETE_BTN" } })
					Receiver(buttons, b[0], click, b[1]).SetActive(false);
				Receiver(buttons, "ModifyBtn", click, "MODIFY_BTN");
				Receiver(buttons, "SearchBtn", click, "SEARCH_BTN");
				Receiver(buttons, "CloseBtn", click, "CLOSE_BTN");
				// The messenger invitations, which TypeManager hides where the academy keeps friends to
				// itself (world_friend_yn N).
				GameObject messengers = root.GetComponent<TypeManager>().FriendSendMessage = Child(buttons, "Messengers");
				friends.KakaoBtn = Receiver(messengers, "KakaoBtn", click, "KAKAO_BTN");
				friends.LineBtn = Receiver(messengers, "LineBtn", click, "LINE_BTN");
				friends.ScrollPanel = Child(main, "ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				GameObject grid = Child(friends.ScrollPanel, "Grid", typeof(UIGrid), typeof(FriendUIGridInitialization));
				grid.tag = "rootGrid";
				friends.prefs = grid.GetComponent<FriendUIGridInitialization>().itemPrefabs = (GameObject)Resources.Load("Prefabs/FriendItem");
				Obj("Perform", null, typeof(Perform));
			};
			// A friend row. The controller writes the row's list index into the labels of its buttons,
			// which send it back; a click on the row itself opens the profile of the friend whose index its
			// first shown button holds.
			Engine.Prefabs["Prefabs/FriendItem"] = row =>
			{
				row.tag = "FriendItem";
				Type click = typeof(MyFriendClickEventReceiver);
				Add(row, typeof(BoxCollider), click).GetComponent<MyFriendClickEventReceiver>().targetName = "USER_IMG";
				foreach (string[] b in new[] { new[] { "MsgBtn", "MSG_BTN" }, new[] { "PlusBtn", "PLUS_BTN" }, new[] { "DelBtn", "GRID_DELETE_BTN" }, new[] { "VsBtn", "VS_BTN" } })
					Text(Receiver(row, b[0], click, b[1]), "Label");
				Find(row, "PlusBtn").SetActive(false);
				Find(row, "DelBtn").SetActive(false);
				Text(Checkbox(row, "Checkbox", click), "Label");
				Find(row, "Checkbox").SetActive(false);
				GameObject user = Child(row, "UserGroup", typeof(TweenTransform));
				user.GetComponent<TweenTransform>().enabled = false;
				FriendSettingText text = Child(user, "NameLabel", typeof(UILabel), typeof(FriendSettingText)).GetComponent<FriendSettingText>();
				text.key_name = "member_name";
				text.key_name02 = "member_email";
			};
			Engine.Prefabs["Prefabs/FriendPaging"] = root => Paging(root, "friend");
			// The profile window (tag profile_window_controller), of a friend row and of the debug scene's
			// ProfilePopupManager: ClickEventReceiver's buttons act on the window, ProfileClickEventReceiver's
			// close it (the cancel, VS and message buttons carry both).
			Engine.Prefabs["Prefabs/ProfileWindowController"] = root =>
			{
				root.tag = "profile_window_controller";
				ProfileWindowController profile = Add(root, typeof(ProfileWindowController)).GetComponent<ProfileWindowController>();
				profile.profileWindow = Child(root, "ProfileWindow");
				profile.nameLabel = Text(profile.profileWindow, "nameLabel");
				profile.emailLabel = Text(profile.profileWindow, "emailLabel");
				profile.academyLabel = Text(profile.profileWindow, "academyLabel");
				profile.userMessageLabel = Text(profile.profileWindow, "userMessageLabel");
				foreach (string[] b in new[] { new[] { "Cancle", "Close" }, new[] { "VS", "VS" }, new[] { "Message", "Message" } })
					Add(Button(profile.profileWindow, "ProfileWindow_" + b[0] + "_Button", "ProfileWindow_" + b[1] + "_Button"), typeof(ProfileClickEventReceiver))
						.GetComponent<ProfileClickEventReceiver>().targetName = "ProfileWindow_" + b[0] + "_Button";
				Button(profile.profileWindow, "ProfileWindow_Add_Button", "ProfileWindow_Add_Button");
			};
			Engine.Prefabs["Prefabs/FriendSendMessageWindowController"] = root =>
			{
				FriendSendMessageWindowController send = Add(root, typeof(FriendSendMessageWindowController)).GetComponent<FriendSendMessageWindowController>();
				send.nameLabel = Text(root, "NameLabel");
				send.emailLabel = Text(root, "EmailLabel");
				send.areaLabel = Text(root, "AreaLabel");
				send.todayMsg = Text(root, "TodayLabel");
				Texture(Child(root, "MemberImage"), "member_image");
				send.sendMsgInput = Child(root, "MessageInput", typeof(UIInput), typeof(BoxCollider)).GetComponent<UIInput>();
				Text(send.sendMsgInput.gameObject, "Label");
				Receiver(root, "SendOkBtn", typeof(FriendSendClickEventReceiver), "SEND_OK_BTN");
				Receiver(root, "SendCancelBtn", typeof(FriendSendClickEventReceiver), "SEND_CANCEL_BTN");
			};
			SearchWindow();
		}

		/// <summary>
		/// The member search (tag search_window_controller): the search type radio buttons, whose hidden
		/// "search_type" labels hold the names the controller compares, the input "Input" (Enter searches),
		/// the search and close buttons, and the grid "SGrid" in "SearchScrollPanel", which both find by
		/// name. Its rows: members to add (PlusBtn), or, in the Message screen, friends to write to.
		/// </summary>
		static void SearchWindow()
		{
			Engine.Prefabs["Prefabs/SearchWindowController"] = root =>
			{
				root.tag = "search_window_controller";
				SearchWindowController search = Add(root, typeof(SearchWindowController)).GetComponent<SearchWindowController>();
				search.RadioRoot = Child(root, "RadioRoot");
				foreach (string[] type in new[] { new[] { "ALL", "전체" }, new[] { "NAME", "이름" }, new[] { "EMAIL", "이메일" } })
				{
					GameObject radio = Checkbox(search.RadioRoot, "Checkbox_" + type[0], typeof(ClickEventReceiver));
					radio.GetComponent<UICheckbox>().radioButtonRoot = search.RadioRoot.transform;
					radio.GetComponent<UICheckbox>().startsChecked = type[0] == "ALL";
					Text(radio, "search_type").text = type[1];
				}
				search.InputObject = Child(root, "Input", typeof(UIInput), typeof(BoxCollider));
				search.searchInput = search.InputObject.GetComponent<UIInput>();
				search.searchInput.eventReceiver = root;
				search.searchInputLabel = Text(search.InputObject, "Label");
				Button(root, "FriendSearchBtn", "FRIEND_SEARCH_BTN");
				Button(root, "SearchCloseBtn", "SEARCH_CLOSE_BTN");
				search.NODATA = Child(root, "NODATA");
				search.NODATA.SetActive(false);
				search._SearchScrollPanel = Child(root, "SearchScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				Child(search._SearchScrollPanel, "SGrid", typeof(UIGrid), typeof(SearchFriendUIGridInitialization));
				Child(root, "_SearchBG");
				search.searchFriendItem = (GameObject)Resources.Load("Prefabs/SearchFriendItem");
				search.messageFriendItem = (GameObject)Resources.Load("Prefabs/MessageFriendItem");
			};
			Engine.Prefabs["Prefabs/SearchFriendItem"] = row =>
			{
				row.tag = "searchFriendItem";
				Add(row, typeof(BoxCollider));
				GameObject plus = SearchRow(row).Button = Button(row, "PlusBtn", "PLUS_BTN");
				Text(plus, "Label");
			};
			Engine.Prefabs["Prefabs/MessageFriendItem"] = row =>
			{
				row.tag = "searchFriendItem";
				Add(row, typeof(BoxCollider), typeof(MessageClickEventReceiver)).GetComponent<MessageClickEventReceiver>().targetName = "MESSAGE_FRIEND_GRID";
				SearchRow(row);
			};
			Engine.Prefabs["Prefabs/SearchPaging"] = root => Paging(root, "search_friend");
		}

		/// <summary>
		/// A row of the search window, which its script (SearchMultiScreen) sizes to the window's "_SearchBG": in
		/// "UserGroup" the member's name, the academy that the grid places after it (both found by their tags) and the
		/// member's message.
		/// </summary>
		static SearchMultiScreen SearchRow(GameObject row)
		{
			SearchMultiScreen size = Add(row, typeof(SearchMultiScreen)).GetComponent<SearchMultiScreen>();
			size.UserGroup = Child(row, "UserGroup");
			FriendSettingText text = Child(size.UserGroup, "NameLabel", typeof(UILabel), typeof(FriendSettingText)).GetComponent<FriendSettingText>();
			text.key_name = "member_name";
			text.key_name02 = "member_email";
			text.gameObject.tag = "search_name_label";
			TextLabels(size.UserGroup, "AreaLabel", "company_name", "MsgLabel", "today_message");
			Find(row, "AreaLabel").tag = "search_area_label";
			return size;
		}
	}
}

using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Message: MessageWindowController (found by that name) with its notice and letter tabs (each with
		/// its count badge), the edit buttons of the letter tab, the list's grid and the close button back to
		/// Main. Rows open the notice and letter windows; a letter's reply and the friend picker open the
		/// letter writing window.
		/// </summary>
		static partial void Message()
		{
			Engine.Scenes["Message"] = () =>
			{
				GameObject root = Obj("MessageWindowController", null, typeof(MessageWindowController));
				MessageWindowController window = root.GetComponent<MessageWindowController>();
				GameObject notice = MessageButton(root, "NoticeBtn", "NOTICE_BTN"), letter = MessageButton(root, "LetterBtn", "LETTER_BTN");
				window.noticeSprite = Child(notice, "Background", typeof(UISprite)).GetComponent<UISprite>();
				window.noticeBG = Child(notice, "CountBG");
				window.noticeLabel = Text(window.noticeBG, "CountLabel");
				window.letterSprite = Child(letter, "Background", typeof(UISprite)).GetComponent<UISprite>();
				window.letterBG = Child(letter, "CountBG");
				window.letterLabel = Text(window.letterBG, "CountLabel");
				window.modifyBtn = MessageButton(root, "ModifyBtn", "MODIFY_BTN");
				window.searchBtn = MessageButton(root, "SearchBtn", "SEARCH_BTN");
				window.deleteBtn = MessageButton(root, "DeleteBtn", "DELETE_BTN");
				window.allBtn = MessageButton(root, "AllBtn", "ALL_BTN");
				window.finishBtn = MessageButton(root, "FinishBtn", "FINISH_BTN");
				window.CloseBtn = MessageButton(root, "CloseBtn", "CLOSE_BTN");
				Child(root, "_BG");
				window.NODATA = Child(root, "NODATA");
				window.NODATA.SetActive(false);
				GameObject scroll = Child(root, "ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				window.scrollPanel = scroll.GetComponent<UIPanel>();
				window._grid = Child(scroll, "Grid", typeof(UIGrid), typeof(MessageUIGridInitialization)).GetComponent<UIGrid>();
				window.noticeItemPrefabs = (GameObject)Resources.Load("Prefabs/NoticeItem");
				window.letterItemPrefabs = (GameObject)Resources.Load("Prefabs/LetterItem");
				Obj("Perform", null, typeof(Perform));
			};
			// A notice row: its labels show the keys of the tp2000 row that MessageSettingText names. Its script
			// (NoticeListItemMultiScreen) sizes it to the window's "_BG"; so does the letter row's.
			Engine.Prefabs["Prefabs/NoticeItem"] = row =>
			{
				row.tag = "_NoticeItem";
				Add(row, typeof(BoxCollider), typeof(MessageClickEventReceiver)).GetComponent<MessageClickEventReceiver>().targetName = "NOTICE_GRID";
				NewMark(row);
				TextLabels(row, "Title", "article_title", "Date", "notice_start_dtime");
				NoticeListItemMultiScreen size = Add(row, typeof(NoticeListItemMultiScreen)).GetComponent<NoticeListItemMultiScreen>();
				size.Title = Find(row, "Title");
				size.Date = Find(row, "Date");
				size.NewIcon = Find(row, "New");
			};
			// A letter row: in edit mode "Main" slides aside (its tween, from TransformBase to TransformMove) for the checkbox.
			Engine.Prefabs["Prefabs/LetterItem"] = row =>
			{
				row.tag = "_MessageItem";
				Add(row, typeof(BoxCollider), typeof(MessageClickEventReceiver)).GetComponent<MessageClickEventReceiver>().targetName = "LETTER_GRID";
				NewMark(row);
				MessageListItemMultiScreen size = Add(row, typeof(MessageListItemMultiScreen)).GetComponent<MessageListItemMultiScreen>();
				GameObject main = size.MainObject = Child(row, "Main", typeof(TweenTransform));
				TweenTransform slide = main.GetComponent<TweenTransform>();
				slide.enabled = false;
				slide.from = (size.TransformBase = Child(row, "TransformBase")).transform;
				slide.to = (size.TransformMove = Child(row, "TransformMove")).transform;
				TextLabels(main, "Writer", "member_name", "Title", "message_text", "Date", "reg_date");
				size.CheckBox = Checkbox(row, "Checkbox", typeof(MessageOnActiveReceiver));
				size.CheckBox.SetActive(false);
				size.NewIcon = Find(row, "New");
			};
			Engine.Prefabs["Prefabs/MessagePaging"] = root => Paging(root, "message");
			Engine.Prefabs["Prefabs/_NoticeReadWindow"] = root =>
			{
				NoticeReadWindowController read = Add(root, typeof(NoticeReadWindowController)).GetComponent<NoticeReadWindowController>();
				read.titleLabel = Text(root, "TitleLabel");
				read.nameLabel = Text(root, "NameLabel");
				read.emailLabel = Text(root, "EmailLabel");
				read.areaLabel = Text(root, "AreaLabel");
				read.dateLabel = Text(root, "DateLabel");
				read.contentLabel = Text(root, "ContentLabel");
				Texture(Child(root, "MemberImage"), "member_image");
				foreach (string name in new[] { "NoticeReadList", "NoticeReadClose" }) MessageButton(root, name, name);
			};
			Engine.Prefabs["Prefabs/_LetterReadWindow"] = root =>
			{
				LetterReadWindowController read = Add(root, typeof(LetterReadWindowController)).GetComponent<LetterReadWindowController>();
				read.nameLabel = Text(root, "NameLabel");
				read.emailLabel = Text(root, "EmailLabel");
				read.areaLabel = Text(root, "AreaLabel");
				read.todayMsg = Text(root, "TodayLabel");
				read.messageLabel = Text(root, "MessageLabel");
				Texture(Child(root, "MemberImage"), "member_image");
				foreach (string name in new[] { "Reply", "Reject", "LetterReadList", "LetterReadClose" }) MessageButton(root, name, name);
			};
			// The letter to write: the input's label is the message, showing "no comment" until typed in.
			Engine.Prefabs["Prefabs/_LetterWriteWindow"] = root =>
			{
				LetterWriteWindowController write = Add(root, typeof(LetterWriteWindowController)).GetComponent<LetterWriteWindowController>();
				write.nameLabel = Text(root, "NameLabel");
				write.emailLabel = Text(root, "EmailLabel");
				write.areaLabel = Text(root, "AreaLabel");
				write.todayMsg = Text(root, "TodayLabel");
				Texture(Child(root, "MemberImage"), "member_image");
				write.messageLabel = Text(Child(root, "MessageInput", typeof(UIInput), typeof(BoxCollider)), "Label");
				Add(write.messageLabel.gameObject, typeof(UILocalize)).GetComponent<UILocalize>().key = "COM_NO_COMMENT";
				foreach (string name in new[] { "LetterWriteOk", "LetterWriteCancel", "LetterWriteClose" }) MessageButton(root, name, name);
			};
		}

		static GameObject MessageButton(GameObject parent, string name, string targetName)
		{
			return Receiver(parent, name, typeof(MessageClickEventReceiver), targetName);
		}

		/// <summary>A button whose receiver script dispatches the click by its targetName.</summary>
		static GameObject Receiver(GameObject parent, string name, Type receiver, string targetName)
		{
			GameObject b = Child(parent, name, typeof(BoxCollider), receiver);
			receiver.GetField("targetName").SetValue(b.GetComponent(receiver), targetName);
			return b;
		}

		/// <summary>A row's "New" mark, shown while the row is unread (read_yn N).</summary>
		static void NewMark(GameObject row)
		{
			GameObject mark = Child(row, "New", typeof(UISprite), typeof(SettingActive));
			mark.GetComponent<UISprite>().spriteName = "icon_new";
			mark.GetComponent<SettingActive>().key_name = "read_yn";
			mark.GetComponent<SettingActive>().active_value = "N";
		}

		static UILabel Text(GameObject parent, string name) { return Child(parent, name, typeof(UILabel)).GetComponent<UILabel>(); }

		/// <summary>Labels (name, key, name, key…) that show that key of the row (MessageSettingText).</summary>
		static void TextLabels(GameObject parent, params string[] nameKey)
		{
			for (int i = 0; i < nameKey.Length; i += 2)
				Child(parent, nameKey[i], typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = nameKey[i + 1];
		}

		/// <summary>A list's paging block: its page labels (PageController) and the buttons that page the list of listType.</summary>
		static void Paging(GameObject root, string listType)
		{
			PageController page = Add(root, typeof(UIPanel), typeof(PageController)).GetComponent<PageController>();
			page.CurrentPage = Text(root, "CurrentPage");
			page.TotalPage = Text(root, "TotalPage");
			foreach (string[] b in new[] { new[] { "PrevBtn", "PREV_BTN" }, new[] { "NextBtn", "NEXT_BTN" } })
			{
				PageClickEventController button = Child(root, b[0], typeof(BoxCollider), typeof(PageClickEventController)).GetComponent<PageClickEventController>();
				button.ListType = listType;
				button.targetName = b[1];
			}
		}
	}
}

/*
 * Registers the "Library" scene and the prefab builders for book rows, program rows, menu list
 * items, the popup window, the book detail, review rows and the download progress bar. The scene
 * builder puts TP300_BookMain and TypeManager on the UIRoot and wires in the tab checkboxes, the
 * buttons, the two filters and the book list panel. It then builds the menu list and the popup as
 * separate roots and points both the popup and its category window at the menu list's window. Most
 * buttons come from Receiver, which sets a target name. Filter labels come from LabelAndData and
 * data-filled labels from TextOf. LibraryPopup serves both the scene and the TP300_UIRootPopup
 * prefab.
 */
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The library: its controller on the UIRoot with the menu tabs (my books, programs, categories) and the
		/// buttons it shows and hides, the level and sort filters, the program window, the book list panel with
		/// its grid of book rows and page buttons; the popup window (category bar, search, book introduction,
		/// review) and the menu list the filters open. The book detail, its reviews and the download's progress
		/// bar are prefabs.
		/// </summary>
		static partial void Library()
		{
			Engine.Scenes["Library"] = () =>
			{
				GameObject root = Obj("Library", "UIRoot", typeof(TP300_BookMain), typeof(TypeManager));
				GameObject tabs = Child(root, "MenuButtons");
				foreach (string name in new[] { "btn_my", "btn_program", "btn_category" })
				{
					// Each tab gets the same radioButtonRoot, so NGUI keeps only one of them
					// checked. Its target name is the tab's own name.
					GameObject tab = Checkbox(tabs, name, typeof(TP300_ClickEventReceiver));
					tab.GetComponent<UICheckbox>().radioButtonRoot = tabs.transform;
					tab.GetComponent<TP300_ClickEventReceiver>().targetName = name;
				}
				// The tab checked while a search's result shows.
				root.GetComponent<TP300_BookMain>().btn_tmp_button = Checkbox(tabs, "btn_tmp_button");
				// Sharing the tabs' radio root means checking this hidden tab clears the three
				// visible ones.
				root.GetComponent<TP300_BookMain>().btn_tmp_button.GetComponent<UICheckbox>().radioButtonRoot = tabs.transform;
				GameObject program = Child(root, "ProgramWindow", typeof(TP300_ProgramList));
				Child(program, "ProgramGrid", typeof(UIGrid)).GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
				Child(program, "ScrollBar", typeof(UIScrollBar));
				Child(root, "TP300_ListNoresult", typeof(UILabel)).GetComponent<UILabel>().text = "No books found.";
				foreach (string name in new[] { "btn_search", "btn_book_all", "btn_book_delete", "btn_book_finish", "btn_prev_page", "btn_next_page", "btn_close" })
					Receiver(root, name, name == "btn_close" ? "btn_screen_close" : name);
				// The object name and the target differ here: btn_book_down targets
				// btn_book_download.
				Receiver(root, "btn_book_down", "btn_book_download");
				// Receiver returns the button, so the background sprite goes under btn_edit.
				Child(Receiver(root, "btn_edit", "btn_edit"), "Background", typeof(UISprite));
				GameObject filters = Child(root, "TP300_PopupList", typeof(TP300_PopupList));
				foreach (string name in new[] { "goods_level", "sort" })
					LabelAndData(Receiver(filters, name, name), name == "sort" ? "LIB_BTN_COM_SORT" : "LIB_BTN_COM_PROGRAM");
				GameObject panel = Child(root, "BookListPanel", typeof(TP300_BookListPanel));
				panel.GetComponent<TP300_BookListPanel>().bookGrid = Child(panel, "BookGrid", typeof(UIGrid));

				GameObject menuList = Obj("TP300_MenuList", "menuWindow", typeof(UIRootMenuList));
				UIRootMenuList menu = menuList.GetComponent<UIRootMenuList>();
				menu.menuWindow = Child(menuList, "MenuWindow");
				menu.ItemGrid = Child(menu.menuWindow, "ItemGrid", typeof(UIGrid)).GetComponent<UIGrid>();
				menu.LineGrid = Child(menu.menuWindow, "LineGrid", typeof(UIGrid)).GetComponent<UIGrid>();
				Receiver(menu.menuWindow, "btn_menuwindow_close", "btn_menuwindow_close");
				// The menu window is hidden only after its grids and close button are in place.
				menu.menuWindow.SetActive(false);

				GameObject popup = Obj("TP300_UIRootPopup", "PopupWindow");
				// The scene calls LibraryPopup directly instead of using the prefab builder, so
				// this root is not given the PopupWindow tag here.
				LibraryPopup(popup);
				popup.GetComponent<TP300_PopupWindow>().menuWindow = menu.menuWindow;
				// LibraryPopup has already set categoryWindow, so both the popup and its category
				// window share this one menu window.
				popup.GetComponent<TP300_PopupWindow>().categoryWindow.GetComponent<TP300_CategoryWindow>().menuWindow = menu.menuWindow;
				// These lookups find the category group checkboxes that LibraryPopup made under
				// the popup.
				root.GetComponent<TypeManager>().LIB_btn_category_course = Find(popup, "goods_category_course");
				root.GetComponent<TypeManager>().LIB_btn_category_test = Find(popup, "goods_category_test");
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/TP300_BookItem"] = row =>
			{
				// The row itself targets "BookList", while its nested checkbox has its own click
				// script targeting "Checkbox".
				TP300_BookListClick click = Add(row, typeof(BoxCollider), typeof(TP300_BookListClick)).GetComponent<TP300_BookListClick>();
				click.targetName = "BookList";
				Child(row, "Label", typeof(UILabel));
				click.booksIcn = Child(row, "booksIcn", typeof(UISprite)).GetComponent<UISprite>();
				click.payYn = Child(row, "payYn", typeof(UILabel));
				click.payYn.GetComponent<UILabel>().text = "FREE";
				click.txt_mov_yn = Child(row, "txt_mov_yn", typeof(UILabel)).GetComponent<UILabel>();
				// The movie label starts disabled, and the same label is also given to the
				// checkbox's script below.
				click.txt_mov_yn.enabled = false;
				GameObject locked = Child(row, "enable_false_sprite", typeof(UISprite));
				locked.GetComponent<UISprite>().spriteName = "library_list_book_lock";
				GameObject check = Child(row, "Checkbox", typeof(BoxCollider), typeof(TP300_BookListClick));
				check.GetComponent<TP300_BookListClick>().targetName = "Checkbox";
				check.GetComponent<TP300_BookListClick>().txt_mov_yn = click.txt_mov_yn;
				Child(check, "Checkmark", typeof(UISprite)).GetComponent<UISprite>().spriteName = "library_list_check";
				// The checkmark is a direct child just made, so transform.Find reaches it; it
				// starts hidden.
				check.transform.Find("Checkmark").GetComponent<UISprite>().enabled = false;
			};
			Engine.Prefabs["Prefabs/TP300_ProgramItem"] = row =>
			{
				Add(row, typeof(UIButton), typeof(BoxCollider), typeof(UIPanel), typeof(TP300_ProgramClick));
				Child(row, "curri_title", typeof(UILabel));
				Child(row, "curri_teacher_name", typeof(UILabel));
				Child(row, "icon_program", typeof(UISprite)).GetComponent<UISprite>().spriteName = "library_icon_junior";
			};
			Engine.Prefabs["Prefabs/MenuListRadioPrefab"] = item =>
			{
				MenuListClickEvent click = Add(item, typeof(UICheckbox), typeof(BoxCollider), typeof(MenuListClickEvent)).GetComponent<MenuListClickEvent>();
				click.targetName = "MenuItem";
				click.Label = Child(item, "Label", typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
				click.LabelData = Child(item, "LabelData", typeof(UILabel)).GetComponent<UILabel>();
				// LabelData holds the item's value and is never shown.
				click.LabelData.enabled = false;
			};
			Engine.Prefabs["Prefabs/TP300_UIRootPopup"] = root =>
			{
				root.tag = "PopupWindow";
				LibraryPopup(root);
			};
			Engine.Prefabs["Prefabs/TP300_UIRootDetail"] = root =>
			{
				root.tag = "UIRootDetail";
				TP300_BookDetail detail = Add(root, typeof(TP300_SliderWindow), typeof(TP300_BookDetail)).GetComponent<TP300_BookDetail>();
				// For key "author" this makes label txt_author with key_name "author".
				foreach (string key in new[] { "goods_name", "author", "publisher", "goods_level", "grade", "review_count" }) TextOf(root, "txt_" + key, key);
				GameObject leaves = Child(root, "TP300_RatingBar");
				// All five rating leaves start with the off sprite.
				for (int i = 1; i <= 5; i++) Child(leaves, "leaf" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "library_view_leaf_off";
				detail.reviewGrid = Child(root, "ReviewGrid", typeof(UIGrid));
				detail.reviewGrid.GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
				detail.tipLabel = Child(root, "txt_tip", typeof(UILabel)).GetComponent<UILabel>();
				foreach (string name in new[] { "btn_download", "btn_book_detail", "btn_book_list", "btn_book_pdf", "btn_review_write", "btn_tip_next", "btn_detail_close" })
					Receiver(root, name, name);
				// The tip's box, sized to the screen with its text and next button (TP300_ProgressPosition).
				TP300_ProgressPosition tip = Add(root, typeof(TP300_ProgressPosition)).GetComponent<TP300_ProgressPosition>();
				tip.tipContents = detail.tipLabel;
				// The tip's next button is the btn_tip_next made in the loop above, and it gets a
				// UIButton added.
				tip.tipBtnNext = Add(Find(root, "btn_tip_next"), typeof(UIButton)).GetComponent<UIButton>();
				// The ebook button sits under a separate Buttons child and uses
				// CommonClickReceiver rather than TP300_ClickEventReceiver.
				Child(Child(root, "Buttons"), "btn_book_ebook", typeof(BoxCollider), typeof(CommonClickReceiver)).GetComponent<CommonClickReceiver>().targetName = "btn_book_ebook";
			};
			Engine.Prefabs["Prefabs/TP300_ReviewItem"] = row =>
			{
				foreach (string key in new[] { "member_name", "grade", "reg_date" }) TextOf(row, "txt_" + key, key);
			};
			Engine.Prefabs["Prefabs/TP300_ProgressbarController"] = root =>
			{
				LoadingProgressbarController bar = Add(root, typeof(LoadingProgressbarController)).GetComponent<LoadingProgressbarController>();
				Child(root, "txt_book_name", typeof(UILabel));
				bar.progressbar = Child(root, "Progressbar", typeof(UISlider), typeof(Progressbar));
				// The download bar starts empty.
				bar.progressbar.GetComponent<UISlider>().sliderValue = 0f;
				// The share done, drawn in digits (TP300_SliderListener).
				bar.progressbar.GetComponent<UISlider>().eventReceiver = Child(bar.progressbar, "Percent", typeof(CommonNumberToSprite), typeof(TP300_SliderListener));
			};
		}

		/// <summary>
		/// The library's popup window: the category bar (the groups and the chosen group's categories), the search
		/// window, the book introduction (filled through LoadText) and the review window with its rating bar.
		/// </summary>
		static void LibraryPopup(GameObject root)
		{
			TP300_PopupWindow popup = Add(root, typeof(TP300_PopupWindow)).GetComponent<TP300_PopupWindow>();
			// The chained assignment stores the category window on the popup and keeps it in a
			// local for wiring.
			GameObject category = popup.categoryWindow = Child(root, "CategoryWindow", typeof(TP300_CategoryWindow));
			category.tag = "UIRootCategory";
			GameObject groups = Child(category, "CategoryGroups");
			foreach (string name in new[] { "goods_category_all", "goods_category_subject", "goods_category_course", "goods_category_test" })
			{
				GameObject group = Checkbox(groups, name, typeof(TP300_ClickEventReceiver));
				group.GetComponent<UICheckbox>().radioButtonRoot = groups.transform;
				group.GetComponent<TP300_ClickEventReceiver>().targetName = "category_select_menu";
				// Dropping the prefix gives the label text, e.g. goods_category_course becomes
				// "course".
				Child(group, "Label", typeof(UILabel)).GetComponent<UILabel>().text = name.Substring("goods_category_".Length);
			}
			// With an empty key the list's label gets no UILocalize. The object is named
			// category_list but targets "Category_Item".
			category.GetComponent<TP300_CategoryWindow>().category_list = LabelAndData(Receiver(Child(category, "TP300_ItemList"), "category_list", "Category_Item"), string.Empty);
			Receiver(category, "category_btn_close", "category_btn_close");

			GameObject search = popup.searchWindow = Child(root, "SearchWindow");
			GameObject radios = Child(search, "TP300_RadioButtons");
			foreach (string type in new[] { "all", "title", "author" })
			{
				GameObject radio = Checkbox(radios, type);
				radio.GetComponent<UICheckbox>().radioButtonRoot = radios.transform;
				// Only "all" starts checked, and only its checkmark is enabled, so the shown and
				// the checked state agree at start.
				radio.GetComponent<UICheckbox>().startsChecked = type == "all";
				Child(radio, "Checkmark", typeof(UISprite)).GetComponent<UISprite>().enabled = type == "all";
			}
			// The search text field is a receiver that also gets UIInput and a Label child for its
			// text.
			Child(Add(Receiver(search, "txt_search", "txt_search"), typeof(UIInput)), "Label", typeof(UILabel));
			Child(search, "txt_search_tmp", typeof(UILabel)).GetComponent<UILabel>().enabled = false;
			Receiver(search, "search_btn_search", "search_btn_search");
			Receiver(search, "search_btn_close", "search_btn_close");

			GameObject book = popup.bookDetailWindow = Child(root, "BookDetailWindow");
			foreach (string key in new[] { "goods_name", "author", "publisher", "goods_intro" }) TextOf(book, "txt_" + key, key);
			Receiver(book, "btn_book_detail_close", "btn_book_detail_close");
			// The book introduction and the review window start inactive; the category and search
			// windows stay as made.
			book.SetActive(false);

			GameObject review = popup.reviewWriteWindow = Child(root, "ReviewWriteWindow");
			GameObject bar = Child(review, "TP300_RatingBar_Write", typeof(UISlider), typeof(BoxCollider), typeof(TP300_RatingBar));
			// The review rating bar starts at half its range.
			bar.GetComponent<UISlider>().sliderValue = 0.5f;
			for (int i = 1; i <= 5; i++) Child(bar, "leaf" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "library_view_leaf_off";
			Child(bar, "txt_rating_value", typeof(UILabel));
			Receiver(review, "btn_reviewwrite", "btn_reviewwrite");
			Receiver(review, "btn_reviewwrite_close", "btn_reviewwrite_close");
			review.SetActive(false);
		}

		/// <summary>A button that TP300_ClickEventReceiver dispatches by its target name.</summary>
		static GameObject Receiver(GameObject parent, string name, string targetName)
		{
			GameObject b = Child(parent, name, typeof(BoxCollider), typeof(TP300_ClickEventReceiver));
			b.GetComponent<TP300_ClickEventReceiver>().targetName = targetName;
			return b;
		}

		/// <summary>A filter button's shown choice (Label, localized) and its value (LabelData).</summary>
		static GameObject LabelAndData(GameObject button, string key)
		{
			GameObject label = Child(button, "Label", typeof(UILabel));
			// An empty key means the label is left unlocalized.
			if (key != string.Empty) Add(label, typeof(UILocalize)).GetComponent<UILocalize>().key = key;
			Child(button, "LabelData", typeof(UILabel)).GetComponent<UILabel>().enabled = false;
			return button;
		}

		/// <summary>A label that LoadText fills with the value of key.</summary>
		static GameObject TextOf(GameObject parent, string name, string key)
		{
			GameObject label = Child(parent, name, typeof(UILabel), typeof(MessageSettingText));
			// key_name is the key whose value fills this label.
			label.GetComponent<MessageSettingText>().key_name = key;
			return label;
		}
	}
}

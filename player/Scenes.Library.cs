using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The library: its controller on the UIRoot with the menu tabs and buttons it shows and hides, the
		/// book list panel with its grid of book rows, and the close button back to Main.
		/// </summary>
		static partial void Library()
		{
			Engine.Scenes["Library"] = () =>
			{
				GameObject root = Obj("Library", "UIRoot", typeof(TP300_BookMain));
				foreach (string name in new[] { "ProgramWindow", "TP300_ListNoresult", "btn_search", "btn_book_all", "btn_book_delete", "btn_book_down", "btn_book_finish" })
					Child(root, name);
				Child(Child(root, "TP300_PopupList"), "goods_level");
				foreach (string name in new[] { "btn_my", "btn_program", "btn_category" }) Checkbox(root, name);
				Child(Child(root, "btn_edit"), "Background", typeof(UISprite));
				Child(root, "btn_close", typeof(BoxCollider), typeof(TP300_ClickEventReceiver)).GetComponent<TP300_ClickEventReceiver>().targetName = "btn_screen_close";
				GameObject panel = Child(root, "BookListPanel", typeof(TP300_BookListPanel));
				panel.GetComponent<TP300_BookListPanel>().bookGrid = Child(panel, "BookGrid", typeof(UIGrid));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/TP300_BookItem"] = row =>
			{
				Add(row, typeof(BoxCollider), typeof(TP300_BookListClick)).GetComponent<TP300_BookListClick>().targetName = "BookList";
				Child(row, "Label", typeof(UILabel));
				Child(row, "enable_false_sprite", typeof(UISprite)).GetComponent<UISprite>().enabled = false;
				Child(row, "Checkbox");
			};
		}
	}
}

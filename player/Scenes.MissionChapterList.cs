using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// A mission chapter's sentences: the controller, the study-kind tabs it lights, the title and pass
		/// mark stars, the scroll panel with the grid the chapter goes into, the scroll bar, and the List
		/// button back to the day's missions.
		/// </summary>
		static partial void MissionChapterList()
		{
			Engine.Scenes["MissionChapterList"] = () =>
			{
				GameObject root = Obj("MissionChapterList", null, typeof(MissionChapterList));
				GameObject tabs = Child(root, "TP406_EducationTabButtons");
				foreach (string kind in new[] { "voca", "gram", "speak", "lc", "dic", "svoca" })
					Child(Child(tabs, "btn_tab_" + kind, typeof(UIButton), typeof(BoxCollider)), "Icon", typeof(UISprite)).GetComponent<UISprite>().spriteName = "tab_" + kind + "_off";
				Child(root, "txt_Study_Title", typeof(UILabel));
				Stars(Child(root, "PassMarkStarCount"), "ico_passmark_star_off");
				GameObject panel = Child(root, "TP406_ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				Child(panel, "TP406_ScrollPanel_Chapter_Grid", typeof(UIGrid));
				Child(panel, "TP406_ScrollPanel_Sentence_Grid");
				Child(root, "ScrollBar", typeof(UIScrollBar));
				Child(Child(root, "TP_Common"), "btn_close_mission_chapter", typeof(BoxCollider), typeof(CommonClickReceiver))
					.GetComponent<CommonClickReceiver>().targetName = "btn_close_mission_chapter";
				Obj("Perform", null, typeof(Perform));
			};
			// The chapter: its button with the number, stars and pass marks, the lock, and the grid of sentence rows
			// under it. The sentence rows are ChapterList's (Prefabs/TP406_ChapterSub).
			Engine.Prefabs["Prefabs/TP406_SentenceMainGrid"] = item =>
			{
				item.tag = "TP406_SentenceMainGrid";
				Add(item, typeof(TP406_SentenceMainGrid_New), typeof(UIPanel));
				GameObject main = Child(item, "TP406_ChapterMain");
				ChapterButton(main, "TP406_MainNumber", "btn_chapter", typeof(UIButtonScale));
				GameObject pass = Child(Find(main, "chaptermain"), "TP406_Mission");
				Child(pass, "chapterpassbg", typeof(UISprite)).GetComponent<UISprite>().enabled = false;
				Child(pass, "txt_chapterpass", typeof(UILabel)).GetComponent<UILabel>().enabled = false;
				Child(pass, "chapterpass", typeof(UISprite)).GetComponent<UISprite>().spriteName = "ico_chapter_fail";
				Child(pass, "chapter_mission_pass", typeof(UISprite)).GetComponent<UISprite>().enabled = false;
				Lock(main, "chapter_lock_main");
				UIGrid grid = Child(item, "TP406_SubGrid", typeof(UIGrid)).GetComponent<UIGrid>();
				grid.maxPerLine = 5;
				grid.cellHeight = 100f;
				Child(item, "TP300_Img_viewbooktitle_line", typeof(UISprite));
			};
		}

		static void Stars(GameObject parent, string sprite)
		{
			for (int i = 1; i <= 3; i++) Child(parent, "Star" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = sprite;
		}
	}
}

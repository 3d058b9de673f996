/*
 * Registers the chapter-list scene builder and three row prefabs with the engine, building each as
 * a tree of named objects carrying the game's components, with their fields wired. The scene's two
 * controllers on the root share the same two scroll panels and scroll bars. The sentence panel's
 * ListView and UIDraggablePanel2 share one grid and use the chapter row prefab as their template.
 * Lock and ChapterButton build the parts that chapter and sentence rows have in common.
 */
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// A book's chapter list: its controller and the video list on the RootChapterList object, the tabs of the
		/// study kinds, the two scroll panels (sentence chapters through the pooled ListView, word chapters and
		/// videos as plain grids), the title and count, the close button and add-friend. The chapter, sentence and
		/// video rows are prefabs.
		/// </summary>
		static partial void ChapterList()
		{
			Engine.Scenes["ChapterList"] = () =>
			{
				GameObject root = Obj("ChapterList", "RootChapterList", typeof(TP406_ChapterList), typeof(TP406_ChapterListMovie));
				GameObject tabs = Child(root, "TP406_EducationTabButtons");
				// One tab for each of the seven study kinds. Each tab's click reaches
				// CommonClickReceiver as btn_tab_<kind>, and its sprite starts in the off state.
				foreach (string kind in new[] { "voca", "gram", "speak", "lc", "dic", "svoca", "mov" })
				{
					GameObject tab = Child(tabs, "TP406_TabButton_" + kind, typeof(UIButton), typeof(BoxCollider), typeof(CommonClickReceiver));
					tab.GetComponent<CommonClickReceiver>().targetName = "btn_tab_" + kind;
					Child(tab, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "chapter_tab_" + kind + "_off";
					Child(tab, "Label", typeof(UILabel)).GetComponent<UILabel>().text = kind;
				}
				Child(root, "txt_Study_Title", typeof(UILabel));
				Child(root, "txt_TotalCount", typeof(UILabel));
				GameObject top = Child(root, "TopButtons");
				GameObject close = Child(top, "TP_Common_btn_close_screen", typeof(BoxCollider), typeof(CommonClickReceiver));
				close.GetComponent<CommonClickReceiver>().targetName = "btn_close";
				// The label exists but is disabled, so the screen listing shows no text for the
				// close button.
				Child(close, "txt_video_yn", typeof(UILabel)).GetComponent<UILabel>().enabled = false;
				Child(top, "btn_addfriend", typeof(BoxCollider), typeof(CommonClickReceiver)).GetComponent<CommonClickReceiver>().targetName = "btn_addfriend";

				GameObject sentences = Child(root, "TP406_ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel2), typeof(ListView));
				// NGUI's clip range is centre x, centre y, width and height: a 1000 by 500 window
				// centred on the panel.
				sentences.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1000f, 500f);
				UIGrid grid = Child(sentences, "TP406_ScrollPanel_Chapter_Grid", typeof(UIGrid)).GetComponent<UIGrid>();
				grid.arrangement = UIGrid.Arrangement.Vertical;
				// With rows 100 apart and the window 500 high, five chapter rows are visible at
				// once.
				grid.cellHeight = 100f;
				UIDraggablePanel2 drag = sentences.GetComponent<UIDraggablePanel2>();
				drag.Grid = grid;
				// The prefab is registered further down in this method. This lambda only runs when
				// the scene loads, after that registration, so the load finds it.
				drag.TemplatePrefab = (GameObject)Resources.Load("Prefabs/TP406_SentenceMainGrid_New");
				sentences.GetComponent<ListView>().TP406_ScrollPanel_Chapter_Grid = grid;
				sentences.GetComponent<ListView>().DragPanel = drag;
				GameObject other = Child(root, "TP406_ScrollPanel_Other", typeof(UIPanel));
				foreach (string name in new[] { "TP406_ScrollPanel_Chapter_Grid_Other", "TP406_ScrollPanel_Chapter_Mov_Grid_Other" })
					Child(other, name, typeof(UIGrid)).GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
				GameObject scroll = Child(root, "TP406_ScrollPanel_Scroll", typeof(UIScrollBar)), otherScroll = Child(root, "TP406_ScrollPanel_Other_Scroll", typeof(UIScrollBar));
				TP406_ChapterList list = root.GetComponent<TP406_ChapterList>();
				TP406_ChapterListMovie movies = root.GetComponent<TP406_ChapterListMovie>();
				// Chained assignments hand both controllers the very same objects, so either can
				// show, hide or fill them.
				list.TP406_ScrollPanel = movies.TP406_ScrollPanel = sentences;
				list.TP406_ScrollPanel_Other = movies.TP406_ScrollPanel_Other = other;
				list.TP406_ScrollPanel_Scroll = movies.TP406_ScrollPanel_Scroll = scroll;
				list.TP406_ScrollPanel_Other_Scroll = movies.TP406_ScrollPanel_Other_Scroll = otherScroll;
				Obj("Perform", null, typeof(Perform));
			};
			// A chapter: its number, stars and lock, and under it the grid of its sentences.
			Engine.Prefabs["Prefabs/TP406_SentenceMainGrid_New"] = row =>
			{
				row.tag = "TP406_SentenceMainGrid";
				Add(row, typeof(TP406_SentenceMainGrid_New), typeof(cUIScrollListBase));
				GameObject main = Child(row, "TP406_ChapterMain");
				// Only chapter buttons get UIButtonScale; sentence buttons are built without it.
				ChapterButton(main, "TP406_MainNumber", "btn_chapter", typeof(UIButtonScale));
				Lock(main, "chapter_lock_main");
				UIGrid sub = Child(row, "TP406_SubGrid", typeof(UIGrid)).GetComponent<UIGrid>();
				// Sentences sit five to a line in 150 by 100 cells. The eleventh sentence (index
				// 10) starts the third line, at 10 / 5 = 2.
				sub.maxPerLine = 5;
				sub.cellWidth = 150f;
				sub.cellHeight = 100f;
				Child(row, "TP300_Img_viewbooktitle_line", typeof(UISprite));
			};
			Engine.Prefabs["Prefabs/TP406_ChapterSub"] = sub =>
			{
				Add(sub, typeof(TP406_ChapterSubDataSetting));
				// Sentence buttons send btn_sentence and chapter buttons send btn_chapter, both
				// through CommonClickReceiver.
				ChapterButton(sub, "TP406_SubNumber", "btn_sentence");
				// The pass mark that MissionChapterList sets.
				Child(Find(sub, "chaptermain"), "chapter_mission_pass", typeof(UISprite)).GetComponent<UISprite>().spriteName = "ico_mission_pass";
				Lock(sub, "chapter_lock");
			};
			// A video; tagged like the chapters, so that a change of tab clears it.
			Engine.Prefabs["Prefabs/TP406_ChapterMovie"] = row =>
			{
				row.tag = "TP406_SentenceMainGrid";
				TP406_VodItemSetting setting = Add(row, typeof(TP406_VodItemSetting)).GetComponent<TP406_VodItemSetting>();
				GameObject main = Child(row, "TP406_ChapterMain", typeof(BoxCollider));
				Child(main, "chapter_lock_main", typeof(UISprite)).GetComponent<UISprite>().spriteName = "chapter_lock";
				// The video's play button goes through TP406_ClickEventReceiver as
				// btn_sentence_movie. The receiver holds a label carrying the link, which is
				// disabled so the screen listing hides it.
				GameObject play = Child(main, "btn_vimeo", typeof(UIButton), typeof(BoxCollider), typeof(TP406_ClickEventReceiver));
				TP406_ClickEventReceiver click = play.GetComponent<TP406_ClickEventReceiver>();
				click.targetName = "btn_sentence_movie";
				Texture(Child(play, "Background"), "image_url");
				Child(Child(play, "chapter_mov_second"), "txt_chapter_mov_second", typeof(UILabel));
				click.mov_link_url = Child(play, "txt_mov_link_url", typeof(UILabel)).GetComponent<UILabel>();
				click.mov_link_url.enabled = false;
				foreach (string name in new[] { "txt_chapter_no", "txt_chapter_name", "txt_chapter_mov_title" }) Child(play, name, typeof(UILabel));
				setting.ChapterName = Find(play, "txt_chapter_name");
				setting.VodTitle = Find(play, "txt_chapter_mov_title");
				setting.Border = Child(row, "Border", typeof(UISprite));
				setting.Border.GetComponent<UISprite>().spriteName = "chapter_mov_border";
				// Border starts hidden while NoImage starts shown; the item setting gets both to
				// switch.
				setting.Border.SetActive(false);
				setting.NoImage = Child(row, "NoImage", typeof(UISprite));
				setting.NoImage.GetComponent<UISprite>().spriteName = "chapter_mov_noimage";
				Child(row, "TP300_Img_viewbooktitle_line", typeof(UISprite));
			};
		}

		/// <summary>The lock of a chapter or a sentence, in front of its button: its collider, off at first, is what the game switches on to lock it.</summary>
		static void Lock(GameObject parent, string name)
		{
			// The lock is a sibling of the button at z -1. While its collider is on and it shares
			// the button's x and y, GamePlayer.Click hands the click to the lock instead of the
			// button.
			GameObject over = Child(parent, name, typeof(UISprite), typeof(BoxCollider));
			over.GetComponent<UISprite>().spriteName = "chapter_lock";
			over.GetComponent<BoxCollider>().enabled = false;
			over.transform.localPosition = new Vector3(0, 0, -1);
		}

		/// <summary>The button of a chapter or a sentence: its number sprites, label, stars.</summary>
		static void ChapterButton(GameObject parent, string numbers, string targetName, params System.Type[] more)
		{
			// Every chapter and sentence button is named chaptermain; the sentence prefab's Find
			// relies on that name to hang the pass mark on it.
			GameObject button = Child(parent, "chaptermain", typeof(UIButton), typeof(BoxCollider), typeof(CommonClickReceiver));
			Add(button, more);
			button.GetComponent<CommonClickReceiver>().targetName = targetName;
			Child(button, "txt_chapter_no", typeof(UILabel));
			GameObject stars = Child(button, "TP406_StarCount");
			// Three stars and two digits start as off and zero; the game swaps their sprites when
			// it fills the row.
			for (int i = 1; i <= 3; i++) Child(stars, "star" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "chapter_star_off";
			GameObject number = Child(button, numbers);
			for (int i = 1; i <= 2; i++) Child(number, "num" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_score_num0";
		}
	}
}

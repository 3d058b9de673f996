using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The results. ChapterClear: its controller on "UIRootChapterClear" (tag RootChapterClear) with the points, the
		/// total score and the stars, the new-record mark, the chapter's ranking (BattleRanking), previous / next / list,
		/// and the book's study kinds (each with its progress, "education_clear" when all done) paged by two arrows; the
		/// ranking-change popup is a prefab. ServiceClear: "UIRootEducationClear" (tag RootEducationClear) with the study
		/// kind's title, the book's name, cover and badge, its stars, ranking and study kinds, and the close button (to the book).
		/// </summary>
		static partial void ChapterClear()
		{
			Engine.Scenes["ChapterClear"] = () =>
			{
				GameObject root = Obj("UIRootChapterClear", "RootChapterClear");
				TP407_ChapterClear clear = Add(root, typeof(TP407_ChapterClear)).GetComponent<TP407_ChapterClear>();
				clear._HighScore = Child(root, "HighScore", typeof(UISprite));
				clear._HighScore.GetComponent<UISprite>().spriteName = "result_newrecord";
				foreach (string sprite in new[] { "Sprite_plus_point", "Sprite_point" }) Child(root, sprite, typeof(UISprite)).GetComponent<UISprite>().spriteName = sprite.ToLower();
				foreach (string number in new[] { "MemberPlusScore", "MemberPointScore", "TotalScore" }) Numbers(root, number);
				Child(root, "TP407_StarCount");
				clear.RankingList = RankingList(root);
				string[][] buttons = { new[] { "btn_prev", "btn_chapter_prev" }, new[] { "btn_next", "btn_chapter_next" }, new[] { "btn_list", "btn_chapter_list" } };
				foreach (string[] b in buttons) Add(Clicks(root, b[0], typeof(TP407_ClickEventReceiver), b[1]), typeof(UIButton), typeof(UIPanel));
				TP407MultiScreen screen = Add(root, typeof(TP407MultiScreen)).GetComponent<TP407MultiScreen>();
				screen.leftArrowBtn = Clicks(root, "left_btn", typeof(TP407_StudyButtonReceiver), "left_btn");
				screen.rightArrowBtn = Clicks(root, "right_btn", typeof(TP407_StudyButtonReceiver), "right_btn");
				StudyKinds(root, "ChapterClearBookEduList");
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["ServiceClear"] = () =>
			{
				GameObject root = Obj("UIRootEducationClear", "RootEducationClear");
				TP408_EducationClear clear = Add(root, typeof(TP408_EducationClear)).GetComponent<TP408_EducationClear>();
				Child(root, "txt_title", typeof(UILabel));
				GameObject name = Child(root, "txt_goods_name", typeof(UILabel), typeof(MessageSettingText));
				name.GetComponent<MessageSettingText>().key_name = "goods_name";
				clear.books = Child(root, "BookBadge", typeof(UISprite)).GetComponent<UISprite>();
				Texture(Child(root, "BookCover"), "goods_image");
				Child(root, "TP407_StarCount");
				clear.RankingList = RankingList(root);
				// CommonClickReceiver reads its button's grandparent first.
				Clicks(Child(root, "TopButtons"), "btn_close", typeof(CommonClickReceiver), "btn_close");
				TP408_MultiScreen screen = Add(root, typeof(TP408_MultiScreen)).GetComponent<TP408_MultiScreen>();
				screen.leftArrowBtn = Clicks(root, "left_btn", typeof(TP408_StudyButtonReceiver), "left_btn");
				screen.rightArrowBtn = Clicks(root, "right_btn", typeof(TP408_StudyButtonReceiver), "right_btn");
				StudyKinds(root, "ServiceClearBookEduList");
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/GameScoreStar"] = star => Add(star, typeof(UISprite)).GetComponent<UISprite>().spriteName = "result_clear_icon_star_off";
			Engine.Prefabs["Prefabs/GameScoreStar_Sentence_Dict"] = star => Add(star, typeof(UISprite)).GetComponent<UISprite>().spriteName = "result_clear_icon_star_off";
			Engine.Prefabs["Prefabs/Number"] = digit => Add(digit, typeof(UISprite));
			// Who the new score passed and the member, changing places; OK closes it and shows the stars.
			Engine.Prefabs["Prefabs/RankingChangeController"] = root =>
			{
				root.tag = "RankingChange";
				RankingChangeController change = Add(root, typeof(RankingChangeController)).GetComponent<RankingChangeController>();
				for (int i = 1; i <= 2; i++)
				{
					GameObject rank = Child(root, "Ranking_0" + i);
					rank.tag = "Ranking_0" + i;
					UILabel label = Child(rank, "Name", typeof(UILabel)).GetComponent<UILabel>();
					if (i == 1) change.myName = label; else change.beforeName = label;
					VocaSettingNumber number = Child(rank, "LvUpdown0" + i, typeof(VocaSettingNumber)).GetComponent<VocaSettingNumber>();
					number.key_name = "rank";
					number.sprite_name = "num_";
					number.pref = (GameObject)Resources.Load("Prefabs/VocaNumber");
					Child(rank, "Score_0" + i, typeof(RankingEffectScore)).tag = "Score_0" + i;
					GameObject level = Child(rank, "Level", i == 1 ? typeof(RankingMyLevelSetting) : typeof(RankingOtherLevelSetting));
					GameObject digit = (GameObject)Resources.Load("Prefabs/Number");
					if (i == 1) { RankingMyLevelSetting my = level.GetComponent<RankingMyLevelSetting>(); my.key_name = "member_level"; my.sprite_name = "level_num_"; my.pref = digit; }
					else { RankingOtherLevelSetting other = level.GetComponent<RankingOtherLevelSetting>(); other.key_name = "member_level"; other.sprite_name = "level_num_"; other.pref = digit; }
				}
				Clicks(root, "OKBtn", typeof(RankingClickEventReceiver), "OKBtn");
			};
		}

		/// <summary>The chapter ranking (tag RankingList): its rows in "UIGrid".</summary>
		static GameObject RankingList(GameObject root)
		{
			GameObject list = Child(root, "RankingList", typeof(BattleRanking));
			list.tag = "RankingList";
			UIGrid grid = Child(list, "UIGrid", typeof(UIGrid)).GetComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			list.GetComponent<BattleRanking>().grid = grid;
			return list;
		}

		/// <summary>The book's study kinds, a panel each ("TP300_btn_&lt;kind&gt;": its progress, and its button with the all-done mark).</summary>
		static void StudyKinds(GameObject root, string name)
		{
			GameObject list = Child(root, name);
			foreach (string kind in new[] { "voca", "svoca", "gram", "speak", "lc", "dic" })
			{
				GameObject panel = Child(list, "TP300_btn_" + kind, typeof(UIPanel));
				Child(panel, "txt_count", typeof(UILabel));
				GameObject button = Clicks(panel, "btn_edu_kind", typeof(CommonClickReceiver), "btn_edu_kind");
				Add(button, typeof(UIButton));
				button.GetComponent<CommonClickReceiver>().targetValue = kind;
				Child(button, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "result_btn_" + kind;
				Child(button, "education_clear", typeof(UISprite)).GetComponent<UISprite>().spriteName = "result_education_clear";
			}
		}
	}
}

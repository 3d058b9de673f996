using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The battle lobby (tag UIRoot): the battle ranking list (tag RankingList, rows in "UIGrid", each with
		/// its VS_BTN), the service buttons named by kind (their "_yn" flag in the selected book), the quick
		/// match panel with its button and the selected book (BOOK_SELECT_BEFORE opens the book shelf, whose
		/// books are BOOK_SELECT_AFTER), the shop button and the close button. The prefabs a battle opens over any scene: the
		/// invitation bar, the waiting popup (tag BattleWaitingPopup) and the final result (tag BattleResultPopup).
		/// </summary>
		static partial void BattleLobby()
		{
			Engine.Scenes["BattleLobby"] = () =>
			{
				GameObject root = Obj("BattleLobby", "UIRoot", typeof(BattleLobby));
				BattleLobby lobby = root.GetComponent<BattleLobby>();
				GameObject bg = Child(root, "1.Bg_Sprite");
				// CommonClickReceiver reads its button's grandparent before the target name.
				Child(bg, "btn_close_screen", typeof(BoxCollider), typeof(CommonClickReceiver)).GetComponent<CommonClickReceiver>().targetName = "btn_close_screen";
				Child(root, "SHOP_BTN", typeof(BoxCollider), typeof(BattleLobbyClickEventReceiver)).GetComponent<BattleLobbyClickEventReceiver>().targetName = "SHOP_BTN";
				lobby.RankingList = Child(root, "RankingList", typeof(BattleRanking));
				lobby.RankingList.tag = "RankingList";
				lobby.RankingList.GetComponent<BattleRanking>().grid = Child(lobby.RankingList, "UIGrid", typeof(UIGrid)).GetComponent<UIGrid>();
				lobby.EducationButtons = Child(root, "EducationButtons");
				foreach (string[] kind in new[] { new[] { "voca", "VO" }, new[] { "gram", "WR2" } })
				{
					GameObject button = LobbyButton(Child(lobby.EducationButtons, kind[0]), "btn_education", "btn_edu_kind", typeof(UIButton));
					button.GetComponent<BattleLobbyClickEventReceiver>().targetId = kind[1];
					Child(button, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "battle_btn_" + kind[0];
					Child(button, "SelectedRound").SetActive(false);
				}
				lobby.quickMatch = Child(root, "QuickMatch", typeof(QuickMatch));
				GameObject book = LobbyButton(lobby.quickMatch, "SelectedBook", "BOOK_SELECT_BEFORE");
				Texture(Child(book, "BookCoverTexture"), "goods_image");
				lobby.btnQuickMatch = LobbyButton(root, "QUICK_MATCH_BTN", "QUICK_MATCH_BTN");
				// The panel's layout (QuickMatch) and the guide finger place themselves by the book and the services' row.
				QuickMatch panel = lobby.quickMatch.GetComponent<QuickMatch>();
				panel.selectBook = book;
				panel.bookEduList = Child(lobby.quickMatch, "BookEduList");
				panel.qmBtn = lobby.btnQuickMatch;
				lobby.library = Child(root, "Library", typeof(BattleBookLibrary));
				lobby.library.GetComponent<BattleBookLibrary>().bookGrid = Child(lobby.library, "BookGrid", typeof(UIGrid));
				lobby.library.SetActive(false);
				Obj("Perform", null, typeof(Perform));
			};
			// A ranking row: its rank (past 3 in digits), the member's picture, name and win rate, and the VS button that invites the member of the hidden number label.
			Engine.Prefabs["Prefabs/Item_Battle_Friend"] = row =>
			{
				ItemBattleFriend item = Add(row, typeof(ItemBattleFriend)).GetComponent<ItemBattleFriend>();
				item.rankingNum = Digits(Child(row, "rankingNum"), "rank", "ranking_num_");
				item.ProfilePhotoImage = Child(row, "ProfilePhotoImage");
				Texture(Child(item.ProfilePhotoImage, "member_image"), "member_image");
				Child(item.ProfilePhotoImage, "member_noimage", typeof(UITexture));
				item.member_no_Label = Child(row, "member_no", typeof(UILabel)).GetComponent<UILabel>();
				item.vsBtn = LobbyButton(row, "VS_BTN", "VS_BTN", typeof(UIButton)).GetComponent<UIButton>();
				item.vsBtn.GetComponent<BattleLobbyClickEventReceiver>().targetNo = item.member_no_Label;
				Child(item.vsBtn.gameObject, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "battle_btn_vs";
			};
			// The finger that points at the book or the services still to choose (GuideFingerMove, sent SetFingerPosition).
			Engine.Prefabs["Prefabs/GuideFinger"] = finger => Child(Add(finger, typeof(GuideFingerMove)), "FingerSprite", typeof(UISprite));
			// A book on the shelf: its cover and title; choosing it saves it as the battle book.
			Engine.Prefabs["Prefabs/BattleBook"] = book =>
			{
				LobbyButton(book, null, "BOOK_SELECT_AFTER");
				Texture(Child(book, "BookCover"), "goods_image");
				Child(book, "BookTitle", typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = "goods_name";
			};
			// The invitation bar: who invites, to which battle, the countdown from 10, accept and reject.
			Engine.Prefabs["Prefabs/BattleNoticeBarPrefs"] = root =>
			{
				BattleNoticeBar bar = Add(root, typeof(BattleNoticeBar)).GetComponent<BattleNoticeBar>();
				bar.panel = Child(root, "Panel");
				bar.message = Child(bar.panel, "Message", typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
				bar.battleService = Child(bar.panel, "BattleService", typeof(UISprite)).GetComponent<UISprite>();
				bar.photo = Texture(Child(bar.panel, "Photo"), "member_image");
				bar.countdownSprite = Child(bar.panel, "Countdown", typeof(UISprite)).GetComponent<UISprite>();
				bar.buttons = Child(bar.panel, "Buttons");
				foreach (string name in new[] { "ACCEPT_BTN", "REJECT_BTN" })
				{
					BattleNoticeBarEventReceiver button = Child(bar.buttons, name, typeof(BoxCollider), typeof(BattleNoticeBarEventReceiver)).GetComponent<BattleNoticeBarEventReceiver>();
					button.targetName = name;
					button.battelNoticeBar = root;
				}
			};
			// The waiting popup: each member's profile panel, the rival's waiting view, and the 3-2-1 count; BattlePopupPosition
			// places the panels (with their characters and medals) to the screen's width.
			Engine.Prefabs["Prefabs/BattleWaitingPopupPrefs"] = root =>
			{
				root.tag = "BattleWaitingPopup";
				BattleWatingPopup popup = Add(root, typeof(BattleWatingPopup), typeof(BattlePopupPosition)).GetComponent<BattleWatingPopup>();
				popup.service = Child(root, "Service", typeof(UISprite)).GetComponent<UISprite>();
				BattlePopupPosition position = root.GetComponent<BattlePopupPosition>();
				position.myInfo = popup.MyInfoObj = ProfilePanel(root, "MyInfo");
				Child(popup.MyInfoObj, "LevelCharacter");
				position.rivalInfo = popup.RivalInfoObj = ProfilePanel(root, "RivalInfo");
				popup.RivalInfoObj.SetActive(false);
				position.rivalWaiting = popup.RivalWaitingObj = Child(root, "RivalWaiting");
				Child(popup.RivalWaitingObj, "WaitingCharacter");
				popup.BattleReadyCount = Child(root, "BattleReadyCount");
				foreach (string n in new[] { "3", "2", "1" })
				{
					UISprite count = Child(popup.BattleReadyCount, "Count" + n, typeof(UISprite)).GetComponent<UISprite>();
					count.spriteName = "battle_count_" + n;
					count.enabled = false;
				}
			};
			// The final result over the lobby: points, each member's panel with win or lose, rematch and close.
			Engine.Prefabs["Prefabs/BattleResult"] = root =>
			{
				root.tag = "BattleResultPopup";
				BattleResult result = Add(root, typeof(BattleResult)).GetComponent<BattleResult>();
				result.txt_BattlePoint = Child(root, "BattlePoint", typeof(UILabel)).GetComponent<UILabel>();
				result.txt_LevelPoint = Child(root, "LevelPoint", typeof(UILabel)).GetComponent<UILabel>();
				result.targetNo = Child(root, "TargetNo", typeof(UILabel)).GetComponent<UILabel>();
				foreach (string name in new[] { "MyInfoResult", "RivalInfoResult" })
				{
					GameObject panel = Child(root, name, typeof(BattleResultInfo));
					BattleResultInfo info = panel.GetComponent<BattleResultInfo>();
					info.MemberName = Child(panel, "MemberName", typeof(UILabel)).GetComponent<UILabel>();
					info.CompanyName = Child(panel, "CompanyName", typeof(UILabel)).GetComponent<UILabel>();
					info.MemberProfile = Texture(Child(panel, "MemberProfile"), "member_image").GetComponent<UITexture>();
					info.MemberFlag = Texture(Child(panel, "MemberFlag"), "flag_image").GetComponent<UITexture>();
					info.LoseSprite = Child(panel, "LoseSprite", typeof(UISprite));
					info.LoseSprite.GetComponent<UISprite>().spriteName = "result_lose";
					info.WinParticle = Child(panel, "WinParticle", typeof(UISprite));
					info.WinParticle.GetComponent<UISprite>().spriteName = "result_win";
					info.MemberScore = Child(panel, "MemberScore", typeof(CommonNumberToSprite));
					info.MemberScore.SetActive(false);
					info.bingo = Child(panel, "Bingo", typeof(UISprite));
					info.bingo.GetComponent<UISprite>().spriteName = "result_bingo";
					info.bingo.SetActive(false);
					Child(panel, "WeeklyMedal", typeof(UISprite));
				}
				result.MyInfoResult = Find(root, "MyInfoResult");
				result.RivalInfoResult = Find(root, "RivalInfoResult");
				foreach (string name in new[] { "REMATCH_BTN", "CLOSE_BTN" })
				{
					BattleResultEventReceiver button = Child(root, name, typeof(BoxCollider), typeof(BattleResultEventReceiver)).GetComponent<BattleResultEventReceiver>();
					button.targetName = name;
					button.targetNo = result.targetNo;
				}
			};
		}

		/// <summary>A lobby button dispatched by its target name (a child of that name, or the object itself when name is null).</summary>
		static GameObject LobbyButton(GameObject parent, string name, string targetName, params System.Type[] more)
		{
			GameObject b = name == null ? parent : Child(parent, name);
			Add(b, typeof(BoxCollider), typeof(BattleLobbyClickEventReceiver));
			Add(b, more);
			b.GetComponent<BattleLobbyClickEventReceiver>().targetName = targetName;
			return b;
		}

		/// <summary>A member's panel in the waiting popup: photo, medal, name, flag, academy, ranks and the battle book.</summary>
		static GameObject ProfilePanel(GameObject parent, string name)
		{
			GameObject panel = Child(parent, name);
			Texture(Child(Child(panel, "3.ProfilePhoto"), "member_image"), "member_image");
			Child(panel, "WeeklyMedal", typeof(UISprite));
			GameObject sheet = Child(panel, "4.NameSheet");
			Texture(Child(sheet, "2.Flag"), "flag_image");
			Child(sheet, "3.Name", typeof(UILabel));
			Child(Child(panel, "5.CompanyInfoSheet"), "2.CompanyName", typeof(UILabel));
			GameObject ranking = Child(panel, "Ranking");
			Child(ranking, "WorldRankingTxt", typeof(UILabel));
			Child(ranking, "BattleRankingTxt", typeof(UILabel));
			GameObject book = Child(panel, "BookInfo");
			Texture(Child(book, "BookCover"), "goods_image");
			Child(book, "BookTitle", typeof(UILabel));
			Child(panel, "LevelPosition");
			return panel;
		}
	}
}

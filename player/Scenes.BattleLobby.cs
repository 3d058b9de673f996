using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The battle lobby (tag UIRoot): the battle ranking list (tag RankingList, rows in "UIGrid"), the
		/// service buttons named by kind (their "_yn" flag in the selected book), the shop button and the close button.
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
					GameObject button = Child(Child(lobby.EducationButtons, kind[0]), "btn_education", typeof(UIButton), typeof(BoxCollider), typeof(BattleLobbyClickEventReceiver));
					button.GetComponent<BattleLobbyClickEventReceiver>().targetName = "btn_edu_kind";
					button.GetComponent<BattleLobbyClickEventReceiver>().targetId = kind[1];
					Child(button, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "battle_btn_" + kind[0];
					Child(button, "SelectedRound").SetActive(false);
				}
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/Item_Battle_Friend"] = root => Add(root, typeof(ItemBattleFriend));
		}
	}
}

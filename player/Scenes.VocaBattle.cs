using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The vocabulary battle: VocaBattleManager on "VocaBattleRoot" (tag VocaBattleRoot) with the 2D camera
		/// (tag MainCamera), the nine cubes "0_CubeParent".."8_CubeParent" (each with its duel gauge), the
		/// balance bar "BattleBalanceBarPrefs" (shown after Ready-Go) and the combo counter. A cube's floors are
		/// the prefab VocaBattleCube1: the top floor is named by its cube's index; entering it shows the letter
		/// buttons Button_Left and Button_Right, the typed word in Input, and ButtonExitCube. After Ready-Go the
		/// item tray comes up with a MakeItemButton for each battle item held.
		/// </summary>
		static partial void VocaBattle()
		{
			Engine.Scenes["VocaBattle"] = () =>
			{
				GameObject root = Obj("VocaBattleRoot", "VocaBattleRoot", typeof(VocaBattleManager));
				VocaBattleManager manager = root.GetComponent<VocaBattleManager>();
				manager.Camera2d = Child(root, "Camera", typeof(Camera)).GetComponent<Camera>();
				manager.Camera2d.tag = "MainCamera";
				manager.CubeParents = Child(root, "CubeParents");
				for (int i = 0; i < 9; i++)
				{
					VocaBattleCube cube = Child(manager.CubeParents, i + "_CubeParent", typeof(VocaBattleCube)).GetComponent<VocaBattleCube>();
					cube.VsGauagebar = Child(cube.gameObject, "VsGauagebar", typeof(UISlider));
					cube.VsGauagebar.SetActive(false);
				}
				manager.BalanceBar = Obj("BattleBalanceBarPrefs", null, typeof(BattleBalanceBar));
				BattleBalanceBar bar = manager.BalanceBar.GetComponent<BattleBalanceBar>();
				bar.balanceBar = Child(manager.BalanceBar, "BalanceBar", typeof(UISlider)).GetComponent<UISlider>();
				bar.balanceBar.sliderValue = 0.5f;
				bar.timeLabel1 = Child(manager.BalanceBar, "Time1", typeof(UISprite)).GetComponent<UISprite>();
				bar.timeLabel2 = Child(manager.BalanceBar, "Time2", typeof(UISprite)).GetComponent<UISprite>();
				bar.MyPhoto = Texture(Child(manager.BalanceBar, "MyPhoto"), "member_image");
				bar.RivalPhoto = Texture(Child(manager.BalanceBar, "RivalPhoto"), "member_image");
				manager.BalanceBar.SetActive(false);
				Obj("ComboManager", null, typeof(ComboManager));
				Obj("Perform", null, typeof(Perform));
			};
			// A floor: its word to spell, its owner's colour, and the letter panel its cube shows when entered.
			Engine.Prefabs["Prefabs/VocaBattleCube1"] = floor =>
			{
				Add(floor, typeof(BoxCollider), typeof(VocaBattleFloor), typeof(VocaBattleClickEventReceiver));
				VocaBattleClickEventReceiver enter = floor.GetComponent<VocaBattleClickEventReceiver>();
				enter.buttonKey = "CUBE_IN";
				enter.Cube = floor;
				GameObject sub = Child(floor, "Panel_Sub");
				enter.SingleCount = Child(sub, "SingleCount");
				enter.OwnSet = Child(sub, "OwnSet");
				enter.Common = Child(sub, "Common");
				enter.Common.SetActive(false);
				foreach (string[] side in new[] { new[] { "Button_Left", "BUTTON_LEFT" }, new[] { "Button_Right", "BUTTON_RIGHT" } })
				{
					GameObject button = Child(enter.Common, side[0], typeof(BoxCollider), typeof(VocaBattleClickEventReceiver));
					Child(button, "Background", typeof(UISprite));
					GameObject label = Child(button, "Label", typeof(UILabel));
					VocaBattleClickEventReceiver letter = button.GetComponent<VocaBattleClickEventReceiver>();
					letter.buttonKey = side[1];
					letter.btnLText = letter.btnRText = label;
				}
				Child(Child(enter.Common, "Input"), "Label", typeof(UILabel));
				Child(enter.Common, "ButtonExitCube", typeof(BoxCollider), typeof(VocaBattleClickEventReceiver)).GetComponent<VocaBattleClickEventReceiver>().buttonKey = "CUBE_OUT";
				Child(Child(floor, "Panel_Label"), "_CorrectLabel", typeof(UILabel));
				Child(floor, "Cube_bg", typeof(UITexture));
			};
			// The item tray that the battle (and study) scenes put up: a button per item held (tp1111), used on a click (tp1113).
			Engine.Prefabs["Prefabs/GameItemCarrier"] = carrier =>
			{
				carrier.tag = "GameItemCarrier";
				Gameitem_Setting tray = Add(carrier, typeof(Gameitem_Setting)).GetComponent<Gameitem_Setting>();
				tray.itemCarrier = carrier;
				// A click on the tray's background folds it (Gameitem_Collider).
				tray.itemBG = Child(carrier, "ItemBG", typeof(BoxCollider), typeof(Gameitem_Collider));
			};
			Engine.Prefabs["Prefabs/MakeItemButton"] = item =>
			{
				GameObject button = Child(item, "MakeItemButton", typeof(BoxCollider), typeof(itemButtonEvent));
				foreach (string name in new[] { "ItemCount", "ItemSeq", "ItemEffect" }) Child(button, name, typeof(UILabel));
				Find(button, "ItemSeq").GetComponent<UILabel>().enabled = Find(button, "ItemEffect").GetComponent<UILabel>().enabled = false;
				Child(button, "ItemImage", typeof(UISprite));
				Child(button, "NumBG");
			};
			// The marker on a cube the other member plays in.
			Engine.Prefabs["Prefabs/VocaBattleUserPlaying"] = marker =>
			{
				VocaBattleNowPlaying playing = Add(marker, typeof(VocaBattleNowPlaying)).GetComponent<VocaBattleNowPlaying>();
				playing.Left = Child(marker, "Left", typeof(UISprite));
				playing.Right = Child(marker, "Right", typeof(UISprite));
				playing.Finger = Child(marker, "Finger");
			};
		}
	}
}

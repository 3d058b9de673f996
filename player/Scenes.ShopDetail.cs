/*
 * Registers the ShopDetail scene builder and builders for the prefabs that scene uses: letter
 * cards, item rows, the item detail popup with its kind rows, and the level-up window with its
 * digits. The scene builder makes the root with ShopDetailController and fills the controller's
 * fields with the objects it creates, so the controller gets its labels, windows and grids as
 * references rather than by lookup. Buttons come from ShopButton, whose click receiver's target is
 * the button's own name. Number makes the comma-formatted point labels, each keyed to its data.
 * The card window opens on the card shop, with my cards, the item window and its kind menu hidden.
 */
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The shop: the card and item tabs, the member's points, and the close button. The card tab holds
		/// the card shop (26 letter cards; "Message/Label01" shows the word to spell), my cards (the word's
		/// letters) and the collection button; the item tab holds the items and the kind menu, whose checks
		/// count the items of their kind. Prefabs/ItemDetail buys an item; Prefabs/LevelupWindow shows a
		/// level won with a word.
		/// </summary>
		static partial void ShopDetail()
		{
			Engine.Scenes["ShopDetail"] = () =>
			{
				GameObject root = Obj("ShopDetail", null, typeof(ShopDetailController));
				ShopDetailController shop = root.GetComponent<ShopDetailController>();
				// Each top button's receiver target equals its object name, e.g. the object
				// CLOSE_BTN carries CLOSE_BTN.
				foreach (string key in new[] { "CARD_TOP_BTN", "ITEM_TOP_BTN", "CLOSE_BTN" }) ShopButton(root, key);
				shop.pointLabel = Child(root, "PointLabel", typeof(UILabel)).GetComponent<UILabel>();
				// The card list and level-up window are kept on the controller as loaded assets,
				// not placed in the scene; if the load finds nothing, the null passes through the
				// cast and the field stays null.
				shop.CardList = (GameObject)Resources.Load("Prefabs/ShopCollection");
				shop.LevelupWindow = (GameObject)Resources.Load("Prefabs/LevelupWindow");

				shop.CardWindow = Child(root, "CardWindow");
				foreach (string key in new[] { "CARD_SHOP_BTN", "MY_CARD_BTN", "COLLECTION_BTN" }) ShopButton(shop.CardWindow, key);
				shop.wordLabel = Child(Child(shop.CardWindow, "Message"), "Label01", typeof(UILabel)).GetComponent<UILabel>();
				shop.CardShop = Child(shop.CardWindow, "CardShop");
				shop.cardGrid = Child(shop.CardShop, "CardGrid", typeof(UIGrid), typeof(ShopCardUIGridInitialization));
				shop.cardGrid.GetComponent<ShopCardUIGridInitialization>().itemPrefabs = (GameObject)Resources.Load("Prefabs/ShopCardItem");
				shop.MyCard = Child(shop.CardWindow, "MyCard");
				// My cards start hidden so the card tab opens on the card shop grid.
				shop.MyCard.SetActive(false);
				shop.myCardGrid = Child(shop.MyCard, "MyCardGrid", typeof(UIGrid), typeof(ShopMyCardUIGridInitialization));
				shop.myCardGrid.GetComponent<ShopMyCardUIGridInitialization>().itemPrefabs = (GameObject)Resources.Load("Prefabs/ShopMyCardItem");

				shop.ItemWindow = Child(root, "ItemWindow");
				// The item window starts hidden, leaving the card window as the visible tab when
				// the scene opens.
				shop.ItemWindow.SetActive(false);
				ShopButton(shop.ItemWindow, "ITEM_SELECT_BTN");
				shop.itemGrid = Child(shop.ItemWindow, "ItemGrid", typeof(UIGrid), typeof(ShopItemUIGridInitialization));
				shop.itemGrid.GetComponent<ShopItemUIGridInitialization>().itemPrefabs = (GameObject)Resources.Load("Prefabs/ShopItem");
				shop.ItemMenu = Child(shop.ItemWindow, "ItemMenu");
				// The kind menu starts hidden; its hide button is built inside the menu, while the
				// select button sits in the item window.
				shop.ItemMenu.SetActive(false);
				ShopButton(shop.ItemMenu, "ITEM_SELECT_HIDE_BTN");
				// Each pair is a checkbox name and the data key its count label reads. Check_ALL
				// has a null key, so it alone starts checked and gets no Count label; Check_VO,
				// for example, starts unchecked and its count reads voca_yn.
				foreach (string[] kind in new[] { new[] { "Check_ALL", null }, new[] { "Check_VO", "voca_yn" }, new[] { "Check_GRAM", "gram_yn" },
					new[] { "Check_SP", "speak_yn" }, new[] { "Check_LI", "lc_yn" }, new[] { "Check_DIC", "dic_yn" }, new[] { "Check_V2", "svoca_yn" } })
				{
					GameObject check = Checkbox(shop.ItemMenu, kind[0], typeof(ItemMenuClickEventReceiver));
					// Sharing ItemMenu as the radio root makes the seven checks one NGUI radio
					// group, so checking one unchecks the others.
					check.GetComponent<UICheckbox>().radioButtonRoot = shop.ItemMenu.transform;
					check.GetComponent<UICheckbox>().startsChecked = kind[1] == null;
					check.GetComponent<ItemMenuClickEventReceiver>().targetName = kind[0];
					if (kind[1] != null) Child(check, "Count", typeof(UILabel), typeof(SettingLabelCount)).GetComponent<SettingLabelCount>().key_name = kind[1];
				}
				Obj("Perform", null, typeof(Perform));
			};
			// A letter card of the shop (its button sends the purchase) and of my cards: its count, letter and level background.
			foreach (string name in new[] { "ShopCardItem", "ShopMyCardItem" })
				Engine.Prefabs["Prefabs/" + name] = card =>
				{
					// Both card kinds get the button, but only ShopCardItem adds a click receiver
					// (target SHOP_CARD_BTN), so a my-card button carries no
					// ShopDetailClickEventReceiver.
					GameObject button = Child(card, "Button", typeof(UIButton), typeof(BoxCollider));
					if (name == "ShopCardItem") Add(button, typeof(ShopDetailClickEventReceiver)).GetComponent<ShopDetailClickEventReceiver>().targetName = "SHOP_CARD_BTN";
					GameObject countBG = Child(Child(button, "Count"), "CountBG");
					// The count badge starts hidden; its label is still built inside it, keyed
					// card_count.
					countBG.SetActive(false);
					Child(countBG, "Label", typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = "card_count";
					Child(button, "Background", typeof(UISprite), typeof(SettingCardBackground));
					// SettingSpriteName gets only the prefix shop_card_ here.
					Child(button, "Alphabet", typeof(UISprite), typeof(SettingSpriteName)).GetComponent<SettingSpriteName>().sprite_name = "shop_card_";
					Number(button, "Point", "card_point");
				};
			// An item row: its level (locked above the member's), count, name, new mark, picture and price; the button opens ItemDetail.
			Engine.Prefabs["Prefabs/ShopItem"] = item =>
			{
				// Lock and New start hidden, leaving a plain row.
				Child(item, "Lock").SetActive(false);
				Child(item, "Level", typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = "item_level";
				Child(item, "New", typeof(UISprite)).SetActive(false);
				// Unlike ShopButton, this target, ITEM_MY_BTN, differs from the object name
				// Button.
				GameObject button = Child(item, "Button", typeof(UIButton), typeof(BoxCollider), typeof(ShopDetailClickEventReceiver));
				button.GetComponent<ShopDetailClickEventReceiver>().targetName = "ITEM_MY_BTN";
				GameObject count = Child(button, "Count");
				count.SetActive(false);
				Child(count, "Label", typeof(UILabel), typeof(MessageSettingText)).GetComponent<MessageSettingText>().key_name = "item_count";
				Child(Child(item, "Descript"), "Label", typeof(UILabel));
				Child(item, "Texture", typeof(UITexture), typeof(SettingTexture)).GetComponent<SettingTexture>().key_name = "item_image";
				Number(item, "Point", "item_point");
			};
			Engine.Prefabs["Prefabs/ItemDetail"] = detail =>
			{
				// Add returns the popup object, from which the controller is read back and then
				// wired to the parts below.
				ShopItemDetailController item = Add(detail, typeof(ShopItemDetailController)).GetComponent<ShopItemDetailController>();
				item.itemName = Child(detail, "ItemName", typeof(UILabel)).GetComponent<UILabel>();
				item.countBG = Child(detail, "CountBG");
				item.countBG.SetActive(false);
				item.number = Number(detail, "Point", "item_point");
				// The field holds the UITexture, while the SettingTexture on the same object is
				// keyed next through GetComponent.
				item.itemTexture = Child(detail, "Texture", typeof(UITexture), typeof(SettingTexture)).GetComponent<UITexture>();
				item.itemTexture.GetComponent<SettingTexture>().key_name = "item_image";
				// The count label sits under countBG, so it stays hidden with countBG until that
				// is shown.
				item.item_count_label = Child(item.countBG, "CountLabel", typeof(UILabel)).GetComponent<UILabel>();
				ShopItemDetailUIGridInitialization grid = Child(detail, "DetailGrid", typeof(UIGrid), typeof(ShopItemDetailUIGridInitialization)).GetComponent<ShopItemDetailUIGridInitialization>();
				// The grid gets two row prefabs, kind rows and content labels; builders for both
				// paths are registered below.
				grid.itemPrefabs = (GameObject)Resources.Load("Prefabs/ItemDetailKind");
				grid.itemLabelPrefabs = (GameObject)Resources.Load("Prefabs/ItemDetailContents");
				// Close and buy use their names as targets, through
				// ShopItemDetailClickEventReceiver instead of the shop's receiver.
				foreach (string key in new[] { "ITEM_CLOSE_BTN", "ITEM_BUY_BTN" })
					Child(detail, key, typeof(UIButton), typeof(BoxCollider), typeof(ShopItemDetailClickEventReceiver)).GetComponent<ShopItemDetailClickEventReceiver>().targetName = key;
			};
			// A kind the item serves, with its study and battle marks.
			Engine.Prefabs["Prefabs/ItemDetailKind"] = kind =>
			{
				Child(kind, "Label", typeof(UILabel));
				Child(kind, "_CheckImg", typeof(UISprite));
				Child(kind, "_Ximg", typeof(UISprite));
			};
			Engine.Prefabs["Prefabs/ItemDetailContents"] = contents => Add(contents, typeof(UILabel));
			Engine.Prefabs["Prefabs/LevelupWindow"] = window =>
			{
				window.tag = "LevelUp";
				Add(window, typeof(LevelupWindowController)).GetComponent<LevelupWindowController>().wordLabel = Child(window, "WordLabel", typeof(UILabel)).GetComponent<UILabel>();
				// LevelupLevelSetting gets the data key, the digit sprite prefix and the
				// LevelupNumber prefab, whose builder below makes it a bare UISprite.
				LevelupLevelSetting level = Child(window, "Level", typeof(LevelupLevelSetting)).GetComponent<LevelupLevelSetting>();
				level.key_name = "level_number";
				level.sprite_name = "levelup_num_";
				level.pref = (GameObject)Resources.Load("Prefabs/LevelupNumber");
				Child(window, "Card", typeof(UISprite), typeof(LevelupSettingBackground));
				// OK_BTN gets a collider and a receiver but no UIButton, unlike the shop buttons.
				Child(window, "OK_BTN", typeof(BoxCollider), typeof(LevelupClickEventReceiver)).GetComponent<LevelupClickEventReceiver>().targetName = "OK_BTN";
			};
			Engine.Prefabs["Prefabs/LevelupNumber"] = digit => Add(digit, typeof(UISprite));
		}

		/// <summary>
		/// Makes a UILabel child whose SettingNumberWithComma reads the given key, and returns it
		/// so ItemDetail can keep it as its number field.
		/// </summary>
		static GameObject Number(GameObject parent, string name, string key)
		{
			GameObject number = Child(parent, name, typeof(UILabel), typeof(SettingNumberWithComma));
			number.GetComponent<SettingNumberWithComma>().key_name = key;
			return number;
		}

		/// <summary>
		/// Makes a button child whose receiver target is the same string as its name; the object is
		/// returned, although the scene builder discards it.
		/// </summary>
		static GameObject ShopButton(GameObject parent, string key)
		{
			GameObject button = Child(parent, key, typeof(UIButton), typeof(BoxCollider), typeof(ShopDetailClickEventReceiver));
			button.GetComponent<ShopDetailClickEventReceiver>().targetName = key;
			return button;
		}
	}
}

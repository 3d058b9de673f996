using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// My page and options (tag MyoptSetting): the MY and options tabs, logout and exit. The MY tab
		/// (hidden until chosen) shows the member's profile, counts and level gauge, with the buttons of
		/// today's message, the homepage, the card collection and the shortcuts. The options tab holds what
		/// OptionsController finds (MenuBG, RadioLines, the switches by tag) and the program language menu.
		/// </summary>
		static partial void MyOptionSetting()
		{
			Engine.Scenes["MyOptionSetting"] = () =>
			{
				GameObject root = Obj("MyOptionSetting", "MyoptSetting", typeof(btnMySettingEvent));
				btnMySettingEvent my = root.GetComponent<btnMySettingEvent>();
				my.myBtn = MyoptButton(root, "MY_BTN");
				my.mySprite = Child(my.myBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				my.OptBtn = MyoptButton(root, "OPT_BTN");
				my.optSpite = Child(my.OptBtn, "Background", typeof(UISprite)).GetComponent<UISprite>();
				my.LogOutBtn = MyoptButton(root, "btn_logout");
				MyoptButton(root, "btn_exit");

				my.MY = Child(root, "MY");
				my.ListItem = Child(my.MY, "ListItem");
				Texture(Child(my.ListItem, "NationIcon"), "nation_image");
				Texture(Child(Child(my.ListItem, "btnLevelCard"), "levelCard"), "level_card_image");
				foreach (string name in new[] { "LabelName", "LabelEmail", "CompanyName", "CompanyHomepage", "BattlePercent" }) Child(my.ListItem, name, typeof(UILabel));
				Child(Child(my.ListItem, "Dday"), "CompanyExpireDay", typeof(UILabel));
				my.btnTodayMessage = MyoptButton(my.ListItem, "btnTodayMessage", "btn_todaymessage");
				Child(my.btnTodayMessage, "Label", typeof(UILabel));
				MyoptButton(my.ListItem, "btn_homepage");
				Texture(Child(Child(my.MY, "MemberImage"), "Image"), "member_image");
				my.LevelGauge = Child(my.MY, "LevelGauge", typeof(UISprite));
				my.pointvalue = Number(my.MY, "pointvalue");
				my.levelValue = Number(my.MY, "levelValue");
				my.cardValue = Number(MyoptButton(my.MY, "btn_cardcount"), "cardValue");
				my.mybookValue = Number(MyoptButton(my.MY, "btn_mybookcount"), "mybookValue");
				my.friendValue = Number(MyoptButton(my.MY, "btn_friendcount"), "friendValue");
				my.battleValue = Number(MyoptButton(my.MY, "btn_battlecount"), "battleValue");
				my.battleBtn = my.battleValue.transform.parent.GetComponent<UIButton>();
				MyoptButton(my.MY, "btn_mycard");
				my.CardList = (GameObject)Resources.Load("Prefabs/ShopCollection");
				my.Todaymsg = (GameObject)Resources.Load("Prefabs/TodayMessage");
				my.MY.SetActive(false);

				GameObject option = my.Option = Child(root, "Option", typeof(OptionsController));
				option.tag = "option_window_controller";
				OptionsController options = option.GetComponent<OptionsController>();
				Child(option, "MenuBG");
				Child(option, "RadioLines");
				options.ProgramLabel = Child(option, "ProgramLabel", typeof(UILabel)).GetComponent<UILabel>();
				foreach (string key in new[] { "PROGRAM_LAN_BTN", "MOVIE_BTN" }) OptionButton(option, key);
				OptionSwitches(option, "BG_SOUND_ON_BTN", "BG_SOUND_OFF_BTN", "EFFECT_SOUND_ON_BTN", "EFFECT_SOUND_OFF_BTN", "PUSH_ON_BTN", "PUSH_OFF_BTN");
				// The program language menu: a radio button per language, named Checkbox{n}_{language}.
				options.menuPanel = Child(option, "MenuPanel");
				OptionButton(options.menuPanel, "SELECT_HIDE_BTN", "SelectBtn").SetActive(false);
				options.menu = Child(option, "Menu");
				options.MenuRadioButtonSet = Child(options.menu, "RadioRoot");
				for (int i = 0; i < Nations.ArrNationLanguageList().Count; i++)
				{
					string[] nation = (string[])Nations.ArrNationLanguageList()[i];
					// The checkbox toggles before its receiver, which then leaves only this language checked.
					GameObject c = Checkbox(options.MenuRadioButtonSet, "Checkbox" + i + "_" + nation[1], typeof(OptionsClickEventReceiver));
					c.GetComponent<OptionsClickEventReceiver>().targetName = "Check1";
					Child(c, "Label", typeof(UILabel)).GetComponent<UILabel>().text = nation[7];
				}
				Obj("Perform", null, typeof(Perform));
			};
			// The card collection: the member's level cards in a grid, one shown large with its story and word.
			Engine.Prefabs["Prefabs/ShopCollection"] = root =>
			{
				CollectionController collection = Add(root, typeof(CollectionController)).GetComponent<CollectionController>();
				GameObject left = Child(root, "LeftScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				Child(left, "CGrid", typeof(UIGrid), typeof(CollectionUIGridInitialization)).GetComponent<CollectionUIGridInitialization>().itemPrefabs = (GameObject)Resources.Load("Prefabs/CollectionItem");
				collection.DetailPanel = Child(root, "DetailPanel", typeof(UIPanel), typeof(UIDraggablePanel)).GetComponent<UIPanel>();
				collection.CardStoryLabel = Child(collection.DetailPanel.gameObject, "CardStoryLabel", typeof(UILabel)).GetComponent<UILabel>();
				collection.CardWordLabel = Child(collection.DetailPanel.gameObject, "CardWordLabel", typeof(UILabel)).GetComponent<UILabel>();
				collection.CharacterBG = Child(root, "CharacterBG", typeof(UISprite)).GetComponent<UISprite>();
				Child(root, "COLLECTION_CLOSE_BTN", typeof(BoxCollider), typeof(CollectionClickEventReceiver)).GetComponent<CollectionClickEventReceiver>().targetName = "COLLECTION_CLOSE_BTN";
			};
			// A card of the collection: its button (named by its index) shows it large.
			Engine.Prefabs["Prefabs/CollectionItem"] = item =>
			{
				Add(item, typeof(BoxCollider), typeof(CollectionClickEventReceiver)).GetComponent<CollectionClickEventReceiver>().targetName = "COLLECTION_MY_BTN";
				Texture(Child(item, "CardImage"), "card_image");
			};
			// The movie player: the movie fills the screen; a tap pauses it, and its play and close buttons then show.
			Engine.Prefabs["Prefabs/MovieTexture"] = root =>
			{
				GameObject movie = Child(root, "MovieTexture", typeof(UITexture), typeof(BoxCollider), typeof(AudioSource), typeof(MovieTexturePlayer), typeof(MovieTextureClick));
				movie.GetComponent<MovieTextureClick>().targetName = "MovieTexture";
				movie.GetComponent<MovieTextureClick>()._Texture = movie;
				GameObject close = movie.GetComponent<MovieTexturePlayer>().PlayCloseBtn = Child(root, "PlayCloseBtn");
				foreach (string name in new[] { "BtnPlay", "BtnClose" })
				{
					MovieTextureClick click = Child(close, name, typeof(BoxCollider), typeof(MovieTextureClick)).GetComponent<MovieTextureClick>();
					click.targetName = name;
					click._Texture = movie;
				}
			};
		}

		static GameObject MyoptButton(GameObject parent, string name, string targetName = null)
		{
			GameObject b = Child(parent, name, typeof(UIButton), typeof(BoxCollider), typeof(MyoptButtonEvent));
			b.GetComponent<MyoptButtonEvent>().targetName = targetName ?? name;
			return b;
		}

		/// <summary>
		/// The on/off switches, tagged with their names, each with the Background that shows it chosen, and the battle
		/// invitation's pair, as OptionsController and its click receivers find them.
		/// </summary>
		static void OptionSwitches(GameObject option, params string[] keys)
		{
			foreach (string key in keys)
			{
				GameObject sound = OptionButton(option, key);
				sound.tag = key;
				// Nothing reads the push choice back: the switch starts on.
				Child(sound, "Background").SetActive(key != "PUSH_OFF_BTN");
			}
			OptionsController options = option.GetComponent<OptionsController>();
			options.BattleInvationBtnOn = OptionButton(option, "BATTLE_INVATION_ON_BTN", "BattleInvationBtnOn");
			options.BattleInvationBtnOff = OptionButton(option, "BATTLE_INVATION_OFF_BTN", "BattleInvationBtnOff");
			foreach (GameObject b in new[] { options.BattleInvationBtnOn, options.BattleInvationBtnOff })
			{
				b.tag = b.GetComponent<OptionsClickEventReceiver>().targetName;
				Add(b, typeof(UIButton));
				Child(b, "Background");
			}
		}

		static GameObject OptionButton(GameObject parent, string targetName, string name = null)
		{
			GameObject b = Child(parent, name ?? targetName, typeof(BoxCollider), typeof(OptionsClickEventReceiver));
			b.GetComponent<OptionsClickEventReceiver>().targetName = targetName;
			return b;
		}

		/// <summary>A number drawn in digit sprites (CommonNumberToSprite).</summary>
		static GameObject Number(GameObject parent, string name)
		{
			GameObject n = Child(parent, name, typeof(CommonNumberToSprite));
			n.GetComponent<CommonNumberToSprite>().spriteName = "my_num_";
			return n;
		}
	}
}

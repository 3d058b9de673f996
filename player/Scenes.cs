/*
 * Builds the object trees of the game's scenes and prefabs in code and registers a builder for
 * each with Engine. Register first clears the engine's scene, order and prefab tables. It then
 * stores one delegate per scene name and one per Resources path; each delegate creates
 * GameObjects, attaches scripts, and sets the fields and button messages those scripts read. Small
 * helpers do the repeated work: Obj makes a root, Child makes a parented object, and Add attaches
 * scripts. Checkbox, Message, Button and Texture add a control with its NGUI wiring. Find returns
 * an already built descendant by name, so a field can point at it.
 */
using System;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The scenes and prefabs of the build, as Unity's player would load them: for each, its root objects,
	/// the scripts on each and the named objects the scripts look up. Anything else a script needs comes
	/// from the engine's placeholders.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// Register can be run again and ends in the same state. The three tables are cleared,
		/// folder entries are overwritten by key, and layer names are added only when absent, so a
		/// second call creates no duplicates.
		/// </summary>
		public static void Register()
		{
			Engine.Scenes.Clear();
			Engine.SceneOrder.Clear();
			Engine.Prefabs.Clear();
			// Adds one entry per Scene value, in the ascending order Enum.GetValues returns, using
			// each value's Attribute() result.
			foreach (Scene s in Enum.GetValues(typeof(Scene))) Engine.SceneOrder.Add(s.Attribute());
			foreach (string folder in new[] { "Prefabs/", "Particles/Prefabs/" }) Engine.PlaceholderFolders[folder] = typeof(GameObject);
			Engine.PlaceholderFolders["Sound/"] = typeof(AudioClip);
			Engine.PlaceholderFolders["Font/"] = typeof(Font);
			Engine.PlaceholderFolders["Materials/"] = typeof(Material);
			Engine.PlaceholderFolders["Animations/"] = typeof(AnimationClip);
			foreach (string layer in new[] { "2DUILayer", "DiceLayer" }) if (!LayerMask.Names.Contains(layer)) LayerMask.Names.Add(layer);

			Engine.Scenes["TodoCheck"] = () =>
			{
				Obj("TodoCheck", "TodoCheck", typeof(TodoCheck));
				Obj("SceneManager", null, typeof(SceneManager), typeof(SystemSetting));
				Obj("ValueManager", null, typeof(ValueManager));
				Obj("ValueManagerBattle", null, typeof(ValueManagerBattle));
				Obj("SoundManager", null, typeof(SoundManager), typeof(AudioListener));
				Obj("MP3Player", null, typeof(MP3Player), typeof(AudioSource));
				Obj("LoadingManager", null, typeof(LoadingManager));
				Obj("PopupManager", null, typeof(PopupManager));
				Obj("ItemManager", null, typeof(ItemManager));
				Obj("BattleSocketManager", null, typeof(BattleSocketManager));
				Obj("NetworkCheck", null, typeof(NetworkCheck));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["Login"] = () =>
			{
				// The Login scene and the "Prefabs/Login" prefab both go through LoginRoot and so
				// get the same tree; here it is built on a new root named "Login".
				LoginRoot(new GameObject("Login"));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["Main"] = () =>
			{
				GameObject main = Obj("Main", null, typeof(Main), typeof(TypeManager));
				// Each menu button sends "OnMenu" to the Main object. Its label is the name
				// without "Btn" and its sprite is "main_btn_" plus the lowercased name, so
				// "ShopBtn" gives the label "Shop" and the sprite "main_btn_shopbtn".
				foreach (string name in new[] { "LibraryBtn", "MissionBtn", "RankingBtn", "MessageBtn", "FriendBtn", "ShopBtn", "BattleBtn", "OptionBtn" })
				{
					GameObject button = Message(Child(main, name, typeof(UIButton)), main, "OnMenu");
					Child(button, "Label", typeof(UILabel)).GetComponent<UILabel>().text = name.Replace("Btn", string.Empty);
					Child(button, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "main_btn_" + name.ToLower();
				}
				// These lookups must come after the loop, because the buttons exist only once it
				// has run; Find gives null for a name that was not built.
				main.GetComponent<Main>().BattleBtn = Find(main, "BattleBtn");
				main.GetComponent<Main>().TodayMessage = (GameObject)Resources.Load("Prefabs/TodayMessage");
				main.GetComponent<Main>().LastWeekRanking = LastWeekRanking();
				main.GetComponent<TypeManager>().MessageBtn = Find(main, "MessageBtn");
				Obj("Perform", null, typeof(Perform));
			};
			// A prefab builder does not create its root: it receives one and fills it in, keyed by
			// the Resources path.
			Engine.Prefabs["Prefabs/Login"] = root => LoginRoot(root);
			Engine.Prefabs["Prefabs/PopupLogin"] = root =>
			{
				// Unlike LoginRoot, this puts the form directly on the popup root, with no "UI
				// Root (2D)" and no Login script. Its close button's ExitPopup points at the root
				// itself.
				LoginForm(root);
				Child(root, "btn_close", typeof(BoxCollider), typeof(ExitPopup)).GetComponent<ExitPopup>().goPopup = root;
			};
			Engine.Prefabs["Prefabs/ConditionSetting"] = root =>
			{
				root.tag = "ConditionSetting";
				Add(root, typeof(ConditionSetting));
				root.GetComponent<ConditionSetting>().LogoTexture = Texture(Child(root, "LogoTexture"), "logo_image").GetComponent<UITexture>();
				foreach (string name in new[] { "Checkbox_TearmAndConditions", "Checkbox_PrivateAndPolicy" })
					Checkbox(root, name, typeof(ConditionSelectButtonSetting));
			};
			Engine.Prefabs["Prefabs/NoticeWindowControllerNew"] = root =>
			{
				Add(root, typeof(NoticeWindowControllerNew));
				Texture(Child(root, "MemberImage"), "member_image");
				Message(Child(root, "btn_close"), root, "NoticeWindowClose");
				// Message returns the button it wired, so the reject button is also the object
				// stored as ObjCheckbox.
				root.GetComponent<NoticeWindowControllerNew>().ObjCheckbox = Message(Child(root, "btn_reject"), root, "NoticeWindowReject");
			};
			// Runs the sign-up builders defined below, then the partial methods declared after
			// Register, in this order.
			PopupRegist();
			MainPopups();
			Library();
			Mission();
			MissionList();
			MissionChapterList();
			Ranking();
			Message();
			MyFriendList();
			ShopGateway();
			ShopDetail();
			BattleLobby();
			MyOptionSetting();
			Inspection();
			StudyManager();
			ChapterList();
			VocaBattle();
			SentenceMakingBattle();
			Study();
			Vocabulary();
			ChapterClear();
			Speaking();
			SpeedVoca();
			Listening();
			Dictation();
			SentenceMakingStudy();

			Engine.Prefabs["Prefabs/UserNationChoice"] = root =>
			{
				root.tag = "option_window_controller";
				// All three scripts share the root, and OptionsGridController is then given the
				// two grids that hold the radio lines and the nation rows.
				Add(root, typeof(OptionsController), typeof(UserNationChoice), typeof(OptionsGridController));
				Child(root, "MenuBG");
				OptionsGridController grid = root.GetComponent<OptionsGridController>();
				grid.LineParent = Child(root, "RadioLines", typeof(UIGrid));
				grid.NationParent = Child(root, "RadioRoot2", typeof(UIGrid));
				OptionSwitches(root, "BG_SOUND_ON_BTN", "BG_SOUND_OFF_BTN", "EFFECT_SOUND_ON_BTN", "EFFECT_SOUND_OFF_BTN");
			};
			Engine.Prefabs["Prefabs/NationPrefab"] = root =>
			{
				Add(root, typeof(UICheckbox), typeof(BoxCollider), typeof(OptionsNativeClickEventReceiver));
				// Clicks on a nation row are reported with the target name "Check1", and the row
				// starts unchecked.
				root.GetComponent<OptionsNativeClickEventReceiver>().targetName = "Check1";
				root.GetComponent<UICheckbox>().startsChecked = false;
				Child(root, "Label", typeof(UILabel));
			};
			Engine.Prefabs["Prefabs/AlertWindowController"] = root =>
			{
				root.tag = "alert_window_controller";
				// Add returns the root, so the controller is read back with GetComponent to wire
				// its window and label.
				AlertWindowController alert = Add(root, typeof(AlertWindowController)).GetComponent<AlertWindowController>();
				alert.alertWindow = Child(root, "AlertWindow");
				// The message label sits under AlertWindow rather than the root, and carries
				// UILocalize next to its UILabel.
				alert.label = Child(alert.alertWindow, "AlertMsgLabel", typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
				// The OK button's ClickEventReceiver reports the name "AlertWindow_OK_Button", not
				// its object name "OK".
				Button(alert.alertWindow, "OK", "AlertWindow_OK_Button");
			};
			Engine.Prefabs["Prefabs/SelectWindowController"] = root =>
			{
				root.tag = "select_window_controller";
				SelectWindowController select = Add(root, typeof(SelectWindowController)).GetComponent<SelectWindowController>();
				select.selectWindow = Child(root, "SelectWindow");
				select.label = Child(select.selectWindow, "SelectMsgLabel", typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
				Button(select.selectWindow, "OK", "SelectWindow_OK_Button");
				Button(select.selectWindow, "Cancel", "SelectWindow_Cancel_Button");
			};
			Engine.Prefabs["Prefabs/LoadingIndicatorController"] = root => Add(root, typeof(LoadingIndicatorController));
			Engine.Prefabs["Prefabs/LoadingIndicatorAnimController"] = root =>
			{
				root.tag = "LoadingIndicatorAnimController";
				Add(root, typeof(LoadingIndicatorController));
			};
			Engine.Prefabs["Prefabs/SceneFadeInOut"] = root => Add(root, typeof(SceneFadeManager));
			Engine.Prefabs["Prefabs/EventWindowController"] = root =>
			{
				root.tag = "event_window_controller";
				EventWindowController events = Add(root, typeof(EventWindowController)).GetComponent<EventWindowController>();
				// The checkbox is wired two ways: its ClickEventReceiver has a target name, and
				// UICheckbox.eventReceiver points at the popup root.
				events.checkBox = Checkbox(root, "EventWindow_CheckBox", typeof(ClickEventReceiver)).GetComponent<UICheckbox>();
				events.checkBox.GetComponent<ClickEventReceiver>().targetName = "EventWindow_CheckBox";
				events.checkBox.eventReceiver = root;
				events.eventTexture = Texture(Child(root, "EventTexture"), "popup_image").GetComponent<UITexture>();
				Button(root, "EventWindow_Close_Button", "EventWindow_Close_Button");
				Button(root, "Event_Popup", "Event_Popup");
			};
		}

		static partial void MainPopups();
		static partial void Library();
		static partial void Mission();
		static partial void MissionList();
		static partial void MissionChapterList();
		static partial void Ranking();
		static partial void Message();
		static partial void MyFriendList();
		static partial void ShopGateway();
		static partial void ShopDetail();
		static partial void BattleLobby();
		static partial void MyOptionSetting();
		static partial void Inspection();
		static partial void StudyManager();
		static partial void ChapterList();
		static partial void VocaBattle();
		static partial void SentenceMakingBattle();
		static partial void Study();
		static partial void Vocabulary();
		static partial void ChapterClear();
		static partial void Speaking();
		static partial void SpeedVoca();
		static partial void Listening();
		static partial void Dictation();
		static partial void SentenceMakingStudy();

		/// <summary>The Login scene's controller, with the login form under "UI Root (2D)" and the buttons bound to it.</summary>
		static void LoginRoot(GameObject login)
		{
			// The guest, join and exit buttons below all send their messages to this object, which
			// holds the Login script.
			Add(login, typeof(Login));
			GameObject ui = Child(login, "UI Root (2D)");
			LoginForm(ui);
			Message(Child(ui, "btn_guest"), login, "GuestLogin");
			Message(Child(ui, "btn_join"), login, "ShowJoin");
			// Only the exit button is also kept on Login, as ExitBtn.
			login.GetComponent<Login>().ExitBtn = Message(Child(ui, "btn_exit"), login, "ConfirmExit");
		}

		static void LoginForm(GameObject parent)
		{
			GameObject email = Child(parent, "EmailInput", typeof(UIInput), typeof(BoxCollider), typeof(emailBG));
			GameObject password = Child(parent, "PasswordInput", typeof(UIInput), typeof(BoxCollider), typeof(passwordBG));
			// LoginButton is wired to both inputs as objects, and to the password input's UIInput
			// component as well.
			LoginButton button = Child(parent, "LoginButton", typeof(LoginButton), typeof(BoxCollider)).GetComponent<LoginButton>();
			button.goEmailInput = email;
			button.goPasswordInput = password;
			button.pwdInput = password.GetComponent<UIInput>();
			// Checkbox starts every box unchecked; KeepLogin is switched back on here, so the form
			// opens with it checked.
			button.checkboxState = Checkbox(parent, "KeepLogin");
			button.checkboxState.GetComponent<UICheckbox>().startsChecked = true;
			button.CapsLockLabel = Child(parent, "CapsLockLabel", typeof(UILabel));
		}

		/// <summary>
		/// The sign-up popup: four steps side by side in "registStep01to03", which slides to show one.
		/// Step 1 finds an academy (or lists the general-member choices), step 2 shows its terms, step 3
		/// takes the form, step 4 ends it.
		/// </summary>
		static void PopupRegist()
		{
			// These two row prefabs are the ones loaded as goAcademyListItem by the two
			// AcademySearchList grids built in PopupRegist.
			Engine.Prefabs["Prefabs/AcademyListItem"] = row =>
			{
				AcademySelectButton select = ListItem(row, typeof(AcademySelectButton)).GetComponent<AcademySelectButton>();
				// The select button's academySearchList field is the row itself, not the grid.
				select.academySearchList = row;
				select.ObjLabelBZ = Find(row, "LabelBusiness");
				select.ObjLabelBZ_Num = Find(row, "LabelBusiness_N");
				select.LabelOfficeNum_Yn = Find(row, "LabelOfficeNum_Yn");
			};
			Engine.Prefabs["Prefabs/NormalMemberListItem"] = row => ListItem(row, typeof(NormalMemberSelectButton));
			Engine.Prefabs["Prefabs/RegistPaging"] = root =>
			{
				Paging paging = Add(root, typeof(Paging)).GetComponent<Paging>();
				// Each paging button's strButtonKey equals its own name, "btn_prev" or "btn_next".
				foreach (string key in new[] { "btn_prev", "btn_next" })
				{
					GameObject b = Child(root, key, typeof(UIButton), typeof(BoxCollider), typeof(RegistPagingEventReceiver));
					b.GetComponent<RegistPagingEventReceiver>().strButtonKey = key;
					Child(b, "Background", typeof(UISprite));
				}
				// The buttons are looked up only after the loop has created both of them.
				paging.prevButton = Find(root, "btn_prev").GetComponent<UIButton>();
				paging.nextButton = Find(root, "btn_next").GetComponent<UIButton>();
			};
			Engine.Prefabs["Prefabs/PopupRegist"] = root =>
			{
				Child(root, "btn_close", typeof(BoxCollider), typeof(ExitPopup)).GetComponent<ExitPopup>().goPopup = root;
				GameObject steps = Child(root, "registStep01to03");
				GameObject[] step = new GameObject[4];
				// The steps lie 1000 units apart on x: registStep01 at 0, registStep02 at 1000,
				// registStep03 at 2000 and registStep04 at 3000.
				for (int i = 0; i < 4; i++)
				{
					step[i] = Child(steps, "registStep0" + (i + 1));
					step[i].transform.localPosition = new Vector3(1000 * i, 0, 0);
				}

				GameObject search = Child(step[0], "SearchInput", typeof(UIInput), typeof(BoxCollider));
				// The academy grid sits under a draggable "Panel". A separate "Panel" also exists
				// under registStep03, which is why lookups elsewhere are scoped to one step.
				GameObject grid = Child(Child(step[0], "Panel", typeof(UIPanel), typeof(UIDraggablePanel)), "Grid", typeof(UIGrid), typeof(AcademySearchList));
				// The row prefab is loaded while the popup is being built, not when a search runs.
				grid.GetComponent<AcademySearchList>().goAcademyListItem = (GameObject)Resources.Load("Prefabs/AcademyListItem");
				AcademySearchbutton button = Child(step[0], "btnAcademySearch", typeof(BoxCollider), typeof(AcademySearchbutton)).GetComponent<AcademySearchbutton>();
				button.goSearchInput = search;
				button.SearchInput = search.GetComponent<UIInput>();
				button.goGriditem = grid;
				// The academy checkbox is wired to the search input, the search button and the
				// grid, and starts checked, so academy search is the opening choice.
				CheckBoxState academy = Checkbox(step[0], "Checkbox_Academy", typeof(CheckBoxState)).GetComponent<CheckBoxState>();
				academy.GetComponent<UICheckbox>().startsChecked = true;
				academy.inputSearchBox = search;
				academy.btnSearch = button.gameObject;
				academy.grideitemOneList = grid;
				GameObject normalPanel = Child(step[0], "NormalPanel", typeof(UIPanel), typeof(UIDraggablePanel));
				GameObject normalGrid = Child(normalPanel, "NormalGrid", typeof(UIGrid), typeof(AcademySearchList));
				normalGrid.GetComponent<AcademySearchList>().goAcademyListItem = (GameObject)Resources.Load("Prefabs/NormalMemberListItem");
				CheckBoxStateNormalMember normal = Checkbox(step[0], "Checkbox_Normal", typeof(CheckBoxStateNormalMember)).GetComponent<CheckBoxStateNormalMember>();
				normal.panel_normal_List = normalPanel;
				normal.GridNormalItem = normalGrid;
				// Both checkboxes use step[0] as radioButtonRoot, so NGUI treats them as one radio
				// group in which checking one unchecks the other.
				foreach (UICheckbox c in new[] { academy.GetComponent<UICheckbox>(), normal.GetComponent<UICheckbox>() }) c.radioButtonRoot = step[0].transform;

				foreach (string name in new[] { "LabelAcademyName", "LabelHomepage", "LabelCompanyCode", "LabelBusinessPref" }) Child(step[1], name, typeof(UILabel));
				Child(step[1], "TextureIcon", typeof(UITexture));
				foreach (string name in new[] { "Label_TermAndConditions", "Label_PrivateAndPolicy" }) Child(step[1], name, typeof(UILabel), typeof(BoxCollider));
				// For i = 1 and 2, the back button returns one step: registStep02 goes back to 01
				// and registStep03 to 02. registStep04 gets no back button.
				for (int i = 1; i < 3; i++) Child(step[i], "btn_back", typeof(BoxCollider), typeof(MoveBackPopup)).GetComponent<MoveBackPopup>().PrevStep = step[i - 1];
				Child(step[1], "btnHomepage", typeof(BoxCollider), typeof(btnHomepageLink));
				// AgreementState lives on step[1] itself. Each agreement checkbox's
				// AgreementEnable points back at step[1], and AgreementState holds both the first
				// and third steps.
				AgreementState agree = Add(step[1], typeof(AgreementState)).GetComponent<AgreementState>();
				agree.tearmAndConditions = Checkbox(step[1], "Checkbox_TermAndConditions", typeof(AgreementEnable));
				agree.privateAndPolicy = Checkbox(step[1], "Checkbox_PrivateAndPolicy", typeof(AgreementEnable));
				foreach (GameObject c in new[] { agree.tearmAndConditions, agree.privateAndPolicy }) c.GetComponent<AgreementEnable>().agreeState = step[1];
				agree.CompanyName = Find(step[1], "LabelAcademyName");
				agree.HomePage = Find(step[1], "LabelHomepage");
				agree.TextureIcon = Find(step[1], "TextureIcon");
				agree.firstStep = step[0];
				agree.ThirdStep = step[2];

				foreach (string name in new[] { "Stp03LabelBz", "ThirdName", "ThirdHomepage" }) Child(step[2], name, typeof(UILabel));
				Child(step[2], "ThirdTextureIcon", typeof(UITexture));
				Child(step[2], "Panel", typeof(UIPanel), typeof(UIDraggablePanel));
				agree.ThirdName = Find(step[2], "ThirdName");
				agree.ThirdHomepage = Find(step[2], "ThirdHomepage");
				agree.ThirdTexxtureIcon = Find(step[2], "ThirdTextureIcon");
				// The form object is kept both as the local form and as
				// AgreementState.item_Normal.
				GameObject form = agree.item_Normal = Child(step[2], "Item_Normal");
				GameObject members = Child(form, "memberCheckbox");
				foreach (string name in new[] { "Checkbox_student", "Checkbox_parent", "Checkbox_teacher" })
					Checkbox(members, name).GetComponent<UICheckbox>().radioButtonRoot = members.transform;
				members.transform.Find("Checkbox_student").GetComponent<UICheckbox>().startsChecked = true;
				foreach (string name in new[] { "Input_Name", "Input_Email", "Input_Password", "Input_OfficeNumber" }) Child(form, name, typeof(UIInput), typeof(BoxCollider));
				Child(form, "bg_middle", typeof(BoxCollider));
				Child(form, "6Label_Office", typeof(UILabel));
				GameObject nation = Child(form, "Nation", typeof(registStep03));
				// The four nation codes form a radio group under "Nation", and none starts
				// checked.
				foreach (string code in new[] { "KR", "CN", "TH", "JP" })
					Checkbox(nation, code).GetComponent<UICheckbox>().radioButtonRoot = nation.transform;
				// RegistSubmit gets steps 1, 2 and 4, the member-type group, the four input
				// objects and the nation group, all found within the form.
				RegistSubmit submit = Child(form, "btnSubmit_N", typeof(BoxCollider), typeof(RegistSubmit)).GetComponent<RegistSubmit>();
				submit.firstStep = step[0];
				submit.SecondStep = step[1];
				submit.ForthStep = step[3];
				submit.memberCheckBox = members;
				submit.Name = Find(form, "Input_Name");
				submit.Email = Find(form, "Input_Email");
				submit.Password = Find(form, "Input_Password");
				submit.OfficeNumber = Find(form, "Input_OfficeNumber");
				submit.Nation = nation;

				// registStep04 holds the email line and two alternative second parts,
				// step2_B2BC_B2C and step2_B2C_FC, each with its own "label_step2_homepage".
				registStep04 last = Add(step[3], typeof(registStep04)).GetComponent<registStep04>();
				last.step1 = Child(step[3], "step1");
				Child(last.step1, "label_step1_email", typeof(UILabel));
				last.step2_B2BC_B2C = Child(step[3], "step2_B2BC_B2C");
				foreach (string name in new[] { "label_step2_homepage", "Label_B2BC_1", "Label_B2BC_2", "Sprite (in_check_type01on)" }) Child(last.step2_B2BC_B2C, name, typeof(UILabel));
				last.step2_B2C_FC = Child(step[3], "step2_B2C_FC");
				foreach (string name in new[] { "Label_FC_1", "Label_FC_2" }) Child(last.step2_B2C_FC, name, typeof(UILabel), typeof(UILocalize));
				Child(last.step2_B2C_FC, "label_step2_homepage", typeof(UILabel));
				// The complete button's RegistComplete points at the popup root.
				Child(step[3], "btnComplete", typeof(BoxCollider), typeof(RegistComplete)).GetComponent<RegistComplete>().popupClose = root;
			};
		}

		/// <summary>
		/// An academy row: the labels that show the keys of its tp1020/tp1021 entry (the select button
		/// reads the code and the office-number choice back from them), its logo, and its select button script.
		/// </summary>
		static GameObject ListItem(GameObject row, Type select)
		{
			// The select script is AcademySelectButton or NormalMemberSelectButton, depending on
			// the caller; the row is returned so the caller can read that script back.
			Add(row, typeof(BoxCollider), select);
			TextLabels(row, "LabelCompanycode", "company_code", "LabelName", "company_name", "LabelHomepage", "homepage_url", "LabelOfficeNum_Yn", "office_num_yn");
			Child(row, "LabelBusiness_N", typeof(UILabel));
			Child(row, "LabelBusiness", typeof(UILabel), typeof(UILocalize));
			Texture(Child(row, "LogoTexture"), "logo_image");
			return row;
		}

		/// <summary>A UITexture that shows the picture the key names (SettingTexture).</summary>
		static GameObject Texture(GameObject texture, string key)
		{
			// The texture is named only by key_name here; no picture is assigned when the object
			// is built.
			Add(texture, typeof(UITexture), typeof(SettingTexture)).GetComponent<SettingTexture>().key_name = key;
			return texture;
		}

		static GameObject Find(GameObject root, string name)
		{
			// Searches root itself and all its descendants, inactive ones included, and returns
			// the first name match in GetComponentsInChildren order. It returns null when nothing
			// matches, so callers pass the narrowest parent that holds the name.
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) if (t.name == name) return t.gameObject;
			return null;
		}

		static GameObject Checkbox(GameObject parent, string name, params Type[] scripts)
		{
			// Every checkbox starts unchecked with a BoxCollider before its extra scripts are
			// added; callers that want it on set startsChecked afterwards.
			GameObject c = Child(parent, name, typeof(UICheckbox), typeof(BoxCollider));
			c.GetComponent<UICheckbox>().startsChecked = false;
			return Add(c, scripts);
		}

		/// <summary>A button bound in the scene to a method of target (NGUI's UIButtonMessage).</summary>
		static GameObject Message(GameObject button, GameObject target, string function)
		{
			// Clicking the button calls the method named function on target. The button is
			// returned so callers can store it.
			Add(button, typeof(BoxCollider), typeof(UIButtonMessage));
			button.GetComponent<UIButtonMessage>().target = target;
			button.GetComponent<UIButtonMessage>().functionName = function;
			return button;
		}

		static GameObject Obj(string name, string tag, params Type[] scripts)
		{
			var g = new GameObject(name);
			// A null tag leaves the object's tag untouched.
			if (tag != null) g.tag = tag;
			return Add(g, scripts);
		}

		static GameObject Child(GameObject parent, string name, params Type[] scripts)
		{
			var g = new GameObject(name);
			// The child is attached through transform.parent, so it joins parent's hierarchy and
			// can be found by Find from any ancestor.
			g.transform.parent = parent.transform;
			return Add(g, scripts);
		}

		static GameObject Add(GameObject g, params Type[] scripts)
		{
			// Adds the scripts in the order given and returns g for chaining; with no types it
			// returns g unchanged.
			foreach (Type t in scripts) g.AddComponent(t);
			return g;
		}

		/// <summary>A button that the popups' ClickEventReceiver dispatches by target name.</summary>
		static GameObject Button(GameObject parent, string name, string targetName)
		{
			// The button's object name and its reported target name are separate arguments, so the
			// two can differ, as with "OK" and "AlertWindow_OK_Button".
			GameObject b = Child(parent, name, typeof(BoxCollider), typeof(ClickEventReceiver));
			b.GetComponent<ClickEventReceiver>().targetName = targetName;
			return b;
		}
	}
}

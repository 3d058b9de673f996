using System;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The scenes and prefabs of the build, as Unity's player would load them: for each, its root objects,
	/// the scripts on each and the named objects the scripts look up. Anything else a script needs comes
	/// from the engine's placeholders.
	/// </summary>
	public static class Scenes
	{
		public static void Register()
		{
			Engine.Scenes.Clear();
			Engine.SceneOrder.Clear();
			Engine.Prefabs.Clear();
			foreach (Scene s in Enum.GetValues(typeof(Scene))) Engine.SceneOrder.Add(s.Attribute());
			foreach (string folder in new[] { "Prefabs/", "Particles/Prefabs/" }) Engine.PlaceholderFolders[folder] = typeof(GameObject);
			Engine.PlaceholderFolders["Sound/"] = typeof(AudioClip);
			Engine.PlaceholderFolders["Font/"] = typeof(Font);
			Engine.PlaceholderFolders["Materials/"] = typeof(Material);

			Engine.Scenes["TodoCheck"] = () =>
			{
				Obj("TodoCheck", "TodoCheck", typeof(TodoCheck));
				Obj("SceneManager", null, typeof(SceneManager), typeof(SystemSetting));
				Obj("ValueManager", null, typeof(ValueManager));
				Obj("ValueManagerBattle", null, typeof(ValueManagerBattle));
				Obj("SoundManager", null, typeof(SoundManager), typeof(AudioListener));
				Obj("MP3Player", null, typeof(MP3Player));
				Obj("LoadingManager", null, typeof(LoadingManager));
				Obj("PopupManager", null, typeof(PopupManager));
				Obj("ItemManager", null, typeof(ItemManager));
				Obj("BattleSocketManager", null, typeof(BattleSocketManager));
				Obj("NetworkCheck", null, typeof(NetworkCheck));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["Login"] = () =>
			{
				GameObject login = Obj("Login", null, typeof(Login));
				GameObject ui = Child(login, "UI Root (2D)");
				GameObject email = Child(ui, "EmailInput", typeof(UIInput));
				GameObject password = Child(ui, "PasswordInput", typeof(UIInput));
				GameObject keep = Child(ui, "KeepLogin", typeof(UICheckbox), typeof(BoxCollider));
				GameObject capsLock = Child(ui, "CapsLockLabel", typeof(UILabel));
				LoginButton button = Child(ui, "LoginButton", typeof(LoginButton), typeof(BoxCollider)).GetComponent<LoginButton>();
				button.goEmailInput = email;
				button.goPasswordInput = password;
				button.pwdInput = password.GetComponent<UIInput>();
				button.checkboxState = keep;
				button.CapsLockLabel = capsLock;
				Obj("Perform", null, typeof(Perform));
			};

			Engine.Prefabs["Prefabs/UserNationChoice"] = root =>
			{
				root.tag = "option_window_controller";
				Add(root, typeof(OptionsController), typeof(UserNationChoice), typeof(OptionsGridController));
				Child(root, "MenuBG");
				OptionsGridController grid = root.GetComponent<OptionsGridController>();
				grid.LineParent = Child(root, "RadioLines", typeof(UIGrid));
				grid.NationParent = Child(root, "RadioRoot2", typeof(UIGrid));
				foreach (string tag in new[] { "BG_SOUND_ON_BTN", "BG_SOUND_OFF_BTN", "EFFECT_SOUND_ON_BTN", "EFFECT_SOUND_OFF_BTN" })
				{
					GameObject sound = Child(root, tag);
					sound.tag = tag;
					Child(sound, "Background");
				}
			};
			Engine.Prefabs["Prefabs/NationPrefab"] = root =>
			{
				Add(root, typeof(UICheckbox), typeof(BoxCollider), typeof(OptionsNativeClickEventReceiver));
				root.GetComponent<OptionsNativeClickEventReceiver>().targetName = "Check1";
				root.GetComponent<UICheckbox>().startsChecked = false;
				Child(root, "Label", typeof(UILabel));
			};
			Engine.Prefabs["Prefabs/AlertWindowController"] = root =>
			{
				root.tag = "alert_window_controller";
				AlertWindowController alert = Add(root, typeof(AlertWindowController)).GetComponent<AlertWindowController>();
				alert.alertWindow = Child(root, "AlertWindow");
				alert.label = Child(alert.alertWindow, "AlertMsgLabel", typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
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
				events.checkBox = Button(root, "EventWindow_CheckBox", "EventWindow_CheckBox").AddComponent<UICheckbox>();
				events.checkBox.startsChecked = false;
				events.checkBox.eventReceiver = root;
				Button(root, "EventWindow_Close_Button", "EventWindow_Close_Button");
			};
		}

		static GameObject Obj(string name, string tag, params Type[] scripts)
		{
			var g = new GameObject(name);
			if (tag != null) g.tag = tag;
			return Add(g, scripts);
		}

		static GameObject Child(GameObject parent, string name, params Type[] scripts)
		{
			var g = new GameObject(name);
			g.transform.parent = parent.transform;
			return Add(g, scripts);
		}

		static GameObject Add(GameObject g, params Type[] scripts)
		{
			foreach (Type t in scripts) g.AddComponent(t);
			return g;
		}

		/// <summary>A button that the popups' ClickEventReceiver dispatches by target name.</summary>
		static GameObject Button(GameObject parent, string name, string targetName)
		{
			GameObject b = Child(parent, name, typeof(BoxCollider), typeof(ClickEventReceiver));
			b.GetComponent<ClickEventReceiver>().targetName = targetName;
			return b;
		}
	}
}

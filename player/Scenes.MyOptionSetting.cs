using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// My page and options (tag MyoptSetting): the options tab, which the Main menu opens, with the
		/// objects OptionsController finds (MenuBG, RadioLines, the sound buttons by tag), and the exit button.
		/// </summary>
		static partial void MyOptionSetting()
		{
			Engine.Scenes["MyOptionSetting"] = () =>
			{
				GameObject root = Obj("MyOptionSetting", "MyoptSetting", typeof(btnMySettingEvent));
				GameObject option = root.GetComponent<btnMySettingEvent>().Option = Child(root, "Option", typeof(OptionsController));
				option.tag = "option_window_controller";
				Child(option, "MenuBG");
				Child(option, "RadioLines");
				foreach (string key in new[] { "BG_SOUND_ON_BTN", "BG_SOUND_OFF_BTN", "EFFECT_SOUND_ON_BTN", "EFFECT_SOUND_OFF_BTN" })
				{
					GameObject sound = Child(option, key, typeof(BoxCollider), typeof(OptionsClickEventReceiver));
					sound.tag = key;
					sound.GetComponent<OptionsClickEventReceiver>().targetName = key;
					Child(sound, "Background");
				}
				Child(root, "btn_exit", typeof(BoxCollider), typeof(MyoptButtonEvent)).GetComponent<MyoptButtonEvent>().targetName = "btn_exit";
				Obj("Perform", null, typeof(Perform));
			};
		}
	}
}

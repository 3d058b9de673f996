using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The developer's scenes: Inspection, whose menu loads the game's scenes and the debug scenes, with
		/// the Return overlay that leads back to it from any other; the debug scene (indicators, progress bar,
		/// profile window (in Scenes.MyFriendList.cs) with the sound manager its buttons play on, FPS, share links, the terms-file test); the movie sample; one scene a tester.
		/// </summary>
		static partial void Inspection()
		{
			Engine.Scenes["Inspection"] = () =>
			{
				Inspection menu = Obj("Inspection", null, typeof(Inspection)).GetComponent<Inspection>();
				menu.korean = "Korean";
				menu.developers = new[] { "game/" + string.Join(":", Engine.SceneOrder), "debug/Debug:MovieSample", "testers/ContentsHelperTester:MP3PlayerTester:TapGestureExTester:ZipTest" };
				Obj("Return", null, typeof(Return));
			};
			Engine.Scenes["Debug"] = () =>
			{
				Obj("DebugManager", null, typeof(DebugManager), typeof(Debuger), typeof(DistributeSetting));
				Obj("ProfileDebugManager", null, typeof(ProfileDebugManager));
				Obj("ProfilePopupManager", null, typeof(ProfilePopupManager));
				Obj("SoundManager", null, typeof(SoundManager), typeof(AudioListener));
				Obj("FPSIndicator", null, typeof(FPSIndicator));
				foreach (string name in new[] { "Facebook", "Twitter" })
					Obj(name, null, typeof(BoxCollider), typeof(LoadWebPage)).GetComponent<LoadWebPage>().targetName = name;
				Obj("TextFileReadToEnd", null, typeof(TextFileReadToEnd));
			};
			Engine.Scenes["MovieSample"] = () => Obj("IntroMovie", null, typeof(Renderer), typeof(AudioSource), typeof(BoxCollider), typeof(IntroMoviePlay_Standalone), typeof(movieSample));
			Engine.Scenes["ContentsHelperTester"] = () => Obj("ContentsHelperTester", null, typeof(ContentsHelperTester));
			Engine.Scenes["MP3PlayerTester"] = () =>
			{
				Obj("MP3Player", null, typeof(MP3Player), typeof(AudioSource));
				Obj("MP3PlayerTester", null, typeof(MP3PlayerTester));
			};
			Engine.Scenes["TapGestureExTester"] = () =>
			{
				GameObject tester = Obj("TapGestureExTester", null, typeof(BoxCollider), typeof(TapRecognizer), typeof(TapRecognizer), typeof(TapGestureExTester));
				tester.GetComponents<TapRecognizer>()[1].RequiredTaps = 2;
			};
			Engine.Scenes["ZipTest"] = () => Obj("ZipTest", null, typeof(ZipTest));

			Engine.Prefabs["Prefabs/LoadingProgressbarController"] = root =>
			{
				GameObject bar = Child(root, "progressbar", typeof(UISlider), typeof(Progressbar));
				Add(root, typeof(LoadingProgressbarController)).GetComponent<LoadingProgressbarController>().progressbar = bar;
				bar.GetComponent<UISlider>().eventReceiver = Child(bar, "Percent", typeof(UILabel), typeof(SliderChangeListener));
				Child(root, "txt_book_name", typeof(UILabel));
			};
		}
	}
}

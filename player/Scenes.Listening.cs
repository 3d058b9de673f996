/*
 * Registers two scene builders, the Listening scene and its ten-step tutorial, and two prefab
 * builders with the Engine; each one builds a tree of named objects and stores the parts in its
 * controllers' fields. Three helpers are shared. Stars lights five star sprites, and it passes
 * them to a star manager only when the parent has one. BlankLabel builds one word slot; the
 * ListeningBlankLabel prefab and the tutorial's two sentence words both use it. TutorialStep
 * builds each tutorial step's speech box and next button.
 */
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Listening: its controller (tag ListeningRoot) with the sentence's words laid out under the top panel
		/// (LISTENING_BLANK_PARENT, TOP_SPRITE_01), the five stars, the speed icon, the sound icon, the 3-2-1 count, the
		/// choices' parent, the translation (CalbezoExplain), the hidden on-screen keyboard and the enter icon; the
		/// study panels. Each word is a Prefabs/ListeningBlankLabel, each choice a Prefabs/ListeningChoiceButton.
		/// ListeningTutorial is its tutorial: ten steps, each with its next button (Ment/Next/Btn_Next), the
		/// sentence's linking and similar blanks, the similar word's choices and the wrong-answer step.
		/// </summary>
		static partial void Listening()
		{
			// Only a delegate is stored under "Listening"; no object exists until that delegate is
			// run.
			Engine.Scenes["Listening"] = () =>
			{
				GameObject ui = Obj("StudyUI", null);
				// The study panels' return value becomes the manager's TimeGauge. The tutorial
				// instead makes a TimeGauge child of StudyUI itself.
				GameObject gauge = StudyPanels(ui);
				// The root gets four components in one call. ListeningManager is read just below
				// and ListeningSequenceSetting is read for the speed icon, so both must stay in
				// this list.
				GameObject root = Obj("Listening", "ListeningRoot", typeof(ListeningManager), typeof(ListeningWordMakeManager), typeof(ListeningSequenceSetting), typeof(ListeningSoundPlay));
				ListeningManager listening = root.GetComponent<ListeningManager>();
				// Here Camera2D is looked up under StudyUI with Find. The tutorial creates it with
				// Child and sets its size.
				listening.OrthoCamera = Find(ui, "Camera2D").GetComponent<Camera>();
				listening.TimeGauge = gauge;
				GameObject top = Child(root, "Top");
				listening.Bg00 = Child(top, "TOP_SPRITE_00", typeof(UISprite));
				listening.Bg01 = Child(top, "TOP_SPRITE_01", typeof(UISprite));
				// No field keeps this parent of the sentence's word labels; it exists only by its
				// name.
				Child(top, "LISTENING_BLANK_PARENT");
				listening.Stars = Child(top, "Stars", typeof(ListeningStarManager));
				// ListeningStarManager was added to Stars on the line above, so Stars also hands
				// that manager its five-star list.
				Stars(listening.Stars);
				// The speed icon's sprite goes to ListeningSequenceSetting on the root, not to
				// ListeningManager.
				root.GetComponent<ListeningSequenceSetting>().SpeedImage = Child(top, "SpeedIcon", typeof(UISprite)).GetComponent<UISprite>();
				listening.Mp3PlayIcon = Child(root, "Mp3PlayIcon", typeof(UISprite));
				listening.Mp3PlayIcon.GetComponent<UISprite>().spriteName = "icon_mp3_play";
				listening.ThreeTwoOneCount = Child(root, "ThreeTwoOneCount", typeof(UISprite));
				// The 3-2-1 count starts hidden.
				listening.ThreeTwoOneCount.SetActive(false);
				listening.ChoiceButtonParent = Child(root, "ChoiceButtons");
				GameObject explain = Child(root, "Explain");
				listening.CalbezoExplain = Words(Child(explain, "CalbezoExplain"));
				listening.Calbezo_MaxWidth = Child(explain, "Calbezo_MaxWidth");
				listening.CustomKeyboard = Child(root, "CustomKeyboard", typeof(CustomKeyboardManager));
				// The enter icon gets a collider and two scripts. Its image and finger are wired
				// before it is hidden, so they are already set when it is shown.
				GameObject enter = Child(root, "PcModeEnterIcon", typeof(BoxCollider), typeof(ListeningPcModeIconManager), typeof(ListeningPcModeIconButtonEvent));
				ListeningPcModeIconManager icon = enter.GetComponent<ListeningPcModeIconManager>();
				icon.ButtonImage = Child(enter, "ButtonImage", typeof(UISprite)).GetComponent<UISprite>();
				icon.ButtonImage.spriteName = "ico_enter_off";
				icon.FingerImage = Child(enter, "Finger", typeof(UISprite));
				// The icon is hidden before it is stored in PcModeEnterIcon.
				enter.SetActive(false);
				listening.PcModeEnterIcon = enter;
				// Both scenes end by creating a Perform object.
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/ListeningBlankLabel"] = root =>
			{
				// The tag is set before BlankLabel adds the slot's parts.
				root.tag = "ListeningBlankLabel";
				BlankLabel(root);
			};
			Engine.Prefabs["Prefabs/ListeningChoiceButton"] = root =>
			{
				root.tag = "ListeningChoiceButton";
				// Add returns the root itself, so its BoxCollider is the one that becomes
				// ButtonCollider on the next line.
				ListeningMultipleChoiceMakeButton button = Add(root, typeof(BoxCollider), typeof(ListeningMultipleChoiceMakeButton), typeof(ListeningMultipleChoiceButtonEvent)).GetComponent<ListeningMultipleChoiceMakeButton>();
				button.ButtonCollider = root.GetComponent<BoxCollider>();
				button.BG = Child(root, "BG", typeof(UISprite));
				button.BG.GetComponent<UISprite>().spriteName = "btn_choice_bg";
				button.Label = Child(root, "Label", typeof(UILabel));
			};

			Engine.Scenes["ListeningTutorial"] = () =>
			{
				GameObject ui = Obj("StudyUI", null);
				GameObject camera = Child(ui, "Camera2D", typeof(Camera));
				// The tutorial's camera is created here with an orthographic size of 1, while the
				// Listening scene only looks its camera up.
				camera.GetComponent<Camera>().orthographicSize = 1f;
				GameObject root = Obj("Root", null, typeof(ListeningTutoManager));
				ListeningTutoManager tutorial = root.GetComponent<ListeningTutoManager>();
				tutorial.OrthoCamera = camera.GetComponent<Camera>();
				tutorial.SkipButton = Clicks(root, "SkipButton", typeof(ListeningTutoButtonEvent), "Skip", "KeyName");
				GameObject top = Child(root, "Top");
				tutorial.Bg00 = Child(top, "TOP_SPRITE_00", typeof(UISprite));
				tutorial.Bg01 = Child(top, "TOP_SPRITE_01", typeof(UISprite));
				// No ListeningStarManager is added to these Stars, so Stars only lights the five
				// sprites and stores no list.
				tutorial.Stars = Child(top, "Stars");
				Stars(tutorial.Stars);
				tutorial.SpeedIcon = Child(top, "SpeedIcon", typeof(UISprite)).GetComponent<UISprite>();
				tutorial.TimeGauge = Child(ui, "TimeGauge");
				// The progress bar sprite sits at TimeGauge/TimeGauageObj/TimeGauage, with those
				// names spelled as they are.
				Child(Child(tutorial.TimeGauge, "TimeGauageObj"), "TimeGauage", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_prograssbar_on";
				tutorial.Mp3PlayIcon = Child(root, "Mp3PlayIcon", typeof(UISprite));
				tutorial.CustomKeyboard = Child(root, "CustomKeyboard", typeof(CustomKeyboardManager));

				// The sentence: its linking blank (typed) and its similar blank (chosen).
				tutorial.WordParent = Child(top, "Words");
				// BlankLabel returns the slot it built, so each word is assigned and set up in one
				// line.
				tutorial.LinkingWord = BlankLabel(Child(tutorial.WordParent, "LinkingWord"));
				tutorial.LinkingWord.GetComponent<ListeningBlankLabelManager>().CorrectWord = "Think about";
				tutorial.SimilarWord = BlankLabel(Child(tutorial.WordParent, "SimilarWord"));
				tutorial.SimilarWord.GetComponent<ListeningBlankLabelManager>().CorrectWord = "it";
				// n++ is a post-increment, so in array order LinkingWord gets blank number 1 and
				// SimilarWord gets number 2. Both words get the LINKING state.
				int n = 1;
				foreach (GameObject word in new[] { tutorial.LinkingWord, tutorial.SimilarWord })
				{
					word.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LINKING);
					word.GetComponent<ListeningBlankLabelManager>().OnBlankNumberSetting(n++);
				}
				tutorial.MultiChoiceParent = Child(root, "MultiChoice");
				// There are three choices, and "it" matches SimilarWord's CorrectWord. Each choice
				// sits at MultiChoice/Choice_<word>/Button with a label showing the word.
				foreach (string choice in new[] { "eat", "it", "at" })
				{
					GameObject button = Child(Child(tutorial.MultiChoiceParent, "Choice_" + choice), "Button", typeof(BoxCollider), typeof(ListeningTutoSimilarButtonEvent));
					Child(button, "Label", typeof(UILabel)).GetComponent<UILabel>().text = choice;
				}

				// Step0 to Step9 all start hidden. Step0 gets no layout script here because
				// ListeningTutoStepFirst is added to it next; the other nine get
				// ListeningTutoOtherStep.
				tutorial.Steps = new GameObject[10];
				for (int i = 0; i < 10; i++)
				{
					tutorial.Steps[i] = TutorialStep(root, "Step" + i, i == 0 ? null : typeof(ListeningTutoOtherStep), "Next");
					tutorial.Steps[i].SetActive(false);
				}
				ListeningTutoStepFirst first = Add(tutorial.Steps[0], typeof(ListeningTutoStepFirst)).GetComponent<ListeningTutoStepFirst>();
				first.OthoroCamera = tutorial.OrthoCamera;
				// These Find calls look up, inside Step0, the names that TutorialStep created:
				// MentBG, MentCharacter, Mentlabel and the Next holder. BtnNext is therefore the
				// Next holder, not Btn_Next.
				first.MentBG = Find(tutorial.Steps[0], "MentBG");
				first.MentCharactor = Find(tutorial.Steps[0], "MentCharacter");
				first.MentLabel = Find(tutorial.Steps[0], "Mentlabel");
				first.BtnNext = Find(tutorial.Steps[0], "Next");
				// Only Step0 gets a Skip button inside its speech box. Its KeyName is set to
				// "Skip" on the next line.
				first.BtnSkip = Child(Child(Find(tutorial.Steps[0], "Ment"), "Skip"), "Btn_Skip", typeof(BoxCollider), typeof(ListeningTutoButtonEvent));
				first.BtnSkip.GetComponent<ListeningTutoButtonEvent>().KeyName = "Skip";
				// The wrong-answer step uses the key "InCorrect" in place of "Next" and has its
				// own layout script. It starts hidden like the numbered steps.
				tutorial.StepIncorrect = TutorialStep(root, "StepInCorrect", typeof(ListeningTutoNonCharactorStep), "InCorrect");
				tutorial.StepIncorrect.SetActive(false);
				Obj("Perform", null, typeof(Perform));
			};
		}

		/// <summary>The five stars STAR1..STAR5, lit, and their manager's list when it has one.</summary>
		static void Stars(GameObject stars)
		{
			var list = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				// Names run STAR1 to STAR5, and all of them get the lit sprite.
				list[i] = Child(stars, "STAR" + (i + 1), typeof(UISprite));
				list[i].GetComponent<UISprite>().spriteName = "ico_star_on";
			}
			// The list is assigned only when a ListeningStarManager is present; otherwise the
			// stars are just created and lit.
			if (stars.GetComponent<ListeningStarManager>() != null) stars.GetComponent<ListeningStarManager>().Stars = list;
		}

		/// <summary>A word slot of a listening sentence: its background, word, blank number, dotted line, right/wrong mark and keyboard icon.</summary>
		static GameObject BlankLabel(GameObject root)
		{
			ListeningBlankLabelManager blank = Add(root, typeof(ListeningBlankLabelManager)).GetComponent<ListeningBlankLabelManager>();
			blank.Bg = Child(root, "Bg", typeof(UISprite));
			blank.Bg.GetComponent<UISprite>().spriteName = "img_blank_bg";
			blank.Label = Child(root, "Label", typeof(UILabel));
			blank.LabelNumber = Child(root, "LabelNumber", typeof(UILabel));
			blank.Dot = Child(root, "Dot", typeof(UISprite));
			blank.Dot.GetComponent<UISprite>().spriteName = "img_dotline";
			blank.OX = Child(root, "OX", typeof(UISprite));
			// The right/wrong mark starts fully transparent with no sprite set.
			blank.OX.GetComponent<UISprite>().alpha = 0f;
			blank.Keyboard = Child(root, "Keyboard", typeof(UISprite));
			blank.Keyboard.GetComponent<UISprite>().spriteName = "icon_keyboard";
			// The same root is returned, so callers can assign the slot directly.
			return root;
		}

		/// <summary>A listening tutorial step: its speech box (Ment: MentBG, MentCharacter, Mentlabel) and its button Ment/Next/Btn_Next.</summary>
		static GameObject TutorialStep(GameObject parent, string name, Type layout, string key)
		{
			GameObject step = Child(parent, name);
			GameObject ment = Child(step, "Ment");
			Child(ment, "MentBG", typeof(UISprite)).GetComponent<UISprite>().spriteName = "tutorial_bubble";
			Child(ment, "MentCharacter", typeof(UISprite));
			Child(ment, "Mentlabel", typeof(UILabel));
			// key is the value set on the button's event script, "Next" for the numbered steps and
			// "InCorrect" for the wrong-answer step.
			Clicks(Child(ment, "Next"), "Btn_Next", typeof(ListeningTutoButtonEvent), key, "KeyName");
			// A null layout adds no script, which leaves Step0 for its own setup.
			if (layout != null) Add(step, layout);
			return step;
		}
	}
}

/*
 * Registers builders for the "Dictation" and "Dictation_tutorial" scenes in Engine.Scenes, and
 * builders for the word label, the two word-button kinds and the correct, incorrect and underline
 * marks in Engine.Prefabs. Nothing is built until the engine invokes one of these lambdas. Each
 * scene builder makes the object tree, then hands the same few objects to every step script: the
 * sound gauge, the time gauge, the camera and the step-clear handler. SoundGauge, Examples, Taps,
 * SentenceStep, InputBox and Ment build the parts that repeat. Examples and SentenceStep fill
 * fields by name through Set, so the same helper serves both the real step scripts and the
 * tutorial's.
 */
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Dictation: the sound gauge "Dictation_soundTimeGauage" (Dict_sound_progress, which plays each sentence and
		/// starts the steps) under "Mp3Gauge", the three steps Dictation_Sequence1 (three translations, "Example01".."03",
		/// tapped through the gestures object), Dictation_Sequence2 (the sentence rebuilt from word buttons) and
		/// Dictation_Sequence3 (the hidden words typed into the input box), the step-clear handler, the event handler and the
		/// study panels. The words, buttons and marks are the Prefabs/Dict_* the steps make. Dictation_tutorial walks the
		/// same three steps with its speech boxes (the intro page, MainMent, NonCharMent) and their next and skip buttons.
		/// </summary>
		static partial void Dictation()
		{
			Engine.Scenes["Dictation"] = () =>
			{
				GameObject ui = Obj("StudyUI", null);
				// The gauge from StudyPanels is the one TimeGauage shared by the sound progress,
				// the clear handler, all three steps and the event handler.
				GameObject gauge = StudyPanels(ui);
				// This camera is passed to each step as its cameraOthSize.
				Camera camera = Find(ui, "Camera2D").GetComponent<Camera>();
				GameObject root = Obj("Dictation", null);
				GameObject sound = SoundGauge(root, "Dictation_soundTimeGauage", typeof(Dict_sound_progress));
				sound.tag = "Dictation_soundTimeGauage";
				Dict_sound_progress progress = sound.GetComponent<Dict_sound_progress>();
				// SoundGauge puts BG and the gauge under the same Mp3Gauge parent, so the gauge's
				// parent is where BG is looked up.
				progress.BG = Find(sound.transform.parent.gameObject, "BG");
				progress.TimeGauage = gauge;
				// The steps and the event handler get this handler's GameObject as StepScoreEvent,
				// not the component itself.
				Dict_Step_Celar_Handler clear = Child(root, "StepClearHandler", typeof(Dict_Step_Celar_Handler)).GetComponent<Dict_Step_Celar_Handler>();
				clear.TopParents = Child(root, "StepScoreParent");
				clear.TimeGauage_TryAgain = gauge;

				GameObject one = Child(root, "Dictation_Sequence1", typeof(Dict_Sequence01_Setting));
				Dict_Sequence01_Setting first = one.GetComponent<Dict_Sequence01_Setting>();
				Examples(one, first, camera);
				first.Prefab_Label = (GameObject)Resources.Load("Prefabs/Dict_Make_Label");
				first.Correct_icon = (GameObject)Resources.Load("Prefabs/Dict_Correct");
				first.Incorrect_icon = (GameObject)Resources.Load("Prefabs/Dict_Incorrect");
				first.mp3PlayGauage = sound;
				first.TimeGauage = gauge;
				// Taps points the gesture controller at step one and its Example01..03, which
				// Examples has just made.
				first.tapGestureState = Taps(root, one);

				GameObject two = Child(root, "Dictation_Sequence2", typeof(Dict_Sequence02_Setting));
				Dict_Sequence02_Setting second = two.GetComponent<Dict_Sequence02_Setting>();
				// With a prefab path, SentenceStep also loads the word label and this button
				// prefab; Dict_Make_Button is the one whose builder adds Dict_Seq02_Button.
				SentenceStep(two, second, camera, "Prefabs/Dict_Make_Button");
				second.Mp3Play = sound;
				second.TimeGauage = gauge;
				second.StepScoreEvent = clear.gameObject;

				GameObject three = Child(root, "Dictation_Sequence3", typeof(Dict_Sequence03_Setting));
				Dict_Sequence03_Setting third = three.GetComponent<Dict_Sequence03_Setting>();
				// The SE03 button prefab builder adds Dict_Seq03_Button instead.
				SentenceStep(three, third, camera, "Prefabs/Dict_Make_SE03_Button");
				third.InputBox = InputBox(three);
				third.TimeGauage = gauge;
				third.StepScoreEvent = clear.gameObject;
				third.PCMODE_Image = Child(three, "PcModeImage", typeof(UISprite));
				third.PCMODE_Image.GetComponent<UISprite>().spriteName = "icon_keyboard";
				// Cursor goes under the input box, so the box must already be made on the line
				// above.
				third.CursorLabel = Child(third.InputBox, "Cursor", typeof(UILabel));
				third.CursorLabel.GetComponent<UILabel>().text = "|";
				third.Mp3Button = Child(three, "Mp3Button");
				// The play button gets its collider, button and event script from Child, then Add
				// puts a UISprite on it for the play icon.
				Add(Child(third.Mp3Button, "Mp3PlayButton", typeof(UIButton), typeof(BoxCollider), typeof(Dict_Sequence03_ButtonEvent)), typeof(UISprite)).GetComponent<UISprite>().spriteName = "btn_mp3_play";

				Dict_EventHandler events = Child(root, "EventHandler", typeof(Dict_EventHandler)).GetComponent<Dict_EventHandler>();
				events.Se01 = one;
				events.Se02 = two;
				events.Se03 = three;
				events.Mp3Play = sound;
				events.TimeGauage = gauge;
				events.StepScoreEvent = clear.gameObject;
				// The progress component gets its three steps only here, after all three have been
				// made.
				progress.sequence_01 = one;
				progress.sequence_02 = two;
				progress.sequence_03 = three;
				Obj("Perform", null, typeof(Perform));
			};
			// These keys match the paths that Resources.Load is given in the steps above.
			Engine.Prefabs["Prefabs/Dict_Make_Label"] = root => Add(root, typeof(UILabel));
			foreach (string button in new[] { "Dict_Make_Button", "Dict_Make_SE03_Button" })
				Engine.Prefabs["Prefabs/" + button] = root =>
				{
					// Each iteration's lambda captures its own button value (the foreach variable
					// is fresh per pass), so "Dict_Make_SE03_Button" gets Dict_Seq03_Button and
					// the other name gets Dict_Seq02_Button.
					Add(root, typeof(UIButton), typeof(BoxCollider), button == "Dict_Make_Button" ? typeof(Dict_Seq02_Button) : typeof(Dict_Seq03_Button));
					Child(root, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "btn_word_bg";
					Child(root, "Label", typeof(UILabel));
				};
			Engine.Prefabs["Prefabs/Dict_Correct"] = root => Add(root, typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_o";
			Engine.Prefabs["Prefabs/Dict_Incorrect"] = root =>
			{
				// Only the incorrect mark is tagged; the correct mark has no tag.
				root.tag = "dict_Inco";
				Add(root, typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_x";
			};
			Engine.Prefabs["Prefabs/Dict_Label_BgUnderLine"] = root => Add(root, typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_underline";

			Engine.Scenes["Dictation_tutorial"] = () =>
			{
				// The tutorial makes its own camera with orthographic size 1 instead of going
				// through StudyPanels.
				Camera camera = Obj("Camera2D", null, typeof(Camera)).GetComponent<Camera>();
				camera.orthographicSize = 1f;
				Child(Obj("ComboManager", null, typeof(ComboManager)), "ComboPanel");
				GameObject root = Obj("DictationTutorial", "Dictation_Tutorial", typeof(DictTuto_Main_Setting));
				DictTuto_Main_Setting tutorial = root.GetComponent<DictTuto_Main_Setting>();
				tutorial.cameraOthSize = camera;
				tutorial.Timegauage = Child(root, "TimeGauage");
				Child(Child(tutorial.Timegauage, "TimeGauageObj"), "TimeGauage", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_prograssbar_on";

				tutorial.MainPage = Child(root, "MainPage");
				tutorial.MentBG = Child(tutorial.MainPage, "MentBG", typeof(UISprite));
				tutorial.MentCharactor = Child(tutorial.MainPage, "MentCharacter", typeof(UISprite));
				tutorial.MentLabel = Ment(tutorial.MainPage, "MentLabel");
				tutorial.MentBtnNext = Clicks(tutorial.MainPage, "MentBtnNext", typeof(DictTuto_Button_Event), "Ment_Next");
				tutorial.MentBtnSkip = Clicks(tutorial.MainPage, "MentBtnSkip", typeof(DictTuto_Button_Event), "Ment_Skip");
				tutorial.MainMent = Child(root, "MainMent");
				tutorial.MainMentBG = Child(tutorial.MainMent, "MainMentBG", typeof(UISprite));
				tutorial.MainMentCharactor = Child(tutorial.MainMent, "MainMentCharacter", typeof(UISprite));
				tutorial.MainMentLabel = Ment(tutorial.MainMent, "MainMentLabel");
				tutorial.MainMentBtnNext = Clicks(tutorial.MainMent, "MainMentBtnNext", typeof(DictTuto_Button_Event), "MainMent_Next");
				// This skip button sits on root rather than inside MainMent, and shares the
				// Ment_Skip message with MentBtnSkip.
				tutorial.MainMentBtnSkip = Clicks(root, "MainMentBtnSkip", typeof(DictTuto_Button_Event), "Ment_Skip");
				GameObject nonChar = Child(root, "NonCharMent");
				tutorial.NonCharMentBG = Child(nonChar, "NonCharMentBG", typeof(UISprite));
				tutorial.NonCharMentLabel = Ment(nonChar, "NonCharMentLabel");
				// The no-character box's next button sends MainMent_Next, the same message as
				// MainMentBtnNext.
				tutorial.NoncharMentBtnNext = Clicks(nonChar, "NonCharMentBtnNext", typeof(DictTuto_Button_Event), "MainMent_Next");
				foreach (GameObject bubble in new[] { tutorial.MentBG, tutorial.MainMentBG, tutorial.NonCharMentBG }) bubble.GetComponent<UISprite>().spriteName = "tutorial_bubble";

				// The tutorial's sound gauge gets both speech boxes and their labels, so it can
				// drive them while a sentence plays.
				tutorial.Mp3Play = SoundGauge(root, "Mp3Play", typeof(DictTuto_Mp3Play));
				DictTuto_Mp3Play mp3 = tutorial.Mp3Play.GetComponent<DictTuto_Mp3Play>();
				mp3.BG = Find(tutorial.Mp3Play.transform.parent.gameObject, "BG");
				mp3.MainMent = tutorial.MainMent;
				mp3.MainMentLabel = tutorial.MainMentLabel;
				mp3.NoncharMent = nonChar;
				mp3.NoncharMentLabel = tutorial.NonCharMentLabel;
				mp3.cameraOthSize = camera;

				tutorial.Se01 = Child(root, "Dictation_Sequence1", typeof(DictTuto_Seq01_Setting));
				Examples(tutorial.Se01, tutorial.Se01.GetComponent<DictTuto_Seq01_Setting>(), camera);
				// The gesture object is made but not kept; no tutorial field holds it.
				Taps(root, tutorial.Se01);
				// The chained assignment gives the tutorial and the sound script the same step
				// object.
				tutorial.Se02 = mp3.Se02 = Child(root, "Dictation_Sequence2", typeof(DictTuto_Seq02_Setting));
				// A null button path makes SentenceStep return early, so the tutorial steps get no
				// Prefab_Label or Prefab_Button.
				SentenceStep(tutorial.Se02, tutorial.Se02.GetComponent<DictTuto_Seq02_Setting>(), camera, null);
				tutorial.Se02.GetComponent<DictTuto_Seq02_Setting>().MaintutoSendMessage = root;
				tutorial.Se03 = mp3.Se03 = Child(root, "Dictation_Sequence3", typeof(DictTuto_Seq03_Setting));
				DictTuto_Seq03_Setting third = tutorial.Se03.GetComponent<DictTuto_Seq03_Setting>();
				SentenceStep(tutorial.Se03, third, camera, null);
				// Only the tutorial's input box gets a UIInput added here.
				third.InputBox = Add(InputBox(tutorial.Se03), typeof(UIInput));
				third.TutorialMain = root;
				Obj("Perform", null, typeof(Perform));
			};
		}

		/// <summary>The round gauge that empties while a sentence plays (the script on a sprite), its punching background, under "Mp3Gauge".</summary>
		static GameObject SoundGauge(GameObject root, string name, Type script)
		{
			// Each call adds a new Mp3Gauge under root, with BG made before the gauge sprite that
			// carries the script.
			GameObject parent = Child(root, "Mp3Gauge");
			Child(parent, "BG", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_mp3_gauge_bg";
			GameObject gauge = Child(parent, name, typeof(UISprite), script);
			gauge.GetComponent<UISprite>().spriteName = "img_mp3_gauge";
			return gauge;
		}

		/// <summary>The first step's three translations, Example01..03: each a tap target with its background and number.</summary>
		static void Examples(GameObject step, Component script, Camera camera)
		{
			Set(script, "cameraOthSize", camera);
			Set(script, "Label_Width", Child(step, "Label_Width", typeof(UILabel)));
			// Label_Width is handed to the script but its label starts disabled.
			Find(step, "Label_Width").GetComponent<UILabel>().enabled = false;
			Set(script, "Toplabel", Child(step, "Toplabel", typeof(UILabel)));
			// For i = 2 this makes "Example02" and sets Parent_ex02, Ex_02_BG and Ex_02_BG_SUB,
			// with number sprite img_edu_num_2.
			for (int i = 1; i <= 3; i++)
			{
				GameObject example = Child(step, "Example0" + i, typeof(BoxCollider));
				Set(script, "Parent_ex0" + i, example);
				Set(script, "Ex_0" + i + "_BG", Child(example, "BG", typeof(UISprite)));
				Set(script, "Ex_0" + i + "_BG_SUB", Child(example, "Number", typeof(UISprite)));
				Find(example, "BG").GetComponent<UISprite>().spriteName = "img_edu_lypopup_bg";
				Find(example, "Number").GetComponent<UISprite>().spriteName = "img_edu_num_" + i;
			}
		}

		/// <summary>The object whose single and double taps choose a translation of the first step.</summary>
		static GameObject Taps(GameObject root, GameObject step)
		{
			// Two TapRecognizers go on one object; only the second is changed to RequiredTaps = 2,
			// so it is the double-tap one and the first keeps its default.
			GameObject taps = Child(root, "Gestures", typeof(TapRecognizer), typeof(TapRecognizer), typeof(Dict_OnTapAndDoubleTab_Ctr));
			taps.GetComponents<TapRecognizer>()[1].RequiredTaps = 2;
			Dict_OnTapAndDoubleTab_Ctr control = taps.GetComponent<Dict_OnTapAndDoubleTab_Ctr>();
			control.Sequence_01 = step;
			// These lookups depend on the names Examples gives, so Examples must run on the step
			// first.
			control.Example_01 = Find(step, "Example01");
			control.Example_02 = Find(step, "Example02");
			control.Example_03 = Find(step, "Example03");
			return taps;
		}

		/// <summary>A step that lays the sentence out in its top box (parent_Ex_Sentence) and its buttons under parent_Ex_Button, a direct child.</summary>
		static void SentenceStep(GameObject step, Component script, Camera camera, string button)
		{
			Set(script, "cameraOthSize", camera);
			Set(script, "Label_Width", Child(step, "Label_Width", typeof(UILabel)));
			Find(step, "Label_Width").GetComponent<UILabel>().enabled = false;
			Set(script, "TopLabelBG", Child(step, "TopLabelBG", typeof(UISprite)));
			Set(script, "parent_Ex_Sentence", Child(step, "Sentence"));
			Set(script, "parent_Ex_Button", Child(step, "Buttons"));
			// BottomBG is made only when the script declares a public field of that name;
			// otherwise no such child exists.
			if (script.GetType().GetField("BottomBG") != null) Set(script, "BottomBG", Child(step, "BottomBG", typeof(UISprite)));
			// A null path stops here, before any prefab is loaded.
			if (button == null) return;
			Set(script, "Prefab_Label", Resources.Load("Prefabs/Dict_Make_Label"));
			Set(script, "Prefab_Button", Resources.Load(button));
		}

		/// <summary>The third step's answer box: its background and the label that shows what is typed.</summary>
		static GameObject InputBox(GameObject step)
		{
			GameObject box = Child(step, "InputBox");
			Child(box, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_input_bg";
			Child(box, "Label", typeof(UILabel));
			return box;
		}

		/// <summary>A speech box's text, localized by the key the tutorial gives it.</summary>
		static GameObject Ment(GameObject parent, string name)
		{
			return Child(parent, name, typeof(UILabel), typeof(UILocalize));
		}

		static void Set(Component script, string field, object value)
		{
			// GetField with no binding flags finds only public fields. A misspelled or non-public
			// name returns null and this line throws NullReferenceException; a value of the wrong
			// type makes SetValue throw.
			script.GetType().GetField(field).SetValue(script, value);
		}
	}
}

using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Vocabulary: its controller on the nine-cube "VocaCube" (a word on each cube's front, its meaning on the
		/// back), the camera that zooms to a cube, the steps in "ContentPanel" (01 the word root, 02 the example with
		/// its picture, 03 the meaning with the voices, 04 the meaning quiz, 05 spelling, 06 speaking with its result),
		/// the study panels, and the tutorial manager that opens Prefabs/VocaTutorial on the first play. VocaMission
		/// plays the same cube as a mission drill (03 the meaning, 05 spelling and the meaning and word checks, the star
		/// bar); VocabularyTutorial is the tutorial on its own, reached from the pause menu.
		/// </summary>
		static partial void Vocabulary()
		{
			Engine.Scenes["Vocabulary"] = () =>
			{
				VocaWindowController voca = VocaCube(typeof(VocaWindowController)).GetComponent<VocaWindowController>();
				GameObject content = Obj("ContentPanel", null, typeof(UIPanel));
				voca.statusBtn = Find(voca.gameObject, "StatusButton");
				voca.statusSprite = Find(voca.gameObject, "StatusIcon").GetComponent<UISprite>();

				GameObject root = Step(content, "01Study", typeof(VocaListenToStudy01), "Label", "Description");
				voca.originLabel = Child(root, "Origin", typeof(UILabel)).GetComponent<UILabel>();
				voca.synonymLabel = Child(root, "Synonym", typeof(UILabel)).GetComponent<UILabel>();
				// A JP member's meanings are laid out word by word (Calbezo_Explain) in each step.
				voca.CalbezoLabelParent_St01 = Words(Child(root, "CalbezoLabelParent_St01"));
				GameObject example = Step(content, "02Study", typeof(VocaListenToStudy02), "Label", "EngDescription", "HDescription");
				voca.CalbezoLabelParent_St02 = Words(Child(example, "CalbezoLabelParent_St02"));
				Child(example, "Picture", typeof(UITexture), typeof(VocaLoadTexture));
				voca.EngDescription = Find(example, "EngDescription").GetComponent<UILabel>();
				voca.HDescription = Find(example, "HDescription").GetComponent<UILabel>();
				GameObject meaning = Step(content, "03Study", typeof(VocaListen), "Label", "Description", "Synonym");
				meaning.GetComponent<VocaListen>().slider = Child(meaning, "Slider", typeof(UISlider)).GetComponent<UISlider>();
				voca.synonymLabelStudy03 = Find(meaning, "Synonym").GetComponent<UILabel>();
				voca.CalbezoLabelParent_St03 = Words(Child(meaning, "CalbezoLabelParent_St03"));
				GameObject quiz = Step(content, "04Study", null, "Label");
				Marks(quiz, "_AnswerImg", "_IncorrectImg");
				GameObject area = Child(quiz, "_ButtonArea");
				for (int i = 1; i <= 4; i++)
					Child(Clicks(Child(area, "Group0" + i), "Button", typeof(VocaClickEventReceiver), "RE0" + i, "target"), "Label", typeof(UILabel));
				for (int i = 1; i <= 4; i++) Set(voca, "CalbezoLabelParent_St04_0" + i, Words(Child(Find(area, "Group0" + i), "CalbezoLabelParent_St04_0" + i)));
				GameObject spell = Step(content, "05Study", null, "Label");
				voca.Spell_Answer_Label = Child(spell, "AnswerLabel", typeof(UILabel)).GetComponent<UILabel>();
				voca.CalbezoLabelParent_St05 = Words(Child(spell, "CalbezoLabelParent_St05"));
				for (int i = 1; i <= 2; i++)
					Marks(Child(Clicks(spell, "AnswerBtn0" + i, typeof(VocaClickEventReceiver), "Answer_BTN0" + i, "target"), "Label", typeof(UILabel)).transform.parent.gameObject, "o", "x");
				Tag(spell, "spell_label_0", 2);
				voca.PcModeKeyboardIcon = Child(spell, "KeyboardIcon", typeof(UISprite));
				voca.PcModeKeyboardIcon.GetComponent<UISprite>().spriteName = "icon_keyboard";
				GameObject speak = Step(content, "06Study", typeof(VocaSpeak));
				voca.CalbezoLabelParent_St06 = Words(Child(speak, "CalbezoLabelParent_St06"));
				voca.S6_RESULT_LABEL_IMAGE = SpeakingStep(speak);
				speak.GetComponent<VocaSpeak>().slider = Find(speak, "Slider").GetComponent<UISlider>();
				speak.GetComponent<VocaSpeak>().StartNumbers = CountDown(speak);

				voca.TimeGauage_TryAgain = StudyPanels(Obj("StudyUI", null));
				Obj("TutorialManager", null, typeof(TutorialManagerController)).GetComponent<TutorialManagerController>().type = TutorialManagerController.Game_Type.VOCABULARY;
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["VocaMission"] = () =>
			{
				VocaMissionController voca = VocaCube(typeof(VocaMissionController)).GetComponent<VocaMissionController>();
				GameObject content = Obj("ContentPanel", null, typeof(UIPanel));
				voca.statusBtn = Find(voca.gameObject, "StatusButton");
				voca.statusSprite = Find(voca.gameObject, "StatusIcon").GetComponent<UISprite>();
				foreach (string unused in new[] { "01Study", "02Study", "04Study", "06Study" }) Step(content, unused, null);
				GameObject meaning = Step(content, "03Study", typeof(VocaMissionListen), "Label", "Description", "Synonym");
				meaning.GetComponent<VocaMissionListen>().slider = Child(meaning, "Slider", typeof(UISlider)).GetComponent<UISlider>();
				voca.synonymLabelStudy03 = Find(meaning, "Synonym").GetComponent<UILabel>();
				voca.CalbezoLabelParent_St03 = Words(Child(meaning, "CalbezoLabelParent_St03"));
				GameObject spell = Step(content, "05Study", typeof(VocaListenHelper));
				voca.spell_mean_label = Child(spell, "MeanLabel", typeof(UILabel)).GetComponent<UILabel>();
				voca.Spell_Bg_Label = Child(spell, "WordLabel", typeof(UILabel)).GetComponent<UILabel>();
				voca.Spell_Bg_Label.color = new Color(1f, 1f, 1f, 0.3f);
				voca.Spell_Answer_Label = Child(spell, "AnswerLabel", typeof(UILabel)).GetComponent<UILabel>();
				voca.CalbezoLabelParent_St05 = Words(Child(spell, "CalbezoLabelParent_St05"));
				voca.Answer_Panel = Child(spell, "AnswerPanel", typeof(UIPanel)).GetComponent<UIPanel>();
				for (int i = 1; i <= 3; i++)
				{
					GameObject b = Clicks(voca.Answer_Panel.gameObject, "AnswerBtn0" + i, typeof(VocaMissonClickEventReceiver), "Answer_BTN0" + i, "target");
					Marks(Add(b, typeof(UIButton)), "o", "x");
					Child(b, "Label", typeof(UILabel));
				}
				Tag(voca.Answer_Panel.gameObject, "spell_label_0", 3);
				voca.AnswerBtn01 = Find(spell, "AnswerBtn01").GetComponent<UIButton>();
				voca.AnswerBtn02 = Find(spell, "AnswerBtn02").GetComponent<UIButton>();
				voca.AnswerBtn03 = Find(spell, "AnswerBtn03").GetComponent<UIButton>();
				voca.PcModeKeyboardIcon = Child(spell, "KeyboardIcon", typeof(UISprite));
				voca.PcModeKeyboardIcon.GetComponent<UISprite>().spriteName = "icon_keyboard";
				// What is typed goes through this unseen button as if it had been clicked.
				voca.PcModeStudy5Button = Marks(Child(spell, "KeyboardButton"), "o", "x");
				Child(voca.PcModeStudy5Button, "Label", typeof(UILabel)).GetComponent<UILabel>().enabled = false;
				voca.starSlider = Child(spell, "StarBar", typeof(UISlider)).GetComponent<UISlider>();
				voca.starSlider.sliderValue = 0f;
				// A JP member's meaning in the checks, each {kanji|reading} a label group (VocaCalbezoLabel).
				voca.CalbezoLabelParent = Child(spell, "CalbezoLabelParent", typeof(VocaCalbezoLabel));
				voca.CalbezoLabelParent.GetComponent<VocaCalbezoLabel>().LabelGroup = (GameObject)Resources.Load("Prefabs/CalbezoLabelGroup");

				voca.TimeGauage_TryAgain = StudyPanels(Obj("StudyUI", null));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["VocabularyTutorial"] = () =>
			{
				Obj("Camera", "MainCamera", typeof(Camera)).transform.localPosition = new Vector3(0f, 0f, -2f);
				VocaTutorial(Obj("VocaTutorial", null));
				StudyPanels(Obj("StudyUI", null));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/VocaTutorial"] = VocaTutorial;
			Engine.Prefabs["Prefabs/VocaTutorialCube"] = root =>
			{
				for (int i = 0; i < 9; i++)
				{
					GameObject cube = Child(root, i + "Cube", typeof(Renderer));
					Child(cube, "Label", typeof(UILabel));
					Child(cube, "HLabel", typeof(UILabel)).SetActive(false);
				}
			};
			Engine.Prefabs["Prefabs/CalbezoLabelGroup"] = group =>
			{
				group.tag = "CalbezoLabelGroup";
				Add(group, typeof(UIPanel));
				Child(group, "hiragana_label", typeof(UILabel));
				Child(group, "hanja_label", typeof(UILabel));
			};
			Engine.Prefabs["Prefabs/VocaNumber"] = root =>
			{
				root.tag = "vocaNumber";
				Add(root, typeof(UISprite));
			};
		}

		/// <summary>The camera (tag MainCamera) and "VocaCube" with the controller, the status button and the nine cubes, hidden until the game shows them.</summary>
		static GameObject VocaCube(Type controller)
		{
			Obj("Camera", "MainCamera", typeof(Camera)).transform.localPosition = new Vector3(0f, 0f, -2f);
			GameObject root = Obj("VocaCube", null, controller);
			for (int i = 0; i < 9; i++)
			{
				GameObject cube = Child(root, i + "Cube", typeof(Renderer));
				Child(Child(cube, "ScaleObject"), "Label", typeof(UILabel));
				GameObject back = Child(cube, "ScaleObject02");
				Child(back, "HLabel", typeof(UILabel)).SetActive(false);
				// A JP member's meaning: the words laid out on the cube itself, where the controller finds them.
				GameObject meaning = Child(back, "CalbezoLabelParent_Cube_" + i, typeof(Calbezo_Explain));
				meaning.GetComponent<Calbezo_Explain>().ItemParent = meaning.transform;
				meaning.SetActive(false);
				cube.SetActive(false);
			}
			Child(Child(root, "StatusButton"), "StatusIcon", typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_sound";
			return root;
		}

		/// <summary>A study step, hidden: its script and its labels (the word's is "Label").</summary>
		static GameObject Step(GameObject parent, string name, Type script, params string[] labels)
		{
			GameObject step = Child(parent, name);
			if (script != null) Add(step, script);
			foreach (string label in labels) Child(step, label, typeof(UILabel));
			step.SetActive(false);
			return step;
		}

		/// <summary>Marks (right, wrong…) that fade in over a button or a step: sprites, clear at first.</summary>
		static GameObject Marks(GameObject parent, params string[] names)
		{
			foreach (string name in names)
			{
				UISprite mark = Child(parent, name, typeof(UISprite)).GetComponent<UISprite>();
				mark.spriteName = "icon_" + name.Trim('_').ToLower();
				mark.alpha = 0f;
			}
			return parent;
		}

		/// <summary>Tags the button labels under parent prefix1, prefix2… (the game looks the spelling buttons' labels up by tag).</summary>
		static void Tag(GameObject parent, string prefix, int count)
		{
			for (int i = 1; i <= count; i++) Find(parent, "AnswerBtn0" + i).transform.Find("Label").gameObject.tag = prefix + i;
		}

		/// <summary>The speaking step's word and meaning, its recording bar and its result (hidden at first); returns the result's title.</summary>
		static UISprite SpeakingStep(GameObject step)
		{
			GameObject contents = Child(step, "Contents");
			foreach (string label in new[] { "Label", "Description" }) Child(contents, label, typeof(UILabel));
			Child(contents, "Slider", typeof(UISlider)).GetComponent<UISlider>().sliderValue = 0f;
			GameObject hidden = Child(step, "Hidden");
			VocaSettingNumber score = Child(hidden, "Score", typeof(VocaSettingNumber)).GetComponent<VocaSettingNumber>();
			score.key_name = "avg_score";
			score.sprite_name = "num_";
			score.pref = (GameObject)Resources.Load("Prefabs/VocaNumber");
			hidden.SetActive(false);
			Add(step, typeof(AudioSource));
			return Child(hidden, "ResultTitle", typeof(UISprite)).GetComponent<UISprite>();
		}

		/// <summary>The 3-2-1 before a recording, each number hidden until its turn.</summary>
		static UISprite[] CountDown(GameObject step)
		{
			var numbers = new UISprite[3];
			for (int i = 0; i < 3; i++)
			{
				numbers[i] = Child(step, "Count" + (3 - i), typeof(UISprite)).GetComponent<UISprite>();
				numbers[i].spriteName = "icon_count_" + (3 - i);
				numbers[i].enabled = false;
			}
			return numbers;
		}

		/// <summary>
		/// The vocabulary tutorial (tag Voca_Tutorial): the title labels, the steps "_Study02".."_Study06" and the
		/// speech bubbles of both modes ("&lt;n&gt;Tutorial" BASIC, "Ex&lt;n&gt;Tutorial" EXPERT, 100 a wrong letter, 101 a
		/// recording to do again), each with its next button, and the skip button.
		/// </summary>
		static void VocaTutorial(GameObject root)
		{
			root.tag = "Voca_Tutorial";
			VocaTutorialController tutorial = Add(root, typeof(VocaTutorialController)).GetComponent<VocaTutorialController>();
			foreach (string title in new[] { "TitleLabel", "TutorialLabel", "ModeLabel" }) Child(root, title, typeof(UILabel));
			Find(root, "TitleLabel").GetComponent<UILabel>().text = "Vocabulary";
			Find(root, "TutorialLabel").GetComponent<UILabel>().text = "Tutorial";
			Clicks(root, "SkipButton", typeof(VocaTutorialClickEventReceiver), "SKIP_BTN");
			GameObject panel = Child(root, "TutorialPanel");

			Step(panel, "_Study02", typeof(VocaTutorialListenToStudy02), "Label", "EngDescription");
			GameObject meaning = Step(panel, "_Study03", typeof(VocaTutorialListen), "Label", "Description");
			meaning.GetComponent<VocaTutorialListen>()._slider = Child(meaning, "Slider", typeof(UISlider)).GetComponent<UISlider>();
			GameObject quiz = Step(panel, "_Study04", null);
			Marks(quiz, "_AnswerImg", "_IncorrectImg");
			GameObject area = Child(quiz, "_ButtonArea");
			for (int i = 1; i <= 4; i++)
				Child(Clicks(Child(area, "Group0" + i), "Button", typeof(VocaTutorialSEQEventReceiver), "RE0" + i), "Label", typeof(UILabel));
			Find(quiz, "Group02").transform.Find("Button/Label").GetComponent<UILabel>().text = "고양이";
			Find(quiz, "Group03").transform.Find("Button/Label").GetComponent<UILabel>().text = "사자";
			Find(quiz, "Group04").transform.Find("Button/Label").GetComponent<UILabel>().text = "곰";
			GameObject spell = Step(panel, "_Study05", null, "Label");
			tutorial.Spell_Answer_Label = Child(spell, "AnswerLabel", typeof(UILabel)).GetComponent<UILabel>();
			for (int i = 1; i <= 2; i++)
				Marks(Child(Clicks(spell, "AnswerBtn0" + i, typeof(VocaTutorialSEQEventReceiver), "Answer_BTN0" + i), "Label", typeof(UILabel)).transform.parent.gameObject, "o", "x");
			tutorial.Spell_Label_01 = Find(spell, "AnswerBtn01").transform.Find("Label").GetComponent<UILabel>();
			tutorial.Spell_Label_02 = Find(spell, "AnswerBtn02").transform.Find("Label").GetComponent<UILabel>();
			GameObject speak = Step(panel, "_Study06", typeof(VocaTutorialSpeak));
			tutorial.S6_RESULT_LABEL_IMAGE = SpeakingStep(speak);
			speak.GetComponent<VocaTutorialSpeak>()._slider = Find(speak, "Slider").GetComponent<UISlider>();
			speak.GetComponent<VocaTutorialSpeak>().StartNumbers = CountDown(speak);

			// Each bubble and the button that leads on from it; a bubble with no button waits for the study step.
			string[] bubbles = {
				"0 NEXT_BTN00", "1 NEXT_BTN01", "2 NEXT_BTN02", "3 NEXT_BTN03", "4 NEXT_BTN04", "5 NEXT_BTN06", "6 NEXT_BTN07", "7", "8 NEXT_BTN09",
				"10 NEXT_BTN11", "100 NEXT_BTN100", "101 NEXT_BTN101",
				"Ex1 NEXT_BTN_EX01", "Ex2 NEXT_BTN_EX02", "Ex3 NEXT_BTN_EX03", "Ex4 NEXT_BTN_EX04", "Ex5 NEXT_BTN_EX05", "Ex6 NEXT_BTN_EX06",
				"Ex7 NEXT_BTN_EX07", "Ex8 NEXT_BTN_EX08", "Ex9 NEXT_BTN_EX09", "Ex10 NEXT_BTN_EX10", "Ex12 NEXT_BTN_EX12", "Ex13",
				"Ex14 NEXT_BTN_EX14", "Ex15 NEXT_BTN_EX15", "Ex17 NEXT_BTN_EX17", "Ex18 NEXT_BTN_EX18", "Ex20 NEXT_BTN_EX20",
				"Ex100 NEXT_BTN100", "Ex101 NEXT_BTN101" };
			foreach (string bubble in bubbles)
			{
				string[] b = bubble.Split(' ');
				GameObject g = Child(panel, b[0] + "Tutorial", typeof(UISprite));
				g.GetComponent<UISprite>().spriteName = "tutorial_bubble";
				if (b[0].EndsWith("100")) Child(g, "Label", typeof(UILabel));
				if (b.Length > 1) Add(Clicks(Child(g, "ParentNext"), "NextButton", typeof(VocaTutorialClickEventReceiver), b[1]), typeof(UIButton));
				g.SetActive(false);
			}
		}
	}
}

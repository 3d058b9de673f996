using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Sentence making. Basic: its controller on "SentenceMK_LM" with the word sheet (the translation, the sentence as it is
		/// built, its hidden words in "ExSentence" and the word buttons in "ExButtons") and the study panels; its tutorial has
		/// the same sheet with the intro, the character's and the plain speech panels. Expert: SentenceMaking on "SentenceMaking",
		/// the question sheet (SentenceQ the translation, SentenceA the sentence as it is built), SentenceManager, which throws
		/// the battle's dice prefabs (by word length; the top face is the word a tap picks) on the floor, and "DiceController"
		/// with its gesture recognizers; its tutorial lays out "I love you" on three dice and steps through ten panels with the
		/// next button "Btn_next".
		/// </summary>
		static partial void SentenceMakingStudy()
		{
			Engine.Scenes["SentenceMakingBasic"] = () =>
			{
				GameObject root = Obj("SentenceMK_LM", null, typeof(Sentence_LM_Setting));
				GameObject ui = Obj("StudyUI", null);
				root.GetComponent<Sentence_LM_Setting>().TimeGauage = StudyPanels(ui);
				WordSheet(root, root.GetComponent<Sentence_LM_Setting>(), Find(ui, "Camera2D").GetComponent<Camera>());
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["SentenceMakingBasicTutorial"] = () =>
			{
				GameObject root = Obj("SentenceMK_LM", null, typeof(Sentence_LM_Tutorial));
				Sentence_LM_Tutorial tutorial = root.GetComponent<Sentence_LM_Tutorial>();
				Camera camera = Obj("Camera2D", null, typeof(Camera)).GetComponent<Camera>();
				camera.orthographicSize = 1f;
				WordSheet(root, tutorial, camera);
				GameObject intro = Child(Child(root, "Intro"), "MentPanel");
				tutorial.MentBG = Child(intro, "MentBG", typeof(UISprite));
				tutorial.MentCharactor = Child(intro, "MentCharactor", typeof(UISprite));
				tutorial.MentLabel = Speech(intro, "MentLabel", "TUTO_SENT_BASIC_1");
				tutorial.MentBtnNext = Clicks(intro, "MentBtnNext", typeof(Sentence_LM_Tuto_ButtonEvent), "Ment_Next");
				tutorial.MentBtnSkip = Clicks(intro, "MentBtnSkip", typeof(Sentence_LM_Tuto_ButtonEvent), "Ment_Skip");
				tutorial.MainMent = Child(root, "MainMent");
				tutorial.MainMentBG = Child(tutorial.MainMent, "MainMentBG", typeof(UISprite));
				tutorial.MainMentCharactor = Child(tutorial.MainMent, "MainMentCharactor", typeof(UISprite));
				tutorial.MainMentLabel = Speech(tutorial.MainMent, "MainMentLabel", string.Empty);
				tutorial.MainMentBtnNext = Clicks(tutorial.MainMent, "MainMentBtnNext", typeof(Sentence_LM_Tuto_ButtonEvent), "MainMent_Next");
				tutorial.MainMentBtnSkip = Clicks(root, "MainMentBtnSkip", typeof(Sentence_LM_Tuto_ButtonEvent), "Ment_Skip");
				GameObject plain = Child(root, "NonCharMent");
				tutorial.NonCharMentBG = Child(plain, "NonCharMentBG", typeof(UISprite));
				tutorial.NonCharMentLabel = Speech(plain, "NonCharMentLabel", string.Empty);
				tutorial.NoncharMentBtnNext = Clicks(plain, "NoncharMentBtnNext", typeof(Sentence_LM_Tuto_ButtonEvent), "MainMent_Next");
				foreach (GameObject bg in new[] { tutorial.MentBG, tutorial.MainMentBG, tutorial.NonCharMentBG }) bg.GetComponent<UISprite>().spriteName = "tutorial_bubble";
				Child(Obj("ComboManager", null, typeof(ComboManager)), "ComboPanel");
				Obj("TutorialManager", null, typeof(TutorialManagerController)).GetComponent<TutorialManagerController>().type = TutorialManagerController.Game_Type.SENTENCE_MAKING;
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/Sentence_LM_Label"] = label => Add(label, typeof(UILabel));
			Engine.Prefabs["Prefabs/Sentence_NM_MK_Button"] = button =>
			{
				Add(button, typeof(UIButton), typeof(BoxCollider), typeof(Sentence_NM_MK_Button));
				Child(button, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "btn_word";
				Child(button, "Label", typeof(UILabel));
			};

			Engine.Scenes["SentenceMakingExpert"] = () =>
			{
				GameObject root = Obj("SentenceMaking", null, typeof(SentenceMaking));
				SentenceMaking game = root.GetComponent<SentenceMaking>();
				DiceTable("Camera");
				GameObject ui = Obj("StudyUI", null);
				game.studyTimeGauage = StudyPanels(ui);
				GameObject.Find("QuestionSheet").GetComponent<QuestionSheet>().orthoCamera = Find(ui, "Camera2D").GetComponent<Camera>();
				game.sentenceManager = GameObject.Find("SentenceManager");
				game.readyGO = Obj("ReadyGo", null);
				Engine.Prefabs["Prefabs/ReadyGo"](game.readyGO);
				game.readyGO.SetActive(false);
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["SentenceMakingTutorial"] = () =>
			{
				GameObject root = Obj("Tutorial", null, typeof(SentenceMakingTutorial), typeof(TutorialManagerController));
				root.GetComponent<TutorialManagerController>().type = TutorialManagerController.Game_Type.SENTENCE_MAKING;
				Camera camera = Obj("Camera", null, typeof(Camera)).GetComponent<Camera>();
				camera.orthographicSize = 1f;
				DiceTable("Camera3D");
				GameObject.Find("QuestionSheet").GetComponent<QuestionSheet>().orthoCamera = camera;
				SM_Tutorial_Event next = Clicks(root, "Btn_next", typeof(SM_Tutorial_Event), "Tutorial_Next_1").GetComponent<SM_Tutorial_Event>();
				SM_Tutorial_Event skip = Clicks(root, "Btn_skip", typeof(SM_Tutorial_Event), "Tutorial_Skip").GetComponent<SM_Tutorial_Event>();
				foreach (SM_Tutorial_Event e in new[] { next, skip })
				{
					e.btnNext = next.gameObject;
					e.btnSkip = skip.gameObject;
				}
				next.grayLayer = Child(root, "GrayLayer", typeof(UISprite));
				Type[] panels = { typeof(SM_Tutorial1), typeof(SM_Tutorial2), typeof(SM_Tutorial3), typeof(SM_Tutorial4), typeof(SM_Tutorial5),
					typeof(SM_Tutorial6), typeof(SM_Tutorial7), typeof(SM_Tutorial8), typeof(SM_Tutorial9), typeof(SM_Tutorial10) };
				next.Tutorials = new GameObject[panels.Length];
				for (int i = 0; i < panels.Length; i++)
				{
					next.Tutorials[i] = Child(root, panels[i].Name, panels[i]);
					next.Tutorials[i].SetActive(i == 0);
				}
				// The second die lies with "love" on top, where the swipe step asks for it: the engine runs no physics to roll it there.
				string[] words = { "I", "love", "you" };
				next.dices = new GameObject[words.Length];
				for (int i = 0; i < words.Length; i++)
				{
					GameObject die = next.dices[i] = Obj("dice_05", null);
					Engine.Prefabs["Prefabs/dice_05"](die);
					die.transform.position = new Vector3(i - 1f, 0.23f, 0f);
					foreach (UILabel face in die.GetComponentsInChildren<UILabel>(true)) face.text = words[i];
				}
				Obj("Perform", null, typeof(Perform));
			};
		}

		/// <summary>Sets the word sheet's objects on the basic game or its tutorial, which name them alike.</summary>
		static void WordSheet(GameObject root, MonoBehaviour script, Camera camera)
		{
			Action<string, object> set = (field, value) => script.GetType().GetField(field).SetValue(script, value);
			set("cameraOthSize", camera);
			foreach (string bg in new[] { "TopLabelBG", "TopLabelBG1", "TopLabelQuestSprite" })
			{
				GameObject sprite = Child(root, bg, typeof(UISprite));
				sprite.GetComponent<UISprite>().spriteName = bg == "TopLabelQuestSprite" ? "icon_question" : "sentence_top_bg";
				set(bg, sprite);
			}
			set("LabelCorrectSentence", Child(root, "LabelCorrectSentence", typeof(UILabel)));
			set("LabelAnswer", Child(root, "LabelAnswer", typeof(UILabel)));
			set("parent_Ex_Sentence", Child(root, "ExSentence"));
			set("parent_Ex_Button", Child(root, "ExButtons"));
			set("Prefab_Label", Resources.Load("Prefabs/Sentence_LM_Label"));
			set("Prefab_Button", Resources.Load("Prefabs/Sentence_NM_MK_Button"));
		}

		/// <summary>A tutorial speech label, shown by its localization key.</summary>
		static GameObject Speech(GameObject parent, string name, string key)
		{
			GameObject label = Child(parent, name, typeof(UILabel), typeof(UILocalize));
			label.GetComponent<UILocalize>().key = key;
			return label;
		}

		/// <summary>
		/// What the dice need: the question sheet (SentenceA, SentenceQ), the game area, the camera over the table (named as the
		/// scene's scripts look it up), the walls and the floor, SentenceManager and the dice controller. Returns the camera.
		/// </summary>
		static Camera DiceTable(string cameraName)
		{
			Wall wall;
			Camera camera = DiceFloor(cameraName, out wall);
			SentenceManager manager = Obj("SentenceManager", null, typeof(SentenceManager)).GetComponent<SentenceManager>();
			manager.camera = camera;
			manager.wall = wall.gameObject;
			DiceControl(camera, wall);
			return camera;
		}

		/// <summary>The question sheet (SentenceA, SentenceQ), the game area, the camera over the table, the walls and the floor.</summary>
		static Camera DiceFloor(string cameraName, out Wall wall)
		{
			GameObject sheet = Obj("QuestionSheet", null, typeof(QuestionSheet));
			QuestionSheet question = sheet.GetComponent<QuestionSheet>();
			question.label_A = Child(sheet, "SentenceA", typeof(UILabel)).GetComponent<UILabel>();
			question.label_A.tag = "SentenceA";
			question.label_Q = Child(Child(sheet, "Question"), "SentenceQ", typeof(UILabel)).GetComponent<UILabel>();
			question.label_Q.tag = "SentenceQ";
			Obj("GameManager", null, typeof(GameManager));
			Camera camera = Obj(cameraName, null, typeof(Camera)).GetComponent<Camera>();
			wall = Obj("Wall", null, typeof(Wall)).GetComponent<Wall>();
			wall.wallWidth = 20f;
			Obj("Floor", "FloorCollider", typeof(MeshCollider));
			return camera;
		}

		/// <summary>"DiceController" with its gesture recognizers; TapGestureExTester turns its taps into OnSingleTap.</summary>
		static void DiceControl(Camera camera, Wall wall)
		{
			GameObject dice = Obj("DiceController", null, typeof(DiceController), typeof(TapGestureExTester), typeof(TapRecognizer), typeof(LongPressRecognizer),
				typeof(SwipeRecognizer), typeof(PinchRecognizer), typeof(DragRecognizer));
			dice.GetComponent<DiceController>().camera = camera;
			dice.GetComponent<DiceController>().wall = wall;
		}
	}
}

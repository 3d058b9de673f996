/*
 * Registers the SpeedVoca scene, its tutorial scene and two prefabs, and holds the helpers both
 * scenes share. Each scene starts from SpeedVocaBoard, which makes a camera and the root carrying
 * the scripts passed in; the scene then finds board parts by name and fills its script's fields.
 * SelectButtons and Bombs build the choices and bombs, and they must run before Buttons and the
 * field lookups that depend on them. Bombs fills the bomb script's fields by reflection, so each
 * bomb script passed to it needs the same public field names. The tutorial adds its bubbles and a
 * skip button on the root, and makes a TimeGauage sprite instead of the study panels.
 */
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// SpeedVoca: its manager and the three rounds on "SpeedVocaRoot" (tag SpeedVocaRoot) with the word on top, the words
		/// left, the round number, the four choices ("SelectButton1".."4", hidden until a bomb lands) and the four bombs (1 and 4
		/// whole, 2 and 3 in layers, each with its fuse "Sim" and timer digits), the spark, the blast and the shadow; the study
		/// panels. The round banner and the save connection are prefabs. SpeedVocaTutorial plays the same board with its own
		/// rounds and three bubbles, each with "Btn_Next" ("Btn_Skip" skips it all).
		/// </summary>
		static partial void SpeedVoca()
		{
			Engine.Scenes["SpeedVoca"] = () =>
			{
				// The manager and the three round scripts all go on SpeedVocaRoot.
				GameObject root = SpeedVocaBoard(typeof(SpeedVocaManager), typeof(SpeedVocaRound1), typeof(SpeedVocaRound2), typeof(SpeedVocaRound3));
				SpeedVocaManager manager = root.GetComponent<SpeedVocaManager>();
				// These lookups rely on the names SpeedVocaBoard gave its parts.
				manager.TopLabel = Find(root, "TopLabel");
				manager.WordCount = Find(root, "WordCountGroup");
				manager.RoundNumberSprite = Find(root, "RoundNumber").GetComponent<UISprite>();
				manager.SelectView = SelectButtons(root, typeof(SpeedVocaSelectButtonSetting), typeof(SpeedVocaSelectEvent));
				// Buttons must run after SelectButtons: it looks up SelectButton1 to 4, which
				// Transform.Find still finds although they were deactivated.
				manager.SelectView.GetComponent<SpeedVocaSelectButtonSetting>().SelectButtons = Buttons(manager.SelectView);
				manager.BombAnimation = Bombs(root, typeof(SpeedVocaBombAnimationSetting));
				// The main scene uses the study panels as its time gauge; the tutorial makes a
				// TimeGauage sprite instead.
				manager.TimeGauge = StudyPanels(Obj("StudyUI", null));
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Scenes["SpeedVocaTutorial"] = () =>
			{
				// The tutorial board carries two tutorial rounds instead of three.
				GameObject root = SpeedVocaBoard(typeof(SpeedVocaTutorial), typeof(SpeedVocaRound_tuto1), typeof(SpeedVocaRound_tuto2));
				SpeedVocaTutorial tutorial = root.GetComponent<SpeedVocaTutorial>();
				tutorial.TopLabel = Find(root, "TopLabel");
				tutorial.WordCount = Find(root, "WordCountGroup");
				tutorial.RoundNumberSprite = Find(root, "RoundNumber").GetComponent<UISprite>();
				tutorial.SelectView = SelectButtons(root, typeof(SpeedVocaSelectButtonSettingTuto), typeof(SpeedVocaSelectEventTuto));
				tutorial.SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().SelectButtons = Buttons(tutorial.SelectView);
				// Buttons is called again here to reach each button's Label and add UILocalize to
				// it.
				foreach (GameObject b in Buttons(tutorial.SelectView)) Add(b.transform.Find("Label").gameObject, typeof(UILocalize));
				tutorial.BombAnimation = Bombs(root, typeof(SpeedVocaTutorialBomb));
				Child(root, "TimeGauage", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_prograssbar_on";

				// The first bubble is built here rather than by Bubble: it has a character, the
				// fixed key TUTO_SVO_MSG_01 and its own skip, and it is not hidden.
				SpeedVocaTutorialFirst first = Child(root, "MentMain", typeof(SpeedVocaTutorialFirst)).GetComponent<SpeedVocaTutorialFirst>();
				tutorial.MentMain = first.gameObject;
				first.MentBG = Child(first.gameObject, "MentBG", typeof(UISprite));
				first.MentCharactor = Child(first.gameObject, "MentCharactor", typeof(UISprite));
				first.MentLabel = Child(first.gameObject, "Mentlabel", typeof(UILabel), typeof(UILocalize));
				first.MentLabel.GetComponent<UILocalize>().key = "TUTO_SVO_MSG_01";
				// Next and skip are made with the strings Next or Skip and KeyName for
				// SpeedVocaTutorialEvent.
				first.BtnNext = Clicks(first.gameObject, "Btn_Next", typeof(SpeedVocaTutorialEvent), "Next", "KeyName");
				first.BtnSkip = Clicks(first.gameObject, "Btn_Skip", typeof(SpeedVocaTutorialEvent), "Skip", "KeyName");
				tutorial.Ment01 = Bubble(root, "Ment01", typeof(SpeedVocaTutorialMent01));
				// Only Ment01 gets a MentCharacter sprite, inside the Ment that Bubble made.
				Child(Find(tutorial.Ment01, "Ment"), "MentCharacter", typeof(UISprite));
				tutorial.Ment02 = Bubble(root, "Ment02", typeof(SpeedVocaTutorialMent02));
				// A second Btn_Skip sits on the root itself, apart from the first bubble's.
				tutorial.SkipButton = Clicks(root, "Btn_Skip", typeof(SpeedVocaTutorialEvent), "Skip", "KeyName");
				Obj("Perform", null, typeof(Perform));
			};
			Engine.Prefabs["Prefabs/SpeedVocaSaveDataConnect"] = root => Add(root, typeof(SpeedVocaSaveDataConnect));
			Engine.Prefabs["Prefabs/RoundGo"] = root =>
			{
				// RoundGo's banner holds a chapter image, a label background, a chapter label and
				// a chapter name label.
				RoundGo round = Add(root, typeof(RoundGo)).GetComponent<RoundGo>();
				round.ChapterImg = Child(root, "ChapterImg", typeof(UISprite));
				round.ChapterImg.GetComponent<UISprite>().spriteName = "readygo_chapter";
				round.ChapterLabelBG = Child(root, "ChapterLabelBG");
				round.ChapterLabel = Child(root, "ChapterLabel", typeof(UILabel));
				round.ChapterNameLabel = Child(root, "ChapterNameLabel", typeof(UILabel));
			};
		}

		/// <summary>"SpeedVocaRoot" with its scripts, the top bar with the word, the count of words left and the round number.</summary>
		static GameObject SpeedVocaBoard(params Type[] scripts)
		{
			// A MainCamera-tagged camera outside the board, apart from the board's Camera2D.
			Obj("Camera", "MainCamera", typeof(Camera));
			// Every type in scripts goes on the root, e.g. SpeedVocaManager plus its three round
			// scripts.
			GameObject root = Obj("SpeedVocaRoot", "SpeedVocaRoot", scripts);
			SpeedVocaScreenSetting screen = Add(root, typeof(SpeedVocaScreenSetting)).GetComponent<SpeedVocaScreenSetting>();
			screen.MainCamera = Child(root, "Camera2D", typeof(Camera)).GetComponent<Camera>();
			screen.MainCamera.orthographicSize = 1f;
			GameObject top = Child(root, "TopBar");
			screen.TopBG = Child(top, "TopBG", typeof(UISprite));
			screen.TopBG.GetComponent<UISprite>().spriteName = "svo_top_bg";
			screen.TopLabel = Child(top, "TopLabel", typeof(UILabel));
			// Three digit sprites, Num1 to Num3, for the count of words left.
			SpeedVocaWordCountGroupManager count = Child(root, "WordCountGroup", typeof(SpeedVocaWordCountGroupManager)).GetComponent<SpeedVocaWordCountGroupManager>();
			screen.WordCountGroup = count.gameObject;
			count.Num1 = Child(count.gameObject, "Num1", typeof(UISprite));
			count.Num2 = Child(count.gameObject, "Num2", typeof(UISprite));
			count.Num3 = Child(count.gameObject, "Num3", typeof(UISprite));
			// The round number starts as icon_mission_num1.
			Child(root, "RoundNumber", typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_mission_num1";
			return root;
		}

		/// <summary>The four choices, hidden: each a button with its background, its meaning and (for Japanese) its word-by-word label.</summary>
		static GameObject SelectButtons(GameObject root, Type setting, Type select)
		{
			// The setting type goes on SelectView, and the select type on each button.
			GameObject view = Child(root, "SelectView", setting);
			for (int i = 1; i <= 4; i++)
			{
				GameObject b = Child(view, "SelectButton" + i, typeof(BoxCollider), select);
				Child(b, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "svo_btn_bg";
				Child(b, "Label", typeof(UILabel));
				// Each button also gets a Calbezo panel laid out by Words, beside its plain Label.
				Words(Child(b, "Calbezo"));
				b.SetActive(false);
			}
			return view;
		}

		static GameObject[] Buttons(GameObject view)
		{
			var buttons = new GameObject[4];
			// Index i maps to SelectButton(i+1); if a button is missing, Find returns null and
			// reading .gameObject throws.
			for (int i = 0; i < 4; i++) buttons[i] = view.transform.Find("SelectButton" + (i + 1)).gameObject;
			return buttons;
		}

		/// <summary>The bombs, hidden (1 and 4 whole, 2 and 3 in layers under CenterBG), the spark, the blast and the shadow.</summary>
		static GameObject Bombs(GameObject root, Type script)
		{
			GameObject bombs = Child(root, "BombAnimation", script);
			var parts = new GameObject[4];
			for (int i = 1; i <= 4; i++)
			{
				// parts[i - 1] keeps each bomb for the reflection step below.
				GameObject bomb = parts[i - 1] = Child(bombs, "Bomb" + i, typeof(UISprite));
				bomb.GetComponent<UISprite>().spriteName = "svo_bomb" + i;
				GameObject body = bomb;
				// Bombs 2 and 3 get a CenterBG body and i - 1 layers: Bomb2 gets BG1, Bomb3 gets
				// BG1 and BG2. Their fuse and digits go under CenterBG instead of the bomb.
				if (i == 2 || i == 3)
				{
					body = Child(bomb, "CenterBG", typeof(UISprite));
					body.GetComponent<UISprite>().spriteName = "svo_bomb" + i + "_center";
					for (int layer = 1; layer < i; layer++) Child(bomb, "BG" + layer, typeof(UISprite)).GetComponent<UISprite>().spriteName = "svo_bomb" + i + "_bg" + layer;
				}
				Child(body, "Sim", typeof(UISprite)).GetComponent<UISprite>().spriteName = "svo_fuse";
				// Four timer digit sprites, num1 to num4, with no sprite names set here.
				for (int n = 1; n <= 4; n++) Child(body, "num" + n, typeof(UISprite));
				bomb.SetActive(false);
			}
			GameObject spark = Child(bombs, "SimParticle", typeof(UISprite));
			spark.GetComponent<UISprite>().spriteName = "svo_spark";
			GameObject blast = Child(bombs, "BombParticle", typeof(UISprite));
			blast.GetComponent<UISprite>().spriteName = "svo_blast";
			GameObject shadow = Child(bombs, "Shadow", typeof(UISprite));
			shadow.GetComponent<UISprite>().spriteName = "svo_shadow";
			// Each public field is filled by its name: for Bomb3, field[4] is '3', and '3' - '1'
			// is 2, so it gets parts[2]. If the script lacks that public field, GetField returns
			// null and SetValue throws.
			foreach (string field in new[] { "Bomb1", "Bomb2", "Bomb3", "Bomb4" }) script.GetField(field).SetValue(bombs.GetComponent(script), parts[field[4] - '1']);
			script.GetField("SimParticle").SetValue(bombs.GetComponent(script), spark);
			script.GetField("BombParticle").SetValue(bombs.GetComponent(script), blast);
			script.GetField("Shadow").SetValue(bombs.GetComponent(script), shadow);
			// The spark and blast start hidden; the shadow stays active.
			spark.SetActive(false);
			blast.SetActive(false);
			return bombs;
		}

		/// <summary>A tutorial bubble, hidden: "Ment" with its background, label and "Next/Btn_Next".</summary>
		static GameObject Bubble(GameObject root, string name, Type script)
		{
			GameObject bubble = Child(root, name, script);
			GameObject ment = Child(bubble, "Ment");
			Child(ment, "MentBG", typeof(UISprite)).GetComponent<UISprite>().spriteName = "tutorial_bubble";
			Child(ment, "Mentlabel", typeof(UILabel), typeof(UILocalize));
			// Btn_Next sits under a Next child of Ment and is made with Next and KeyName.
			Clicks(Child(ment, "Next"), "Btn_Next", typeof(SpeedVocaTutorialEvent), "Next", "KeyName");
			// These bubbles start hidden, unlike MentMain.
			bubble.SetActive(false);
			return bubble;
		}
	}
}

/*
 * Registers the Speaking scene builder and the CalbezoWord prefab, and holds the helpers that fill
 * the scene's parts. The builder makes the TP_Speaking root and wires its camera, speech rows,
 * buttons, timer labels and microphone. It then builds the study panels, the result popup and the
 * tutorial as separate root objects, each through its own method that takes the new root and reads
 * its script back with GetComponent. Words attaches Calbezo_Explain to a panel; the speech rows,
 * the result window and SpeedVoca's choice buttons all use it. Many parts are created and then
 * hidden or disabled at the end of their setup.
 */
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// Speaking: its controller on "UIRoot" (tag UIRoot) with the two speech rows (the model's on top, the learner's
		/// below: the sentence, its translation, the play bar, the cover hiding it), the play, sound, hint and translation
		/// buttons, the lives lost, the recording timer and the 3-2-1, and the microphone; the study panels (the pause
		/// button is "btnPause" here); the result popup (tag PopupWindow: scores, stars, the words' scores, the learner's
		/// and the model's voice, next / list / retry, the mission buttons) with the role choice of the conversation mode;
		/// the tutorial (tag UIRootPanel: three kinds of bubble, each with its next and skip buttons) and its manager.
		/// </summary>
		static partial void Speaking()
		{
			Engine.Scenes["Speaking"] = () =>
			{
				GameObject root = Obj("UIRoot", "UIRoot", typeof(TP_Speaking));
				TP_Speaking speaking = root.GetComponent<TP_Speaking>();
				speaking.orthoCamera = Child(root, "Camera", typeof(Camera)).GetComponent<Camera>();
				// An orthographic size of 1 gives the camera a half-height of one world unit.
				speaking.orthoCamera.orthographicSize = 1f;
				// Both rows get the same parts under different names: top gets txt_contents,
				// SpeakingWordPanelTop and PlayProgressBar, bottom gets txt_contents_bottom,
				// SpeakingWordPanel and PlayProgressBarConversation.
				foreach (string row in new[] { "top", "bottom" })
				{
					GameObject speech = Child(root, "object_right_" + row);
					// The plain sentence label starts disabled.
					Child(speech, row == "top" ? "txt_contents" : "txt_contents_bottom", typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>().enabled = false;
					GameObject words = Words(Child(speech, row == "top" ? "SpeakingWordPanelTop" : "SpeakingWordPanel", typeof(UIPanel)));
					GameObject bar = Child(speech, "object_" + row + "_move");
					Child(bar, row == "top" ? "ScrollBarBackTop" : "ScrollBarBackBottom", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_playbar_bg";
					GameObject slider = Child(bar, row == "top" ? "PlayProgressBar" : "PlayProgressBarConversation", typeof(UISlider), typeof(Progressbar));
					// The icon gets its own UISlider and Progressbar as well as its sprite.
					Child(slider, "ProgressbarIcon", typeof(UISlider), typeof(Progressbar), typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_playbar";
					Child(speech, "hidden_background_" + row, typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_hidden_bg";
					// Only the top row's panel and its Words child are stored on the controller.
					if (row == "top") { speaking.SpeakingWordPanelTop = words; speaking.SpeakingWordObjectTop = Find(words, "Words"); }
				}
				foreach (string role in new[] { "a", "b" })
					Child(root, "btn_conversation_" + role, typeof(UISprite)).GetComponent<UISprite>().spriteName = "icon_conversation_" + role;
				// Each name is both the object name and the string given to the click event;
				// btn_read_show starts as btn_read_show_off, the other two as e.g. btn_play_on.
				foreach (string button in new[] { "btn_play", "btn_read_show", "btn_sentence_show" })
					Child(Clicks(root, button, typeof(TP_Speaking_ClickEvent), button), "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = button + (button == "btn_read_show" ? "_off" : "_on");
				// The sound button's sprite child is named btn_sound_Background rather than
				// Background, and starts as btn_sound_off.
				Child(Clicks(root, "btn_sound", typeof(TP_Speaking_ClickEvent), "btn_sound"), "btn_sound_Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "btn_sound_off";
				Child(root, "SpeakingLifeMinus");
				Child(root, "txt_game_timer_sec", typeof(UILabel));
				Child(root, "txt_game_timer_mile", typeof(UILabel));
				Child(Child(root, "ListenExplain"), "txt_explain", typeof(UILabel), typeof(UILocalize));
				speaking.SpeakingStart = Child(root, "SpeakingStart", typeof(UISprite)).GetComponent<UISprite>();
				// The start sprite is created but starts disabled.
				speaking.SpeakingStart.enabled = false;
				Child(root, "MicrophoneObject", typeof(AudioSource), typeof(MicrophoneHelper));
				// The text is set and then the label disabled, so the text is stored but not
				// drawn; Find must run after Child has made the label.
				Child(root, "txt_tutorial_data", typeof(UILabel)).GetComponent<UILabel>().text = "나는 학생이다.";
				Find(root, "txt_tutorial_data").GetComponent<UILabel>().enabled = false;

				// StudyPanels builds the study UI under StudyUI; its return value is kept as the
				// controller's TimeGauage.
				speaking.TimeGauage = StudyPanels(Obj("StudyUI", null));
				// The rename has to follow StudyPanels; afterwards, any lookup of the pause button
				// in this scene must use btnPause, since btn_Pause no longer matches.
				Find(speaking.TimeGauage, "btn_Pause").name = "btnPause";
				// The result popup and tutorial are made as roots with their scripts and tags,
				// then filled by the methods below, which read those scripts back.
				SpeakingResult(Obj("SpeakingResult", "PopupWindow", typeof(TP_Speaking_Result)));
				SpeakingTutorial(Obj("SpeakingTutorial", "UIRootPanel", typeof(TP_Speaking_Tutorial)));
				// The tutorial manager is set to the SPEAKING game type.
				Obj("TutorialManager", null, typeof(TutorialManagerController)).GetComponent<TutorialManagerController>().type = TutorialManagerController.Game_Type.SPEAKING;
				Obj("Perform", null, typeof(Perform));
			};
			// A word of a sentence laid out by Calbezo_Explain: the word with its reading, or a spoken word with its score.
			Engine.Prefabs["Prefabs/CalbezoWord"] = root =>
			{
				// Add puts UIPanel and Calbezo_Explain_Word on the prefab root and returns it, so
				// the word script is read back from it.
				Calbezo_Explain_Word word = Add(root, typeof(UIPanel), typeof(Calbezo_Explain_Word)).GetComponent<Calbezo_Explain_Word>();
				word.label1 = Child(root, "Label_1", typeof(UILabel)).GetComponent<UILabel>();
				word.label2 = Child(root, "Label_2", typeof(UILabel)).GetComponent<UILabel>();
				// The second label starts disabled, so only label1 shows at first.
				word.label2.enabled = false;
				word.Result_Word_Text = Child(root, "Result_Word_Text", typeof(UILabel)).GetComponent<UILabel>();
				// Result_Score parents both the score icon and its text.
				word.Result_Score = Child(root, "Result_Score");
				word.Result_Icon = Child(word.Result_Score, "Result_Icon", typeof(UISprite)).GetComponent<UISprite>();
				word.Result_Score_Text = Child(word.Result_Score, "Result_Score_Text", typeof(UILabel)).GetComponent<UILabel>();
			};
		}

		/// <summary>A panel that lays a sentence out word by word (Calbezo_Explain) in its child "Words".</summary>
		static GameObject Words(GameObject panel)
		{
			// The word items' parent and scale parent are the same Words transform.
			Calbezo_Explain words = Add(panel, typeof(Calbezo_Explain)).GetComponent<Calbezo_Explain>();
			words.ItemParent = words.ItemParentScale = Child(panel, "Words").transform;
			// Words is stretched to 800 on x; y and z stay 1.
			words.ItemParentScale.localScale = new Vector3(800f, 1f, 1f);
			// The panel, not Words, is returned, so callers keep the panel.
			return panel;
		}

		static void SpeakingResult(GameObject root)
		{
			// Expects root to carry TP_Speaking_Result already, as the scene builder adds it when
			// creating the root.
			TP_Speaking_Result result = root.GetComponent<TP_Speaking_Result>();
			result.popGrayLayer = Child(root, "GrayLayer", typeof(BoxCollider), typeof(UITexture));
			GameObject window = result.popWindow = Child(root, "ResultWindow");
			result._HighScoreEffect = Child(window, "HighScoreEffect", typeof(UISprite));
			result._HighScoreEffect.GetComponent<UISprite>().spriteName = "result_newrecord";
			result.ParentPanel = Child(window, "Stars");
			result.YourMarkObjParent = Child(window, "YourStars");
			// Numbers builds the total's digits; PlusScore and PointScore each hold their own set
			// below.
			Numbers(window, "TotalScore");
			result.PlusScoreObj = Child(window, "PlusScore");
			Numbers(result.PlusScoreObj, "SentencePoint");
			result.PointScoreObj = Child(window, "PointScore");
			Numbers(result.PointScoreObj, "SentenceAddPoint");
			// Four per-kind score rows, ScoreKind_1 to ScoreKind_4.
			for (int i = 1; i <= 4; i++) Numbers(window, "ScoreKind_" + i);
			// The result's word panel is built with Words but not stored on the controller.
			Words(Child(window, "ResultSpeakingWordPanel", typeof(UIPanel)));
			result.IconFailPass = Child(result.YourMarkObjParent, "IconFailPass", typeof(UISprite)).GetComponent<UISprite>();
			// The pass icon starts as result_mission_fail.
			result.IconFailPass.spriteName = "result_mission_fail";
			GameObject bar = Child(window, "ResultPlayProgressBar", typeof(UISlider), typeof(Progressbar));
			Child(bar, "ResultProgressbarIcon", typeof(UISlider), typeof(Progressbar));
			// Object and event string differ here: btn_sound_left passes btn_sound_record and
			// btn_sound_right passes btn_sound_original.
			Child(Clicks(window, "btn_sound_left", typeof(TP_Speaking_ClickEvent), "btn_sound_record"), "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "btn_myvoice_off";
			Child(Clicks(window, "btn_sound_right", typeof(TP_Speaking_ClickEvent), "btn_sound_original"), "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "btn_original_off";
			result.Buttons = Child(window, "Buttons");
			result.btn_mission_list = Clicks(result.Buttons, "btn_list", typeof(TP_Speaking_ClickEvent), "btn_list");
			result.btn_mission_next = Clicks(result.Buttons, "btn_next", typeof(TP_Speaking_ClickEvent), "btn_next");
			result.btn_mission_retry = Clicks(result.Buttons, "btn_retry", typeof(TP_Speaking_ClickEvent), "btn_retry");
			result.btn_mission_ok = Clicks(result.Buttons, "btn_ok", typeof(TP_Speaking_ClickEvent), "btn_ok");
			// List and next start visible; retry and ok start hidden.
			result.btn_mission_retry.SetActive(false);
			result.btn_mission_ok.SetActive(false);
			// The window is hidden only after its children are built, so all of them start hidden
			// with it.
			window.SetActive(false);

			result.ConversationGrayLayer = Child(root, "ConversationGrayLayer", typeof(BoxCollider), typeof(UITexture));
			result.ConversationWindow = Child(root, "ConversationWindow");
			// The role buttons are labeled A and B, with event strings btn_conversation_A and
			// btn_conversation_B.
			foreach (string role in new[] { "A", "B" })
				Child(Clicks(result.ConversationWindow, "btn_conversation_" + role, typeof(TP_Speaking_ClickEvent), "btn_conversation_" + role), "Label", typeof(UILabel)).GetComponent<UILabel>().text = role;
			// The role choice starts hidden, like the result window.
			result.ConversationWindow.SetActive(false);
		}

		/// <summary>The tutorial's bubbles: "Ment" (small, with a character), "MainMent" and "NonCharMent", each label named Mentlabel.</summary>
		static void SpeakingTutorial(GameObject root)
		{
			TP_Speaking_Tutorial tutorial = root.GetComponent<TP_Speaking_Tutorial>();
			tutorial.camera = Child(root, "TutorialCamera", typeof(Camera)).GetComponent<Camera>();
			// The tutorial camera uses the same orthographic size, 1, as the speaking camera.
			tutorial.camera.orthographicSize = 1f;
			GameObject panel = tutorial.UITutorialPanel = Child(root, "TutorialPanel");
			// Ment's parts sit one level deeper than the other bubbles', under MentBox.
			GameObject box = Child(Child(panel, "Ment"), "MentBox");
			tutorial.MentBG = Child(box, "MentBG", typeof(UISprite));
			tutorial.MentCharactor = Child(box, "MentCharactor", typeof(UISprite));
			tutorial.MentLabel = Child(box, "Mentlabel", typeof(UILabel), typeof(UILocalize));
			tutorial.MentBtnNext = Clicks(box, "Ment_Next", typeof(TP_Speaking_Tutorial_Click), "Ment_Next");
			tutorial.MentBtnSkip = Clicks(box, "Ment_Skip", typeof(TP_Speaking_Tutorial_Click), "Ment_Skip");
			GameObject main = tutorial.MainMent = Child(panel, "MainMent");
			tutorial.MainMentBG = Child(main, "MainMentBG", typeof(UISprite));
			tutorial.MainMentCharactor = Child(main, "MainMentCharactor", typeof(UISprite));
			tutorial.MainMentLabel = Child(main, "Mentlabel", typeof(UILabel), typeof(UILocalize));
			tutorial.MainMentBtnNext = Clicks(main, "MainMent_Next", typeof(TP_Speaking_Tutorial_Click), "MainMent_Next");
			// MainMent's skip passes Ment_Skip, the same string as Ment's skip, while its next
			// passes MainMent_Next.
			tutorial.MainMentBtnSkip = Clicks(main, "MainMent_Skip", typeof(TP_Speaking_Tutorial_Click), "Ment_Skip");
			GameObject plain = Child(panel, "NonCharMent");
			tutorial.NonCharMentBG = Child(plain, "NonCharMentBG", typeof(UISprite));
			tutorial.NonCharMentLabel = Child(plain, "Mentlabel", typeof(UILabel), typeof(UILocalize));
			// NonCharMent has only a next button, and it passes Ment_Next like Ment's.
			tutorial.NoncharMentBtnNext = Clicks(plain, "NonCharMent_Next", typeof(TP_Speaking_Tutorial_Click), "Ment_Next");
			// All three bubbles share the tutorial_bubble sprite.
			foreach (GameObject bubble in new[] { tutorial.MentBG, tutorial.MainMentBG, tutorial.NonCharMentBG }) bubble.GetComponent<UISprite>().spriteName = "tutorial_bubble";
			tutorial.Sprite_Tutorial_Score = Child(panel, "Sprite_Tutorial_Score", typeof(UISprite));
			tutorial.Sprite_Tutorial_Score.GetComponent<UISprite>().spriteName = "tutorial_score";
			// The panel is hidden after building, which hides every bubble in it.
			panel.SetActive(false);
		}
	}
}

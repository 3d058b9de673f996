/*
 * Fills Engine.Prefabs with builders keyed by resource path, each a lambda that takes an empty
 * root object, hangs on it the components and named children a study script needs, and writes
 * references to those children into that script's fields. StudyPanels does the same for the UI
 * every study scene shares under the root it is given, and returns the time gauge object. Clicks
 * gives a named child a collider and a receiver script, then sets a string field on that receiver
 * by reflection, so one receiver type can tell its buttons apart by that value. Numbers gives a
 * child a digit-sprite drawer with the prefix "num_".
 */
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The parts every study scene shares. StudyPanels puts the scene's own ones in it; the rest are prefabs: the
		/// Ready-Go intro, the try-again panel (List, Replay, Next), the step result (StepClear: OK, List, Mission, Retry),
		/// the mission chapter result, the combo and fever marks, the lost-life mark. The item tray is the battles' one.
		/// </summary>
		static partial void Study()
		{
			// The key must match, character for character, the path this builder is registered
			// under. ReadyGoInit gets its chapter image, label background and two labels as
			// fields.
			Engine.Prefabs["Prefabs/ReadyGo"] = root =>
			{
				ReadyGoInit ready = Add(root, typeof(ReadyGoInit)).GetComponent<ReadyGoInit>();
				ready.ChapterImg = Child(root, "ChapterImg", typeof(UISprite));
				ready.ChapterImg.GetComponent<UISprite>().spriteName = "readygo_chapter";
				ready.ChapterLabelBG = Child(root, "ChapterLabelBG");
				ready.ChapterLabel = Child(root, "ChapterLabel", typeof(UILabel));
				ready.ChapterNameLabel = Child(root, "ChapterNameLabel", typeof(UILabel));
			};
			Engine.Prefabs["Prefabs/Study_TryAgain"] = root =>
			{
				// The tag lets the panel be found by tag "Study_TryAgain" as well as by name.
				root.tag = "Study_TryAgain";
				Study_TryAgain_Manager tryAgain = Add(root, typeof(Study_TryAgain_Manager)).GetComponent<Study_TryAgain_Manager>();
				Child(root, "Title", typeof(UISprite)).GetComponent<UISprite>().spriteName = "tryagain_title";
				tryAgain.label = Child(root, "Point", typeof(UILabel)).GetComponent<UILabel>();
				// Each button's targetName is its own child name, so the one receiver type tells
				// List, Replay and Next apart by that string.
				tryAgain.BtnList = Clicks(root, "btn_List", typeof(Study_TryAgain_EventReceiver), "btn_List");
				tryAgain.BtnReplay = Clicks(root, "btn_Replay", typeof(Study_TryAgain_EventReceiver), "btn_Replay");
				tryAgain.BtnNext = Clicks(root, "btn_Next", typeof(Study_TryAgain_EventReceiver), "btn_Next");
			};
			Engine.Prefabs["Prefabs/StepClear"] = root =>
			{
				GameScore_Multiscreen score = Add(root, typeof(GameScore_Multiscreen)).GetComponent<GameScore_Multiscreen>();
				score.ParentPanel = Child(root, "Stars");
				score.NowScorePrefabs = Numbers(root, "Score");
				score.PointSprite = Child(root, "Sprite_point", typeof(UISprite));
				score.pointPrefabs = Numbers(root, "Point");
				score.LvPointSprite = Child(root, "Sprite_plus_point", typeof(UISprite));
				score.levelPointPrefabs = Numbers(root, "PlusPoint");
				score.LabelHightScore = Child(root, "HighScore", typeof(UILabel));
				score.highScoreSprite = Child(root, "NewRecord", typeof(UISprite));
				score.highScoreSprite.GetComponent<UISprite>().spriteName = "result_newrecord";
				score.YourMarkObj = Child(root, "YourMark");
				score.YourMarkObjParent = Child(score.YourMarkObj, "YourStars");
				score.IconFailPass = Child(root, "IconFailPass", typeof(UISprite)).GetComponent<UISprite>();
				score.IconFailPass.spriteName = "result_mission_fail";
				score.Buttons = Child(root, "Buttons");
				// Each pair is a child name and the targetName its receiver gets; for example
				// "btnMission" gets "MissionBtn". Every receiver is also handed root as rootObj.
				string[][] buttons = { new[] { "btnOK", "OkBtn" }, new[] { "btnList", "ListBtn" }, new[] { "btnMission", "MissionBtn" }, new[] { "btn_mission_retry", "RetryBtn" } };
				foreach (string[] b in buttons)
					Clicks(score.Buttons, b[0], typeof(GameScore_Button_event), b[1]).GetComponent<GameScore_Button_event>().rootObj = root;
				// The buttons were built under Buttons, and these lines find them again by name
				// from root, so the four names must stay unique under root.
				score.btnOK = Find(root, "btnOK");
				score.btnList = Find(root, "btnList");
				score.btnMission = Find(root, "btnMission");
				// The mission button starts inactive, so only OK, List and Retry show until
				// something turns it on.
				score.btnMission.SetActive(false);
				score.btn_mission_retry = Find(root, "btn_mission_retry");
			};
			Engine.Prefabs["Prefabs/MissionChapterClear"] = root =>
			{
				MissionChapterClear clear = Add(root, typeof(MissionChapterClear)).GetComponent<MissionChapterClear>();
				clear.PassMark = Child(root, "PassMark", typeof(UISprite));
				clear.PassMark.GetComponent<UISprite>().spriteName = "mission_pass";
				clear.point = Numbers(root, "RewardPoint");
				// Each way out returns to the mission list, where the cleared mission's reward shows.
				// CommonClickReceiver reads its button's grandparent first.
				GameObject buttons = Child(root, "Buttons");
				clear.btnNext = Clicks(buttons, "btnNext", typeof(CommonClickReceiver), "btn_close_mission_chapter");
				clear.btnList = Clicks(buttons, "btnList", typeof(CommonClickReceiver), "btn_close_mission_chapter");
				clear.btnOK = Clicks(buttons, "btnOK", typeof(CommonClickReceiver), "btn_close_mission_chapter");
			};
			foreach (string mark in new[] { "Combo", "ComboLabel", "ComboPlus", "Fever" })
			{
				// Combo, ComboPlus and Fever each get their own icon; ComboLabel matches none of
				// them and gets string.Empty.
				string sprite = mark == "Combo" ? "icon_educombo" : mark == "ComboPlus" ? "icon_educombo_plus" : mark == "Fever" ? "icon_edufever" : string.Empty;
				// Both mark and sprite are fresh in each pass of the loop, so each of the four
				// builders keeps its own values. Fever gets FeverStartNDestroy and the other three
				// get ComboStartNDestroy.
				Engine.Prefabs["Prefabs/" + mark] = root =>
					Add(root, typeof(UISprite), mark == "Fever" ? typeof(FeverStartNDestroy) : typeof(ComboStartNDestroy)).GetComponent<UISprite>().spriteName = sprite;
			}
			Engine.Prefabs["Prefabs/Study_Time_Gauage_Minus_Life"] = root =>
				Add(root, typeof(UISprite), typeof(Study_TimeGauage_MinusLife)).GetComponent<UISprite>().spriteName = "icon_heart_minus";
		}

		/// <summary>
		/// A study scene's shared objects under root: the time gauge (tag Study_TimeGauageAndPause) with its three lives,
		/// the pause and item buttons, the pause menu (replay, list, home, question, mode, report; the exit button closes
		/// it) and the content error report (a category list, the text, OK); the combo panel (ComboManager) and the item
		/// tray's parent. Returns the time gauge.
		/// </summary>
		static GameObject StudyPanels(GameObject root)
		{
			// The gauge is the object this method returns, and its tag is set right after it is
			// made.
			GameObject gauge = Child(root, "Study_TimeGauageAndPause", typeof(Study_TimeGauage_Manager));
			gauge.tag = "Study_TimeGauageAndPause";
			Study_TimeGauage_Manager m = gauge.GetComponent<Study_TimeGauage_Manager>();
			// Camera2D hangs under root, not under the gauge, and its orthographic size is set to
			// 1.
			m.cameraOthSize = Child(root, "Camera2D", typeof(Camera)).GetComponent<Camera>();
			m.cameraOthSize.orthographicSize = 1f;
			GameObject bar = Child(gauge, "TimeGauageObj");
			Child(bar, "BG", typeof(UISprite)).GetComponent<UISprite>().spriteName = "img_prograssbar_off";
			m.TimeGauage = Child(bar, "Gauge", typeof(UISprite));
			m.TimeGauage.GetComponent<UISprite>().spriteName = "img_prograssbar_on";
			m.Life01 = Child(bar, "Life01", typeof(UISprite));
			m.Life02 = Child(bar, "Life02", typeof(UISprite));
			m.Life03 = Child(bar, "Life03", typeof(UISprite));
			// OverLife gets a Sprite_Num child for the count of lives past the three Life sprites.
			m.overLifeCount = Child(bar, "OverLife");
			Child(m.overLifeCount, "Sprite_Num", typeof(UISprite));
			m.ButtonPause = Clicks(bar, "btn_Pause", typeof(Study_Timegauage_EventReceiver), "btn_Pause");
			// The item button is tagged ItemButton, while m.btnItem holds its Background sprite
			// rather than the button itself.
			GameObject item = Clicks(bar, "btnItem", typeof(Study_Timegauage_EventReceiver), "btn_Item");
			item.tag = "ItemButton";
			m.btnItem = Child(item, "Background", typeof(UISprite));
			m.btnItem.GetComponent<UISprite>().spriteName = "btn_item_off";

			m.Graylayer = Child(gauge, "Graylayer", typeof(UISprite));
			m.PauseMenu = Child(gauge, "PauseMenu");
			m.LabelGameName = Child(m.PauseMenu, "LabelGameName", typeof(UILabel));
			m.LabelChapterNumber = Child(m.PauseMenu, "LabelChapterNumber", typeof(UILabel));
			m.LabelChapterName = Child(m.PauseMenu, "LabelChapterName", typeof(UILabel));
			// Each of these four buttons' targetName equals its child name.
			foreach (string name in new[] { "btn_Replay", "btn_List", "btn_Home", "btn_Report" }) Clicks(m.PauseMenu, name, typeof(Study_Timegauage_EventReceiver), name);
			// This child is named BtnQuestion but its receiver value is "btn_Question", and it
			// gets a UIButton as well.
			Add(Clicks(m.PauseMenu, "BtnQuestion", typeof(Study_Timegauage_EventReceiver), "btn_Question"), typeof(UIButton));
			// The mode button sits one level deeper, under "Mode", and it is stored with the
			// UISprite added to it.
			m.ButtonGameMode = Add(Clicks(Child(m.PauseMenu, "Mode"), "btn_Mode", typeof(Study_Timegauage_EventReceiver), "btn_Mode"), typeof(UISprite));
			// The exit button hangs under the gauge, not under PauseMenu.
			m.ButtonExit = Clicks(gauge, "btn_Exit", typeof(Study_Timegauage_EventReceiver), "btn_Exit");

			m.ErrorReport = Child(gauge, "ErrorReport");
			Child(m.ErrorReport, "BG", typeof(UISprite)).GetComponent<UISprite>().spriteName = "report_bg";
			m.ErrSpriteLabel = Child(m.ErrorReport, "ErrSpriteLabel", typeof(UISprite));
			// The popup list carries its own collider, and selectRoot points at the same object.
			m.ErrPopUpList = Child(m.ErrorReport, "ErrPopUpList", typeof(UIPopupList), typeof(BoxCollider));
			Child(m.ErrPopUpList, "Sprite", typeof(UISprite));
			// The popup shows its choice through the Label child made here.
			m.ErrPopUpList.GetComponent<UIPopupList>().textLabel = Child(m.ErrPopUpList, "Label", typeof(UILabel)).GetComponent<UILabel>();
			m.selectRoot = m.ErrPopUpList;
			m.SelectCamera = Child(m.ErrorReport, "SelectCamera", typeof(Camera)).GetComponent<Camera>();
			GameObject text = Child(m.ErrorReport, "TextInput", typeof(UIInput), typeof(BoxCollider));
			Child(text, "Background", typeof(UISprite));
			Child(Child(text, "UIPanel"), "Label", typeof(UILabel));
			Clicks(m.ErrorReport, "btn_ErrReportOK", typeof(Study_Timegauage_EventReceiver), "btn_ErrReportOK");

			Child(root, "GameItemCarrier4Rotation");
			// ComboPanel is made under ComboManager, and the next line finds both by name from
			// root to wire Panel, so neither name may repeat under root.
			Child(Child(root, "ComboManager", typeof(ComboManager)), "ComboPanel");
			Find(root, "ComboManager").GetComponent<ComboManager>().Panel = Find(root, "ComboPanel");
			return gauge;
		}

		/// <summary>A clickable object whose receiver script picks its action by a name (field targetName, or another field).</summary>
		static GameObject Clicks(GameObject parent, string name, Type receiver, string value, string field = "targetName")
		{
			GameObject b = Child(parent, name, typeof(BoxCollider), receiver);
			// field must name a public instance field of receiver: GetField returns null for any
			// other name, and the SetValue call then throws. The default is "targetName"; the
			// vocabulary steps pass "target".
			receiver.GetField(field).SetValue(b.GetComponent(receiver), value);
			return b;
		}

		/// <summary>A number drawn in digit sprites (CommonNumberToSprite).</summary>
		static GameObject Numbers(GameObject parent, string name)
		{
			GameObject n = Child(parent, name, typeof(CommonNumberToSprite));
			n.GetComponent<CommonNumberToSprite>().spriteName = "num_";
			return n;
		}
	}
}

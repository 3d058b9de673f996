/*
 * Drives the sign-up screens through the test player and checks which job codes reached the job
 * server and with what fields. The path starts at Login, opens the join form, picks an academy row
 * and ticks both terms boxes. It then fills name, email and password and submits.
 * OpenSignUpAndAgree leaves the form at its last step, Fill then types and submits, and Received
 * reads back the request the game sent. Other tests cover the academy paging and general list, the
 * back buttons, the checks made before sending, the terms prompt for a member who logs in, and the
 * Login event banners.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Sign-up, terms acceptance and the Login screen's event banners.</summary>
	public class SignUpTests : GameTest
	{
		/// <summary>
		/// Writes the text straight into the named object's UIInput, with no key presses.
		/// </summary>
		static void Type(string name, string text) { Find(name).GetComponent<UIInput>().text = text; }

		void OpenSignUpAndAgree()
		{
			// The first row of the academy list is clicked once the list is up, and the terms job
			// tp1030 must have gone out before both boxes are ticked. The last one-second run lets
			// the form settle at its third step, where TheBackButtonsStepBackThroughTheForm
			// expects it at x -2000.
			StartAtLogin();
			Click("btn_join");
			RunUntil(() => Find("AcademySearchList") != null, "the academy list");
			Assert.NotNull(Find("btn_next"));
			Click("AcademySearchList#1");
			RunUntil(() => Jobs().Contains("tp1030"), "the terms");
			Click("Checkbox_TermAndConditions");
			Click("Checkbox_PrivateAndPolicy");
			Engine.Run(1f);
		}

		void Fill(string name, string email, string password)
		{
			Type("Input_Name", name);
			Type("Input_Email", email);
			Type("Input_Password", password);
			// Submitting runs the form's checks first, so bad input gets an alert with no job
			// sent.
			Click("btnSubmit_N");
		}

		[Fact]
		public void ANewMemberSignsUpThenLogsIn()
		{
			OpenSignUpAndAgree();
			Fill("Newbie", "newbie@example.com", "secret12");
			RunUntil(() => Jobs().Contains("tp1041"), "the sign-up");
			// Runs a second so the completion button is in place before it is clicked; once
			// clicked, the registration steps leave the scene.
			Engine.Run(1f);
			Click("btnComplete");
			Engine.Run(1f);
			Assert.Null(Find("registStep01to03"));

			LogIn("newbie@example.com", "secret12");
			RunUntilScene("Main");
		}

		[Fact]
		public void TheRowsShowTheirAcademyAndTheChosenOnesCodeReachesTheTermsAndTheSignUp()
		{
			StartAtLogin();
			Click("btn_join");
			Type("SearchInput", "sunrise");
			Click("btnAcademySearch");
			RunUntil(() => Rows("AcademySearchList") == 1, "the search");
			GameObject row = Find("AcademySearchList");
			Assert.Equal(new[] { "C0003", "Sunrise Language Institute", "sunrise.example.com" },
				new[] { "LabelCompanycode", "LabelName", "LabelHomepage" }.Select(l => row.transform.Find(l).GetComponent<UILabel>().text));
			// The logo loads apart from the row's labels, so it is waited for on its own until the
			// texture named "logo" is set.
			RunUntil(() => row.transform.Find("LogoTexture").GetComponent<UITexture>().mainTexture.name == "logo", "the logo from the server");

			Click("AcademySearchList");
			Click("OK");
			RunUntil(() => Jobs().Contains("tp1030"), "the terms");
			Engine.Run(1f);
			// The code shown in the chosen row, C0003, is what tp1030 and later tp1041 carry, with
			// JP from the nation button.
			Assert.Equal("C0003", Received("tp1030")["company_code"]);
			Assert.StartsWith("Sunrise terms", Label("Label_TermAndConditions"));
			Click("Checkbox_TermAndConditions");
			Click("Checkbox_PrivateAndPolicy");
			Engine.Run(1f);
			Click("Nation/JP");
			Fill("Sunny", "sunny@example.com", "secret12");
			RunUntil(() => Jobs().Contains("tp1041"), "the sign-up");
			Assert.Equal("C0003", Received("tp1041")["company_code"]);
			Assert.Equal("JP", Received("tp1041")["country_code"]);
		}

		static Hashtable Received(string code)
		{
			// Last throws when no request of that code was received, so each caller first waits
			// for Jobs() to contain the code.
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Last(r => r.Key == code).Value;
		}

		/// <summary>
		/// Counts only active rows, so rows of a page no longer shown are left out.
		/// </summary>
		static int Rows(string name) { return Engine.LiveObjects().Count(g => g.activeInHierarchy && g.name == name); }

		[Fact]
		public void TheAcademySearchPagesTwentyAtATimeAndTheGeneralListComesFromTheServer()
		{
			StartAtLogin();
			Click("btn_join");
			RunUntil(() => Find("btn_next") != null, "the academy pages");
			// Twenty rows fill the first page and the next page holds the remaining five.
			Assert.Equal(20, Rows("AcademySearchList"));
			Click("btn_next");
			Engine.Step();
			Assert.Equal(5, Rows("AcademySearchList"));

			Type("SearchInput", "english");
			Click("btnAcademySearch");
			// The "english" search fits on one page of ten, so no next button is shown.
			RunUntil(() => Rows("AcademySearchList") == 10 && Find("btn_next") == null, "the search");

			Click("Checkbox_Normal");
			RunUntil(() => Jobs().Contains("tp1021"), "the general list");
			Engine.Run(1f);
			GameObject[] rows = Engine.LiveObjects().Where(g => g.activeInHierarchy && g.name == "AcademySearchList").ToArray();
			Assert.NotEmpty(rows);
			Assert.All(rows, row => Assert.NotNull(row.GetComponent<NormalMemberSelectButton>()));
			// Every row of the general list carries a NormalMemberSelectButton and shows "4" as
			// its business label.
			Assert.All(rows, row => Assert.Equal("4", row.transform.Find("LabelBusiness_N").GetComponent<UILabel>().text));
			Assert.Null(Find("btnAcademySearch"));
		}

		[Fact]
		public void TheBackButtonsStepBackThroughTheForm()
		{
			OpenSignUpAndAgree();
			Transform steps = Find("registStep01to03").transform;
			// The three steps sit 1000 apart on x: step three at -2000, step two at -1000, step
			// one at 0.
			Assert.Equal(-2000f, steps.localPosition.x);
			Click("registStep03/btn_back");
			Engine.Run(1f);
			Assert.Equal(-1000f, steps.localPosition.x);
			Click("registStep02/btn_back");
			Engine.Run(1f);
			Assert.Equal(0f, steps.localPosition.x);

			// The first academy has no office number, so its form was made shorter; Blue Sky asks for one and gets it back.
			float shorter = Find("bg_middle").transform.localScale.y;
			Click("AcademySearchList#3");
			Click("OK");
			// Two tp1030 jobs are awaited because the first was sent inside OpenSignUpAndAgree.
			RunUntil(() => Jobs().Count(j => j == "tp1030") == 2, "Blue Sky's terms");
			Engine.Run(1f);
			Assert.Equal(shorter + 80, Find("bg_middle").transform.localScale.y);
			Assert.NotNull(Find("6Label_Office"));
		}

		[Fact]
		public void ATakenEmailIsReportedAndNotSignedUp()
		{
			OpenSignUpAndAgree();
			Fill("Somebody", "student1@example.com", "secret12");
			RunUntil(() => Find("AlertMsgLabel") != null, "the alert");
			Assert.Equal("This email is already in use.", Label("AlertMsgLabel"));
			// The taken email is reported from the server, and tp1041 is never sent.
			Assert.DoesNotContain("tp1041", Jobs());
		}

		[Fact]
		public void TheFormIsCheckedBeforeAnythingIsSent()
		{
			OpenSignUpAndAgree();
			Fill("X", "x@example.com", "secret12");
			Assert.Equal("The name must be 2 to 8 characters long.", Label("AlertMsgLabel"));
			Click("OK");
			Engine.Run(1f);
			Fill("Somebody", "not-an-email", "secret12");
			Assert.Equal("The email address is not valid.", Label("AlertMsgLabel"));
			// Both a short name and a malformed email are caught before tp1040 is sent.
			Assert.DoesNotContain("tp1040", Jobs());
		}

		[Fact]
		public void AMemberWhoHasNotAcceptedTheTermsDoesSoBeforeTheMainMenu()
		{
			StartAtLogin();
			LogIn("newterms@example.com", "pass1234");
			RunUntil(() => Find("Checkbox_PrivateAndPolicy") != null, "the terms");
			// Quit there: the kept login meets the terms again on the next start.
			Start();
			RunUntil(() => Find("LogoTexture") != null && Find("LogoTexture").GetComponent<UITexture>().mainTexture.name == "logo", "the terms and the academy's logo");
			Engine.Run(1f);
			Assert.Equal("TodoCheck", Application.loadedLevelName);
			Assert.Equal("Sunrise terms of service\n1. Classes follow the institute's timetable.", Label("TermAndCondition"));
			// The checkbox here has its own name, not the sign-up form's.
			Click("Checkbox_TearmAndConditions");
			Click("Checkbox_PrivateAndPolicy");
			RunUntilScene("Main");
			// Once both boxes are ticked tp1043 is sent, and the next start goes straight to Main.
			Assert.Contains("tp1043", Jobs());

			Start();
			RunUntilScene("Main");
		}

		[Fact]
		public void TheEventBannersOpenTheirLinkAndCanBeHiddenForTheDay()
		{
			var opened = new List<string>();
			// Links are caught in the list instead of being opened.
			Engine.OpenedUrl = opened.Add;
			StartAtLogin();
			Assert.Equal(2, Engine.LiveObjects().Count(g => g.name == "EventWindowController"));
			Click("Event_Popup#1");
			Assert.Equal(new[] { "http://www.learning-site.example/event/1" }, opened);

			Click("EventWindow_CheckBox#1");
			Engine.Run(1f);
			// Hiding banner 1 for the day stores "_1_" in MAIN_EVENT_POPUP_SEQ, which leaves one
			// banner now and after the next start at Login.
			Assert.Contains("_1_", PlayerPrefs.GetString("MAIN_EVENT_POPUP_SEQ"));
			Assert.Single(Engine.LiveObjects(), g => g.name == "EventWindowController");

			StartAtLogin();
			Assert.Single(Engine.LiveObjects(), g => g.name == "EventWindowController");
		}
	}
}

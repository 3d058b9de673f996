/*
 * Drives the Message scene opened from Main: the paged notice board, a notice's read window, and
 * the letters, which can be read, blocked, answered, sent to a friend and deleted. Sent returns
 * the payload of the last recorded request for a job key. Rows gives the Grid's child names in
 * order, which is a page of rows plus the MoreButton pager. The tests learn that a list was
 * fetched again by waiting until a job key appears a set number of times in Jobs(), because tab
 * switches refetch. One test stops the player and logs in as the recipient, so a letter must
 * outlive GamePlayer.Stop to pass.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Message screen, from the Main menu: the notice board and the member's letters.</summary>
	public class MessageSceneTests : GameTest
	{
		/// <summary>
		/// Locks the received list while searching it; Last throws if no request with that key was
		/// recorded, which fails the test.
		/// </summary>
		static Hashtable Sent(string job)
		{
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Last(r => r.Key == job).Value;
		}

		/// <summary>
		/// Names of the Grid's direct children in order, including the MoreButton pager row when
		/// one is shown.
		/// </summary>
		static string[] Rows() { return Find("Grid").transform.Cast<Transform>().Select(t => t.name).ToArray(); }

		static string Title(string row) { return Label("Grid/" + row + "/Title"); }

		/// <summary>
		/// Waits for a notice row first, because the notice tab loads on opening; letter rows nest
		/// their labels under Main, unlike notice rows.
		/// </summary>
		void OpenLetters()
		{
			OpenFromMain("MessageBtn", "Message");
			RunUntil(() => Find("Grid/0/Title") != null, "the notices");
			Click("LetterBtn");
			RunUntil(() => Find("Grid/0/Main/Title") != null, "the letters");
		}

		[Fact]
		public void TheNoticesShowTwentyAPageAndCloseToMain()
		{
			OpenFromMain("MessageBtn", "Message");
			RunUntil(() => Find("Grid/0/Title") != null, "the first notice");
			Assert.Equal("Spring reading contest", Title("0"));
			Assert.Equal("2026.03.02", Label("Grid/0/Date"));
			// A count of 22 at 20 rows a page gives two pages: page 1 holds rows 0 to 19, page 2
			// holds rows 20 and 21.
			Assert.Equal("22", Label("NoticeBtn/CountBG/CountLabel"));
			Assert.Equal(Enumerable.Range(0, 20).Select(i => i.ToString()).Append("MoreButton"), Rows());
			Assert.Equal("1", Label("MoreButton/CurrentPage"));

			Click("NextBtn");
			Assert.Equal(new[] { "20", "21", "MoreButton" }, Rows());
			Assert.Equal("Welcome, new members", Title("21"));
			Assert.Equal("2", Label("MoreButton/CurrentPage"));
			// NextBtn on the last page keeps the same rows and does not wrap around.
			Click("NextBtn");
			Assert.Equal(new[] { "20", "21", "MoreButton" }, Rows());
			Click("PrevBtn");
			Assert.Equal("Spring reading contest", Title("0"));
			// 21 rows are the 20 notices of page 1 plus MoreButton; PrevBtn on page 1 changes
			// nothing.
			Assert.Equal(21, Rows().Length);
			Click("PrevBtn");
			Assert.Equal(21, Rows().Length);

			Click("CloseBtn");
			RunUntilScene("Main");
		}

		[Fact]
		public void ANoticeOpensInItsWindow()
		{
			OpenFromMain("MessageBtn", "Message");
			RunUntil(() => Find("Grid/1/Title") != null, "the notices");
			Click("Grid/1");
			// Waits for non-empty content as well as the window, since a shown window alone does
			// not mean the text is filled.
			RunUntil(() => Find("NoticeReadWindow") != null && Label("ContentLabel") != string.Empty, "the notice");
			// Opening row 1 sends tp2010 with that notice's article_seq, compared as the string
			// "32".
			Assert.Equal("32", Sent("tp2010")["article_seq"]);
			Assert.Equal("새 학기 교재 안내", Label("TitleLabel"));
			Assert.Equal("2026.02.25", Label("NoticeReadWindow/DateLabel"));
			Assert.Equal("Admin", Label("NameLabel"));
			Assert.Equal("새 교재가 도서관에 있습니다.", Label("ContentLabel"));
			Assert.Null(Find("Grid/1/New"));
			Click("NoticeReadClose");
			// One Step lets the close take effect before the window is looked up.
			Engine.Step();
			Assert.Null(Find("NoticeReadWindow"));
		}

		[Fact]
		public void ReadingALetterShowsItAndMarksItRead()
		{
			OpenLetters();
			Assert.Equal(new[] { "Junho Lee", "Sora Park" }, new[] { "0", "1" }.Select(r => Label("Grid/" + r + "/Main/Writer")));
			Assert.Equal("1", Label("LetterBtn/CountBG/CountLabel"));
			// Only the first letter carries a New mark, which matches the unread count of 1.
			Assert.Equal(new[] { true, false }, new[] { "0", "1" }.Select(r => Find("Grid/" + r + "/New") != null));
			Click("Grid/0");
			// Opening the letter sends tp2032 with its message_seq, and the row's New mark goes
			// away.
			RunUntil(() => Jobs().Contains("tp2032"), "the read mark");
			Assert.Equal("501", Sent("tp2032")["message_seq"]);
			Assert.Equal("Shall we battle after class?", Label("LetterReadWindow/MessageLabel"));
			Assert.Equal("student2", Label("LetterReadWindow/EmailLabel"));
			Assert.Equal("Let's battle!", Label("LetterReadWindow/TodayLabel"));
			Assert.Null(Find("Grid/0/New"));
			Click("LetterReadClose");

			Click("NoticeBtn");
			// Going back to the notices refetches them with a second tp2000; with no unread
			// letters left, the badge is removed rather than showing 0.
			RunUntil(() => Jobs().Count(j => j == "tp2000") == 2, "the notices again");
			Engine.Run(1f);
			Assert.Null(Find("LetterBtn/CountBG"));
		}

		[Fact]
		public void BlockingTheSenderHidesTheirLetters()
		{
			OpenLetters();
			Click("Grid/0");
			RunUntil(() => Find("LetterReadWindow") != null, "the letter");
			Click("Reject");
			RunUntil(() => Find("AlertMsgLabel") != null, "the answer");
			// Blocking sends tp2030 with the sender's member number, closes the read window and
			// shows the alert.
			Assert.Equal("1002", Sent("tp2030")["block_member_no"]);
			Assert.Equal(Localization.Localize("MSG_POPUP_DEF_NO_LONGER_RECEIVE"), Label("AlertMsgLabel"));
			Assert.Null(Find("LetterReadWindow"));
			Click("OK");

			// Switching tabs and back fetches the letters again with a second tp2020; the blocked
			// sender's letter is gone and one row is left.
			Click("NoticeBtn");
			Engine.Run(1f);
			Click("LetterBtn");
			RunUntil(() => Jobs().Count(j => j == "tp2020") == 2, "the letters again");
			Engine.Run(1f);
			Assert.Equal("Sora Park", Label("Grid/0/Main/Writer"));
			Assert.Null(Find("Grid/1"));
		}

		[Fact]
		public void AReplyGoesToTheSenderAndAnEmptyOneIsRefused()
		{
			OpenLetters();
			Click("Grid/0");
			RunUntil(() => Find("LetterReadWindow") != null, "the letter");
			Click("Reply");
			// Reply swaps the read window for a write window addressed to the sender, once one
			// Step has run.
			Engine.Step();
			Assert.Null(Find("LetterReadWindow"));
			Assert.Equal("Junho Lee", Label("LetterWriteWindow/NameLabel"));

			// An empty reply only raises the alert; Assert.Single at the end proves exactly one
			// tp2040 went out, the one with text.
			Click("LetterWriteOk");
			Assert.Equal(Localization.Localize("COM_NO_COMMENT"), Label("AlertMsgLabel"));
			Click("OK");
			Find("MessageInput").GetComponent<UIInput>().text = "Sure, after class!";
			Click("LetterWriteOk");
			RunUntil(() => Find("LetterWriteWindow") == null, "the letter sent");
			Assert.Equal(new[] { "1002", "Sure, after class!" }, new[] { "target_member_no", "message_text" }.Select(k => Sent("tp2040")[k].ToString()));
			Assert.Single(Jobs(), "tp2040");
		}

		[Fact]
		public void ALetterToAFriendReachesTheirInboxAfterARestart()
		{
			// KeepLogin is checked before logging in, and the player is later stopped and started
			// as the recipient; the letter must still be there after the restart.
			StartAtLogin();
			Click("KeepLogin");
			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			Click("MessageBtn");
			RunUntilScene("Message");
			Click("LetterBtn");
			// SearchBtn on the letter tab lists the member's friends in SGrid, and row 0 is the
			// recipient.
			Click("SearchBtn");
			RunUntil(() => Find("SGrid/1") != null, "the friends");
			Assert.Equal("(teacher1) - Sora Park", Label("SGrid/1/UserGroup/NameLabel"));
			Click("SGrid/0");
			Engine.Step();
			Find("MessageInput").GetComponent<UIInput>().text = "See you at the battle.";
			Click("LetterWriteOk");
			RunUntil(() => Find("LetterWriteWindow") == null, "the letter sent");

			GamePlayer.Stop();
			StartAtLogin();
			LogIn("student2@example.com", "pass1234");
			RunUntilScene("Main");
			Click("MessageBtn");
			RunUntilScene("Message");
			RunUntil(() => Find("Grid/0/Title") != null, "the notices");
			// The recipient sees one unread letter before opening the letter tab.
			Assert.Equal("1", Label("LetterBtn/CountBG/CountLabel"));
			Click("LetterBtn");
			RunUntil(() => Find("Grid/0/Main/Title") != null, "the letters");
			Assert.Equal("Minji Kim", Label("Grid/0/Main/Writer"));
			Assert.Equal("See you at the battle.", Label("Grid/0/Main/Title"));
		}

		[Fact]
		public void OnlyTheCheckedLettersAreDeletedAfterTheQuestion()
		{
			OpenLetters();
			// ModifyBtn enters edit mode, which hides CloseBtn until FinishBtn ends it.
			Click("ModifyBtn");
			Engine.Step();
			Assert.Null(Find("CloseBtn"));
			// DeleteBtn with nothing checked gives the select-message alert and sends nothing.
			Click("DeleteBtn");
			Assert.Equal(Localization.Localize("MSG_POPUP_DEF_SELECT_MESSAGE"), Label("AlertMsgLabel"));
			Click("OK");

			// Toggling row 0, row 1 and row 0 again leaves only row 1 checked.
			Click("Grid/0/Checkbox");
			Click("Grid/1/Checkbox");
			Click("Grid/0/Checkbox");
			Click("DeleteBtn");
			// Cancel on the question sends no tp2031, even after a second of running.
			Click("Cancel");
			Engine.Run(1f);
			Assert.DoesNotContain("tp2031", Jobs());
			Click("DeleteBtn");
			Click("OK");
			RunUntil(() => Jobs().Count(j => j == "tp2020") == 2, "the letters again");
			// seq_list holds exactly one entry, the second letter's 502; the first letter stays
			// listed in edit mode.
			Assert.Equal("502", Assert.Single(((ArrayList)Sent("tp2031")["seq_list"]).Cast<Hashtable>())["message_seq"]);
			RunUntil(() => Find("Grid/0/Checkbox") != null, "the letter in edit mode");
			Assert.Equal("Junho Lee", Label("Grid/0/Main/Writer"));
			Assert.Null(Find("Grid/1"));

			// AllBtn checks every remaining letter, so deleting them empties the inbox and NODATA
			// shows.
			Click("AllBtn");
			Click("DeleteBtn");
			Click("OK");
			RunUntil(() => Find("NODATA") != null, "the empty inbox");
			Click("FinishBtn");
			Engine.Step();
			Assert.NotNull(Find("CloseBtn"));
		}
	}
}

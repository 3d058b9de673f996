/*
 * Drives the MyFriendList scene opened from Main through its friend, new and recommended tabs,
 * paging, adding members, the profile and message windows, the versus button, deleting friends and
 * searching for members. Rows reads every object tagged FriendItem as its first label plus its
 * name label. ClickRow sends OnClick to a child of one of those rows by index. After an action the
 * tests wait on Count of a job key to know a list was fetched again: tp2070 for friends, tp2071
 * for new members, tp2072 for recommended ones and tp2075 for searches. Sent reads the payload of
 * the last recorded request for a key.
 */
using System.Collections;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The MyFriendList screen, from the Main menu.</summary>
	public class MyFriendListSceneTests : GameTest
	{
		static Hashtable Sent(string job)
		{
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Last(r => r.Key == job).Value;
		}

		/// <summary>
		/// Number of recorded requests with this job key; the waits compare it with how many
		/// earlier steps already sent.
		/// </summary>
		static int Count(string job) { return Jobs().Count(j => j == job); }

		/// <summary>Each row's index label (of its first shown button) and its name label.</summary>
		static string[] Rows()
		{
			return GameObject.FindGameObjectsWithTag("FriendItem").Select(row => row.GetComponentInChildren<UILabel>().text
				+ " " + row.transform.Find("UserGroup/NameLabel").GetComponent<UILabel>().text).ToArray();
		}

		static void ClickRow(int row, string child)
		{
			// One Step first lets the rows update, then the row at that index in the tagged array
			// gets the click, not the first object with that child name.
			Engine.Step();
			GameObject.FindGameObjectsWithTag("FriendItem")[row].transform.Find(child).SendMessage("OnClick");
		}

		/// <summary>
		/// Waits for exactly one request for the tab's list, then half a second so its rows are
		/// built.
		/// </summary>
		void OpenTab(string tab, string job)
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click(tab);
			RunUntil(() => Count(job) == 1, "the tab's list");
			Engine.Run(0.5f);
		}

		[Fact]
		public void TheFriendScreenListsTheMembersFriendsAndClosesToMain()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			// Each row reads as index, id in parentheses, and name.
			Assert.Equal(new[] { "0 (student2) - Junho Lee", "1 (teacher1) - Sora Park" }, Rows());
			Assert.Equal("1", Label("NewBtn/CountBG/CountLabel"));
			Click("CloseBtn");
			RunUntilScene("Main");
		}

		[Fact]
		public void TheNewAndRecommendedTabsPageTheirMembers()
		{
			OpenTab("NewBtn", "tp2071");
			Assert.Equal(new[] { "0 (free1) - Alex Kim" }, Rows());
			// The new-members tab has no ModifyBtn.
			Assert.Null(Find("ModifyBtn"));

			Click("RecommendBtn");
			RunUntil(() => Count("tp2072") == 1 && Find("MoreButton") != null, "the recommended members");
			// The recommended tab shows 20 rows a page over 2 pages; page 2 holds rows 20 and 21,
			// so there are 22 members.
			Assert.Equal(20, Rows().Length);
			Assert.Equal("0 (newterms) - Yuna Choi", Rows()[0]);
			Assert.Equal("2", Label("MoreButton/TotalPage"));
			Click("NextBtn");
			Assert.Equal(new[] { "20 (areum) - Areum Nam", "21 (aoi) - Aoi Sato" }, Rows());
			Assert.Equal("2", Label("MoreButton/CurrentPage"));
			Click("PrevBtn");
			Assert.Equal(20, Rows().Length);
			Assert.Equal("1", Label("MoreButton/CurrentPage"));
		}

		[Fact]
		public void AddingANewFriendMovesThemToTheMembersFriends()
		{
			OpenTab("NewBtn", "tp2071");
			// PlusBtn sends tp2073 for the only new member, then the tab is fetched again and
			// comes back empty, so NODATA shows.
			Click("PlusBtn");
			RunUntil(() => Count("tp2071") == 2, "the new friends again");
			Assert.Equal("1005", Sent("tp2073")["target_member_no"].ToString());
			Engine.Run(0.5f);
			Assert.Equal(string.Format(Localization.Localize("FRIEND_POPUP_DEF_ADDED_FRIEND"), "Alex Kim"), Label("AlertMsgLabel"));
			Assert.NotNull(Find("NODATA"));
			Click("OK");

			Click("MyBtn");
			RunUntil(() => Count("tp2070") == 2, "the friends again");
			Engine.Run(0.5f);
			// Back on the friends tab, fetched a second time, the added member is the third row,
			// index 2.
			Assert.Equal("2 (free1) - Alex Kim", Rows()[2]);
		}

		[Fact]
		public void TheProfileWindowShowsTheMemberAddsThemAndOpensTheMessageWindow()
		{
			OpenTab("RecommendBtn", "tp2072");
			Click("fItem#2");
			RunUntil(() => Find("ProfileWindow") != null, "the profile");
			Engine.Step();
			Assert.Equal("Hana Jung", Label("ProfileWindow/nameLabel"));
			Assert.Equal("hana@example.com", Label("ProfileWindow/emailLabel"));
			Click("ProfileWindow_Add_Button");
			RunUntil(() => Jobs().Contains("tp2073"), "the request");
			// Here target_member_no is compared as the string 1006, with no ToString.
			Assert.Equal("1006", Sent("tp2073")["target_member_no"]);
			RunUntil(() => Find("OK") != null, "the answer");
			Click("OK");
			// The message button swaps the profile window for the send window of the same member.
			Click("ProfileWindow_Message_Button");
			Engine.Step();
			Assert.Null(Find("ProfileWindow"));
			Assert.Equal("Hana Jung", Label("FriendSendMessageWindowController/NameLabel"));
		}

		[Fact]
		public void AMessageToAFriendIsSentFromItsWindow()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click("MsgBtn#2");
			Engine.Step();
			Assert.Equal("Sora Park", Label("FriendSendMessageWindowController/NameLabel"));
			Assert.Equal("teacher1", Label("FriendSendMessageWindowController/EmailLabel"));
			// Sending with no text raises the alert and sends nothing; the text is then set
			// straight on the UIInput.
			Click("SendOkBtn");
			Assert.Equal(Localization.Localize("COM_NO_COMMENT"), Label("AlertMsgLabel"));
			Click("OK");
			Find("MessageInput").GetComponent<UIInput>().text = "Thank you, teacher!";
			Click("SendOkBtn");
			RunUntil(() => Find("FriendSendMessageWindowController") == null, "the message sent");
			Assert.Equal(new[] { "1003", "Thank you, teacher!" }, new[] { "target_member_no", "message_text" }.Select(k => Sent("tp2040")[k].ToString()));
		}

		[Fact]
		public void TheVersusButtonSaysTheServiceIsInPreparation()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click("VsBtn");
			// The versus button only shows the preparation alert.
			Assert.Equal("Prepare Service...", Label("AlertMsgLabel"));
		}

		[Fact]
		public void OneFriendIsDeletedAfterTheQuestion()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click("ModifyBtn");
			Engine.Step();
			// Edit mode hides the message buttons. DelBtn and OK delete the first row's friend,
			// sent as the first entry of tp2074's target_list.
			Assert.Null(Find("MsgBtn"));
			Click("DelBtn");
			Click("OK");
			RunUntil(() => Count("tp2070") == 2, "the friends again");
			Assert.Equal("1002", ((Hashtable)((ArrayList)Sent("tp2074")["target_list"])[0])["target_member_no"].ToString());
			Engine.Run(0.5f);
			Assert.Equal(new[] { "0 (teacher1) - Sora Park" }, Rows());
		}

		[Fact]
		public void OnlyTheCheckedFriendsAreDeletedAndNoneLeftOffersTheRecommended()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click("ModifyBtn");
			// DeleteBtn with nothing checked shows the select-friend alert.
			Click("DeleteBtn");
			Assert.Equal(Localization.Localize("FRIEND_POPUP_DEF_SELECT_FRIEND"), Label("AlertMsgLabel"));
			Click("OK");
			// Toggling row 0, row 1 and row 0 again leaves only row 1 checked, so target_list
			// holds just 1003.
			ClickRow(0, "Checkbox");
			ClickRow(1, "Checkbox");
			ClickRow(0, "Checkbox");
			Click("DeleteBtn");
			Click("OK");
			RunUntil(() => Count("tp2070") == 2, "the friends again");
			Assert.Equal(new[] { "1003" }, ((ArrayList)Sent("tp2074")["target_list"]).Cast<Hashtable>().Select(t => t["target_member_no"].ToString()));

			Engine.Run(0.5f);
			// SelectBtn checks every remaining friend. Deleting them brings the third tp2070 and
			// the no-friend question. OK on it opens the recommended tab, whose rows replace
			// NODATA.
			Click("SelectBtn");
			Click("DeleteBtn");
			Click("OK");
			RunUntil(() => Count("tp2070") == 3, "the friends again");
			RunUntil(() => Find("SelectMsgLabel") != null, "the question");
			Assert.Equal(Localization.Localize("FRIEND_POPUP_DEF_NO_FRIEND"), Label("SelectMsgLabel"));
			Click("OK");
			RunUntil(() => Count("tp2072") == 1, "the recommended members");
			Engine.Run(1f);
			Assert.NotEmpty(Rows());
			Assert.Null(Find("NODATA"));
		}

		[Fact]
		public void AMemberFoundByEmailIsAddedAndJoinsTheList()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click("SearchBtn");
			// Checkbox_EMAIL makes the search send search_type EMAIL.
			Click("Checkbox_EMAIL");
			Find("Input").GetComponent<UIInput>().text = "jiwoo";
			Click("FriendSearchBtn");
			RunUntil(() => Find("SGrid/0") != null, "the member found");
			Assert.Equal(new[] { "EMAIL", "jiwoo" }, new[] { "search_type", "search_word" }.Select(k => Sent("tp2075")[k].ToString()));
			Assert.Equal("(jiwoo) - Jiwoo Kang", Label("SGrid/0/UserGroup/NameLabel"));
			// Adding from the results sends tp2073 and runs the search again. Closing the search
			// fetches the friends again, with the new friend as row 2.
			Click("SGrid/0/PlusBtn");
			RunUntil(() => Count("tp2075") == 2, "the search again");
			Assert.Equal("1008", Sent("tp2073")["target_member_no"].ToString());
			Click("OK");
			Click("SearchCloseBtn");
			RunUntil(() => Count("tp2070") == 2, "the friends again");
			Engine.Run(0.5f);
			Assert.Equal("2 (jiwoo) - Jiwoo Kang", Rows()[2]);
		}

		[Fact]
		public void TheSearchWordIsTrimmedCutAtTheCaretAndAnEmptyOneIsRefused()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			Click("SearchBtn");
			// A text of only spaces is refused with an alert before any tp2075 is sent.
			Find("Input").GetComponent<UIInput>().text = "   ";
			Click("FriendSearchBtn");
			Assert.Equal(Localization.Localize("COM_NO_COMMENT"), Label("AlertMsgLabel"));
			Click("OK");
			Assert.DoesNotContain("tp2075", Jobs());

			// The same text takes two paths. " kim| " given to Submit, with no type checked, is
			// sent as ALL and kim. After Checkbox_NAME, FriendSearchBtn sends NAME and kim|:
			// trimmed, but the | kept.
			Find("Input").GetComponent<UIInput>().text = " kim| ";
			Find("Input").GetComponent<UIInput>().Submit();
			RunUntil(() => Count("tp2075") == 1, "the search");
			Assert.Equal(new[] { "ALL", "kim" }, new[] { "search_type", "search_word" }.Select(k => Sent("tp2075")[k].ToString()));
			Click("Checkbox_NAME");
			Click("FriendSearchBtn");
			RunUntil(() => Count("tp2075") == 2, "the search");
			Assert.Equal(new[] { "NAME", "kim|" }, new[] { "search_type", "search_word" }.Select(k => Sent("tp2075")[k].ToString()));
		}
	}
}

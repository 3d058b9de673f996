/*
 * Drives the Library scene through the game's UI and checks both what it shows and the requests it
 * sends. The static helpers read the book grid, wait for an exact list of titles, pick entries
 * from drop-down menus and fetch the parameters of the last request of a job. Most tests start
 * from Main with OpenFromMain. Because the member's own list shows first, a test has to click
 * btn_category before it can reach books the member does not hold. Each fact then checks the
 * labels, sprites and files against the request parameters, which are read with Last.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Library screen from the Main menu: its tabs, filters, search and pages, editing, the book detail.</summary>
	public class LibrarySceneTests : GameTest
	{
		/// <summary>The titles of the book rows shown.</summary>
		static string[] Books()
		{
			// With no grid there are no rows, so callers get an empty array rather than a null.
			GameObject grid = Find("BookGrid");
			// Only labels named Label whose grandparent is the grid count: one title per row, with
			// labels nested deeper in a row left out. The order follows the hierarchy, which is
			// why ShowsBooks can compare sequences.
			return grid == null ? new string[0] : grid.GetComponentsInChildren<UILabel>().Where(l => l.name == "Label" && l.transform.parent.parent == grid.transform).Select(l => l.text).ToArray();
		}

		static void ShowsBooks(params string[] titles)
		{
			// Waits up to 20 seconds for exactly these titles in this order, so an extra, missing
			// or reordered row fails. The message lists what was on screen at failure.
			Assert.True(Engine.RunUntil(() => Books().SequenceEqual(titles), 20f), "the books " + string.Join(", ", titles) + " (shown: " + string.Join(", ", Books()) + ")");
		}

		static Hashtable Last(string job)
		{
			// The received list is locked while it is searched. Last throws if the job was never
			// received, so a test must only ask after that request has surely gone out.
			lock (GamePlayer.Servers.Job.Received) return GamePlayer.Servers.Job.Received.Last(r => r.Key == job).Value;
		}

		static void Choose(string button, int item)
		{
			Click(button);
			// The menu entries are created after the click, so the entry with this suffix is
			// waited for up to 5 seconds before it is clicked.
			Assert.True(Engine.RunUntil(() => Find("MenuListRadioPrefab(Clone)#" + item) != null, 5f), "the menu of " + button);
			Click("MenuListRadioPrefab(Clone)#" + item);
		}

		void OpenBook(string goodsCode)
		{
			OpenFromMain("LibraryBtn", "Library");
			// P000000606 is one of the member's books, so its row shows that the first list has
			// loaded.
			RunUntil(() => Find("BookGrid/P000000606") != null, "the book rows");
			Click("btn_category");
			// The category tab lists every book, so books the member does not hold can be found
			// there.
			RunUntil(() => Find("BookGrid/" + goodsCode) != null, "the book");
			Click("BookGrid/" + goodsCode);
			// The name label exists before the detail has loaded, so the wait is for it to hold
			// text.
			RunUntil(() => Find("txt_goods_name") != null && Label("txt_goods_name") != string.Empty, "the book detail");
		}

		[Fact]
		public void TheLibraryShowsTheMembersBooksAndClosesToMain()
		{
			OpenFromMain("LibraryBtn", "Library");
			RunUntil(() => Find("BookGrid/P000000606") != null, "the book rows");
			Assert.Equal("Everyday English 1", Label("BookGrid/P000001320/Label"));
			Assert.Equal("First Words", Label("BookGrid/P000000606/Label"));
			// Not every chapter of it done by the member: no finished badge.
			Assert.False(Find("BookGrid/P000000606/booksIcn").GetComponent<UISprite>().enabled);
			// Two rows only: the first list holds just the member's books.
			Assert.Equal(2, Find("BookGrid").transform.childCount);
			// The first list is requested with my_yn Y. Switching to the category tab sends N, as
			// the next test shows.
			Assert.Equal("Y", Last("tp3020")["my_yn"]);
			Click("btn_close");
			RunUntilScene("Main");
		}

		[Fact]
		public void TheProgramAndCategoryTabsListTheirBooks()
		{
			OpenFromMain("LibraryBtn", "Library");
			Click("btn_program");
			RunUntil(() => Find("ProgramGrid/12") != null, "the programs");
			Assert.Equal("Beginner Course", Label("ProgramGrid/11/curri_title"));
			// The book panel appears only once a program is picked.
			Assert.Null(Find("BookListPanel"));
			Click("ProgramGrid/11");
			ShowsBooks("First Words", "Speaking Starter");
			Assert.Equal("11", Last("tp3020")["program_seq"]);

			Click("btn_category");
			ShowsBooks("Everyday English 1", "First Words", "Speaking Starter", "Story Time Videos");
			// The category tab asks for every book, not just the member's.
			Assert.Equal("N", Last("tp3020")["my_yn"]);
			Assert.NotNull(Find("goods_category_course"));
			Click("goods_category_subject");
			ShowsBooks("Everyday English 1", "First Words");
			Assert.Equal("Vocabulary", Label("category_list/Label"));
			Choose("category_list", 2);
			ShowsBooks("Speaking Starter");
			// The second entry of category_list is sent as category code S002.
			Assert.Equal("S002", Last("tp3020")["category_code"]);
		}

		[Fact]
		public void OutsideKoreaTheCourseAndTestCategoriesAreHidden()
		{
			StartAtLogin();
			LogIn("student1@example.com", "pass1234");
			RunUntilScene("Main");
			// The country is set after Main has loaded and before the Library opens, so the
			// Library reads JP when it builds its tabs.
			ValueManager.getInstance.OnCountryCode = "JP";
			Click("LibraryBtn");
			RunUntilScene("Library");
			Click("btn_category");
			ShowsBooks("Everyday English 1", "First Words", "Speaking Starter", "Story Time Videos");
			Assert.Null(Find("goods_category_course"));
			Assert.Null(Find("goods_category_test"));
			Assert.NotNull(Find("goods_category_subject"));
		}

		[Fact]
		public void PagesLevelSortAndSearchNarrowTheList()
		{
			OpenFromMain("LibraryBtn", "Library");
			Click("btn_category");
			ShowsBooks("Everyday English 1", "First Words", "Speaking Starter", "Story Time Videos");
			Click("btn_next_page");
			ShowsBooks("Business English");
			Assert.Equal("2", Last("tp3020")["page_number"]);
			int asked = Jobs().Count(j => j == "tp3020");
			Click("btn_next_page");
			// On the last page, next page sends no new tp3020: the count of requests stays the
			// same.
			Assert.Equal(asked, Jobs().Count(j => j == "tp3020"));
			Click("btn_prev_page");
			ShowsBooks("Everyday English 1", "First Words", "Speaking Starter", "Story Time Videos");

			Click("btn_my");
			ShowsBooks("Everyday English 1", "First Words");
			Choose("goods_level", 2);
			ShowsBooks("First Words");
			// The level filter is sent as program_code intro.
			Assert.Equal("intro", Last("tp3020")["program_code"]);
			Choose("sort", 1);
			RunUntil(() => (string)Last("tp3020")["sort"] == "new", "the sorted list");
			// Changing the sort keeps the level filter in the request.
			Assert.Equal("intro", Last("tp3020")["program_code"]);

			Click("btn_search");
			Find("txt_search").GetComponent<UIInput>().text = "starter";
			Find("txt_search").GetComponent<UIInput>().Submit();
			ShowsBooks("Speaking Starter");
			Assert.Equal("starter", Last("tp3020")["search_word"]);
			// A submitted search leaves the checkbox of btn_tmp_button checked.
			Assert.True(Find("btn_tmp_button").GetComponent<UICheckbox>().isChecked);
			Assert.Null(Find("TP300_ListNoresult"));
			Find("txt_search").GetComponent<UIInput>().text = "zebra";
			Click("search_btn_search");
			RunUntil(() => Find("TP300_ListNoresult") != null, "no result");
			Assert.Empty(Books());
		}

		[Fact]
		public void EditingRemovesTheCheckedBooksAndDownloadsThem()
		{
			OpenFromMain("LibraryBtn", "Library");
			ShowsBooks("Everyday English 1", "First Words");
			Click("btn_edit");
			// In edit mode on the member's list, both the edit and the download buttons are gone.
			Assert.Null(Find("btn_edit"));
			Assert.Null(Find("btn_book_down"));
			Click("P000000606/Checkbox");
			Click("btn_book_delete");
			ShowsBooks("Everyday English 1");
			// Deleting sends the checked book's code in tp3021 and removes its row.
			Assert.Equal("P000000606", Last("tp3021")["goods_code_list"]);
			Click("btn_book_finish");
			Assert.Null(Find("btn_book_delete"));
			Assert.NotNull(Find("btn_edit"));

			Click("btn_category");
			ShowsBooks("Everyday English 1", "First Words", "Speaking Starter", "Story Time Videos");
			Click("btn_edit");
			Click("btn_book_all");
			Click("btn_book_down");
			RunUntil(() => Find("TP300_ProgressbarController(Clone)") != null, "the progress bar");
			RunUntil(() => Find("TP300_ProgressbarController(Clone)") == null, "the download");
			// After select all on the first category page, one tp3033 is sent for each of its four
			// books.
			Assert.Equal(4, Jobs().Count(j => j == "tp3033"));
			// The files land under Consts.contentsRootPath, in one folder per goods code.
			Assert.True(File.Exists(Consts.contentsRootPath + "P000000039" + Path.DirectorySeparatorChar + "S00384801.wav"));
			Assert.True(File.Exists(Consts.contentsRootPath + "P000001320" + Path.DirectorySeparatorChar + "S27179001.mp3"));
		}

		[Fact]
		public void TheBookDetailShowsTheBookItsTipsAndLinksAndOpensItsChapters()
		{
			var opened = new List<string>();
			// URLs the game opens are collected instead of being launched, so they can be compared
			// in order.
			Engine.OpenedUrl = opened.Add;
			OpenBook("P000001320");
			Assert.Equal("Anna Kim", Label("txt_author"));
			Assert.Equal("4.3", Label("txt_grade"));
			// A 4.3 grade draws four full leaves and one half leaf.
			Assert.Equal(new[] { "on", "on", "on", "on", "half" }, Enumerable.Range(1, 5).Select(i => Find("TP300_RatingBar/leaf" + i).GetComponent<UISprite>().spriteName.Replace("library_view_leaf_", "")));
			Assert.Equal(new[] { "Junho Lee", "Sora Park" }, Find("ReviewGrid").GetComponentsInChildren<UILabel>().Where(l => l.name == "txt_member_name").Select(l => l.text));
			Assert.Equal("Say each sentence out loud twice.", Label("txt_tip"));
			Click("btn_tip_next");
			Assert.Equal("Finish the words of a chapter before its sentences.", Label("txt_tip"));
			Click("btn_book_detail");
			Assert.Equal("Words and sentences for every day, from breakfast to bedtime.", Label("BookDetailWindow/txt_goods_intro"));
			Click("btn_book_detail_close");
			Assert.Null(Find("BookDetailWindow"));
			// Closing the detail window also turns off the gray layer's collider, so clicks reach
			// the page again.
			Assert.False(Find("bookDetailGrayLayer").collider.enabled);
			Click("btn_book_pdf");
			Click("btn_book_ebook");
			Assert.Equal(new[] { "http://www.learning-service.example/content/P000001320/book.pdf", "http://www.learning-site.example/ebook/P000001320" }, opened);

			Click("btn_book_list");
			RunUntilScene("ChapterList");
			// The chapter list loads its title after the scene changes, so the wait covers both
			// the title and the tp4003 request.
			RunUntil(() => Label("txt_Study_Title") == "Everyday English 1" && Jobs().Contains("tp4003"), "the chapter list");
			Assert.Equal("P000001320", Last("tp4003")["goods_code"]);
		}

		[Fact]
		public void AReviewsGradeIsSentAndCountsInTheRating()
		{
			OpenBook("P000001320");
			Click("btn_review_write");
			// One step lets the write window set its starting value of 2.5.
			Engine.Step();
			Assert.Equal("2.5", Label("txt_rating_value"));
			GamePlayer.Drag(Find("TP300_RatingBar_Write"), new Vector2(-30, 0));
			// Dragging the rating bar 30 units left sets it to 1.0.
			Assert.Equal("1.0", Label("txt_rating_value"));
			Click("btn_reviewwrite");
			RunUntil(() => Label("txt_review_count") == "3", "the new review");
			Assert.Equal("1.0", Last("tp3032")["grade"]);
			// The new review is sent as grade 1.0 and lowers the shown grade from 4.3 to 3.2.
			Assert.Equal("3.2", Label("txt_grade"));
			Assert.Null(Find("ReviewWriteWindow"));
		}

		[Fact]
		public void TheDownloadPutsTheBooksSoundsWhereTheStudiesPlayThem()
		{
			OpenBook("P000000606");
			Click("btn_download");
			RunUntil(() => Find("TP300_ProgressbarController(Clone)") != null, "the progress bar");
			Assert.Equal("First Words", Label("txt_book_name"));
			RunUntil(() => Find("TP300_ProgressbarController(Clone)") == null, "the download");
			string book = Consts.contentsRootPath + "P000000606" + Path.DirectorySeparatorChar;
			Assert.True(File.Exists(book + "S06060101.mp3"));
			Assert.True(File.Exists(book + "S06060101.png"));
			float length = 0;
			// Length is read once the player reports the file open, and a length above zero shows
			// that the downloaded sound can be played.
			System.EventHandler opened = (s, e) => length = MP3Player.Length;
			MP3Player.OnOpenFinished += opened;
			MP3Player.Open(book + "S06060602.mp3");
			RunUntil(() => length > 0, "the sound");
			// The handler is removed so that it does not stay attached after the test.
			MP3Player.OnOpenFinished -= opened;
		}

		[Fact]
		public void AVideoBookJoinsTheMembersBooksAndOpensItsVideos()
		{
			OpenFromMain("LibraryBtn", "Library");
			Click("btn_category");
			RunUntil(() => Find("BookGrid/P000002001") != null, "the video book");
			// A video book goes straight to its chapter list, with no detail page in between.
			Click("BookGrid/P000002001");
			RunUntilScene("ChapterList");
			// Opening it sends tp3031, which adds the book to the member's list, as the Library
			// shows on return.
			RunUntil(() => Jobs().Contains("tp3031"), "the book added");
			Assert.Equal("P000002001", Last("tp3031")["goods_code"]);
			RunUntil(() => Find("TP406_ScrollPanel_Chapter_Mov_Grid_Other/C000200102") != null, "the videos");
			// Only some of the book's videos are listed: C000200103 is not.
			Assert.Null(Find("C000200103"));
			Click("TP_Common_btn_close_screen");
			RunUntilScene("Library");
			ShowsBooks("Everyday English 1", "First Words", "Story Time Videos");
		}

		[Fact]
		public void ALockedBookAsksForPaymentInsteadOfOpening()
		{
			OpenFromMain("LibraryBtn", "Library");
			Click("btn_category");
			ShowsBooks("Everyday English 1", "First Words", "Speaking Starter", "Story Time Videos");
			Click("btn_next_page");
			ShowsBooks("Business English");
			// A locked row shows the sprite enable_false_sprite.
			Assert.True(Find("P000003001/enable_false_sprite").GetComponent<UISprite>().enabled);
			Click("P000003001");
			RunUntil(() => Find("SelectMsgLabel") != null, "the payment prompt");
			Assert.Equal(Localization.Localize("MAIN_GUEST_MSG_FREE_PASS_BUY"), Label("SelectMsgLabel"));
			Assert.Null(Find("TP300_UIRootDetail(Clone)"));
			// The prompt replaces the detail: no tp3030 is sent and no detail root is made.
			Assert.DoesNotContain("tp3030", Jobs());
		}

		[Fact]
		public void AGuestIsAskedToPayForSearchEditFiltersAndThePdf()
		{
			StartAtLogin();
			Click("btn_guest");
			RunUntilScene("Main");
			Click("LibraryBtn");
			RunUntilScene("Library");
			foreach (string button in new[] { "btn_search", "btn_edit", "goods_level" })
			{
				Click(button);
				RunUntil(() => Find("SelectMsgLabel") != null, "the payment prompt of " + button);
				// Cancel closes the prompt, and the one-second run lets it go before the next
				// button is clicked.
				Click("Cancel");
				Engine.Run(1f);
			}
			// No button's action went through: no menu opened and edit mode was not entered.
			Assert.Null(Find("MenuListRadioPrefab(Clone)"));
			Assert.NotNull(Find("btn_edit"));
			Click("btn_category");
			RunUntil(() => Find("BookGrid/P000001320") != null, "every book");
			Click("BookGrid/P000001320");
			RunUntil(() => Find("txt_goods_name") != null && Label("txt_goods_name") != string.Empty, "the book detail");
			Click("btn_book_pdf");
			RunUntil(() => Find("SelectMsgLabel") != null, "the payment prompt of the PDF");
		}
	}
}

using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Library screen from the Main menu: the member's own books, and back.</summary>
	public class LibrarySceneTests : GameTest
	{
		[Fact]
		public void TheLibraryShowsTheMembersBooksAndClosesToMain()
		{
			OpenFromMain("LibraryBtn", "Library");
			RunUntil(() => Find("BookGrid/P000000606") != null, "the book rows");
			Assert.Equal("Everyday English 1", Label("BookGrid/P000001320/Label"));
			Assert.Equal("First Words", Label("BookGrid/P000000606/Label"));
			Assert.Equal(2, Find("BookGrid").transform.childCount);
			lock (GamePlayer.Servers.Job.Received)
				Assert.Equal("Y", GamePlayer.Servers.Job.Received.Last(r => r.Key == "tp3020").Value["my_yn"]);
			Click("btn_close");
			RunUntilScene("Main");
		}
	}
}

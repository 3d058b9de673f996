using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The MyFriendList screen, from the Main menu.</summary>
	public class MyFriendListSceneTests : GameTest
	{
		[Fact]
		public void TheFriendScreenListsTheMembersFriendsAndClosesToMain()
		{
			OpenFromMain("FriendBtn", "MyFriendList");
			RunUntil(() => Find("fItem") != null, "the friend rows");
			string[] rows = GameObject.FindGameObjectsWithTag("FriendItem").Select(row => row.transform.Find("MsgBtn/Label").GetComponent<UILabel>().text
				+ " " + row.transform.Find("UserGroup/NameLabel").GetComponent<UILabel>().text).ToArray();
			Assert.Equal(new[] { "0 (student2) - Junho Lee", "1 (teacher1) - Sora Park" }, rows);
			Click("CloseBtn");
			RunUntilScene("Main");
		}
	}
}

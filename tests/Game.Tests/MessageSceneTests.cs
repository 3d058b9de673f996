using Xunit;

namespace Game.Tests
{
	/// <summary>The Message screen, from the Main menu.</summary>
	public class MessageSceneTests : GameTest
	{
		[Fact]
		public void TheMessageScreenOpensOnTheNoticesAndClosesToMain()
		{
			OpenFromMain("MessageBtn", "Message");
			RunUntil(() => Find("0/Title") != null, "the first notice");
			Assert.Equal("Spring reading contest", Label("0/Title"));
			Assert.Equal("2026.03.02", Label("0/Date"));
			Assert.Equal("새 학기 교재 안내", Label("1/Title"));
			Click("CloseBtn");
			RunUntilScene("Main");
		}
	}
}

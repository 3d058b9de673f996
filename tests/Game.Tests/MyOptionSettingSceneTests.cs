using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>My page and options from the Main menu: the options tab with what the login answer gave.</summary>
	public class MyOptionSettingSceneTests : GameTest
	{
		[Fact]
		public void TheOptionsTabShowsTheCompanyPhoneAndTheBattleInvitationChoice()
		{
			OpenFromMain("OptionBtn", "MyOptionSetting");
			Engine.Step();
			Assert.Equal("02-000-0000", Label("CompanyPhone"));
			Assert.Equal("English", Label("ProgramLabel"));
			Assert.NotNull(Find("BattleInvationBtnOn/Background"));
			Assert.Null(Find("BattleInvationBtnOff/Background"));
			Click("btn_exit");
			RunUntilScene("Main");
		}
	}
}

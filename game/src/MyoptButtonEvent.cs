/*
 * Routes a settings-screen button click to a handler by message name.
 */
using System;


using UnityEngine;


public class MyoptButtonEvent : MonoBehaviour
{
	public string targetName;
	
	/// <summary>
	/// Plays the click sound first, so it sounds even when nothing handles the click. Then it finds
	/// the object tagged "MyoptSetting" and sends it the method name mapped from targetName; these
	/// names match private methods of btnMySettingEvent, which SendMessage reaches by name whatever
	/// their access. An unmatched targetName or a missing tagged object sends nothing.
	/// </summary>
	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		GameObject golocal = GameObject.FindGameObjectWithTag("MyoptSetting");
		
		if(golocal != null)
		{
			if("btn_logout".Equals(targetName))
			{
				golocal.SendMessage("LogoutProc");
			}
			else if("btn_exit".Equals(targetName))
			{
				golocal.SendMessage("ExitProc");
			}
			else if("btn_cardcount".Equals(targetName))
			{
				golocal.SendMessage("CardProc");
			}
			else if("btn_mybookcount".Equals(targetName))
			{
				golocal.SendMessage("MyBookProc");
			}
			else if("btn_friendcount".Equals(targetName))
			{
				golocal.SendMessage("FriendProc");
			}
			else if("btn_battlecount".Equals(targetName))
			{
				golocal.SendMessage("BattleProc");
			}
			else if("btn_mycard".Equals(targetName))
			{
				golocal.SendMessage("MyCardListProc");
			}
			else if("btn_todaymessage".Equals(targetName))
			{
				golocal.SendMessage("TodayMessageProc");
			}
			else if("btn_profile".Equals(targetName))
			{
				golocal.SendMessage("ProfilePhotoChange");
			}
			else if("btn_homepage".Equals(targetName))
			{
				golocal.SendMessage("HomepageLink");
			}
			else if("MY_BTN".Equals(targetName))
			{
				golocal.SendMessage("MyMode");
			}
			else if("OPT_BTN".Equals(targetName))
			{
				golocal.SendMessage("OptionMode");
			}
		}
	}
	
}

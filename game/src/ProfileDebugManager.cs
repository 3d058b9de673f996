/*
 * IMGUI test for the profile popup. Awake fills a Hashtable with sample user fields, mixing string
 * and int values. The button passes that table to ProfilePopupManager.AlertWindow along with the
 * controller prefab and the close-button and background sprite paths. OKPressed and CancelPressed
 * are empty.
 */
using UnityEngine;
using System.Collections;

public class ProfileDebugManager : MonoBehaviour
{
	public bool debug = true;

	Hashtable userInfo = new Hashtable();
	
	private void Awake()
	{
		// Hashtable.Add throws on a duplicate key, so every key here must stay distinct.
		userInfo.Add("userName",         "HongGilDong");
		userInfo.Add("userNation",       "korea");
		userInfo.Add("userAcademy",      "Duckso Highest");
		userInfo.Add("userType",         "T.");
		userInfo.Add("userId",           "Hong");
		userInfo.Add("userLevel",        30);
		userInfo.Add("userMessage",      "Good Morning!");
		userInfo.Add("userRanking",      254);
		userInfo.Add("userBattleScore",  "5 Win(323)");
		userInfo.Add("userPhotoUrl",     string.Empty);
	}
	
	private void OnGUI()
	{
		if(GUI.Button(new Rect(50,50,100,50), "Profile Window")){
			ProfilePopupManager.AlertWindow(ProfilePopupManager.Hash(
				"Controller_Name", "Prefabs/ProfileWindowController",
				"UserInfo", userInfo,
				"Sprite_Cancle", "Profile/btn_popup_close",
				"Sprite_BG", "Profile/img_popup_type05"
			));
		}
	}

	private void OKPressed()
	{
	}

	private void CancelPressed()
	{
	}
}

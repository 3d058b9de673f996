/*
 * Turns a filter menu click into messages to the ShopDetail object. After the click sound it finds
 * ShopDetail by name, sends HideMenu first and then the message matched to targetName. An
 * unmatched name or a missing ShopDetail leaves only the sound.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;


public class ItemMenuClickEventReceiver : MonoBehaviour {

	public	string targetName;
	void OnClick () 	
	{					
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);

		// Message names do not mirror button names: Check_GRAM sends SENTENCE, Check_SP sends LS
		// and Check_V2 sends SPEEDVOCA. A new filter needs its own branch pairing the two.
		if("Check_ALL".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("ALL");
			}
			
		}else if("Check_VO".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("VO");
			}
		}else if("Check_GRAM".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("SENTENCE");
			}
		}else if("Check_SP".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("LS");
			}
		}else if("Check_LI".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("LISTEN");
			}
		} else if("Check_DIC".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("DICTATION");
			}
		} else if("Check_V2".Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if (shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
				shopDetail.SendMessage("SPEEDVOCA");
			}
		}
	}
}

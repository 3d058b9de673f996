/*
 * Routes a shop button's click by its targetName after playing the click sound. Most names send
 * one message to the ShopDetail object found by name and do nothing if it is absent. ITEM_TOP_BTN
 * messages ShopDetail only for a "normal" LOGIN_TYPE and otherwise opens the payment select
 * window. ITEM_MY_BTN spawns an ItemDetail before messaging, and CLOSE_BTN loads the main scene
 * through SceneManager.
 */
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class ShopDetailClickEventReceiver : MonoBehaviour {

	
	/// <summary>
	/// Set for each button. It must equal one of the constants below exactly, case included, or the
	/// click only plays the sound.
	/// </summary>
	public	string targetName;
	
	private static string CARD_TOP_BTN 		= "CARD_TOP_BTN";
	private static string ITEM_TOP_BTN 		= "ITEM_TOP_BTN";
	private static string MY_CARD_BTN  		= "MY_CARD_BTN";
	private static string CARD_SHOP_BTN   	= "CARD_SHOP_BTN";
	private static string COLLECTION_BTN   	= "COLLECTION_BTN";
	
	private static string SHOP_CARD_BTN   	= "SHOP_CARD_BTN";	
	private static string ITEM_MY_BTN		= "ITEM_MY_BTN";
	private static string CLOSE_BTN			= "CLOSE_BTN";
	
	private static string ITEM_SELECT_BTN	= "ITEM_SELECT_BTN";
	private static string ITEM_SELECT_HIDE_BTN	= "ITEM_SELECT_HIDE_BTN";
	
		
	void OnClick () 	
	{					
		SoundManager.PlaySound (Sound.EFF_BTN_CLK);
		
		// An unset key gives an empty string, which does not equal "normal" and so leads to the
		// payment window.
		string loginType = PlayerPrefs.GetString ("LOGIN_TYPE");
		
		if(CARD_TOP_BTN.Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				shopDetail.SendMessage("LoadCard");
			}
		}else if(ITEM_TOP_BTN.Equals(targetName))
		{
			if("normal".Equals(loginType)){
				GameObject shopDetail = GameObject.Find("ShopDetail");				
				if(shopDetail != null)
				{
					shopDetail.SendMessage("LoadItem");
				}
			}else{
				PopupManager.SelectWindowWithPayment(true);		
			}
		}else if(MY_CARD_BTN.Equals(targetName))
		{	
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				shopDetail.SendMessage("ShowMyCard");
			}
		}else if(CARD_SHOP_BTN.Equals(targetName))
		{			
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				shopDetail.SendMessage("ShowCardShop");
			}
		} else if(COLLECTION_BTN.Equals(targetName))
		{			
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				shopDetail.SendMessage("OpenCollection");
			}
		}
		else if(SHOP_CARD_BTN.Equals(targetName))
		{				
			
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				// The button object itself is the argument; ShopCardUIGridInitialization names
				// card buttons by their index.
				shopDetail.SendMessage("CheckPointToBuy", base.gameObject);
			}
		}else if(ITEM_MY_BTN.Equals(targetName))
		{	
			// A visible Lock sibling blocks opening details. FindChild returns null when no Lock
			// exists, so the result is checked before its gameObject is read.
			Transform lockTransform = base.gameObject.transform.parent.FindChild ("Lock");
			GameObject objLock = lockTransform != null ? lockTransform.gameObject : null;
			if (objLock != null && objLock.activeSelf) {
				return;
			}
			
			// The detail is created before ShopDetail is looked up, so it exists under the name
			// ItemDetail even when no message is sent.
			GameObject item = ((GameObject)Instantiate(Resources.Load("Prefabs/ItemDetail")));
			item.name = "ItemDetail";
			
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				shopDetail.SendMessage("sendItemIndexToItemDetail", base.gameObject);
			}			
		} else if(CLOSE_BTN.Equals(targetName))
		{
			// When getInstance returns null, the close button does nothing beyond the sound.
			if (SceneManager.getInstance () != null) {
				SceneManager.getInstance().LoadScene (Scene.SC_MAIN.Attribute (), true);
			}				
		} else if(ITEM_SELECT_BTN.Equals(targetName))
		{			
			GameObject shopDetail = GameObject.Find("ShopDetail");				
			if(shopDetail != null)
			{
				// ShowMenu and HideMenu are the only messages sent here without anything else; the
				// filter receiver also sends HideMenu before its filter.
				shopDetail.SendMessage("ShowMenu");
			}
		} else if(ITEM_SELECT_HIDE_BTN.Equals(targetName))
		{
			GameObject shopDetail = GameObject.Find("ShopDetail");
			if(shopDetail != null)
			{
				shopDetail.SendMessage("HideMenu");
			}
		}
	}
}

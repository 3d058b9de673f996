/*
 * Shows one shop item's details and runs its purchase. Start takes the item Hashtable from
 * ValueManager and fills the labels, texture, price and feature grid. A buy click calls
 * CheckPointToBuyItem, which either shows an alert or opens a confirm window. The window's OK
 * sends the message "OK" back to this object, and OK starts the BuyItem coroutine. That coroutine
 * calls the server, updates the owned-count badge on success and asks ShopDetail to reload the
 * user info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShopItemDetailController : MonoBehaviour  
{
	public UILabel 				itemName;
	public UILabel 				item_count_label;  
	public GameObject 			number;
	public UITexture 			itemTexture;
	public GameObject			countBG;

	// Grid Instance
	private UIGrid _grid;
	
	// HashTable 
	private Hashtable 			ht;

	/// <summary>
	/// Kept as a field, so if ValueManager is missing at buy time the value from an earlier check
	/// is reused.
	/// </summary>
	private string 				memberPoints;
	
	/// <summary>
	/// Owned count shown in the badge. setData sets it and each successful purchase raises it by
	/// one.
	/// </summary>
	private int 				item_count;	
  
    void Start ()
    {	      					
		_grid = GameObject.Find("DetailGrid").GetComponent<UIGrid>();

		if(ValueManager.getInstance != null)
		{
			ht = ValueManager.getInstance.shopHashValues;
		}

		// ht stays null when ValueManager is missing, and the screen then keeps its prefab
		// defaults.
		if(ht != null)
		{			
			setData(ht);
		}
    }
	
	private void setData(Hashtable hash)
	{
		if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
		{
			itemName.text = hash.getObject("item_name", string.Empty).ToString().ConvertToArabic();
		}
		else
		{
			itemName.text = hash.getObject("item_name", string.Empty).ToString();
		}

		// Example: "3" shows the badge with 3. Zero or a missing key leaves countBG in its prefab
		// state, so a later purchase is what turns it on.
		item_count = int.Parse(hash.getObject("item_count", "0").ToString());
		if (item_count > 0)
		{
			countBG.SetActive(true);
			item_count_label.text = item_count.ToString();
		}

		// The same Hashtable goes to every child listener, and each reads the keys it needs.
		number.BroadcastMessage("LoadNumberWithComma", hash);
		
		itemTexture.BroadcastMessage("LoadTextureFromFileOrWWW", hash);

		// The grid builds one row for each feature flag in the hash, see
		// ShopItemDetailUIGridInitialization.
		_grid.SendMessage("SetDataForItems", hash);
	}

    void CheckPointToBuyItem()
    {
		if(ValueManager.getInstance != null)
		{
			memberPoints = ValueManager.getInstance.memberPointValues;
		}
	
		// Example: "1500" gives 1500 and opens the confirm window. "" or "0" gives 0 and shows the
		// not-enough-points alert. A null memberPoints skips both branches, so nothing is shown.
		int mMemberPoints = !string.IsNullOrEmpty(memberPoints) ? int.Parse(memberPoints) : 0;

        string result = string.Empty;

        if (memberPoints != null)
        {
            if (memberPoints.Equals(string.Empty) || mMemberPoints == 0)
            {
                SoundManager.PlaySound(Sound.EFF_ERR);
                result = Localization.Localize("SHOP_POPUP_DEF_NOT_ENOUGH_POINTS");
                this.showAlert(result);
            }

            // A negative value fails both checks, so nothing is shown.
            if (mMemberPoints > 0)
            {
                // "OK" is the name of the method the window messages on confirm. Renaming OK
                // requires changing this string.
                this.showSelectWindow(Localization.Localize("SHOP_POPUP_DEF_BUY_ITEM"), "OK");
            } 
        }
    }
	
	private IEnumerator BuyItem()
	{
		StartIndicator();
		
        string result_message   = string.Empty;
        string result_code      = string.Empty;
		
		// ht was set in Start. The server identifies the item by this value.
		string item_seq         = ht.getObject("item_seq", string.Empty).ToString();
		
		Hashtable args    = new Hashtable();
		args.Add("item_seq", item_seq);

		WWW www             = WWWFactory.create("tp1112", args);

		WWWRetry retry      = new WWWRetry(www, "tp1112", args);

		yield return StartCoroutine(WWWFactory.isResult(retry));

		www                = retry.WWW;
		
		if (string.IsNullOrEmpty(www.error))
		{
			Hashtable ht_output	= JSonUtils.JSONStringToHashtable(www.text);

			result_message			= ht_output.getObject("result_message", string.Empty).ToString();
			result_code				= ht_output.getObject("result_code", string.Empty).ToString();
			
			// Waits for the indicator to close before the result sound and popup, so the two do
			// not overlap.
			yield return StartCoroutine("DismissIndicator");
			
			// "0000" is the only code treated as success. Any other code shows the server's own
			// message.
			if (result_code.Equals("0000"))
			{
				SoundManager.PlaySound(Sound.EFF_SHP_CASH);

				item_count++;
				
                // Example: a count of 0 at open leaves the badge hidden. After the first purchase
                // the count is 1 and the badge appears.
                if (item_count > 0)
                {
                    countBG.SetActive(true);
                    item_count_label.text = item_count.ToString();
                }

				GameObject ShopDetail = GameObject.Find("ShopDetail");
				if(ShopDetail != null)
				{
					// Asks the shop screen to refresh user data after the purchase, using the
					// request name "tp1090".
					ShopDetail.SendMessage("LoadUserInfo", "tp1090");
				}
			}
			else
			{
				SoundManager.PlaySound(Sound.EFF_ERR);
				
				showAlert(result_message);
			}
		}
		else
		{
			yield return StartCoroutine("DismissIndicator");
			
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
	}

	private void OK()
	{
		StartCoroutine("BuyItem");
	}
	
	/// <summary>
	/// Target of the "Event_Cancel_Message" set below, so it must keep this name even though it
	/// does nothing.
	/// </summary>
	private void cancel()
	{

	}
	
	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	private IEnumerator DismissIndicator()
	{
		// The half-second delay keeps the indicator visible for at least that long after a reply.
		yield return new WaitForSeconds(0.5f);
		
		LoadingManager.IndicatorStop();
	}
	
	private void showAlert(string msg)
	{	
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name",	"Prefabs/AlertWindowController",
			"Set_Label",		msg
		));
	}
	
	private void showSelectWindow(string msg, string delegateMsg)
	{	
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name",			"Prefabs/SelectWindowController"

			, "Event_OK_Target",		gameObject
			, "Event_OK_Message",		delegateMsg
			
			, "Event_Cancel_Target",	gameObject
			, "Event_Cancel_Message",	"cancel"
			
			, "Set_Label",				msg
		));
	}
	
	private void showLocalizeSelectWindow(string msg, string delegateMsg, string replaceMsg)
	{	
		PopupManager.SelectWindow(PopupManager.Hash(
			"Controller_Name",			"Prefabs/SelectWindowController"

			, "Event_OK_Target",		gameObject
			, "Event_OK_Message",		delegateMsg
			
			, "Event_Cancel_Target",	gameObject
			, "Event_Cancel_Message",	"cancel"
			
            , "Replace_Label",			replaceMsg
			, "Set_Label",				msg
		));
	}

	
	private void DestroyRoot()
	{
		Destroy(gameObject);
	}
}

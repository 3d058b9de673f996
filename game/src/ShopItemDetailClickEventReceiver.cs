/*
 * Forwards the detail popup's close and buy clicks to the object named "ItemDetail" as messages.
 * "DestroyRoot" and "CheckPointToBuyItem" are methods that ShopItemDetailController defines. If no
 * object with that name exists, the click only plays the sound.
 */
using UnityEngine;

public class ShopItemDetailClickEventReceiver : MonoBehaviour 
{
	public string targetName;
	
	private static string ITEM_CLOSE_BTN 	= "ITEM_CLOSE_BTN";
	private static string ITEM_BUY_BTN 		= "ITEM_BUY_BTN";
	
    void OnClick()
	{
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if (ITEM_CLOSE_BTN.Equals(targetName))
		{
			GameObject tempObject = GameObject.Find("ItemDetail");
			if(tempObject != null)
			{
				tempObject.SendMessage("DestroyRoot");
			}
		}
        else if (ITEM_BUY_BTN.Equals(targetName))
		{
			GameObject tempObject = GameObject.Find("ItemDetail");
			if(tempObject != null)
			{
				tempObject.SendMessage("CheckPointToBuyItem");
			}
		}
    }
}

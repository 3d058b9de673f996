/*
 * Routes clicks on the shop gateway buttons to a scene change or a popup. Each instance is told
 * which button it is through the targetName field, and OnClick compares that against five fixed
 * names. Card buttons record "card" in ValueManager and open the shop main scene. Item buttons do
 * the same with "item", but only when the stored login type is not "free"; otherwise they open the
 * payment popup. The close button goes back to the main scene.
 */
using UnityEngine;

public class ShopGatewayClickEventReceiver : MonoBehaviour 
{
	/// <summary>
	/// Set per button object; it must equal one of the five names below exactly, or a click only
	/// plays the click sound.
	/// </summary>
	public string targetName;
	
	private static string CARD_TOP_BTN 		= "CARD_TOP_BTN";
	private static string ITEM_TOP_BTN 		= "ITEM_TOP_BTN";
	private static string CARD_BTN 			= "CARD_BTN";
	private static string ITEM_BTN 			= "ITEM_BTN";
	private static string CLOSE_BTN 		= "CLOSE_BTN";	
	
    /// <summary>
    /// Called by name as a message, so no caller appears in code. The sound plays before any
    /// branch, so it plays even when targetName matches nothing.
    /// </summary>
    void OnClick()
	{
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        // PlayerPrefs.GetString returns an empty string for a missing key, so a player with no
        // stored login type is treated as non-free and goes straight to the item shop.
        string membertype = PlayerPrefs.GetString("LOGIN_TYPE");

        if(CARD_TOP_BTN.Equals(targetName))
        {
			if(ValueManager.getInstance != null)
			{
	            // strValues is read after the scene loads to pick the shop tab, so it must be set
	            // before LoadScene is called.
	            ValueManager.getInstance.strValues = "card";
			}
            if(SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
			}
        }
        else if(ITEM_TOP_BTN.Equals(targetName))
        {
            // Only the exact value "free" is blocked, so "Free" or any other value goes to the
            // shop.
            if (membertype.Equals("free"))
            {
                PopupManager.SelectWindowWithPayment(true);
            }
            else
            {
                if(ValueManager.getInstance != null)
                {
                    ValueManager.getInstance.strValues = "item";
                }
                if(SceneManager.getInstance() != null)
                {
                    SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
                }
            }
        }
        else if(CARD_BTN.Equals(targetName))
		{
			if(ValueManager.getInstance != null)
			{
	            ValueManager.getInstance.strValues = "card";
			}
            if(SceneManager.getInstance() != null)
			{
				SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
			}
		}
        else if (ITEM_BTN.Equals(targetName))
		{
            if (membertype.Equals("free"))
            {
                PopupManager.SelectWindowWithPayment(true);
            }
            else
            {
                if(ValueManager.getInstance != null)
                {
                    ValueManager.getInstance.strValues = "item";
                }
                if(SceneManager.getInstance() != null)
                {
                    SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
                }
            }
		}
        else if (CLOSE_BTN.Equals(targetName))
        {
            if(SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
            }
        }
    }	
}

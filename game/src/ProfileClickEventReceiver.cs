/*
 * Plays the click sound, then tells the root object to dismiss its window when the button is one
 * of the three profile buttons; any other targetName only plays the sound.
 */
using UnityEngine;

public class ProfileClickEventReceiver : MonoBehaviour {
	public string targetName;	
	
	void OnClick()
	{				
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
	
		Transform root = this.transform.root;
		
		// All three recognised buttons currently do the same thing, sending DismissAlertWindow to
		// the root.
		if ("ProfileWindow_Cancle_Button".Equals(targetName))
		{
			if ( root != null )
			{			
				root.SendMessage("DismissAlertWindow");
			}
		}
		else if("ProfileWindow_VS_Button".Equals(targetName))
		{
			if ( root != null )
			{	
				root.SendMessage("DismissAlertWindow");
			}
		}
		else if("ProfileWindow_Message_Button".Equals(targetName)){
			if ( root != null )
			{	
				root.SendMessage("DismissAlertWindow");
			}
		}
	}
}

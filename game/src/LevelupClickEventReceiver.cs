/*
 * Plays the click sound; OK_BTN sends destroyRoot to an object tagged LevelUp if one exists.
 */
using UnityEngine;

public class LevelupClickEventReceiver : MonoBehaviour {

	public string targetName;

	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		if(targetName.Equals("OK_BTN"))
		{
			GameObject obj = GameObject.FindGameObjectWithTag("LevelUp");
			if(obj != null){
				obj.SendMessage("destroyRoot");
			}
		}
		else if (targetName.Equals("FACEBOOK_BTN"))
		{

		}
		else if (targetName.Equals("TWITTER_BTN"))
		{
		}
	}
}

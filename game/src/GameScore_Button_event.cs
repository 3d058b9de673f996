/*
 * Plays the button click sound, then sends rootObj one of four event messages chosen by
 * targetName. Any other name only plays the sound.
 */
using UnityEngine;

public class GameScore_Button_event : MonoBehaviour {

	public string targetName; 
	public GameObject rootObj;
	
	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if ("OkBtn".Equals(targetName))
		{
			rootObj.SendMessage("OkButtonEvent");
		}
		else if ("ListBtn".Equals(targetName))
		{
			rootObj.SendMessage("ListButtonEvent");
		}
		else if ("MissionBtn".Equals(targetName))
		{
			rootObj.SendMessage("MissionButtonEvent");
		}
		else if ("RetryBtn".Equals(targetName))
		{
			rootObj.SendMessage("RetryButtonEvent");
		}
	
	}
}

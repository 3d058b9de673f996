/*
 * Plays a click sound and passes tutorial intro and main-message button presses to SentenceMK_LM,
 * picking the handler by targetName; an unmatched name or a missing object does nothing.
 */
using UnityEngine;

public class Sentence_LM_Tuto_ButtonEvent : MonoBehaviour {
	public string targetName;


	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		GameObject obj = GameObject.Find("SentenceMK_LM");
		if(obj != null)
		{
			if("Ment_Next".Equals(targetName))
			{
				obj.SendMessage("MentNextButton");
			}
			else if("Ment_Skip".Equals(targetName))
			{
				obj.SendMessage("MentSkipButton");
			}
			else if("MainMent_Next".Equals(targetName))
			{
				obj.SendMessage("MainMentNext");
			}
		}
	}
}

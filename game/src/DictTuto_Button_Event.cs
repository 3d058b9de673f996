/*
 * Plays a click sound and, when an object tagged Dictation_Tutorial exists, sends it one tutorial
 * step message chosen by targetName.
 */
using System;
using UnityEngine;

public class DictTuto_Button_Event : MonoBehaviour
{
    public string targetName;

    private void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject tutoInstance = GameObject.FindGameObjectWithTag("Dictation_Tutorial");
        if (tutoInstance != null)
        {
            // Any other targetName sends nothing, and only the click sound plays.
            if ("Ment_Next".Equals(targetName))
                tutoInstance.SendMessage("MentNextButton");
            else if ("Ment_Skip".Equals(targetName))
                tutoInstance.SendMessage("MentSkipButton");
            else if ("MainMent_Next".Equals(targetName))
                tutoInstance.SendMessage("MainMentNext");
        }
    }
}

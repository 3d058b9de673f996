/*
 * Handles a click on a listening-tutorial button by playing the click sound and then acting on
 * KeyName through the ListeningTutoManager on the "Root" object. "Next" and "InCorrect" advance
 * the tutorial step, "Skip" records the tutorial as played, and any other key returns to the
 * listening scene. If "Root" is not found, only the sound plays.
 */
using System;
using UnityEngine;

public class ListeningTutoButtonEvent : MonoBehaviour
{
    public string KeyName;
    
    
    
    void OnClick()
	{
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

	    var rootObject = GameObject.Find("Root");


	    if (rootObject != null)
	    {

            if ("Next".Equals(KeyName))
            {
                // The step name passed on is that of the button's great-grandparent object, so the
                // button must sit three levels below its step object.
                rootObject.GetComponent<ListeningTutoManager>()
                    .OnStepController(gameObject.transform.parent.transform.parent.transform.parent.gameObject.name);
            }
            else if ("InCorrect".Equals(KeyName))
            {
                rootObject.GetComponent<ListeningTutoManager>()
                   .SetPcModeKeyboardActiveSetting(true);

                rootObject.GetComponent<ListeningTutoManager>()
                    .OnStepController(gameObject.transform.parent.transform.parent.transform.parent.gameObject.name);
            }

            else if ("Skip".Equals(KeyName))
            {
                // Only "Skip" stores the played flag; the default branch below loads the same
                // scene without setting it.
                PlayerPrefs.SetString("LISTENING_BASIC_TUTORIAL_PLAYED", "Y");

                if (SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute());
            }
            else
            {
                if (SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute());
            }
	    }
	}
}

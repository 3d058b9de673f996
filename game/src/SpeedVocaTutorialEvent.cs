/*
 * Tutorial button: a click plays the click sound and, if SpeedVocaRoot exists, passes KeyName to
 * its SpeedVocaTutorial step handler.
 */
using UnityEngine;

public class SpeedVocaTutorialEvent : MonoBehaviour
{
    public string KeyName;

    private void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        GameObject root = GameObject.Find("SpeedVocaRoot");
        if (root != null)
        {
            root.GetComponent<SpeedVocaTutorial>().OnTutorialStep(KeyName);
        }
    }
}

/*
 * Positions the first tutorial message box using the camera from the root's
 * SpeedVocaScreenSetting. It finds its parts by name under the Ment child and then pulses the Next
 * button's color in a loop.
 */
using UnityEngine;
using System.Collections;

public class SpeedVocaTutorialMent01 : MonoBehaviour
{
    private void Start()
    {
        // Requires SpeedVocaRoot and the named Ment children to exist, since each lookup result is
        // used without a null check.
        Camera OthoroCamera = GameObject.Find("SpeedVocaRoot").GetComponent<SpeedVocaScreenSetting>().MainCamera;
        GameObject MentBG = transform.FindChild("Ment").transform.FindChild("MentBG").gameObject;
        GameObject MentCharactor = transform.FindChild("Ment").transform.FindChild("MentCharacter").gameObject;
        GameObject BtnNext = transform.FindChild("Ment").transform.FindChild("Next").gameObject;
        GameObject MentLabel = transform.FindChild("Ment").transform.FindChild("Mentlabel").gameObject;

        // The margin is 20 on each side: with w = orthographicSize × Screen.width = 1000, the box
        // starts at x -480 and is 960 wide.
        MentBG.transform.localPosition = new Vector3(-OthoroCamera.orthographicSize * Screen.width / 2f + 20f, 90f, 1f);
        MentBG.transform.localScale = new Vector3(OthoroCamera.orthographicSize * Screen.width - 40f, 180f, 0f);

        MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, 128f, 0f);

        // Next sits 106 inside the box's right edge at the box's height, and z -3 puts it in front
        // of the box.
        BtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.transform.localScale.x - 106, MentBG.transform.localPosition.y, -3);

        // The label's y is half the box height plus 50, which is 140 for the fixed height of 180.
        MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.transform.localScale.x + 20f, MentBG.transform.localScale.y / 2f + 50, 0f);

        // Text width leaves room for the character's width plus 180 (a 50 gap and 130 for the
        // button).
        MentLabel.GetComponent<UILabel>().lineWidth = (int)(MentBG.transform.localScale.x - MentCharactor.transform.localScale.x - 50-130);


        StartCoroutine(EffectButton());
    }


    private IEnumerator EffectButton()
    {
        GameObject next = transform.FindChild("Ment").transform.FindChild("Next").gameObject;

        while (true)
        {
            TweenColor.Begin(next, 0.4f, Color.magenta);

            yield return new WaitForSeconds(0.4f);

            TweenColor.Begin(next, 0.4f, Color.white);

            yield return new WaitForSeconds(0.4f);
        }
    }
}

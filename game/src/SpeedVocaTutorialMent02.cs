/*
 * Positions the second tutorial message box, which has no character image, from the root camera's
 * orthographic size times the screen width, then pulses the Next button.
 */
using UnityEngine;
using System.Collections;

public class SpeedVocaTutorialMent02 : MonoBehaviour
{

    private void Start()
    {
        Camera OthoroCamera = GameObject.Find("SpeedVocaRoot").GetComponent<SpeedVocaScreenSetting>().MainCamera;
        GameObject MentBG = transform.FindChild("Ment").transform.FindChild("MentBG").gameObject;
        GameObject BtnNext = transform.FindChild("Ment").transform.FindChild("Next").gameObject;
        GameObject MentLabel = transform.FindChild("Ment").transform.FindChild("Mentlabel").gameObject;

        // Uses the same 20 margin per side as the first message; the box sits at z -2, with Next
        // at -2.5 and the label at -5 stacked in front.
        MentBG.transform.localPosition = new Vector3(-OthoroCamera.orthographicSize * Screen.width / 2f + 20f, 90f, -2f);
        MentBG.transform.localScale = new Vector3(OthoroCamera.orthographicSize * Screen.width - 40f, 180f, 0f);

        // The label starts 40 in from the box's left edge.
        MentLabel.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 40f, MentBG.transform.localScale.y / 2f + 50, -5);
        // Line width comes from the full width minus 250, not from the box's scale; w = 1000 gives
        // 750.
        MentLabel.GetComponent<UILabel>().lineWidth = (int)(OthoroCamera.orthographicSize * Screen.width-250);

        BtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.transform.localScale.x - 106, MentBG.transform.localPosition.y, -2.5f);

        StartCoroutine(EffectButton());
    }


    /// <summary>
    /// Looks up Next again by path and loops until the coroutine is stopped.
    /// </summary>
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

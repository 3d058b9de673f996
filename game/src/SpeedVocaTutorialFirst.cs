/*
 * Lays out the first tutorial dialogue at start, sizing the box from the orthographic size times
 * the screen width, then pulses the Next button's color without end.
 */
using UnityEngine;
using System.Collections;

public class SpeedVocaTutorialFirst : MonoBehaviour
{

    public Camera OthoroCamera;
    public GameObject MentBG;
    public GameObject MentCharactor;
    public GameObject BtnSkip;
    public GameObject BtnNext;
    public GameObject MentLabel;

    private void Start()
    {
        #region 위치 설정

        // With w = orthographicSize × Screen.width, the box starts 110 in from -w/2 and is w - 220
        // wide, leaving 110 on each side; w = 1000 gives x -390 and width 780.
        MentBG.transform.localPosition = new Vector3(-OthoroCamera.orthographicSize * Screen.width / 2f + 110f, -66f, 1f);
        MentBG.transform.localScale = new Vector3(OthoroCamera.orthographicSize * Screen.width - 220f, 180f, 0f);

        MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0f);

        BtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + 75f, -248f, 0f);
        // Skip sits 75 right of the box's left edge and Next sits 55 inside its right edge.
        BtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x + MentBG.transform.localScale.x - 55f, -248f, 0f);

        MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.transform.localScale.x + 20f, -10, 0f);
        // Text wraps at the box width minus the character's width and a 50 gap.
        MentLabel.GetComponent<UILabel>().lineWidth = (int)(MentBG.transform.localScale.x - MentCharactor.transform.localScale.x-50);

        #endregion

        StartCoroutine(EffectButton());
    }


    /// <summary>
    /// Alternates between magenta and white every 0.4 s, and ends only when the coroutine is
    /// stopped, for example by disabling the object.
    /// </summary>
    private IEnumerator EffectButton()
    {
        while (true)
        {
            TweenColor.Begin(BtnNext, 0.4f, Color.magenta);

            yield return new WaitForSeconds(0.4f);

            TweenColor.Begin(BtnNext, 0.4f, Color.white);

            yield return new WaitForSeconds(0.4f);
        }
    }

}

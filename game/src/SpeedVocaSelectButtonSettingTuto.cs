/*
 * Tutorial version of the choice buttons. OnInitButtons treats each word's transWord as a
 * UILocalize key for the button with the same index and marks the right-answer button. The blink
 * on that button starts only through OnCorrectButtonAnimationStart. OnOnlyCorrectButtonEffect
 * disables input, hides wrong buttons at once, hides the correct one after 0.4 s and ends the
 * blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedVocaSelectButtonSettingTuto : MonoBehaviour 
{
    public GameObject[] SelectButtons;
    private GameObject _correctButton;

    private bool _isCorrectAnimationState;

    /// <summary>
    /// words needs an entry for every button; colliders are re-enabled each call.
    /// </summary>
    public void OnInitButtons(List<SpeedVocaWordInfo> words)
    {
        int i = 0;

        foreach (GameObject btn in SelectButtons)
        {
            btn.SetActive(true);
            btn.GetComponent<BoxCollider>().enabled = true;

            // Alpha is reset here, since the hide methods in this class leave it as it was.
            btn.transform.FindChild("Background").gameObject.GetComponent<UISprite>().alpha = 1f;

            // transWord is a localization key here, not display text.
            UILocalize selectWord = btn.transform.FindChild("Label").GetComponent<UILocalize>();
            selectWord.key = words[i].transWord;
            selectWord.Localize();

            // Reset before checking, so only this round's right answer is marked.
            btn.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect = false;

            if (words[i].isRightAnswer) 
            { 
                btn.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect = true;
                // The last right-answer button wins if more than one is marked.
                _correctButton = btn;
            }
            i++;
        }
    }

    /// <summary>
    /// Shows or hides all buttons without touching their alpha.
    /// </summary>
    public void OnActiveState(bool isActive)
    {
        foreach (GameObject btn in SelectButtons)
        {
            btn.SetActive(isActive);
        }
    }

    /// <summary>
    /// Colliders off and IsCorrect cleared so no further taps count.
    /// </summary>
    public void OnOnlyCorrectButtonEffect()
    {
        foreach (GameObject btn in SelectButtons)
        {
            btn.GetComponent<BoxCollider>().enabled = false;

            if (btn.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect)
            {
                btn.GetComponent<SpeedVocaSelectEventTuto>().IsCorrect = false;

                StartCoroutine(OnCorrectWordActiveFalse(btn));
            }
            else
            {
                btn.SetActive(false);
            }
        }
        OnCorrectButtonAnimationEnd();
    }

    private IEnumerator OnCorrectWordActiveFalse(GameObject btn)
    {
        yield return new WaitForSeconds(0.4f);
        btn.SetActive(false);
    }

    /// <summary>
    /// Started by name; stopping relies on OnOnlyCorrectButtonEffect clearing the flag.
    /// </summary>
    public void OnCorrectButtonAnimationStart()
    { 
        _isCorrectAnimationState = true;
        StartCoroutine("OnCorrectButtonAnimation");
    }

    private IEnumerator OnCorrectButtonAnimation()
    {
        float time = 0.4f;
        // Fades 1 to 0.5 and back over 0.4 s each; the flag is checked only between cycles.
        while (_isCorrectAnimationState)
        {
            TweenAlpha.Begin(_correctButton.transform.FindChild("Background").gameObject, time, 0.5f);
            yield return new WaitForSeconds(time);

            TweenAlpha.Begin(_correctButton.transform.FindChild("Background").gameObject, time, 1f);
            yield return new WaitForSeconds(time);
        }
        // Restores full alpha on every button once the blink stops.
        foreach(GameObject btn in SelectButtons)
        {
            btn.transform.FindChild("Background").gameObject.GetComponent<UISprite>().alpha = 1f;
        }
        yield return null;
    }

    private void OnCorrectButtonAnimationEnd()
    {
        _isCorrectAnimationState = false;
    }
}

/*
 * Fills and animates the four choice buttons of a round. OnInitButtons writes each word's
 * translation onto the button with the same index, marks the right-answer button and, if asked,
 * starts a blink on it. OnOnlyCorrectButtonEffect disables input, hides wrong buttons at once,
 * hides the correct one 0.4 s later and ends the blink. OnActiveState shows or hides all buttons
 * with full background alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SpeedVocaSelectButtonSetting : MonoBehaviour 
{
    /// <summary>
    /// Order matters: button i shows words[i].
    /// </summary>
    public GameObject[] SelectButtons;
    /// <summary>
    /// Last button whose word is a right answer, used by the blink.
    /// </summary>
    private GameObject _correctButton;

    private bool _isCorrectAnimationState;

    /// <summary>
    /// words needs at least one entry per button. Each call re-enables every button and its
    /// collider, undoing OnOnlyCorrectButtonEffect.
    /// </summary>
    public void OnInitButtons(List<SpeedVocaWordInfo> words, bool isAnimationStart)
    {
        int i = 0;

        foreach (GameObject btn in SelectButtons)
        {
            btn.SetActive(true);
            btn.GetComponent<BoxCollider>().enabled = true;

            // JP text goes to the Calbezo child. A LineChangeCount of 0 centres it by its total
            // width. Otherwise it is left-aligned at -165 and raised 20 per line break. For
            // example, 2 breaks gives y = 40.
            if (ValueManager.getInstance.OnCountryCode == "JP")
            {
                btn.transform.FindChild("Calbezo").SendMessage("setLabel", words[i].transWord);
                int v = btn.transform.FindChild("Calbezo").GetComponent<Calbezo_Explain>().LineChangeCount;

                if (v == 0)
                {
                    float w = btn.transform.FindChild("Calbezo").GetComponent<Calbezo_Explain>().CalbezoTotalWordLength;
                    btn.transform.FindChild("Calbezo").transform.localPosition = new Vector3(-w / 2f, 0f, -2f);
                }
                else
                {
                    btn.transform.FindChild("Calbezo").transform.localPosition = new Vector3(-165f, v * 20f, -2f);
                }
            }
            else
            {
				// Non-JP text goes to the Label child, converted with ConvertToArabic when the
				// saved language is Arabic.
				if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
				{
					btn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = words[i].transWord.ConvertToArabic();
				}
				else
				{
					btn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = words[i].transWord;
				}
            }

            // Reset first so a button reused from a previous round is not left marked correct.
            btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect = false;

            if (words[i].isRightAnswer) 
            { 
                btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect = true;
                // If several words are marked right, the last one becomes the blink target.
                _correctButton = btn;
            }
            i++;
        }

        // Started by name; the loop runs until _isCorrectAnimationState is cleared.
        if (isAnimationStart)
        {
            _isCorrectAnimationState = true;
            StartCoroutine("OnCorrectButtonAnimation");
        }
    }

    public void OnActiveState(bool isActive)
    {
        foreach (GameObject btn in SelectButtons)
        {
            // Alpha is reset so a button hidden mid-blink does not come back faded.
            btn.transform.FindChild("Background").gameObject.GetComponent<UISprite>().alpha = 1f;
            btn.SetActive(isActive);
        }
    }

    /// <summary>
    /// Ends the round's input: colliders off, wrong buttons hidden at once, the correct one hidden
    /// after 0.4 s, and its IsCorrect cleared.
    /// </summary>
    public void OnOnlyCorrectButtonEffect()
    {
        foreach (GameObject btn in SelectButtons)
        {
			btn.transform.FindChild("Background").GetComponent<UISprite>().alpha = 1f;
            btn.GetComponent<BoxCollider>().enabled = false;

            if (btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect)
            {
                btn.GetComponent<SpeedVocaSelectEvent>().IsCorrect = false;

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

    private IEnumerator OnCorrectButtonAnimation()
    {
        float time = 0.4f;
        // Each cycle fades the correct background to 0.5 and back to 1 over 0.4 s each. The flag
        // is checked only between cycles, so stopping can lag up to 0.8 s.
        while (_isCorrectAnimationState)
        {
            TweenAlpha.Begin(_correctButton.transform.FindChild("Background").gameObject, time, 0.5f);
            yield return new WaitForSeconds(time);

            TweenAlpha.Begin(_correctButton.transform.FindChild("Background").gameObject, time, 1f);
            yield return new WaitForSeconds(time);
        }
        // After the loop ends, every background returns to full alpha.
        foreach(GameObject btn in SelectButtons)
        {
            btn.transform.FindChild("Background").gameObject.GetComponent<UISprite>().alpha = 1f;
        }
        yield return null;
    }

    /// <summary>
    /// Only clears the flag; the blink finishes its current cycle before stopping.
    /// </summary>
    private void OnCorrectButtonAnimationEnd()
    {
        _isCorrectAnimationState = false;
    }
}

/*
 * Drives one tutorial round: OnInit copies and reorders the words, shows the answer word, starts a
 * fixed 4-second tutorial bomb and plays the answer's sounds when SpeedVocaTutorial is in its
 * first-incorrect or correct state. When the bomb ends, the handler unsubscribes and fills the
 * tutorial buttons from the whole word list. Outside KR it also starts the blink on the correct
 * button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedVocaRound_tuto1 : MonoBehaviour 
{
    private List<SpeedVocaWordInfo> _words;
    private SpeedVocaWordInfo _answer;  

    public void OnInit(List<SpeedVocaWordInfo> wordsInfo, SpeedVocaWordInfo answer)
    {
        _answer = answer;
        // Copy, so reordering does not touch the caller's list.
        _words = new List<SpeedVocaWordInfo>(wordsInfo);

        _words.ShuffleArray();

        OnBombInit();
    }

    private void OnBombInit()
    {
        gameObject.GetComponent<SpeedVocaTutorial>().TopLabel.GetComponent<UILabel>().text = _answer.word;

        SpeedVocaTutorialBomb.OnBombEndToStartStudy += new System.EventHandler(OnBombEndToStartStudy);
        gameObject.GetComponent<SpeedVocaTutorial>().BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnBombInit(4f, _answer.bombState);

        // Either tutorial state plays the sound at once; in any other state OnPlay must be called
        // to hear it.
        if (SpeedVocaTutorial.IsFirstIncorrect)
        {
            // Started by name so OnSoundStop can stop it with StopCoroutine by the same name.
            StartCoroutine("OnSoundPlay");
        }
        else if (SpeedVocaTutorial.IsCorrectState)
        {
            StartCoroutine("OnSoundPlay");
        }
    }

    public void OnPlay()
    {
        StartCoroutine("OnSoundPlay");
    }

    /// <summary>
    /// Plays sound01 after 0.2 s, and for KR also sound02 one second later.
    /// </summary>
    private IEnumerator OnSoundPlay()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.PlaySound(_answer.sound01);

        if (ValueManager.getInstance.OnCountryCode == "KR")
        {
            yield return new WaitForSeconds(1.0f);
            SoundManager.PlaySound(_answer.sound02);
        }
        yield return null;
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        // Each button takes the word at its own index, so _words needs at least one entry per
        // button.
        gameObject.GetComponent<SpeedVocaTutorial>().SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnInitButtons(_words);

        // Outside KR the correct button blinks to guide the player.
        if (ValueManager.getInstance.OnCountryCode != "KR")
        {
            gameObject.GetComponent<SpeedVocaTutorial>().SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnCorrectButtonAnimationStart(); ;
        }
    }

    /// <summary>
    /// Stops the sound coroutines and removes the tutorial bomb handler.
    /// </summary>
    public void OnSoundStop()
    {
        StopCoroutine("OnSoundPlay");
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        StopAllCoroutines();
    }
}

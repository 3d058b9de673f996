/*
 * Drives a simpler tutorial round: OnInit copies and reorders the words, shows the answer word and
 * starts a fixed 4-second tutorial bomb. In the first-incorrect or correct tutorial state it plays
 * sound01 at once; otherwise OnPlay plays it on demand. When the bomb ends, the handler
 * unsubscribes and fills the tutorial buttons, with no blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedVocaRound_tuto2 : MonoBehaviour
{
    private List<SpeedVocaWordInfo> _words;
    private SpeedVocaWordInfo _answer;

    public void OnInit(List<SpeedVocaWordInfo> wordsInfo, SpeedVocaWordInfo answer)
    {
        _answer = answer;
        _words = new List<SpeedVocaWordInfo>(wordsInfo);

        _words.ShuffleArray();

        OnBombInit();
    }

    private void OnBombInit()
    {
        gameObject.GetComponent<SpeedVocaTutorial>().TopLabel.GetComponent<UILabel>().text = _answer.word;

        SpeedVocaTutorialBomb.OnBombEndToStartStudy += new System.EventHandler(OnBombEndToStartStudy);
        gameObject.GetComponent<SpeedVocaTutorial>().BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnBombInit(4f, _answer.bombState);

        // Both states lead to the same playback.
        if (SpeedVocaTutorial.IsFirstIncorrect)
        {
            OnPlay();
        }
        else if (SpeedVocaTutorial.IsCorrectState)
        {
            OnPlay();
        }
    }

    public void OnPlay()
    {
        StartCoroutine(OnSoundPlay());
    }

    /// <summary>
    /// Only sound01 plays, 0.2 s after the start.
    /// </summary>
    private IEnumerator OnSoundPlay()
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.PlaySound(_answer.sound01);
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        // Buttons read _words by index, one entry per button.
        gameObject.GetComponent<SpeedVocaTutorial>().SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnInitButtons(_words);
    }

    /// <summary>
    /// Stops the MP3 player, removes the bomb handler and cancels coroutines.
    /// </summary>
    public void OnSoundStop()
    {
        MP3Player.Stop();
        SpeedVocaTutorialBomb.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        StopAllCoroutines();
    }
}

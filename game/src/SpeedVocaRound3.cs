/*
 * Runs a listening round: choices are built as in the other rounds, but the top label shows "?" so
 * the word must be recognised from its sound. Playback is not timed by waits; OnSoundPlay opens
 * the file and OnOpenFinished starts playing once the player reports the open is done. When the
 * bomb ends, the handler unsubscribes and fills the buttons without the correct-answer blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedVocaRound3 : MonoBehaviour
{
    private List<SpeedVocaWordInfo> _words;
    private List<SpeedVocaWordInfo> _exampleList;
    private SpeedVocaWordInfo _answer;

    private bool isMp3playEnable = false;
    private int _totalCount = 4;

    public void OnInit(List<SpeedVocaWordInfo> wordsInfo, SpeedVocaWordInfo answer)
    {
        _exampleList = new List<SpeedVocaWordInfo>();
        int j = 0;
        _answer = answer;
        _words = new List<SpeedVocaWordInfo>(wordsInfo);
        _words.ShuffleArray();

        // Under four words, all are used and non-answer words are repeated in cycle order until
        // four choices exist.
        if (_words.Count < _totalCount)
        {
            for (int i = 0; i < _words.Count; i++) { _exampleList.Add(_words[i]); }

            int v = _words.Count;

            while (v < _totalCount && _words.Exists(w => w.word != _answer.word))
            {
                if (_words[j].word != _answer.word)
                { _exampleList.Add(_words[j]); v++; }
                j++;

                if (j >= _words.Count) { j = 0; }
            }
        }
        else
        {
            // Answer plus up to three words whose word text differs from the answer's.
            _exampleList.Add(_answer);
            j = 1;
            for (int i = 0; i < _words.Count; i++)
            {
                if (_words[i].word != _answer.word)
                {
                    if (j < 4)
                    { _exampleList.Add(_words[i]); j++; }
                    else
                    { break; }
                }
            }
        }
        _exampleList.ShuffleArray();
        // Lets OnSoundPlay act once for this OnInit.
        isMp3playEnable = true;
        StartCoroutine(OnSoundPlay());
    }

    private IEnumerator OnSoundPlay()
    {
        if (isMp3playEnable)
        {
            isMp3playEnable = false;

            // The word itself is hidden in this round.
            gameObject.GetComponent<SpeedVocaManager>().TopLabel.GetComponent<UILabel>().text = "?";

            // Length is read before the new file is opened; the bomb gets max(length, 2) * 2 + 1
            // seconds.
            float length = MP3Player.Length;
            if (length < 2) { length = 2; }

            SpeedVocaBombAnimationSetting.OnBombEndToStartStudy += new System.EventHandler(OnBombEndToStartStudy);
            gameObject.GetComponent<SpeedVocaManager>().BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnBombInit(length * 2f + 1f, _answer.bombState);

            // The handler is attached before Open so a finish raised during Open still starts
            // playback.
            MP3Player.OnOpenFinished += new System.EventHandler(OnOpenFinished);
            MP3Player.Open(_answer.sound_nm_full_path);
        }
        yield return null;
    }

    private void OnOpenFinished(object sender, System.EventArgs e)
    {
        // Detaches itself so later opens elsewhere do not trigger Play here.
        MP3Player.OnOpenFinished -= new System.EventHandler(OnOpenFinished);
        MP3Player.Play();
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        // false means no blink on the correct button.
        gameObject.GetComponent<SpeedVocaManager>().SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnInitButtons(_exampleList, false);
    }

    /// <summary>
    /// Stops audio, removes the bomb handler and cancels this component's coroutines.
    /// </summary>
    public void OnSoundStop()
    {
        isMp3playEnable = false;
        MP3Player.Stop();
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        StopAllCoroutines();
    }
}

/*
 * Runs a choice round built the same way as SpeedVocaRound1: up to four shuffled choices, the
 * answer word on the top label, a bomb timer sized from MP3Player.Length, and the buttons filled
 * when the bomb ends. Unlike that round, it plays only the answer's main recording and never asks
 * the buttons to blink the correct choice. OnSoundStop must be called to cancel the audio and the
 * bomb subscription if the round is left early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedVocaRound2 : MonoBehaviour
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

        // Fewer than four words: take them all, then cycle through non-answer words until four.
        // Two words A (answer) and C give [A, C, C, C].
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
            // Answer first, then at most three words whose text differs from the answer's.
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
        // Gate that lets OnSoundPlay do its work once per OnInit.
        isMp3playEnable = true;
        StartCoroutine(OnSoundPlay());
    }

    private IEnumerator OnSoundPlay()
    {
        if (isMp3playEnable)
        {
            isMp3playEnable = false;
            gameObject.GetComponent<SpeedVocaManager>().TopLabel.GetComponent<UILabel>().text = _answer.word;

            // Floored at 2 s; bomb time is length * 2 + 1, at least 5 s.
            float length = MP3Player.Length;
            if (length < 2) { length = 2; }

            // Registered before the bomb starts so its end reaches OnBombEndToStartStudy.
            SpeedVocaBombAnimationSetting.OnBombEndToStartStudy += new System.EventHandler(OnBombEndToStartStudy);
            gameObject.GetComponent<SpeedVocaManager>().BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnBombInit(length * 2f + 1f, _answer.bombState);

            MP3Player.Open(_answer.sound_nm_full_path);
            yield return new WaitForSeconds(0.2f);
            MP3Player.Play();

            yield return new WaitForSeconds(MP3Player.Length);
            MP3Player.Stop();
        }
        yield return null;
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        // Passes false, so the correct-answer blink is never started in this round.
        gameObject.GetComponent<SpeedVocaManager>().SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnInitButtons(_exampleList, false);
    }

    /// <summary>
    /// Cancels audio, the bomb handler and all coroutines on this component.
    /// </summary>
    public void OnSoundStop()
    {
        isMp3playEnable = false;
        MP3Player.Stop();
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        StopAllCoroutines();
    }
}

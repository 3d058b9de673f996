/*
 * Builds one choice round: OnInit collects up to four choices around the answer, passes them
 * through ShuffleArray and starts OnSoundPlay, which shows the answer word, starts the bomb timer
 * and plays the answer's audio. When the bomb animation raises OnBombEndToStartStudy, the handler
 * unsubscribes itself and hands the choices to the select buttons. OnSoundStop cancels this flow
 * at any point and removes the bomb subscription.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeedVocaRound1 : MonoBehaviour 
{
    /// <summary>
    /// Copy of the caller's list, so ShuffleArray on it leaves the caller's list untouched.
    /// </summary>
    private List<SpeedVocaWordInfo> _words;
    private List<SpeedVocaWordInfo> _exampleList;
    private SpeedVocaWordInfo _answer;

    private bool isMp3playEnable = false;
    /// <summary>
    /// Target number of choices for the round.
    /// </summary>
    private int _totalCount = 4;

    public void OnInit(List<SpeedVocaWordInfo> wordsInfo, SpeedVocaWordInfo answer)
    {
        _exampleList = new List<SpeedVocaWordInfo>();
        int j = 0;
        _answer = answer;
        _words = new List<SpeedVocaWordInfo>(wordsInfo);
        _words.ShuffleArray();

        // With fewer than four words, every word is taken and then non-answer words are appended
        // again, cycling from the start, until there are four. For example, A (the answer) and B
        // give [A, B, B, B]. The answer is among the choices here only if it is in wordsInfo. An
        // empty list, or one whose words all equal the answer, skips the loop and leaves fewer
        // than four.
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
            // The answer goes in first and j counts it, so at most three other words follow,
            // skipping any whose word text equals the answer's.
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
        // The flag lets OnSoundPlay run its body once per OnInit, and OnSoundStop clears it.
        isMp3playEnable = true;

        StartCoroutine(OnSoundPlay());
    }

    private IEnumerator OnSoundPlay()
    {
        // Cleared at once, so a second start does nothing until OnInit sets the flag again.
        if (isMp3playEnable)
        {
            isMp3playEnable = false;
            gameObject.GetComponent<SpeedVocaManager>().TopLabel.GetComponent<UILabel>().text = _answer.word;

            // Length is read before the answer's file is opened and is floored at 2 seconds. The
            // bomb gets length * 2 + 1, so 3 s gives 7 s and anything under 2 s gives 5 s.
            float length = MP3Player.Length;
            if (length < 2) { length = 2; }
            
            // Subscribed before OnBombInit, so an end raised during that call is still caught.
            SpeedVocaBombAnimationSetting.OnBombEndToStartStudy += new System.EventHandler(OnBombEndToStartStudy);
            gameObject.GetComponent<SpeedVocaManager>().BombAnimation.GetComponent<SpeedVocaBombAnimationSetting>().OnBombInit(length * 2f + 1f, _answer.bombState);

            MP3Player.Open(_answer.sound_nm_full_path);
            yield return new WaitForSeconds(0.2f);
            MP3Player.Play();

            // Waits the clip length before stopping, after a 0.2 s gap between Open and Play.
            yield return new WaitForSeconds(MP3Player.Length);
            MP3Player.Stop();

            // The second recording plays only when its path is set and the country code is KR.
            if(!string.IsNullOrEmpty(_answer.hyeryun_sound_full_path) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
            {
                MP3Player.Open(_answer.hyeryun_sound_full_path);
                yield return new WaitForSeconds(0.2f);
                MP3Player.Play();
            }
        }
        yield return null;
    }

    private void OnBombEndToStartStudy(object sender, System.EventArgs e)
    {
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);

        bool IsAnimation = false;

        // The buttons blink the correct answer only when the answer has no second recording.
        if(string.IsNullOrEmpty(_answer.hyeryun_sound_full_path))
        {
            IsAnimation = true;
        }

        gameObject.GetComponent<SpeedVocaManager>().SelectView.GetComponent<SpeedVocaSelectButtonSetting>().OnInitButtons(_exampleList, IsAnimation);
    }

    /// <summary>
    /// Clears the flag, stops audio, drops the bomb handler and cancels this component's
    /// coroutines.
    /// </summary>
    public void OnSoundStop()
    {
        isMp3playEnable = false;
        MP3Player.Stop();
        SpeedVocaBombAnimationSetting.OnBombEndToStartStudy -= new System.EventHandler(OnBombEndToStartStudy);
        StopAllCoroutines();
    }
}

/*
 * Runs the speed-vocabulary tutorial as a scripted two-round quiz over four fixed words. Start
 * records that the tutorial was played, both in PlayerPrefs and through a server log request, and
 * then fills the word list. From then on, every "Next" or "Skip" press goes through
 * OnTutorialStep, where the _tutorialIndex counter picks which message to show or which play phase
 * to start. During play, OnStudtyInit picks the current word and an answer marks it played. A bomb
 * explosion queues the word for retry, and once the list and retry queue are both used up the
 * round advances. The static flags are shared state and are reset in OnDestroy, along with the
 * event subscription.
 */
#region namespace

using System;
using System.Collections;
using System.Collections.Generic;
using com.timecontents.tp.client;
using UnityEngine;

#endregion

public class SpeedVocaTutorial : MonoBehaviour
{
    #region Enum

    public enum BombState
    {
        BOMB_1,
        BOMB_2,
        BOMB_3,
        BOMB_4
    }

    /// <summary>
    /// Round numbers start at 1, so the cast to int can be appended directly to the round icon's
    /// sprite name.
    /// </summary>
    public enum Round
    {
        ROUND_1 = 1,
        ROUND_2 = 2,
        ROUND_3 = 3
    }

    #endregion

    #region Variable

    public GameObject TimeGauge;
    public GameObject TopLabel;
    public GameObject SelectView;
    public GameObject BombAnimation;
    public GameObject WordCount;

    public UISprite RoundNumberSprite;

    public GameObject MentMain;
    public GameObject Ment01;
    public GameObject Ment02;

    public GameObject SkipButton;
    /// <summary>
    /// Step counter read by OnTutorialStep. Most steps increment it, but the end of round 1 sets it
    /// to 6 and OnFirstIncorrect in round 2 sets it to 8.
    /// </summary>
    private int _tutorialIndex;

    /// <summary>
    /// Position in _wordList of the word now being asked.
    /// </summary>
    private int _curIndex;
    private List<SpeedVocaWordInfo> _wordList;
    /// <summary>
    /// Retry queue of _wordList positions for missed words. It is consumed first-in first-out and
    /// never holds the same position twice.
    /// </summary>
    private List<int> _wordIncorrectAnswerIndex;
    private Round _currentRound;

    /// <summary>
    /// These are static, so they outlive this component, which is why OnDestroy resets them.
    /// IsFirstIncorrect stays true after the first miss, so later misses skip the explanation
    /// message.
    /// </summary>
    public static bool IsFirstIncorrect;
    public static bool IsCorrectState;

    #endregion

    #region Other Functions

    private void Start()
    {
        // Both tutorial flags are set as soon as the scene starts, so they are stored even if the
        // player leaves early through Skip.
        PlayerPrefs.SetString("SPEEDVOCA_BASIC_TUTORIAL_PLAYED", "Y");
        PlayerPrefs.SetString("SPEEDVOCA_TUTORIAL_PLAYED", "Y");

        var ht = new Hashtable { { "tutorial_svo_basic_yn", "Y" }, { "tutorial_svo_expert_yn", "Y" } };
        StartCoroutine(SavePlayingLog(ht));

        BattleSocketManager.ChangeChannelState(SessionStateType.UN_BATTLE);

        // The handler is a static event, so it must be removed in OnDestroy or the destroyed
        // instance would stay subscribed.
        SpeedVocaTutorialBomb.OnBombExplosion += OnBombExplosion;
        SoundManager.PlaySVOBGSound(Sound.BGM_STU_SVO_01, true);

        // Only builds the word data and shows MentMain; play itself waits for the first "Next"
        // press.
        OnWordInfoInit();
    }

    private IEnumerator SavePlayingLog(Hashtable ht_input)
    {
        // The request goes through a retry wrapper, and the final WWW is read back from retry.WWW
        // because the retry may have replaced the original object.
        WWW www = WWWFactory.create("tp1053", ht_input);
        var retry = new WWWRetry(www, "tp1053", ht_input);
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (string.IsNullOrEmpty(www.error))
            yield break;

        // A failed request surfaces as an exception thrown inside the coroutine, which stops the
        // coroutine; Start has already returned and is not affected.
        throw new Exception(www.error);
    }

    private void OnDestroy()
    {
        IsFirstIncorrect = false;
        IsCorrectState = false;

        BattleSocketManager.ChangeChannelState(SessionStateType.BATTLING_HOME);

        SpeedVocaTutorialBomb.OnBombExplosion -= OnBombExplosion;

        // The BGM source started in Start is looked up by its name in the stored audio sources and
        // stopped only if it is an AudioSource.
        var temp = SoundManager.StoredAudioSource[Sound.BGM_STU_SVO_01.Name()] as AudioSource;
        if (temp != null) temp.Stop();
    }

    private void OnWordInfoInit()
    {
        _wordList = new List<SpeedVocaWordInfo>();
        _wordIncorrectAnswerIndex = new List<int>();

        // Every word starts at BOMB_1, and OnIncorrectSetting raises it one level per miss.
        var wordInfo = new SpeedVocaWordInfo
        {
            word = "boy",
            transWord = "TUTO_SVO_MSG_11",
            bombState = SpeedVocaManager.BombState.BOMB_1,
            sound01 = Sound.TUT_SVO_00,
            sound02 = Sound.TUT_SVO_10
        };
        _wordList.Add(wordInfo);

        wordInfo = new SpeedVocaWordInfo
        {
            word = "girl",
            transWord = "TUTO_SVO_MSG_12",
            bombState = SpeedVocaManager.BombState.BOMB_1,
            sound01 = Sound.TUT_SVO_01,
            sound02 = Sound.TUT_SVO_11
        };
        _wordList.Add(wordInfo);

        wordInfo = new SpeedVocaWordInfo
        {
            word = "mother",
            transWord = "TUTO_SVO_MSG_13",
            bombState = SpeedVocaManager.BombState.BOMB_1,
            sound01 = Sound.TUT_SVO_02,
            sound02 = Sound.TUT_SVO_12
        };
        _wordList.Add(wordInfo);

        wordInfo = new SpeedVocaWordInfo
        {
            word = "father",
            transWord = "TUTO_SVO_MSG_14",
            bombState = SpeedVocaManager.BombState.BOMB_1,
            sound01 = Sound.TUT_SVO_03,
            sound02 = Sound.TUT_SVO_13
        };
        _wordList.Add(wordInfo);

        _currentRound = Round.ROUND_1;

        WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_wordList.Count);
        // The arithmetic is integer division on ints before the assignment: 4 words gives 4 * 5 /
        // 3 = 20 / 3 = 6.
        Study_TimeGauage_Manager.fTotalTime = _wordList.Count * 5 / 3;

        MentMain.SetActive(true);
        SkipButton.SetActive(false);
    }

    /// <summary>
    /// Chooses the next word, or ends the round when nothing is left. Only rounds 1 and 2 pick a
    /// word here; any other round just clears the top label.
    /// </summary>
    private void OnStudtyInit()
    {
        if (_wordList.Count <= 0)
            return;

        TopLabel.GetComponent<UILabel>().text = string.Empty;

        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            // Takes the first word not yet played. If every word is played, _curIndex keeps its
            // old value until the block below replaces it.
            for (var i = 0; i < _wordList.Count; i++)
            {
                if (!_wordList[i].isPlayed)
                {
                    _curIndex = i;
                    break;
                }
            }

            // Only the last word is checked. Words are taken in list order, so its played flag
            // means the first pass through the list is finished.
            if (_wordList[_wordList.Count - 1].isPlayed)
            {
                if (_wordIncorrectAnswerIndex.Count > 0)
                {
                    // Missed words are asked again in the order they were missed.
                    _curIndex = _wordIncorrectAnswerIndex[0];
                    _wordIncorrectAnswerIndex.RemoveAt(0);
                }
                else
                {
                    BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnAnimationStop();
                    SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnActiveState(false);

                    gameObject.GetComponent<SpeedVocaRound_tuto1>().OnSoundStop();
                    gameObject.GetComponent<SpeedVocaRound_tuto2>().OnSoundStop();

                    _curIndex = 0;
                    // A fresh queue and cleared isPlayed flags let the next round start again from
                    // the first word.
                    _wordIncorrectAnswerIndex = new List<int>();

                    WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnInit(_wordList.Count);

                    foreach (var d in _wordList)
                        d.isPlayed = false;

                    if (_currentRound == Round.ROUND_1)
                    {
                        _currentRound = Round.ROUND_2;
                        RoundNumberSprite.spriteName = "icon_mission_num" + (int) _currentRound;
                        // Forces the step counter to 6, so the "Next" call below shows the round-2
                        // message whatever step the first round ended on.
                        _tutorialIndex = 6;
                        OnTutorialStep("Next");
                    }
                    else if (_currentRound == Round.ROUND_2)
                    {
                        // Clears the flag and then calls "Next" at step 9, which shows MSG_09 and
                        // leads on to the closing steps 10 and 11.
                        IsFirstIncorrect = false;
                        OnTutorialStep("Next");
                    }

                    return;
                }
            }

            // Flags the asked word for the round component, and OnSelectButtonEvent clears the
            // flag again once an answer is given.
            _wordList[_curIndex].isRightAnswer = true;

            if (_currentRound == Round.ROUND_1)
                gameObject.GetComponent<SpeedVocaRound_tuto1>().OnInit(_wordList, _wordList[_curIndex]);
            else if (_currentRound == Round.ROUND_2)
                gameObject.GetComponent<SpeedVocaRound_tuto2>().OnInit(_wordList, _wordList[_curIndex]);
        }
    }

    /// <summary>
    /// Called by the answer buttons. Sounds and the bomb are stopped first so nothing keeps playing
    /// into the next word.
    /// </summary>
    public void OnSelectButtonEvent(bool isCorrect)
    {
        IsCorrectState = isCorrect;

        gameObject.GetComponent<SpeedVocaRound_tuto1>().OnSoundStop();
        gameObject.GetComponent<SpeedVocaRound_tuto2>().OnSoundStop();
        BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnAnimationStop();
        SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnOnlyCorrectButtonEffect();

        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            _wordList[_curIndex].isPlayed = true;
            _wordList[_curIndex].isRightAnswer = false;
        }

        // A correct answer goes straight to the next word. A wrong one only calls the bomb's
        // OnPathMoveEnd; the retry queue is updated later in OnIncorrectSetting, which runs after
        // the OnBombExplosion handler.
        if (isCorrect)
        {
            WordCount.GetComponent<SpeedVocaWordCountGroupManager>().OnWordCountDegree();
            OnStudtyInit();
        }
        else
        {
            BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnPathMoveEnd();
        }
    }

    private void OnIncorrectSetting()
    {
        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            // Raises the word's bomb level by one and caps it, so BOMB_1 becomes BOMB_2 while
            // BOMB_4 stays BOMB_4.
            if (_wordList[_curIndex].bombState != SpeedVocaManager.BombState.BOMB_4)
                ++_wordList[_curIndex].bombState;
        }

        // Duplicate check: a word missed twice is queued only once.
        var isState = false;
        foreach (var a in _wordIncorrectAnswerIndex)
            if (a == _curIndex)
                isState = true;

        if (!isState)
            _wordIncorrectAnswerIndex.Add(_curIndex);

        // The first miss pauses play with an explanation and waits for "Next"; later misses move
        // straight on to the next word.
        if (!IsFirstIncorrect)
            OnFirstIncorrect();
        else
            OnStudtyInit();
    }

    private void OnBombExplosion(object sender, EventArgs e)
    {
        SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnOnlyCorrectButtonEffect();

        StartCoroutine(OnBombExplosionSetting());
    }

    /// <summary>
    /// Repeats the played and right-answer marking from OnSelectButtonEvent, because an explosion
    /// can happen without any button press.
    /// </summary>
    private IEnumerator OnBombExplosionSetting()
    {
        gameObject.GetComponent<SpeedVocaRound_tuto1>().OnSoundStop();
        gameObject.GetComponent<SpeedVocaRound_tuto2>().OnSoundStop();

        if (_currentRound == Round.ROUND_1 || _currentRound == Round.ROUND_2)
        {
            _wordList[_curIndex].isPlayed = true;
            _wordList[_curIndex].isRightAnswer = false;
        }

        // On the first miss only the first animation is stopped; on later misses the bomb is
        // stopped and the answer buttons are hidden.
        if (!IsFirstIncorrect)
        {
            BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnFirstAnimationStop();
        }
        else
        {
            BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnAnimationStop();
            SelectView.GetComponent<SpeedVocaSelectButtonSettingTuto>().OnActiveState(false);
        }

        // The one-second wait lets the explosion show before the next word or message appears.
        yield return new WaitForSeconds(1f);

        OnIncorrectSetting();
    }

    /// <summary>
    /// Blinks the gauge found by the name "TimeGauage" four times and leaves it fully visible, over
    /// seven waits of 0.3 s each, 2.1 s in total.
    /// </summary>
    private IEnumerator OnTutoStep01Ani()
    {
        const float time = 0.3f;
        var t = GameObject.Find("TimeGauage");

        TweenAlpha.Begin(t, time, 1f);
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(t, time, 0f);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(t, time, 1f);
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(t, time, 0f);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(t, time, 1f);
        yield return new WaitForSeconds(time);
        TweenAlpha.Begin(t, time, 0f);
        yield return new WaitForSeconds(time);

        TweenAlpha.Begin(t, time, 1f);
        yield return new WaitForSeconds(time);
    }

    // 처음 시작시 문구 클릭후 BTN 대기
    private IEnumerator FirstMentWaitTime()
    {
        // Step 0: the Next button's collider stays off for one second, so an immediate click
        // cannot jump past MSG_02 while the first word is being set up.
        MentMain.SetActive(false);
        SkipButton.SetActive(true);
        Ment01.SetActive(true);
        Ment01.transform.FindChild("Ment").transform.FindChild("Next").transform.FindChild("Btn_Next").GetComponent<BoxCollider>().enabled = false;


        OnStudtyInit();

        var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
        txtLabel.key = "TUTO_SVO_MSG_02";
        txtLabel.Localize();
        ++_tutorialIndex;

        yield return new WaitForSeconds(1f);
        Ment01.transform.FindChild("Ment").transform.FindChild("Next").transform.FindChild("Btn_Next").GetComponent<BoxCollider>().enabled = true;
    }

    private void OnFirstIncorrect()
    {
        // Round 2 moves the counter back to 8 so the next "Next" runs step 8 again, which hides
        // the message and resumes play.
        if (_currentRound == Round.ROUND_2)
            _tutorialIndex = 8;

        IsFirstIncorrect = true;
        Ment01.SetActive(true);

        var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
        txtLabel.key = "TUTO_SVO_MSG_06";
        txtLabel.Localize();
    }

    /// <summary>
    /// The key is "Skip" or "Next"; any other value does nothing. Skip loads SC_SVO with true, and
    /// only the final step loads it with false.
    /// </summary>
    public void OnTutorialStep(string key)
    {
        if ("Skip".Equals(key))
        {
            SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute(), true);
        }
        else if ("Next".Equals(key))
        {
            if (_tutorialIndex == 0)
            {
                StartCoroutine(FirstMentWaitTime());
            }
            else if (_tutorialIndex == 1)
            {
                StartCoroutine(OnTutoStep01Ani());

                var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_03";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 2)
            {
                var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_04";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 3)
            {
                Ment01.SetActive(false);
                Ment02.SetActive(true);

                var txtLabel = Ment02.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_05";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 4)
            {
                // Step 4 starts round 1: the bomb animation and round-1 play begin, and both
                // message panels are hidden.
                BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnSimAnimation();
                gameObject.GetComponent<SpeedVocaRound_tuto1>().OnPlay();
                Ment01.SetActive(false);
                Ment02.SetActive(false);
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 5)
            {
                // Step 5 is the "Next" after the first-miss message. It resumes with the next word
                // only if a miss happened, and the counter still advances to 6.
                if (IsFirstIncorrect)
                {
                    OnStudtyInit();
                    Ment01.SetActive(false);
                }
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 6)
            {
                // Step 6 is reached from the end of round 1. It silences the bomb and shows the
                // round-2 introduction.
                BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnSoundStop();
                Ment01.SetActive(true);

                var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_07";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 7)
            {
                Ment01.SetActive(false);
                Ment02.SetActive(true);

                var txtLabel = Ment02.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_08";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 8)
            {
                Ment01.SetActive(false);
                Ment02.SetActive(false);
                // Step 8 starts play in round 2, which already runs as _currentRound because
                // OnStudtyInit switched it before calling step 6.
                OnStudtyInit();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 9)
            {
                // Step 9 is reached from the end of round 2, where OnStudtyInit clears
                // IsFirstIncorrect and calls "Next".
                BombAnimation.GetComponent<SpeedVocaTutorialBomb>().OnSoundStop();
                Ment01.SetActive(true);

                var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_09";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 10)
            {
                Ment01.SetActive(true);

                var txtLabel = Ment01.transform.FindChild("Ment").transform.FindChild("Mentlabel").GetComponent<UILocalize>();
                txtLabel.key = "TUTO_SVO_MSG_10";
                txtLabel.Localize();
                ++_tutorialIndex;
            }
            else if (_tutorialIndex == 11)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_SVO.Attribute(), false);
            }
        }
    }
    #endregion
}

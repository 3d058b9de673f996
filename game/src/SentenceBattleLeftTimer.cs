/*
 * Battle countdown bar. Start stores "Battle" as PLAY_MODE in PlayerPrefs and moves this object to
 * the left screen edge. OnTimerStart drains Slider's fillAmount from 1 to 0 over 60 s.
 * OnSliderBarEnd is raised only if OnTimerStop was not called first.
 */
using UnityEngine;
using System.Collections;

public class SentenceBattleLeftTimer : MonoBehaviour {
    public Camera orthCamera;
    public GameObject Slider;

    private float _totalTime = 60f;
    /// <summary>
    /// True while a countdown is running. OnTimerStop sets it to false.
    /// </summary>
    private bool _isStop;

    #region Events

    public static event System.EventHandler OnSliderBarEnd;

    #endregion

    void Start() {
        _isStop = true;
        PlayerPrefs.SetString("PLAY_MODE", "Battle");
        Vector3 vector = this.gameObject.transform.localPosition;
        this.gameObject.transform.localPosition = new Vector3(-Screen.width * 0.5f * orthCamera.orthographicSize, vector.y, vector.z);
    }

    public void OnTimerStart() {
        _isStop = true;
        // The coroutine is started by name so that StopCoroutine can stop it using the same
        // string.
        StartCoroutine("TimerStart");
    }

    public void OnTimerStop() {
        _isStop = false;
        StopCoroutine("TimerStart");
    }

    IEnumerator TimerStart() {
        Slider.GetComponent<UISprite>().fillAmount = 1;

        float nowTime = 0f;
        while (nowTime <= _totalTime) {
            // For example, 15 s into the countdown the fill is 1 − 15/60 = 0.75.
            Slider.GetComponent<UISprite>().fillAmount = Mathf.Lerp(1f, 0f, nowTime / _totalTime);
            nowTime += Time.deltaTime;
            yield return null;
        }

        // If the timer was stopped early, the coroutine has already ended, so this check passes
        // only after a full run.
        if (_isStop) {
            if (OnSliderBarEnd != null) {
                OnSliderBarEnd(this, null);
            }
        }

        yield return null;
    }
}

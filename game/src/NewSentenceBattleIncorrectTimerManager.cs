/*
 * Spins the needle one full clockwise turn over 1.5 seconds, then resets its rotation and hides
 * this object. OnStopAnimation cuts the spin short with the same reset and hide, and both methods
 * refer to the coroutine by its name string.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;


public class NewSentenceBattleIncorrectTimerManager : MonoBehaviour
{
    public GameObject Timer;
    public GameObject Niddle;

    private float _time = 1.5f;
    private float _angle = 360f;

    public void OnInit()
    {
        StartCoroutine("OnNiddleAnimationStart");
    }

    public void OnStopAnimation()
    {
        StopCoroutine("OnNiddleAnimationStart");
        Niddle.transform.localRotation = Quaternion.Euler(Vector3.zero);

        this.gameObject.SetActive(false);
    }

    IEnumerator OnNiddleAnimationStart()
    {
        float nowTime = 0f;

        while (nowTime <= _time)
        {
            nowTime = nowTime + Time.deltaTime;
            // Each frame turns -360 * deltaTime / 1.5 degrees, so the steps add up to about one
            // full turn by the time nowTime passes 1.5.
            Niddle.GetComponent<Transform>().Rotate(new Vector3(0, 0, -_angle * Time.deltaTime / _time));
            yield return null;
        }

        Niddle.transform.localRotation = Quaternion.Euler(Vector3.zero);

        this.gameObject.SetActive(false);
    }
}

/*
 * Controls the study try-again popup. From its second activation on, it plays a sound, lowers the
 * item carrier outside speaking studies, and after a delay shows and punches the List, Replay and
 * Next buttons, with Next left out in the SC_SVO scene. Button choices arrive as messages from the
 * event receiver. Each choice stops non-looping sound, raises its static event and hides the
 * popup, and List also loads the mission list or the chapter list scene.
 */
using UnityEngine;
using System;
using System.Collections;

public class Study_TryAgain_Manager : MonoBehaviour
{
    public GameObject BtnList;
    public GameObject BtnReplay;
    public GameObject BtnNext;

    public UILabel label;
    
    /// <summary>
    /// Gates the effects run on enable; it stays false only until the first OnEnable finishes.
    /// </summary>
    private bool isSoundActice;

    #region Event

    public static event EventHandler TryAgain_List;

    public static event EventHandler TryAgain_Replay;

    public static event EventHandler TryAgain_Next;

    #endregion

    /// <summary>
    /// Also pauses the time gauge through its tagged object when the popup first starts.
    /// </summary>
    private void Start()
    {
        SoundManager.RetrunSoundPitch();

        gameObject.transform.localPosition = new Vector3(0, 0, -5);
        // Resetting the flag here does not change later enables, because OnDisable sets it true
        // before any re-enable.
        isSoundActice = false;

        GameObject timeGaugeAndPause = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
        timeGaugeAndPause.SendMessage("PauseTimeGauage");
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so the first activation sees false and skips the sound,
    /// the carrier move and the button reveal.
    /// </summary>
    private void OnEnable()
    {
        SoundManager.StopNoLoopingSound();

        if (isSoundActice)
        {
            if (!ValueManager.getInstance.hashValue["study_kind"].Equals("speak"))
            {
                GameObject GameItemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
                Study_TimeGauage_Manager.isitemOnOff = false;
                GameItemCarrier.SendMessage("MoveDownEvent");
            }

            SoundManager.PlaySound(Sound.EFF_STU_BT_TRY);

            StartCoroutine("TryAgainButtonTimeSetting");
        }

        isSoundActice = true;
    }

    /// <summary>
    /// Hiding the buttons here means they return only through the delayed reveal on the next
    /// enable.
    /// </summary>
    private void OnDisable()
    {
        isSoundActice = true;

        BtnList.SetActive(false);
        BtnReplay.SetActive(false);
        BtnNext.SetActive(false);
    }

    /// <summary>
    /// After 0.7 s, the SC_SVO scene shows two buttons at x -50 and 50; other scenes show three at
    /// -95, 0 and 95.
    /// </summary>
    private IEnumerator TryAgainButtonTimeSetting()
    {
        yield return new WaitForSeconds(0.7f);
        if (Application.loadedLevelName.Equals(Scene.SC_SVO.Attribute()))
        {
            BtnList.transform.localPosition = new Vector3(-50, -180, 0);
            BtnReplay.transform.localPosition = new Vector3(50, -180, 0);

            BtnList.SetActive(true);
            BtnReplay.SetActive(true);
            BtnNext.SetActive(false);
        }
        else
        {
            BtnList.transform.localPosition = new Vector3(-95, -180, 0);
            BtnReplay.transform.localPosition = new Vector3(0, -180, 0);
            BtnNext.transform.localPosition = new Vector3(95, -180, 0);

            BtnList.SetActive(true);
            BtnReplay.SetActive(true);
            BtnNext.SetActive(true);
        }

        iTween.PunchScale(BtnList, iTween.Hash("x", 1, "y", 1, "time", 0.5f));        
        iTween.PunchScale(BtnReplay, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
        iTween.PunchScale(BtnNext, iTween.Hash("x", 1, "y", 1, "time", 0.5f));
    }

    /// <summary>
    /// Reached through SendMessage from the button receiver; navigation happens only if a
    /// SceneManager instance exists, but the event and hide always follow.
    /// </summary>
    private void TryAgainList()
    {
        StopTryAgainSound();

        if (SceneManager.getInstance() != null)
        {
            // A mission_seq other than "0" goes back to the mission list; otherwise the chapter
            // list scene is loaded.
            if (ValueManager.getInstance.hashValue["mission_seq"].ToString() != "0")
            {
                CommonFunction.MissionListGo();
            }
            else
            {
                SceneManager.getInstance().LoadScene(Scene.SC_CHPTER_LIST.Attribute(), false);
            }
        }

        if (TryAgain_List != null)
        {
            TryAgain_List(this, null);
        }

        gameObject.SetActive(false);
    }

    private void TryAgainReplay()
    {
        StopTryAgainSound();

        if (TryAgain_Replay != null)
        {
            TryAgain_Replay(this, null);
        }

		gameObject.SetActive(false);
    }

    private void TryAgainNext()
    {
        StopTryAgainSound();

        if (TryAgain_Next != null)
        {
            TryAgain_Next(this, null);
        }

		gameObject.SetActive(false);
    }

    private void StopTryAgainSound()
    {
        SoundManager.StopNoLoopingSound();
    }
}

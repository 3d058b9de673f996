/*
 * Plays one audio clip at a time through a single persistent object and reports progress through
 * static fields and static events. Open reaches the live instance, which loads the file as a WAV
 * clip in a coroutine. When loading succeeds it sets Length and raises OnOpenFinished; when it
 * fails it raises OnPlayError. Play needs Length above zero, so it does nothing until a load has
 * finished. While audio plays, CheckPlayFinished runs every 0.01 s to update CurrentPosition and
 * isPlaying, and it raises OnPlayFinished when the clip ends. Pause, Stop and OnPinch1x act on the
 * shared AudioSource.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class MP3Player : MonoBehaviour
{
    public static MP3Player Instance{ get; private set; }

    public bool makePersistent = true;

    /// <summary>
    /// Position in seconds at which the next Play resumes; Pause sets it and Open resets it to 0.
    /// </summary>
    private static float pauseTime;

    public static bool isPlaying;
    public static float Length;
    public static float CurrentPosition;

    /// <summary>
    /// Cached from the instance's GameObject on the first OpenFile and shared by every static
    /// method; it stays null before that, so the null checks below turn those methods into no-ops.
    /// </summary>
    private static AudioSource audioSource;

    #region Events

    public static event EventHandler OnPlayFinished;
    public static event EventHandler OnOpenFinished;
    public static event EventHandler OnPlayError;

    #endregion

    #region Common
    /// <summary>
    /// The newest instance wins: an older instance's whole GameObject is destroyed and replaced, so
    /// statics such as the cached AudioSource can still point at the destroyed object's component.
    /// </summary>
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(Instance.gameObject);
        }

        Instance = this;

        if (makePersistent)
            DontDestroyOnLoad(gameObject);
    }

    public static void OnPinch1x()
    {
        if (audioSource != null)
        {
            audioSource.pitch = 1;
        }
    }
    #endregion

    #region Open

    /// <summary>
    /// Needs Instance to be set by Awake first. The file name is passed by message to OpenFile on
    /// that instance, and pauseTime is cleared so the next Play starts from the beginning.
    /// </summary>
    public static void Open(string sFileName)
    {
        //message속성에 sFileName 넣어서 하는 행위는 Instance.SendMessage("Open","경로"); 라고 보면됨
        Instance.SendMessage("OpenFile", sFileName);
        pauseTime = 0;
    }
    private void OpenFile(string sFileName)
    {
        // Always loads the .wav beside the given path, so "music/song.mp3" becomes
        // "music/song.wav" whatever extension was passed.
        sFileName = Path.ChangeExtension(sFileName, ".wav");


        if (audioSource == null)
        {
            audioSource = Instance.gameObject.GetComponent<AudioSource>();
        }

        Instance.StartCoroutine("LoadMP3FromFile", sFileName);
    }
    private IEnumerator LoadMP3FromFile(string sFileName)
    {
        Uri uri = new Uri(sFileName);
        string converted = uri.AbsoluteUri;

        WWW www = new WWW(converted);
        yield return www;

        // On a load error, OnPlayError fires and the coroutine ends before the clip or Length are
        // touched.
        if (!String.IsNullOrEmpty(www.error))
        {
            if (OnPlayError != null)
            {
                OnPlayError(this, null);
                yield return null;
            }
            yield break;
        }

        audioSource.clip = www.GetAudioClip(false);

        // The clip may not be decoded when the download finishes, so Length is read only once it
        // reports ready.
        while (!audioSource.clip.isReadyToPlay)
        {
            yield return null;
        }

        Length = audioSource.clip.length;

        www.Dispose();
        www = null;

        if (OnOpenFinished != null)
        {
            OnOpenFinished(this, null);
        }
    }
    #endregion

    #region Play

    public static void Play()
    {
        // Length is 0 before any load finishes and again after Stop, so Play silently returns
        // until Open has completed.
        if (Length <= 0)
        {
            return;
        }

        if (audioSource != null)
        {
            audioSource.Play();
            // The seek comes after Play, so a resumed Play continues from where Pause left off;
            // after Open pauseTime is 0.
            audioSource.time = pauseTime;
        }

        // Starts the 0.01 s completion poll; Pause and Stop cancel it by the same method name.
        Instance.InvokeRepeating("CheckPlayFinished", 0, 0.01f);
    }

    public static void Pause()
    {
        if (audioSource != null)
        {
            // The current time is saved before pausing so the following Play can seek back to it.
            pauseTime = audioSource.time;
            audioSource.Pause();
        }

        isPlaying = false;

        Instance.CancelInvoke("CheckPlayFinished");
    }

    public static void Stop()
    {
        if (audioSource != null)
        {
            audioSource.Stop();
            // Clearing the clip and zeroing Length means a new Open must finish before Play works
            // again.
            audioSource.clip = null;
        }

        isPlaying = false;
        CurrentPosition = 0;
        Length = 0;

        if (Instance != null)
        {
            Instance.CancelInvoke("CheckPlayFinished");
        }
    }

    /// <summary>
    /// Called only by the InvokeRepeating started in Play.
    /// </summary>
    private void CheckPlayFinished()
    {
        CurrentPosition = audioSource.time;

        // Reaching the loaded Length counts as the end: Stop resets state and listeners get
        // OnPlayFinished.
        if (CurrentPosition >= Length)
        {
            isPlaying = false;

            Instance.CancelInvoke("CheckPlayFinished");
            Stop();

            if (OnPlayFinished != null)
            {
                OnPlayFinished(this, null);
            }
        }
        else if (CurrentPosition == 0)
        {

            // At position 0 with the source not playing, the clip is treated as ended even though
            // Length was not reached, and OnPlayFinished is still raised.
            if (!audioSource.isPlaying)
            {
                Stop();

                if (OnPlayFinished != null)
                {
                    OnPlayFinished(this, null);
                }
            }
        }
        else
        {
            // isPlaying becomes true only here, on the first poll that sees a nonzero position,
            // not when Play is called.
            isPlaying = true;
        }
    }

    #endregion

    public void Logger(Exception x)
    {
        // Joins the message and the stack trace with CRLF and appends them through the string
        // overload.
        Logger(x.Message + "\r\n" + x.StackTrace);
    }

    public void Logger(string lines)
    {
        StreamWriter sw = new StreamWriter(@"c:\testEnglider2DebugLog.txt", true);
        sw.WriteLine(lines);
        sw.Close();
    }
}

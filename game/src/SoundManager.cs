/*
 * Keeps one persistent sound object that plays clips loaded from Resources by a Sound value,
 * reusing AudioSource components on its own GameObject. Awake sets the singleton Instance and
 * reads the two on/off flags from PlayerPrefs. Every static play and stop method goes through
 * Instance, so Awake must have run first. A source's loop flag separates background sounds (true)
 * from effect sounds (false), and the stop, pitch and on/off methods pick sources by that flag
 * alone. StoredAudioSource maps Sound.Name() to a source, so other code such as the bomb animation
 * can find and stop a given sound later.
 */
using UnityEngine;
using System;
using System.Collections;
using hashtable = System.Collections.Hashtable;

/// <summary>
/// Sound manager driven by an enum listing all the common game sounds
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// When true the object survives scene loads; Awake applies this only to the instance it keeps.
    /// </summary>
    public bool makePersistent = true;

    /// <summary>
    /// Set by the first Awake to run. Every static method dereferences it, so a call made before
    /// then or after the object is destroyed fails.
    /// </summary>
    public static SoundManager Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// bgsound 재생 여부
    /// </summary>
    public static bool isBgsound;

    /// <summary>
    /// effect 효과음 재생 여부
    /// </summary>
    public static bool isEffSound;

    /// <summary>
    /// Created lazily by whichever method stores first. Keys are Sound.Name() strings and values
    /// are AudioSource components on Instance; storing under an existing name replaces the entry
    /// but leaves the earlier component on the GameObject.
    /// </summary>
    public static hashtable StoredAudioSource;

    /// <summary>
    /// Target of the volume tween; TweenVolumeTo writes it and TweenVolumeUpdate reads it.
    /// </summary>
    private static AudioSource tweenSource;

    #region Monobehaviour Functions

    void Awake()
    {
        // A second manager arriving with a new scene removes its own GameObject, so the first one
        // keeps its sources and stored table.
        if (Instance != null && Instance != this)
        {
            // destory other game object except my self.
            Destroy(gameObject);
            return;
        }

        Instance = this;

        if (makePersistent)
            DontDestroyOnLoad(gameObject);

        // GetString returns an empty string for a missing key, so a fresh install counts as
        // enabled. A stored value other than Y, N or empty leaves the static flag untouched, which
        // is false unless it was set earlier.
        string bg     = PlayerPrefs.GetString("BG_SOUND");
        string effect = PlayerPrefs.GetString("EFFECT_SOUND");

        if (bg.Equals("Y") | bg.Equals(string.Empty))
        {
            isBgsound = true;
        }
        else if (bg.Equals("N"))
        {
            isBgsound = false;
        }

        if (effect.Equals("Y") | effect.Equals(string.Empty))
        {
            isEffSound = true;
        }
        else if (effect.Equals("N"))
        {
            isEffSound = false;
        }

    }

    void Start()
    {
    }

    /// <summary>
    /// Walks every AudioListener in the scene and logs each one whose GameObject name differs from
    /// this object's name; it changes nothing.
    /// </summary>
    private void CheckAudioListener()
    {
        // more than 2 audio listener?
        AudioListener[] listeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];

        foreach (AudioListener audioL in listeners)
        {
            if (name.Equals(audioL.name) == false)
            {
                Log.I("TRACE", "another audio listner : ", audioL);
            }
        }
    }

    #endregion

    #region Sound

    #region Default

    /// <summary>
    /// play short sound
    /// </summary>
    /// <param name="sound">Sound</param>
    public static AudioSource PlaySound(Sound sound)
    {
        // Takes the first component that is not playing. The number of AudioSources on the manager
        // therefore grows only to the largest number of sounds that played at the same time.
        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        AudioSource playableAudioSoruce = null;
        foreach (AudioSource source in asc)
        {
            if (source.isPlaying == false)
            {
                playableAudioSoruce = source;
                break;
            }
        }

        if (playableAudioSoruce == null)
        {
            playableAudioSoruce = Instance.gameObject.AddComponent<AudioSource>();
        }

        // The Sound's attribute string is the Resources path; if nothing loads there, clip is null
        // and the source plays nothing.
        AudioClip clip = Resources.Load(sound.Attribute()) as AudioClip;
        Log.I("TRACE", sound);

        playableAudioSoruce.clip = clip;

        playableAudioSoruce.mute = false;
        playableAudioSoruce.playOnAwake = false;
        // Keeping loop false is what places this source under StopNoLoopingSound, StopEffectSound
        // and PlayEffectSound.
        playableAudioSoruce.loop = false;          // 공통 사운드는 background 재생사운드가 아니기때문에 looping이  default false

        // A muted effect still plays at volume 0 instead of being skipped, so a later
        // PlayEffectSound makes it audible mid-clip.
        if (isEffSound)
            playableAudioSoruce.volume = 0.3f;  // effSound volume.
        else
            playableAudioSoruce.volume = 0f;  // effSound volume off.

        playableAudioSoruce.pitch = 1.0f;
        playableAudioSoruce.PlayDelayed(0);
        playableAudioSoruce.bypassEffects = false;
        playableAudioSoruce.rolloffMode = AudioRolloffMode.Logarithmic;
        playableAudioSoruce.minDistance = 0f;
        playableAudioSoruce.maxDistance = 999999f;
        playableAudioSoruce.Play();

        return playableAudioSoruce;
    }

    public static AudioSource PlayBGSound(Sound sound)
    {
        // Same reuse as PlaySound, so an idle source that last played an effect becomes a looping
        // background source here.
        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        AudioSource playableAudioSoruce = null;
        foreach (AudioSource source in asc)
        {
            if (source.isPlaying == false)
            {
                playableAudioSoruce = source;
                break;
            }
        }

        if (playableAudioSoruce == null)
        {
            playableAudioSoruce = Instance.gameObject.AddComponent<AudioSource>();
        }

        AudioClip clip = Resources.Load(sound.Attribute()) as AudioClip;

        playableAudioSoruce.clip = clip;

        playableAudioSoruce.mute = false;
        playableAudioSoruce.playOnAwake = false;
        // loop true places this source under StopLoopingSound, RetrunSoundPitch and the background
        // on/off methods.
        playableAudioSoruce.loop = true;

        if (isBgsound)
            playableAudioSoruce.volume = 0.3f;  // bgSound volume.
        else
            playableAudioSoruce.volume = 0f;  // bgSound volume off.

        playableAudioSoruce.pitch = 1.0f;
        playableAudioSoruce.PlayDelayed(0);
        playableAudioSoruce.bypassEffects = false;
        playableAudioSoruce.rolloffMode = AudioRolloffMode.Logarithmic;
        playableAudioSoruce.minDistance = 0f;
        playableAudioSoruce.maxDistance = 999999f;
        playableAudioSoruce.Play();

        return playableAudioSoruce;
    }

    public static AudioSource PlayBGSoundRandomly(bool isNeedStoreAudioSource, params Sound[] sounds)
    {
        // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
        // Length-1; at least one sound must be passed.
        Sound slt = sounds[UnityEngine.Random.Range(0, sounds.Length)];

        // The PlayerPrefs key StoredSoundName is written with the chosen name or cleared, so it
        // follows the store flag.
        if (isNeedStoreAudioSource)
            PlayerPrefs.SetString("StoredSoundName", slt.Name());
        else
            PlayerPrefs.DeleteKey("StoredSoundName");

        // The random pick loops and follows the background setting, not the effect setting.
        return PlayBGSound(slt, isNeedStoreAudioSource);
    }

    /// <summary>
    /// Adds a dedicated looping source for the sound instead of taking an idle one, and keeps it in
    /// StoredAudioSource.
    /// </summary>
    public static void StoredSound(Sound sound)
    {
        if (StoredAudioSource == null)
            StoredAudioSource = new hashtable();

        // A sound already kept in the table is left as it is, so repeated calls add no further
        // source.
        if (StoredAudioSource.ContainsKey(sound.Name()))
            return;

        AudioSource source = Instance.gameObject.AddComponent<AudioSource>();

        AudioClip clip = Resources.Load(sound.Attribute()) as AudioClip;

        source.clip = clip;

        source.mute          = false;
        source.playOnAwake   = false;
        source.loop          = true;
        // Starts silent. Because loop is true, a later PlayBackGroundSound raises it to 0.3 like
        // any background source, and TweenVolumeTo can fade it in.
        source.volume        = 0f;            // effSound volume.
        source.pitch         = 1.0f;
        source.PlayDelayed(0);
        source.bypassEffects = false;
        source.rolloffMode   = AudioRolloffMode.Logarithmic;
        source.minDistance   = 0f;
        source.maxDistance   = 999999f;

        StoredAudioSource[sound.Name()] = source;
    }

    /// <summary>
    /// Plays a looping background sound and can keep its source under the sound's name.
    /// </summary>
    public static AudioSource PlayBGSound(Sound sound, bool isNeedStoreAudioSource)
    {
        // Uses the reused-source PlayBGSound, then records the returned source.
        AudioSource source = PlayBGSound(sound);

        if (isNeedStoreAudioSource)
        {
            if (StoredAudioSource == null)
                StoredAudioSource = new hashtable();

            // Overwrites any earlier entry for this name; the earlier source stays on the
            // GameObject and can be reused once idle.
            StoredAudioSource[sound.Name()] = source;
        }

        return source;
    }

    /// <summary>
    /// SVO volume sound
    /// </summary>
    /// <param name="sound"></param>
    /// <param name="isNeedStoreAudioSource"></param>
    /// <returns></returns>
    public static AudioSource PlaySVOSound(Sound sound, bool isNeedStoreAudioSource = false)
    {
        // The lower 0.05 volume is applied only while effects are on; switched off, PlaySound's 0
        // stays. The toggles later reset it to 0 or 0.3.
        AudioSource source = PlaySound(sound);
        if (isEffSound)
            source.volume = 0.05f;

        // Storing lets SpeedVocaBombAnimationSetting look up the fuse sound by name. Because
        // PlaySound hands idle sources to new clips, a stored entry can later hold a different
        // clip, so that class compares clip names before stopping it.
        if (isNeedStoreAudioSource)
        {
            if (StoredAudioSource == null)
                StoredAudioSource = new hashtable();

            StoredAudioSource[sound.Name()] = source;
        }

        return source;
    }

    /// <summary>
    /// SVO volume sound
    /// </summary>
    /// <param name="sound"></param>
    /// <param name="isNeedStoreAudioSource"></param>
    /// <returns></returns>
    public static AudioSource PlaySVOBGSound(Sound sound, bool isNeedStoreAudioSource)
    {
        AudioSource source = PlayBGSound(sound);
        // Same 0.05 override as PlaySVOSound, but it depends on the background flag because this
        // source loops.
        if (isBgsound)
            source.volume = 0.05f;

        if (isNeedStoreAudioSource)
        {
            if (StoredAudioSource == null)
                StoredAudioSource = new hashtable();

            StoredAudioSource[sound.Name()] = source;
        }

        return source;
    }

    /// <summary>
    /// Stops every non-looping source, which covers everything started through PlaySound or
    /// PlaySVOSound; stopped sources become free for reuse.
    /// </summary>
    public static void StopNoLoopingSound()
    {
        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source.loop == false)
            {
                source.Stop();
            }
        }
    }

    /// <summary>
    /// BG sound now stop sound.
    /// </summary>
    public static void StopLoopingSound()
    {
        // Stops every looping source, including ones kept in StoredAudioSource; their table
        // entries remain.
        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source.loop)
            {
                source.Stop();
            }
        }
    }

    /// <summary>
    /// Eases each looping source back to pitch 1 over 0.5 seconds, each in its own coroutine on
    /// Instance.
    /// </summary>
    public static void RetrunSoundPitch()
    {
        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source.loop)
            {
                SoundManager.TweenPitchTo(source, 1f, 0.5f);
            }
        }
    }

    /// <summary>
    /// Tween volume
    /// </summary>
    /// <param name="source"></param>
    /// <param name="toValue"></param>
    /// <param name="time"></param>
    public static void TweenVolumeTo(AudioSource source, float toValue, float time)
    {
        // With background sound off the call does nothing and the volume stays where it is.
        if (isBgsound)
        {
            // Only one tween target is held. Starting a second volume tween redirects the
            // updates of any volume tween still running to the newer source.
            tweenSource = source;

            // iTween sends the interpolated value each frame to TweenVolumeUpdate on the manager's
            // GameObject, finding the method by its name string.
            iTween.ValueTo(Instance.gameObject, iTween.Hash("from", source.volume,
                                                            "to", toValue,
                                                            "onupdatetarget", Instance.gameObject,
                                                            "onupdate", "TweenVolumeUpdate",
                                                            "time", time));
        }
    }

    /// <summary>
    /// Receives the iTween value; renaming it breaks the onupdate string in TweenVolumeTo.
    /// </summary>
    private void TweenVolumeUpdate(float theValue)
    {
        tweenSource.volume = theValue;
    }

    public static void TweenPitchTo(AudioSource source, float toValue, float time)
    {
        Instance.StartCoroutine(TweenPitchRoutine(source, toValue, time));
    }

    /// <summary>
    /// Linear pitch ramp. Example: from 0.8 to 1 over 0.5 s, after 0.25 s the pitch is Lerp(0.8, 1,
    /// 0.5) = 0.9.
    /// </summary>
    private static IEnumerator TweenPitchRoutine(AudioSource source, float toValue, float time)
    {
        float from = source.pitch;
        float elapsed = 0f;
        // Ends early if the source is destroyed; a time of 0 or less skips the loop, and the pitch
        // jumps straight to toValue.
        while (elapsed < time && source != null)
        {
            elapsed += Time.deltaTime;
            // Mathf.Lerp clamps t to 0..1, so the last frame, where elapsed may pass time, does
            // not overshoot.
            source.pitch = Mathf.Lerp(from, toValue, elapsed / time);
            yield return null;
        }
        if (source != null)
            source.pitch = toValue;
    }

    #endregion

    #region Control State of sound

    /// <summary>
    /// Sets the flag used by later plays and silences every looping source now; those sources keep
    /// playing at volume 0.
    /// </summary>
    public static void StopBackGroundSound()
    {
        isBgsound = false;

        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source != null && source.loop)
            {
                source.volume = 0f;
            }
        }
    }

    public static void PlayBackGroundSound()
    {
        isBgsound = true;

        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source != null && source.loop)
            {
                // Every looping source gets 0.3, including ones PlaySVOBGSound set to 0.05 and the
                // silent StoredSound ones.
                source.volume = 0.3f;
            }
        }
    }

    public static void StopEffectSound()
    {
        isEffSound = false;

        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source != null && source.loop == false)
            {
                source.volume = 0f;
            }
        }
    }

    public static void PlayEffectSound()
    {
        isEffSound = true;

        AudioSource[] asc = Instance.gameObject.GetComponents<AudioSource>();

        foreach (AudioSource source in asc)
        {
            if (source != null && source.loop == false)
            {
                // Effects go to 0.3 here, whatever lower volume PlaySVOSound gave them.
                source.volume = 0.3f;
            }
        }
    }

    #endregion

    #endregion
}

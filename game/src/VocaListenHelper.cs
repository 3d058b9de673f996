using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// This class plays the word's recording repeatedly. When the first recording finishes, the Korean
/// one plays if its file exists, and then playback returns to the first one.
/// </summary>
public class VocaListenHelper : MonoBehaviour
{
    private float len; // sound duration.
    private float avg = 0F; // download percent.
    private float playTime; // play time
    private bool isReady = false; //프리로딩 되었다면 true, 아니면 false.
    private bool isPause; // 일시정지 상태 true, 일반은 false
    private bool isTutorial; // 튜토리얼 상태.

    private string fullPath;
    private string folderName;

    private string kate_sound;
    private string julie_sound;
    private string paul_sound;
    private string hyeryun_sound;
    private string sound_name;

    private AudioSource mp3Source;

    private int mode; // 1 = en_US, 2 = tk_KR 
    private bool isStop = false;

    public void Init(Hashtable ht)
    {
        // The static events stay subscribed until OnDisable. Calling Init twice adds a second set
        // of handlers, and each finished playback then triggers twice.
        MP3Player.OnOpenFinished += OnOpenFinished;
        MP3Player.OnPlayFinished += OnPlayFinished;
        isStop = false;
        mode = 1;
        playTime = 0f;
        mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();

        if (ValueManager.getInstance != null)
        folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();

        // The Hashtable keys do not match the field names, so go by the keys when changing the
        // data.
        kate_sound = ht.getObject("anna_sound", string.Empty).ToString();
        julie_sound = ht.getObject("mia_sound", string.Empty).ToString();
        paul_sound = ht.getObject("leo_sound", string.Empty).ToString();
        hyeryun_sound = ht.getObject("sora_sound", string.Empty).ToString();

        fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar;

        sound_name = getSoundName();

        if (sound_name != null)
            soundPlay();
    }

    //  
    // 사운드명을 순서대로 체크한다.
    //
    // @return String
    private string getSoundName()
    {
        // The files are tried in a fixed order of preference. The fourth, Korean file is never
        // chosen here. A null result means nothing exists, and Init then plays nothing.
        string returnStr = null;

        if (File.Exists(fullPath + kate_sound))
        {
            return fullPath + kate_sound;
        }
        else if (File.Exists(fullPath + julie_sound))
        {
            return fullPath + julie_sound;
        }
        else if (File.Exists(fullPath + paul_sound))
        {
            return fullPath + paul_sound;
        }

        return returnStr;
    }

    //
    // 파일이 존재하는지 확인을 한다.
    //
    // @return boolean
    private bool isFile()
    {
        bool sound_value = true;
        if (!File.Exists(fullPath + kate_sound) & !File.Exists(fullPath + julie_sound) & !File.Exists(fullPath + paul_sound))
        {
            sound_value = false;
        }

        return sound_value;
    }

    //
    // 단어 발음을 위한 함수
    //
    //
    private void soundPlay()
    {
        mode = 1;

        // 발음 실행
        if (sound_name != null)
        {
            MP3Player.Open(sound_name);
        }
    }

    //
    // 영어 단어 발음을 위한 함수
    //
    //
    private void EnSound()
    {
        mode = 1;

        // 발음 실행
        if (File.Exists(fullPath + kate_sound))
        {
            MP3Player.Open(fullPath + kate_sound);
        }
    }

    //
    // 한글 단어 발음을 위한 함수
    //
    //
    private void KrSound()
    {
        mode = 2;

        // 발음 실행
        if (File.Exists(fullPath + hyeryun_sound) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
        {
            MP3Player.Open(fullPath + hyeryun_sound);
        }
    }

    public void SetPause(bool pause)
    {
        isPause = pause;
        if (isPause)
        {
            MP3Player.Pause();
        }
        else
        {
            MP3Player.Play();
        }
    }

    public void Stop()
    {
        // When audio is playing, this only sets a flag. The current sound plays to the end, and
        // OnPlayFinished then does not queue the next one.
        if (MP3Player.isPlaying)
        { 
            isStop = true; 
        }
        else
        {
            MP3Player.Stop();
        }
    }

    private void initVariable()
    {
        isStop = false;
        mode = 1;
        playTime = 0f;
    }

    // 한글 사운드 있는지 체크용도
    private bool isKoSound()
    {
        return File.Exists(fullPath + hyeryun_sound);
    }

    //
    // 파일이 Open 되었을 때 호출
    //
    // @param sender
    // @param e		
    private void OnOpenFinished(object sender, EventArgs e)
    {
        len = MP3Player.Length;
        // Every opened file waits 1.5 s before it plays. This sets the gap between repeats.
        StartCoroutine(delayedPlay());
    }

    //
    // 파일 재생이 종료 되었을 때 호출
    //
    // @param sender
    // @param e		
    private void OnPlayFinished(object sender, EventArgs e)
    {
        // 재생이 완료되면 delayed() 함수 한번 실행시켜줌
        StartCoroutine(delayed());
        // isStop is never cleared here. Once Stop sets it during playback, looping stays off until
        // Init resets it.
        if (!isStop)
        {
            // Mode = 1 일본어
            // Mode = 2 한글
            if (mode == 1)
            {
                // 한글 파일이 있다면 한글음 재생
                if (isKoSound() && ValueManager.getInstance.OnCountryCode.Equals("KR"))
                {
                    KrSound();
                }
                else
                {
                    // 없다면 일한음 루프 콜...
                    soundPlay();
                }
            }
            // 모드가 2일때 한글음
            else
            {
                // 일한음 루프
                soundPlay();
            }

        }
    }

    //
    // 딜레이 코루틴
    //
    // @return
    private IEnumerator delayedPlay()
    {
        yield return new WaitForSeconds(1.5f);
        isReady = true;
        if (!isPause)
            MP3Player.Play();
    }

    //
    // 딜레이 코루틴
    //
    // @return
    private IEnumerator delayed()
    {
        yield return new WaitForSeconds(2f);
    }

    //
    // WIN Pitch 코루틴
    //
    // @return
    private IEnumerator WINPitchNVolume(int pitch)
    {
        PCMP3Player.PitchTo(pitch);

        yield return new WaitForSeconds(0.3f);

        // Play
        yield return StartCoroutine(delayedPlay());
    }

    //
    // Pitch / Volume 조절 코루틴
    //
    // @return
    private IEnumerator controlPitchNVolume(float pitch)
    {
        SoundManager.TweenPitchTo(mp3Source, pitch, 0f);

        yield return new WaitForSeconds(0.3f);

        mp3Source.volume = 1f;

        yield return new WaitForSeconds(0.3f);

        // Play
        yield return StartCoroutine(delayedPlay());
    }

    //
    // default Pitch 코루틴
    //
    // @return
    private IEnumerator defaultPitch()
    {
        SoundManager.TweenPitchTo(mp3Source, 1f, 0f);

        yield return new WaitForSeconds(0.3f);
    }

    void OnDisable()
    {
        if (mp3Source != null)
        {
            mp3Source.Stop();
            mp3Source.clip = null;
        }

        // The handlers are removed so that a disabled object does not get callbacks from the
        // static player or start coroutines.
        MP3Player.Stop();

        MP3Player.OnOpenFinished -= OnOpenFinished;
        MP3Player.OnPlayFinished -= OnPlayFinished;
    }
}

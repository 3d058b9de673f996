/*
 * Drives a countdown bomb: one of four bomb objects drops in, then a spark travels along its fuse
 * for a given time while a four-digit timer counts down, and then the bomb explodes. OnBombInit
 * picks the bomb from the state. OnSetState resets all four bombs, the spark, the explosion
 * particle and the shadow, then starts the OnAnimationStart coroutine. That coroutine raises
 * OnBombEndToStartStudy once the bomb has landed and starts an iTween path; when the path
 * completes, iTween calls OnPathMoveEnd, which raises OnBombExplosion and runs the explosion
 * coroutine. OnAnimationStop cancels a bomb at any stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SpeedVocaBombAnimationSetting : MonoBehaviour
{
    #region Bomb properties

    /// <summary>
    /// OnSetState moves SimParticle back here before each run, close to the first point of the
    /// normal spark path.
    /// </summary>
    Vector3 _particleOriginalPos      = new Vector3(177f, 136f, -4f);
    Vector3 _particleGiantOriginalPos = new Vector3(177f, 136f, -12f); 

    /// <summary>
    /// Shadow placement for Bomb1 to Bomb3; Bomb4 uses the giant values, which sit lower and are
    /// wider.
    /// </summary>
    Vector3 _normalShadowPos = new Vector3(0f, -200f, -1f);
    Vector3 _giantShadowPos  = new Vector3(0f, -320f, -1f);

    Vector3 _normalShadowScale = new Vector3(521f, 251f, 1f);
    Vector3 _giantShadowScale  = new Vector3(761f, 327f, 1f);

    /// <summary>
    /// True from the start of OnAnimationStart until the path ends, the explosion starts or
    /// OnAnimationStop runs.
    /// </summary>
    public bool IsBombPlayState;

    #endregion

    #region Callback

    /// <summary>
    /// 폭탄이 날아와 자리를 잡고 심지가 타기 시작할 때 호출됨.
    /// </summary>
    public static event EventHandler OnBombEndToStartStudy;

    /// <summary>
    /// 폭탄이 폭발됨.
    /// </summary>
    public static event EventHandler OnBombExplosion;

    #endregion

    #region Default Vars

    public GameObject Bomb1;
    public GameObject Bomb2;
    public GameObject Bomb3;
    public GameObject Bomb4;
    public GameObject SimParticle;
    public GameObject BombParticle;
    public GameObject Shadow;

    /// <summary>
    /// Fuse duration in seconds. It serves as both the iTween path time and the length of the
    /// countdown loop, so the spark and the fuse sprite finish together.
    /// </summary>
    private float _totalTime;
    private GameObject _currentBomb;

    /// <summary>
    /// While true, the fuse loop in OnAnimationStart keeps running; OnSetState sets it and
    /// OnAnimationStop clears it to end the loop.
    /// </summary>
    private bool _isStopAnimation;

    /// <summary>
    /// Fuse sprite of the current bomb, found in OnAnimationStart; its fillAmount drains from 1 to
    /// 0.
    /// </summary>
    private UISprite _sim;

    #endregion

    public void OnBombInit(float time, SpeedVocaManager.BombState state)
    {
        // Stops a fuse sound still playing from an earlier bomb. The table lookup needs
        // StoredAudioSource to exist, and it returns null when the name has no entry.
        var source = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;

        if (source != null)
        {
            // A reused source may now carry another clip, so it is stopped only when its clip name
            // appears in the EFF_SVO_15 attribute string.
            if (Sound.EFF_SVO_15.Attribute().IndexOf(source.clip.name) != -1)
            {
                source.Stop();
            }
        }

        if (state == SpeedVocaManager.BombState.BOMB_1)
        {
            this.OnSetState(time, Bomb1);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_2)
        {
            this.OnSetState(time, Bomb2);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_3)
        {
            this.OnSetState(time, Bomb3);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_4)
        {
            this.OnSetState(time, Bomb4);
        }
        else
        {
            // Any other state falls back to Bomb1.
            this.OnSetState(time, Bomb1);
        }
    }

    /// <summary>
    /// 넘겨지는 시간과 폭탄타입으로 설정.
    /// </summary>
    /// <param name="time"></param>
    /// <param name="bomb"></param>
    private void OnSetState(float time, GameObject bomb)
    {
        // Must be true before the coroutine starts, or its fuse loop ends at once.
        _isStopAnimation = true;
        _totalTime       = time;
        _currentBomb     = bomb;

        // Bomb1 and Bomb4 keep their digit sprites directly under the root, while Bomb2 and Bomb3
        // keep them under CenterBG; OnTimerSet follows the same split.
        if (_currentBomb == Bomb1 || _currentBomb == Bomb4)
        {
            _currentBomb.transform.FindChild("num1").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.FindChild("num2").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.FindChild("num3").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.FindChild("num4").GetComponent<UISprite>().spriteName = "img_score_num0";
        }
        else
        {
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num1").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num2").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num3").GetComponent<UISprite>().spriteName = "img_score_num0";
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num4").GetComponent<UISprite>().spriteName = "img_score_num0";
        }

        // All four bombs are hidden and their fuses refilled, so a bomb cut off mid-burn does not
        // reappear half burnt next time.
        Bomb1.SetActive(false);
        Bomb1.transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;

        Bomb2.SetActive(false);
        Bomb2.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;

        Bomb3.SetActive(false);
        Bomb3.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;

        Bomb4.SetActive(false);
        Bomb4.transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1f;

        SimParticle.SetActive(false);
        BombParticle.SetActive(false);

        // The shadow starts invisible; OnAnimationStart fades it to 1.
        this.Shadow.GetComponent<UISprite>().alpha = 0f;

        // Bomb1 starts 640 units above its landing point (0,0,-10) and Bomb4 starts 800 above.
        // Bomb2 and Bomb3 keep their roots in place while their CenterBG and BG layers are raised
        // to 640 and dropped one by one.
        this.Bomb1.transform.localPosition = new Vector3(0f, 640f, -10f);

        this.Bomb2.transform.localPosition = new Vector3(0f, 0f, -10f);
        this.Bomb2.transform.FindChild("CenterBG").transform.localPosition = new Vector3(0f, 640f, 0f);
        this.Bomb2.transform.FindChild("BG1").transform.localPosition = new Vector3(0f, 640f, 0f);
        
        this.Bomb3.transform.localPosition = new Vector3(0f, 0f, -10f);
        this.Bomb3.transform.FindChild("CenterBG").transform.localPosition = new Vector3(0f, 640f, 0f);
        this.Bomb3.transform.FindChild("BG1").transform.localPosition = new Vector3(0f, 640f, 0f);
        this.Bomb3.transform.FindChild("BG2").transform.localPosition = new Vector3(0f, 640f, 0f);
        
        this.Bomb4.transform.localPosition = new Vector3(0f, 800f, -10f);
        this.SimParticle.transform.localPosition = _particleOriginalPos;

        // Started by name so that StopCoroutine("OnAnimationStart") in OnBombExplosionParticle can
        // stop it; Unity stops a coroutine by string only if it was started by string.
        StartCoroutine("OnAnimationStart", bomb);
    }

    /// <summary>
    /// 잔존해 있는 도중에 다음 문제를 넘어갈시 코루틴 정지처리 및 이펙트 오브젝트들 OFF.
    /// </summary>
    public void OnAnimationStop()
    {
        // Same guarded fuse-sound stop as in OnBombInit.
        AudioSource source = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (source != null)
        {
            if (Sound.EFF_SVO_15.Attribute().IndexOf(source.clip.name) != -1)
            {
                source.Stop();
            }
        }

        this.IsBombPlayState = false;
        // The path tween on the spark is removed. This stops OnPathMoveEnd from firing for an
        // abandoned bomb.
        iTween.Stop(this.SimParticle);
        // Clearing the flag ends the fuse loop. IsBombPlayState is reset here because
        // OnPathMoveEnd will not run.
        this._isStopAnimation = false;
        // Stops both OnAnimationStart and any running OnBombExplosionParticle, which is why
        // BombParticle is switched off directly below.
        StopAllCoroutines();
        this.Bomb1.SetActive(false);
        this.Bomb2.SetActive(false);
        this.Bomb3.SetActive(false);
        this.Bomb4.SetActive(false);
        this.SimParticle.SetActive(false);
        this.BombParticle.SetActive(false);
    }

    private IEnumerator OnAnimationStart(GameObject bomb)
    {
        this.IsBombPlayState = true;
        
        // The normal path is the default; only Bomb4 swaps in the giant path and shadow.
        Vector3[] paths = this.OnSimParticlePaths(false);
        
        this._currentBomb.SetActive(true);
        this.OnTimerSet("0000");
        Shadow.transform.localPosition = _normalShadowPos;
        Shadow.transform.localScale    = _normalShadowScale;

        if (this._currentBomb == this.Bomb4)
        {
            paths = this.OnSimParticlePaths(true);
            Shadow.transform.localScale = _giantShadowScale;
            Shadow.transform.localPosition = _giantShadowPos;
        }

        // Bomb1 and Bomb4 drop as one piece with a 0.5 s bounce tween to (0,0,-10).
        if (this._currentBomb == this.Bomb1 || this._currentBomb == this.Bomb4)
        {
            if (this._currentBomb == this.Bomb1)
            {
                SoundManager.PlaySVOSound(Sound.EFF_SVO_01, false);
            }
            else if (this._currentBomb == this.Bomb4)
            {
                SoundManager.PlaySVOSound(Sound.EFF_SVO_04, false);
            }

            this._sim = this._currentBomb.transform.FindChild("Sim").gameObject.GetComponent<UISprite>();
            TweenPosition tp = TweenPosition.Begin(this._currentBomb, 0.5f, new Vector3(0, 0, -10));
            tp.method = UITweener.Method.BounceIn;
        }
        else if (this._currentBomb == this.Bomb2)
        {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_02, false);

            this._sim = this._currentBomb.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>();
            TweenPosition tp = TweenPosition.Begin(this._currentBomb.transform.FindChild("CenterBG").gameObject, 0.5f, Vector3.zero);
            tp.method = UITweener.Method.BounceIn;

            // Layers land 0.1 s apart: two for Bomb2, three for Bomb3.
            yield return new WaitForSeconds(0.1f);

            TweenPosition tp1 = TweenPosition.Begin(this._currentBomb.transform.FindChild("BG1").gameObject, 0.5f, Vector3.zero);
            tp1.method = UITweener.Method.BounceIn;
        }
        else if (this._currentBomb == this.Bomb3)
        {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_03, false);

            this._sim = this._currentBomb.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>();
            TweenPosition tp = TweenPosition.Begin(this._currentBomb.transform.FindChild("CenterBG").gameObject, 0.5f, Vector3.zero);
            tp.method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(0.1f);

            TweenPosition tp1 = TweenPosition.Begin(this._currentBomb.transform.FindChild("BG1").gameObject, 0.5f, Vector3.zero);
            tp1.method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(0.1f);

            TweenPosition tp2 = TweenPosition.Begin(this._currentBomb.transform.FindChild("BG2").gameObject, 0.5f, Vector3.zero);
            tp2.method = UITweener.Method.BounceIn;
        }

        // The shadow fades in over the same 0.5 s as the drop.
        TweenAlpha.Begin(Shadow, 0.5f, 1f);

        // Gives the 0.5 s drop tweens time to finish. The total wait before the event is 0.9 s for
        // Bomb1 and Bomb4, 1.0 s for Bomb2 and 1.1 s for Bomb3.
        yield return new WaitForSeconds(0.8f);
        // Every bomb root is at (0,0,-10) by now, so only z changes, to -1.
        this._currentBomb.transform.localPosition = new Vector3(0f, 0, -1);

        yield return new WaitForSeconds(0.1f);

        // particle 출력 끝나고 Sound 카운트다운 끝냄.
        if (OnBombEndToStartStudy != null)
        {
            // Raised once the bomb has landed, just before the spark starts moving; the sender is
            // this component and the args are null.
            OnBombEndToStartStudy(this, null);
        }

        this.SimParticle.SetActive(true);
        // Linear easing moves the spark evenly over _totalTime. On completion iTween calls
        // OnPathMoveEnd on this GameObject by name, and that call, not the loop below, triggers
        // the explosion.
        iTween.MoveTo(this.SimParticle, iTween.Hash("path", paths,
                                                    "time", _totalTime,
                                                    "movetopath", false,
                                                    "islocal", true,
                                                    "easetype", iTween.EaseType.linear,                                                    
                                                    "oncompletetarget", this.gameObject,
                                                    "oncomplete", "OnPathMoveEnd"));

        float fill        = 0f;
        float currentTime = 0f;

        // 폭탄이 날라가면서 짜는 심지 소리
        SoundManager.PlaySVOSound(Sound.EFF_SVO_15, true);
        
        // Each frame the fuse fill and the timer follow the time left. Example with _totalTime 10:
        // at currentTime 2.544 the fill becomes Lerp(1, 0, 0.2544) ≈ 0.746, and 7.456 s remain,
        // formatted as 07.46 and shown as 0746.
        while (currentTime <= _totalTime && _isStopAnimation)
        {
            // fillAmount receives the value computed on the previous pass, so the sprite trails
            // the clock by one frame.
            this._sim.fillAmount = fill;
            fill = Mathf.Lerp(1f, 0f, currentTime / _totalTime);
            currentTime += Time.deltaTime;
           
            // Skips the frame where currentTime has passed _totalTime, so no negative value is
            // formatted.
            if (_totalTime - currentTime >= 0f)
                this.OnTimerSet((_totalTime - currentTime).ToString("00.00", CultureInfo.InvariantCulture).Replace(".", string.Empty));

            yield return null;
        }

        yield return null;
    }

    public void OnPathMoveEnd()
    {
        // Reached only when the iTween path completes; OnAnimationStop removes the tween first, so
        // a cancelled bomb never gets here.
        this.IsBombPlayState = false;

        // Same guarded fuse-sound stop as in OnBombInit.
        AudioSource source = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;

        if (source != null)
        {
            if (Sound.EFF_SVO_15.Attribute().IndexOf(source.clip.name) != -1)
            {
                source.Stop();
            }
        }

        // Listeners learn of the explosion before the particle effect begins and 0.1 s before its
        // sound.
        if (OnBombExplosion != null)
        {
            OnBombExplosion(this, null);
        }

        StartCoroutine(this.OnBombExplosionParticle());
    }

    /// <summary>
    /// 플레이 시간이 완료시 실행되는 폭탄이 터지는 효과 코루틴.
    /// </summary>
    private IEnumerator OnBombExplosionParticle()
    {
        // Ends the countdown loop if it is still running. The loop never writes a negative time,
        // so the last value shown may be above zero; hence the reset to 0000.
        StopCoroutine("OnAnimationStart");
        this.OnTimerSet("0000");

        SimParticle.SetActive(false);
        this.IsBombPlayState = false;

        yield return new WaitForSeconds(0.1f);

        // Bomb4 has its own explosion sound; the other three share EFF_SVO_05.
        if (this._currentBomb == this.Bomb4)
        {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_08, false);
        }
        else
        {
            SoundManager.PlaySVOSound(Sound.EFF_SVO_05, false);
        }

        // The explosion particle shows for 1 s while the bomb is hidden. This coroutine was
        // started with an IEnumerator, not a name, so only StopAllCoroutines in OnAnimationStop
        // cuts it short.
        this.BombParticle.SetActive(true);
        this._currentBomb.SetActive(false);
        yield return new WaitForSeconds(1f);

        this.BombParticle.SetActive(false);
    }

    /// <summary>
    /// Needs a string of at least four characters. Each of the first four becomes a digit sprite
    /// named img_score_num plus that character, and any later characters are ignored.
    /// </summary>
    private void OnTimerSet(string time)
    {
        if (this._currentBomb == this.Bomb1 || this._currentBomb == this.Bomb4)
        {
            this._currentBomb.transform.FindChild("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            this._currentBomb.transform.FindChild("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            this._currentBomb.transform.FindChild("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            this._currentBomb.transform.FindChild("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
        else
        {
            this._currentBomb.transform.FindChild("CenterBG").transform.FindChild("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            this._currentBomb.transform.FindChild("CenterBG").transform.FindChild("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            this._currentBomb.transform.FindChild("CenterBG").transform.FindChild("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            this._currentBomb.transform.FindChild("CenterBG").transform.FindChild("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
    }
    
    /// <summary>
    /// 심지 타는 이펙트가 움직이는 path
    /// </summary>
    /// <param name="isGiantBomb">Giant bomb or not</param>
    /// <returns></returns>
    private Vector3[] OnSimParticlePaths(bool isGiantBomb)
    {
        // path의 z값을 -4에서 미세하게 좌표를 움직이면 타임라인이 재생되며 particle의 렌더링이 틀어지기 때문에  
        // 계속 좌표를 같은  z 좌표값을 유지시켜 줌.
        float pathZ = -4f;

        // Both paths have 11 points with z fixed at -4; the giant path runs from x 228 to x 11.
        if (isGiantBomb)
        {
            return new Vector3[]{new Vector3(228, 144, pathZ),
                                   new Vector3(198, 161, pathZ),
                                   new Vector3(179, 173, pathZ),
                                   new Vector3(157, 182, pathZ),
                                   new Vector3(133, 189, pathZ),
                                   new Vector3(114, 191, pathZ),
                                   new Vector3(95, 189, pathZ),
                                   new Vector3(77, 186, pathZ),
                                   new Vector3(48, 177, pathZ),
                                   new Vector3(26, 165, pathZ),
                                   new Vector3(11, 138, pathZ)};
        }

        // Normal path from (177,138) to (-4,156), used for Bomb1 to Bomb3.
        return new Vector3[]{new Vector3(177, 138, pathZ),
                            new Vector3(160, 149, pathZ),
                            new Vector3(141, 161, pathZ),
                            new Vector3(123, 170, pathZ),
                            new Vector3(101, 180, pathZ),
                            new Vector3(82, 186, pathZ),
                            new Vector3(63, 188, pathZ),
                            new Vector3(45, 188, pathZ),
                            new Vector3(24, 183, pathZ),
                            new Vector3(1, 172, pathZ),                        
                            new Vector3(-4, 156, pathZ)   };         
    } 
    
    private void OnDestroy()
    {

    }
}

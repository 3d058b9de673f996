/*
 * Runs the tutorial's bomb countdown. OnBombInit picks one of four bomb objects from the state,
 * resets all bombs to a hidden start above the view, and starts a coroutine that bounces the
 * chosen bomb (or its layered pieces) into place, fades in the shadow and raises
 * OnBombEndToStartStudy. The countdown starts on its own in certain tutorial states, or later
 * through OnSimAnimation. It moves the fuse particle along a fixed path for the given time, drains
 * the fuse fill, and writes the remaining time into four digit sprites. When the path tween
 * completes, OnPathMoveEnd raises OnBombExplosion and plays the explosion particle. _currentBomb,
 * _sim, _paths and _totalTime are set during init and read by every later step, so init must run
 * first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public class SpeedVocaTutorialBomb : MonoBehaviour
{
    public GameObject Bomb1;
    public GameObject Bomb2;
    public GameObject Bomb3;
    public GameObject Bomb4;
    public GameObject SimParticle;
    public GameObject BombParticle;
    public GameObject Shadow;

    /// <summary>
    /// Countdown length in seconds passed to OnBombInit; the fuse path tween and the fill/timer
    /// loop both span exactly this time.
    /// </summary>
    private float _totalTime = 0;
    private GameObject _currentBomb;
    /// <summary>
    /// Set true by OnSetState and false by both stop methods; the countdown loop in
    /// OnSimAnimationStart keeps running only while it is true.
    /// </summary>
    private bool _isStopAnimation = false;
    /// <summary>
    /// Fuse sprite whose fillAmount drains from 1 to 0; for bombs 1 and 4 it sits under the root,
    /// for bombs 2 and 3 under CenterBG, as chosen in OnAnimationStart.
    /// </summary>
    private UISprite _sim;
    /// <summary>
    /// Path for the fuse particle, the normal or giant set from OnSimParticlePaths, chosen in
    /// OnAnimationStart.
    /// </summary>
    private Vector3[] _paths;

    /// <summary>
    /// Reset position for the fuse particle used by OnSetPos; it lies next to the first point of
    /// the normal path.
    /// </summary>
    private Vector3 _particleOriginalPos = new Vector3(177f, 136f, -4f);
    private Vector3 _particleGiantOriginalPos = new Vector3(177f, 136f, -12f);
    /// <summary>
    /// Shadow placement and size for bombs 1 to 3, with the larger giant values applied instead for
    /// Bomb4.
    /// </summary>
    private Vector3 _normalShadowPos = new Vector3(0, -200f, -1f);
    private Vector3 _giantShadowPos = new Vector3(0, -320f, -1f);
    private Vector3 _normalShadowScale = new Vector3(521, 251, 1);
    private Vector3 _giantShadowScale = new Vector3(761, 327, 1);


    /// <summary>
    /// Raised once the drop-in animation has finished and the fuse particle is shown.
    /// </summary>
    public static event EventHandler OnBombEndToStartStudy;
    /// <summary>
    /// Raised only when the fuse path tween completes; OnBombExplosionStart explodes without
    /// raising it.
    /// </summary>
    public static event EventHandler OnBombExplosion;

    /// <summary>
    /// Maps the state to one of the four bomb objects and passes it with the countdown length to
    /// OnSetState.
    /// </summary>
    public void OnBombInit(float time, SpeedVocaManager.BombState state)
    {

        // 비상용으로 폭탄나올때 소리 제거함
        AudioSource audioSrc = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        // Stops the looping fuse sound only if the stored source holds a clip whose name appears
        // in that sound's attribute string, so a source now playing another clip is left alone.
        if (audioSrc != null && Sound.EFF_SVO_15.Attribute().IndexOf(audioSrc.clip.name) != -1)
        {
            audioSrc.Stop();
        }

        if (state == SpeedVocaManager.BombState.BOMB_1)
        {
            OnSetState(time, Bomb1);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_2)
        {
            OnSetState(time, Bomb2);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_3)
        {
            OnSetState(time, Bomb3);
        }
        else if (state == SpeedVocaManager.BombState.BOMB_4)
        {
            OnSetState(time, Bomb4);
        }
        else
        {
            // bomb1 의 색상일떄 오류는 없다.. 고로 fefault 에 설정
            OnSetState(time, Bomb1);
        }
    }

    /// <summary>
    /// Order matters: the bomb and time are stored before OnSetPos, which reads _currentBomb to
    /// reset the right digit sprites, and before the coroutine, which reads both.
    /// </summary>
    private void OnSetState(float time, GameObject bomb)
    {
        OnSoundStop();
        _isStopAnimation = true;
        _totalTime = time;
        _currentBomb = bomb;
        OnSetPos();
        StartCoroutine(OnAnimationStart(bomb));
    }

    /// <summary>
    /// Resets every bomb, not just the current one: the current bomb's digits show 0, every fuse is
    /// full, everything is hidden, and each bomb or its layers is parked above the view (y 640,
    /// Bomb4 at 800) so the drop-in tween has a start point. Requires _currentBomb to be set.
    /// </summary>
    private void OnSetPos()
    {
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

        Bomb1.SetActive(false);
        Bomb1.transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1;

        Bomb2.SetActive(false);
        Bomb2.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1;

        Bomb3.SetActive(false);
        Bomb3.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1;

        Bomb4.SetActive(false);
        Bomb4.transform.FindChild("Sim").gameObject.GetComponent<UISprite>().fillAmount = 1;

        SimParticle.SetActive(false);
        BombParticle.SetActive(false);

        Shadow.GetComponent<UISprite>().alpha = 0;

        // Bombs 2 and 3 keep their root at the center and raise only their layers, because the
        // drop-in tweens those layers one by one.
        Bomb1.transform.localPosition = new Vector3(0, 640f, -10f);
        Bomb2.transform.localPosition = new Vector3(0, 0, -10f);
        Bomb2.transform.FindChild("CenterBG").transform.localPosition = new Vector3(0, 640f, 0);
        Bomb2.transform.FindChild("BG1").transform.localPosition = new Vector3(0, 640f, 0);
        Bomb3.transform.localPosition = new Vector3(0, 0, -10f);
        Bomb3.transform.FindChild("CenterBG").transform.localPosition = new Vector3(0, 640, 0);
        Bomb3.transform.FindChild("BG1").transform.localPosition = new Vector3(0, 640f, 0);
        Bomb3.transform.FindChild("BG2").transform.localPosition = new Vector3(0, 640f, 0);
        Bomb4.transform.localPosition = new Vector3(0, 800f, -10f);
        SimParticle.transform.localPosition = _particleOriginalPos;
    }

    /// <summary>
    /// Clearing the flag ends the countdown loop; after that, all bombs and particles are hidden
    /// and reset through OnSetPos.
    /// </summary>
    public void OnAnimationStop()
    {
        iTween.Pause(gameObject);

        _isStopAnimation = false;
        StopAllCoroutines();
        StopCoroutine("OnSimAnimationStart");

        Bomb1.SetActive(false);
        Bomb2.SetActive(false);
        Bomb3.SetActive(false);
        Bomb4.SetActive(false);
        SimParticle.SetActive(false);
        BombParticle.SetActive(false);

        OnSetPos();
    }

    /// <summary>
    /// Freezes the bomb as it is: tweens on this object and on the fuse particle are paused and the
    /// coroutines stopped, but nothing is hidden or reset.
    /// </summary>
    public void OnFirstAnimationStop()
    {
        iTween.Pause(gameObject);
        iTween.Pause(SimParticle);

        _isStopAnimation = false;
        StopCoroutine("OnSimAnimationStart");
        StopAllCoroutines();
    }

    /// <summary>
    /// Timeline: a 0.5 s bounce per piece (bomb 2 staggers two layers and bomb 3 three, 0.1 s
    /// apart), then 0.8 s, a z change and 0.1 s more before the fuse appears; for Bomb3 the waits
    /// add up to 1.1 s.
    /// </summary>
    private IEnumerator OnAnimationStart(GameObject bomb)
    {

        _paths = OnSimParticlePaths(false);

        _currentBomb.SetActive(true);
        Shadow.transform.localPosition = _normalShadowPos;
        Shadow.transform.localScale = _normalShadowScale;

        // Bomb4 is the giant variant and overrides the default path and shadow set just above.
        if (_currentBomb == Bomb4)
        {
            _paths = OnSimParticlePaths(true);
            Shadow.transform.localScale = _giantShadowScale;
            Shadow.transform.localPosition = _giantShadowPos;
        }

        if (_currentBomb == Bomb1 || _currentBomb == Bomb4)
        {
            #region Red Bomb

            // 하나에서 둘로 쪼개지는 레이어
            if (_currentBomb == Bomb1)
            {
                SoundManager.PlaySVOSound(Sound.EFF_SVO_01);
            }

            if (_currentBomb == Bomb4)
            {
                SoundManager.PlaySVOSound(Sound.EFF_SVO_04);
            }


            _sim = _currentBomb.transform.FindChild("Sim").gameObject.GetComponent<UISprite>();

            // Drops the whole bomb from its parked height to the center; z stays at -10 until the
            // settle step further down.
            TweenPosition tp = TweenPosition.Begin(_currentBomb, 0.5f, new Vector3(0, 0, -10f));
            tp.method = UITweener.Method.BounceIn;

            #endregion
        }
        // 하트 3로 쪼개지는 첫번째 레이어
        else if (_currentBomb == Bomb2)
        {

            #region Green Bomb

            SoundManager.PlaySVOSound(Sound.EFF_SVO_02);

            _sim = _currentBomb.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>();

            TweenPosition tp = TweenPosition.Begin(_currentBomb.transform.FindChild("CenterBG").gameObject, 0.5f, Vector3.zero);
            tp.method = UITweener.Method.BounceIn;

            // This 0.1 s wait makes the second layer bounce in just behind the first.
            yield return new WaitForSeconds(0.1f);

            // 3으로 쪼개지는 두번째 레이어
            TweenPosition tp1 = TweenPosition.Begin(_currentBomb.transform.FindChild("BG1").gameObject, 0.5f, Vector3.zero);
            tp1.method = UITweener.Method.BounceIn;

            #endregion
        }
        // 하트 4로 쪼개지는 폭탄(회색계통)
        else if (_currentBomb == Bomb3)
        {

            #region Gray Bomb

            SoundManager.PlaySVOSound(Sound.EFF_SVO_03);

            _sim = _currentBomb.transform.FindChild("CenterBG").transform.FindChild("Sim").gameObject.GetComponent<UISprite>();

            TweenPosition tp = TweenPosition.Begin(_currentBomb.transform.FindChild("CenterBG").gameObject, 0.5f, Vector3.zero);
            tp.method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(0.1f);

            TweenPosition tp1 = TweenPosition.Begin(_currentBomb.transform.FindChild("BG1").gameObject, 0.5f, Vector3.zero);
            tp1.method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(0.1f);

            TweenPosition tp2 = TweenPosition.Begin(_currentBomb.transform.FindChild("BG2").gameObject, 0.5f, Vector3.zero);
            tp2.method = UITweener.Method.BounceIn;

            #endregion
        }

        // OnSetPos set the shadow's alpha to 0, so here it fades in alongside the bounce.
        TweenAlpha.Begin(Shadow, 0.5f, 1);

        yield return new WaitForSeconds(0.8f);

        // After the bounce, the bomb's root moves forward to z -1 at the center; for bombs 2 and 3
        // this is the root whose layers were tweened to local zero.
        _currentBomb.transform.localPosition = new Vector3(0, 0, -1f);

        yield return new WaitForSeconds(0.1f);

        SimParticle.SetActive(true);

        if (OnBombEndToStartStudy != null)
        {
            OnBombEndToStartStudy(this, null);
        }



        // The countdown starts by itself only in these two tutorial states; otherwise it waits for
        // an outside call to OnSimAnimation.
        if (SpeedVocaTutorial.IsFirstIncorrect)
        {
            OnSimAnimation();
        }
        else if (SpeedVocaTutorial.IsCorrectState)
        {
            OnSimAnimation();
        }
    }

    public void OnSimAnimation()
    {
        // Started by name so that StopCoroutine with the same name in the stop methods can target
        // it.
        StartCoroutine("OnSimAnimationStart");
    }

    private IEnumerator OnSimAnimationStart()
    {
        SimParticle.SetActive(true);
        // The path tween lasts _totalTime and, with movetopath false, follows the points as given;
        // when it completes, iTween calls OnPathMoveEnd on this object, which sets off the
        // explosion.
        iTween.MoveTo(SimParticle, iTween.Hash("path", _paths, "time", _totalTime, "movetopath", false, "islocal", true, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "OnPathMoveEnd"));

        float fill = 0;
        float currentTime = 0;
        SoundManager.PlaySVOSound(Sound.EFF_SVO_15, true);
        // Ends when the elapsed time passes _totalTime or a stop method clears the flag; over the
        // same span the fill lerps from 1 down to 0.
        while (currentTime <= _totalTime && _isStopAnimation)
        {
            _sim.fillAmount = fill;
            fill = Mathf.Lerp(1f, 0, currentTime / _totalTime);

            currentTime += Time.deltaTime;

            // Skips the last frame once the elapsed time has overshot, so no negative value is
            // formatted. Example: 7.25 s left gives "07.25", and removing the dot yields "0725"
            // for the four digits.
            if (_totalTime - currentTime >= 0)
            {
                OnTimerSet((_totalTime - currentTime).ToString("00.00", CultureInfo.InvariantCulture).Replace(".", string.Empty));
            }

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Callback named in the path tween's oncomplete; it stops the fuse sound before raising the
    /// event.
    /// </summary>
    public void OnPathMoveEnd()
    {
        OnSoundStop();

        if (OnBombExplosion != null)
        {
            OnBombExplosion(this, null);
        }

        StartCoroutine(OnBombExplosionParticle());
    }

    /// <summary>
    /// Same explosion as OnPathMoveEnd but without raising OnBombExplosion, detonating whenever it
    /// is called.
    /// </summary>
    public void OnBombExplosionStart()
    {
        OnSoundStop();

        StartCoroutine(OnBombExplosionParticle());
    }

    /// <summary>
    /// Forces the display to 0000, then after 0.1 s swaps the fuse particle for the explosion
    /// particle and hides the bomb; the explosion particle is hidden again after 1 s.
    /// </summary>
    private IEnumerator OnBombExplosionParticle()
    {
        OnTimerSet("0000");

        yield return new WaitForSeconds(0.1f);


        SoundManager.PlaySVOSound(Sound.EFF_SVO_08);

        SimParticle.SetActive(false);
        BombParticle.SetActive(true);
        _currentBomb.SetActive(false);

        yield return new WaitForSeconds(1f);
        BombParticle.SetActive(false);
    }

    public void OnSoundStop()
    {
        AudioSource audioSrc = SoundManager.StoredAudioSource[Sound.EFF_SVO_15.Name()] as AudioSource;
        if (audioSrc != null && Sound.EFF_SVO_15.Attribute().IndexOf(audioSrc.clip.name) != -1)
        {
            audioSrc.Stop();
        }
    }

    /// <summary>
    /// Expects at least four characters; each one is appended to "img_score_num" to pick the sprite
    /// for num1 to num4, under the root for bombs 1 and 4 and under CenterBG otherwise.
    /// </summary>
    private void OnTimerSet(string time)
    {
        if (_currentBomb == Bomb1 || _currentBomb == Bomb4)
        {
            _currentBomb.transform.FindChild("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            _currentBomb.transform.FindChild("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            _currentBomb.transform.FindChild("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            _currentBomb.transform.FindChild("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
        else
        {
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num1").GetComponent<UISprite>().spriteName = "img_score_num" + time[0];
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num2").GetComponent<UISprite>().spriteName = "img_score_num" + time[1];
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num3").GetComponent<UISprite>().spriteName = "img_score_num" + time[2];
            _currentBomb.transform.FindChild("CenterBG").transform.FindChild("num4").GetComponent<UISprite>().spriteName = "img_score_num" + time[3];
        }
    }

    /// <summary>
    /// Builds a new 11-point local path at z -4 on each call; the giant path starts at x 228
    /// instead of 177 and bends less sharply at its end.
    /// </summary>
    private Vector3[] OnSimParticlePaths(bool isGiantBomb)
    {
        float z = -4f;
        if (isGiantBomb)
        {

            Vector3[] path2 = new Vector3[11];
            path2.SetValue(new Vector3(228, 144f, z), 0);
            path2.SetValue(new Vector3(198f, 161f, z), 1);
            path2.SetValue(new Vector3(179f, 173f, z), 2);
            path2.SetValue(new Vector3(157f, 182f, z), 3);
            path2.SetValue(new Vector3(133f, 189f, z), 4);
            path2.SetValue(new Vector3(114f, 191f, z), 5);
            path2.SetValue(new Vector3(95f, 189f, z), 6);
            path2.SetValue(new Vector3(77f, 186f, z), 7);
            path2.SetValue(new Vector3(48f, 177f, z), 8);
            path2.SetValue(new Vector3(26f, 165f, z), 9);
            path2.SetValue(new Vector3(11f, 138f, z), 10);

            return path2;
        }
        else {

            Vector3[] path = new Vector3[11];
            path.SetValue(new Vector3(177f, 138f, z), 0);
            path.SetValue(new Vector3(160f, 149f, z), 1);
            path.SetValue(new Vector3(141f, 161f, z), 2);
            path.SetValue(new Vector3(123f, 170f, z), 3);
            path.SetValue(new Vector3(101f, 180f, z), 4);
            path.SetValue(new Vector3(82f, 186f, z), 5);
            path.SetValue(new Vector3(63f, 188f, z), 6);
            path.SetValue(new Vector3(45f, 188f, z), 7);
            path.SetValue(new Vector3(24f, 183f, z), 8);
            path.SetValue(new Vector3(1f, 172f, z), 9);
            path.SetValue(new Vector3(-4f, 156f, z), 10);

            return path;
        }
    }
}

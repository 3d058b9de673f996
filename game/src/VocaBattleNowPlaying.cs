/*
 * Plays an endless hint animation in which a finger sprite slides between two points 290 units
 * apart, at normal size at each end and 1.4 times larger at the midpoint. Each time the finger
 * lands, the two button sprites swap their on and off images. Start takes the finger's placed
 * position and scale as the right end and the small size, then launches MoveFinger, which tweens
 * and waits in 0.2-second steps.
 */
using UnityEngine;
using System.Collections;

public class VocaBattleNowPlaying : MonoBehaviour {

    public GameObject Left;
    public GameObject Right;
    public GameObject Finger;

    private Vector3 _rightPosition;
    private Vector3 _leftPosition;
    private Vector3 _centerPosition;
	
    private Vector3 _clickDownScale;
    private Vector3 _clickUpScale;

    private float _delayTime                = 0.2f;
    private string _leftImgNameON           = "img_word_b06_02_on";
    private string _leftImgNameOFF          = "img_word_b06_02_off";
    private string _rightImgNameON          = "img_word_b06_03_on";
    private string _rightImgNameOFF         = "img_word_b06_03_off";
	
	// Use this for initialization
	void Start () {
		_rightPosition = Finger.transform.localPosition;
        // The left end is 290 units left of the start: a start x of 100 gives a left x of -190 and
        // a center x of -45.
        _leftPosition = new Vector3(_rightPosition.x - 290, _rightPosition.y, _rightPosition.z);
        _centerPosition = new Vector3((_rightPosition.x + _leftPosition.x) * 0.5f, _rightPosition.y, _rightPosition.z);

        _clickDownScale = Finger.transform.localScale;
        _clickUpScale = _clickDownScale * 1.4f;

        // The coroutine is started by its name, so renaming MoveFinger breaks this call without a
        // compile error.
        StartCoroutine("MoveFinger");
	}
	
    private IEnumerator MoveFinger()
    {
	    bool isState = true;
        // isState never becomes false, so each pass of four 0.2-second steps (0.8 seconds) repeats
        // until the coroutine stops with its object.
        while (isState)
        {
            TweenScale.Begin(Finger.gameObject, _delayTime, _clickDownScale);
            TweenPosition.Begin(Finger.gameObject, _delayTime, _rightPosition);
            // Waiting for the tween's own duration lets each tween finish before the next one
            // replaces it.
            yield return new WaitForSeconds(_delayTime);

            // 오른쪽 버튼에 손가락 정지.
            Left.GetComponent<UISprite>().spriteName = _leftImgNameON;
            Right.GetComponent<UISprite>().spriteName = _rightImgNameOFF;

            TweenScale.Begin(Finger.gameObject, _delayTime, _clickUpScale);
            TweenPosition.Begin(Finger.gameObject, _delayTime, _centerPosition);	
            yield return new WaitForSeconds(_delayTime);

            // 왼쪽에 버튼에 손가락 정지.
            TweenScale.Begin(Finger.gameObject, _delayTime, _clickDownScale);
            TweenPosition.Begin(Finger.gameObject, _delayTime, _leftPosition);
            yield return new WaitForSeconds(_delayTime);

            // 왼쪽 버튼에 손가락 정지.
            Left.GetComponent<UISprite>().spriteName = _leftImgNameOFF;
            Right.GetComponent<UISprite>().spriteName = _rightImgNameON;

            TweenScale.Begin(Finger.gameObject, _delayTime, _clickUpScale);
            TweenPosition.Begin(Finger.gameObject, _delayTime, _centerPosition);
            yield return new WaitForSeconds(_delayTime);
        }
    }

}

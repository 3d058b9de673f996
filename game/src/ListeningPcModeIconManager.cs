/*
 * Loops a pressing-finger animation over an enter icon. In each cycle the finger shrinks and moves
 * down, then the icon switches to its lit sprite, and then the finger grows back up as the icon
 * turns off. StartFingerAnimation and StopFingerAnimation set the shared _isLoop flag and start or
 * stop the coroutine by its string name.
 */
using UnityEngine;
using System.Collections;

public class ListeningPcModeIconManager : MonoBehaviour {

	public UISprite ButtonImage;
	public GameObject FingerImage;
	
	private bool _isLoop;
	private float _delayTime = 0.2f;
	private Vector3 _upPos = new Vector3(130.0f, -55.0f, 0.0f);
	private Vector3 _downPos = new Vector3(130.0f, -120.0f, 0.0f);

	private Vector3 _clickUpScale = new Vector3(250.0f, 270.0f, 1.0f);
	private Vector3 _clickDownScale = new Vector3(225.0f, 243.0f, 1.0f);

	public void StartFingerAnimation() {
		_isLoop = true;
		// The coroutine is started by name so that StopCoroutine with the same string can end it.
		StartCoroutine("FingerAnimation");
	}
	
	public void StopFingerAnimation() {
		_isLoop = false;
		StopCoroutine("FingerAnimation");
	}
	
	/// <summary>
	/// One cycle takes 0.2 + 0.15 + 0.2 = 0.55 seconds, and the tweens each run for 0.2 seconds. If
	/// _isLoop is cleared without stopping the coroutine, the current cycle still finishes before
	/// the loop exits.
	/// </summary>
	private IEnumerator FingerAnimation() {
		while(_isLoop) {
			TweenScale.Begin(FingerImage.gameObject, _delayTime, _clickDownScale);
			TweenPosition.Begin(FingerImage.gameObject, _delayTime, _downPos);
			yield return new WaitForSeconds(_delayTime);
			ButtonImage.GetComponent<UISprite>().spriteName = "ico_enter_on";
			yield return new WaitForSeconds(0.15f);
			TweenScale.Begin(FingerImage.gameObject, _delayTime, _clickUpScale);
			TweenPosition.Begin(FingerImage.gameObject, _delayTime, _upPos);
			ButtonImage.GetComponent<UISprite>().spriteName = "ico_enter_off";
			yield return new WaitForSeconds(_delayTime);
		}
		
		yield return null;
	}
}

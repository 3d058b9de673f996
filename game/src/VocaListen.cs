/*
 * Init reads four clip names from the hashtable, builds the lesson folder path and starts a chain
 * at paul, where each chain method either opens its clip through the static MP3Player or falls
 * through to the next one. The opened event records the clip length and starts playback after 0.5
 * s, while Update advances playTime and the slider each frame. The finished event continues the
 * chain in paul, julie, kate, hyeryun order, wrapping back to paul. mode is the shared state
 * telling OnPlayFinished which clip was chosen last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Plays narration clips in turn until about 15 s have passed or none are left, then advances to
/// study step 05.
/// </summary>
public class VocaListen : MonoBehaviour
{
	public UISlider slider;
	
	/// <summary>
	/// Length in seconds of the current clip, read in OnOpenFinished; Update divides by it.
	/// </summary>
	float len = 0.0f;
	/// <summary>
	/// Fraction of the current clip played so far, reset to zero by sliderInit before each clip.
	/// </summary>
	float avg = 0.0f;
	float playTime = 0.0f;
	bool isReady = false;
	bool isPause = false;
	bool isTutorial = false;
	
	string fullPath;
	string folderName;
	
	string kate_sound;
	string julie_sound;
	string paul_sound;
	string hyeryun_sound;
	AudioSource mp3Source;
	/// <summary>
	/// 1 to 4 for paul, julie, kate and hyeryun, set as each chain method is entered.
	/// </summary>
	int mode;
	
	private void Init(Hashtable ht)
	{
		// These static subscriptions are removed in OnDisable.
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;
		
		sliderInit();
		
		mode = 1;
		playTime = 0.0f;
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();
		
		if (ValueManager.getInstance != null) {
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
		}
		
		kate_sound = ht.getObject("kate_sound", string.Empty).ToString();
		julie_sound = ht.getObject("julie_sound", string.Empty).ToString();
		paul_sound = ht.getObject("paul_sound", string.Empty).ToString();
		hyeryun_sound = ht.getObject("hyeryun_sound", string.Empty).ToString();
		
		fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar;
		
		// Starting with paul is only attempted when at least one of the four clips exists.
		if(isFile())
		{
			PaulSound();
		}
		else
		{
			StartCoroutine("MoveToStudy05");
		}
	}
	
	/// <summary>
	/// Returns false only when all four paths are missing; File.Exists is false for a folder, so an
	/// empty clip name counts as missing.
	/// </summary>
	private bool isFile()
	{
		bool result = true;
		
		if(!File.Exists(fullPath + kate_sound)
		   && !File.Exists(fullPath + julie_sound)
		   && !File.Exists(fullPath + paul_sound)
		   && !File.Exists(fullPath + hyeryun_sound))
		{
			result = false;
			
		}
		
		return result;
	}
	
	private void PaulSound()
	{
		mode = 1;
		if(File.Exists(fullPath + paul_sound))
		{
			MP3Player.Open(fullPath + paul_sound);
		}
		else
		{
			JulieSound();
		}
	}
	
	private void JulieSound()
	{
		mode = 2;
		if(File.Exists(fullPath + julie_sound))
		{
			MP3Player.Open(fullPath + julie_sound);
		}
		else
		{
			KateSound();
		}
	}
	
	private void KateSound()
	{
		mode = 3;
		if(File.Exists(fullPath + kate_sound))
		{
			MP3Player.Open(fullPath + kate_sound);
		}
		else
		{
			HyeryunSound();
		}
	}
	
	private void HyeryunSound()
	{
		mode = 4;
		// The hyeryun clip is played only for the "KR" country code; otherwise the chain ends
		// here.
		if(File.Exists(fullPath + hyeryun_sound) && ValueManager.getInstance.OnCountryCode.Equals("KR"))
		{
			MP3Player.Open(fullPath + hyeryun_sound);
		}
		else
		{
			StartCoroutine("MoveToStudy05");
		}
	}
	
	private void SetPause(bool pause){
		
		isPause = pause;
		
		if (isPause) {
			MP3Player.Pause();
		}else{
			MP3Player.Play();
		}
	}
	
	void OnOpenFinished (object sender, System.EventArgs e)
	{	
		if( this.gameObject.activeSelf)
		{
			len = MP3Player.Length;
			if ( mode == 1 ){
				StartCoroutine(delayedPlay());
			}else if ( mode == 2 ){
				StartCoroutine(delayedPlay());
			}else if ( mode == 3 ){
				StartCoroutine(delayedPlay());
			}else{
				StartCoroutine(delayedPlay());
			}
		}
	}
	
	void OnPlayFinished (object sender, System.EventArgs e)
	{
		if( this.gameObject.activeSelf)
		{
			// playTime adds up across clips because it is reset only in Init, so clips keep
			// playing until the total rounds to 15 s.
			int rounds = Mathf.RoundToInt(playTime);
			// With 6 s clips, playTime is about 6, then 12.5, then 19, so the third clip ends the
			// step.
			if ( rounds >= 15 ){
				StartCoroutine(delayed());
			}else{
				if ( mode == 1 ){
					JulieSound();
				}else if ( mode == 2 ){
					KateSound();
				}else if ( mode == 3 ){
					HyeryunSound();
				}else if ( mode == 4 ){
					// After hyeryun the chain wraps back to paul, so clips can repeat until the
					// time limit is reached.
					PaulSound();
				}
			}
			
		}
	}
	
	IEnumerator delayedPlay() {
		
		yield return new WaitForSeconds(0.5f);
		
		sliderInit();
		// isReady stays true between clips, so the gaps spent opening the next clip and the 0.5 s
		// waits also add to playTime.
		isReady = true;
		MP3Player.Play();
	}
	
	IEnumerator delayed() {
		yield return StartCoroutine(MoveToStudy05());
	}
	
	IEnumerator WINPitchNVolume(int pitch){
		PCMP3Player.PitchTo(pitch);
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}
	
	/// <summary>
	/// Pitch changes at once (zero tween time), volume is reset after 0.3 s, and delayedPlay adds
	/// 0.5 s, so play starts about 1.1 s later.
	/// </summary>
	IEnumerator controlPitchNVolume(float pitch){
		SoundManager.TweenPitchTo(mp3Source, pitch, 0.0f);
		yield return new WaitForSeconds(0.3f);
		mp3Source.volume = 1.0f;
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}
	
	IEnumerator defaultPitch(){
		SoundManager.TweenPitchTo(mp3Source, 1.0f, 0.0f);
		yield return new WaitForSeconds(0.3f);
	}
	
	void Update () {
		if (isReady) {
			playTime += Time.deltaTime;
			// With len = 4 s, after 2 s avg reads 0.5.
			avg += Time.deltaTime/len;
			slider.sliderValue = avg;
		}
	}
	
	void sliderInit() {
		avg = 0.0f;
		slider.sliderValue = 0.0f;
	}
	
	IEnumerator MoveToStudy05() {
		// Clearing isReady first freezes playTime and the slider during the 0.5 s wait; the
		// message goes out only if VocaCube exists.
		isReady = false;
		yield return new WaitForSeconds(0.5f);
		GameObject root = GameObject.Find("VocaCube");
		if (root != null) {
			root.SendMessage("StartStudy05");
		}
	}
	
	void OnDisable() {
		// Stops both the AudioSource and MP3Player, and unsubscribes so that callbacks after
		// disable no longer reach this instance.
		if( mp3Source != null )
		{
			mp3Source.Stop();
			mp3Source.clip = null;
		}
		
		MP3Player.Stop();
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

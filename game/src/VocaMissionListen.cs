/*
 * Plays up to two narration clips for a mission, then sends StartStudy05 to VocaCube, driving a
 * slider from elapsed playback time. Init reads four sound names from the hashtable and opens the
 * first existing one of kate, julie and paul in mode 1; when that finishes, OnPlayFinished tries
 * the hyeryun clip, for country code KR only, in mode 4, and any later finish moves on. Every open
 * passes through OnOpenFinished, which starts playback after half a second, and OnDisable stops
 * both players and drops the event handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class VocaMissionListen : MonoBehaviour
{
	public UISlider slider;

	/// <summary>
	/// len is the opened clip's length from MP3Player; avg is the slider fraction, grown each frame
	/// by deltaTime divided by len.
	/// </summary>
	float len = 0.0f;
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
	/// Mode is 1 for the first clip and 2 to 4 for the julie, kate and hyeryun steps; only a finish
	/// in mode 1 leads on to another clip.
	/// </summary>
	int mode;

	private void Init(Hashtable ht)
	{
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;

		sliderInit();

		mode = 1;
		playTime = 0.0f;
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();

		if (ValueManager.getInstance != null) {
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
		}

		// Missing keys become empty names, which resolve to the folder path itself and so fail the
		// file checks below.
		kate_sound = ht.getObject("kate_sound", string.Empty).ToString();
		julie_sound = ht.getObject("julie_sound", string.Empty).ToString();
		paul_sound = ht.getObject("paul_sound", string.Empty).ToString();
		hyeryun_sound = ht.getObject("hyeryun_sound", string.Empty).ToString();

		fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar;

		string soundName = getSoundName();

		if(soundName != null)
		{
			soundPlay(soundName);
		}
		else
		{
			StartCoroutine("MoveToStudy05");
		}
	}

	private string getSoundName()
	{
		string result = null;

		// Hyeryun is not tried here; with none of the three present this returns null and Init
		// goes straight to MoveToStudy05.
		if(File.Exists( string.Concat( fullPath, kate_sound ) ))
		{
			return fullPath + kate_sound;
		}
		else if(File.Exists( string.Concat( fullPath, julie_sound ) ))
		{
			return fullPath + julie_sound;
		}
		else if(File.Exists( string.Concat( fullPath, paul_sound ) ))
		{
			return fullPath + paul_sound;
		}

		return result;
	}

	private bool isFile()
	{
		bool result = true;
		
		// True when at least one of the four files exists.
		if(!File.Exists(fullPath + kate_sound)
			&& !File.Exists(fullPath + julie_sound)
		   && !File.Exists(fullPath + paul_sound)
		   && !File.Exists(fullPath + hyeryun_sound))
		{
			result = false;
			
		}
		
		return result;
	}

	private void soundPlay(string sound_name)
	{
		MP3Player.Open(sound_name);
	}

	/// <summary>
	/// Each step sets its mode and falls through to the next speaker when its file is missing:
	/// paul, julie, kate, then hyeryun, which ends in MoveToStudy05.
	/// </summary>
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
		// The hyeryun clip plays only for country code KR; otherwise, or when the file is missing,
		// the mission moves on.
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
			StartCoroutine(delayedPlay());
		}
	}
	
	void OnPlayFinished (object sender, System.EventArgs e)
	{
		if( this.gameObject.activeSelf)
		{
			
			// Example: kate exists and the country is KR; kate plays in mode 1, hyeryun then plays
			// in mode 4, and its finish starts MoveToStudy05.
			if(mode == 1)
			{
				HyeryunSound();
				
			}
			else
			{
				StartCoroutine(delayed());
			}
		}
	}
	
	IEnumerator delayedPlay() {
		
		// The slider is reset and isReady set only after this half-second delay, so Update's
		// progress starts together with the audio.
		yield return new WaitForSeconds(0.5f);
		
		sliderInit();
		isReady = true;
		MP3Player.Play();
	}
	
	IEnumerator delayed() {
		yield return StartCoroutine(MoveToStudy05());
	}
	
	IEnumerator WINPitchNVolume(int pitch){
		// Sets the PC player's pitch, waits 0.3 seconds, then plays through delayedPlay.
		PCMP3Player.PitchTo(pitch);
		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(delayedPlay());
	}
	
	IEnumerator controlPitchNVolume(float pitch){
		// A zero-length pitch tween, a volume reset to 1 and two 0.3-second waits come before
		// delayedPlay, about 1.1 seconds in all before playback.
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
		// Example: len 4 makes avg reach 0.5 after 2 seconds of frames and 1 at the end of the
		// clip.
		if (isReady) {
			playTime += Time.deltaTime;
			avg += Time.deltaTime/len;
			slider.sliderValue = avg;
		}
	}
	
	void sliderInit() {
		avg = 0.0f;
		slider.sliderValue = 0.0f;
	}
	
	IEnumerator MoveToStudy05() {
		// Clearing isReady freezes the slider before the half-second wait and the StartStudy05
		// message.
		isReady = false;
		yield return new WaitForSeconds(0.5f);
		GameObject root = GameObject.Find("VocaCube");
		if (root != null) {
			root.SendMessage("StartStudy05");
		}
	}
	
	void OnDisable() {
		// mp3Source is set only by Init, so it is null-checked; MP3Player is stopped and
		// unsubscribed in either case.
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

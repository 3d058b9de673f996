/*
 * Plays one MP3 from the current goods folder and, once playback ends or when the file is missing,
 * waits a second and sends bridgeToNext to VocaCube. Init starts the cycle by subscribing to
 * MP3Player's open and finish events; OnOpenFinished starts playback, and the handlers are removed
 * again on disable or destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class VocaListenToStudy01 : MonoBehaviour
{
	
	bool isPause = false;
	bool isTutorial = false;

	string fullPath;
	string fileName;
	string folderName;

	/// <summary>
	/// The path is contents root, goods_code folder, separator and file name; without a
	/// ValueManager instance the folder keeps its earlier value, null at first, which concatenates
	/// as empty.
	/// </summary>
	private void Init(string mFileName)
	{
		MP3Player.OnOpenFinished += OnOpenFinished;
		MP3Player.OnPlayFinished += OnPlayFinished;

		if (ValueManager.getInstance != null) {
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
		}
		fileName = mFileName;

		fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar + fileName;
	
		if(File.Exists(fullPath)){
			PrepareMp3Play();
		}else{
			StartCoroutine(MoveToNext());
		}
	}

	private void PrepareMp3Play()
	{
		MP3Player.Open(fullPath);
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
		// Events from the shared player are ignored while this object is inactive, so they neither
		// start playback nor advance the step.
		if( this.gameObject.activeSelf)
		{
			MP3Player.Play();
		}
	}
	
	void OnPlayFinished (object sender, System.EventArgs e)
	{
		if( this.gameObject.activeSelf)
		{
			StartCoroutine(MoveToNext());		
		}
	}
	
	IEnumerator MoveToNext() {
		yield return new WaitForSeconds(1f);
		GameObject root = GameObject.Find("VocaCube");
		if (root != null) {
			root.SendMessage("bridgeToNext");
		}
	}
	
	void OnDisable() {
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
	
	void OnDestroy() {
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
	
}

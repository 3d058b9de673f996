/*
 * Follows the same open, play and advance cycle as the first listening step, but ends by sending
 * bridgeToStudy03, and the pause before that depends on the clip: isWait picks 1.5 seconds for an
 * existing file of length at least 2.5, otherwise 2.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class VocaListenToStudy02 : MonoBehaviour
{
	float len = 0.0f;
	bool isPause = false;
	bool isWait = false;
	bool isTutorial = false;

	string fullPath;
	string fileName;
	string folderName;
	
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
			// isWait is set true here and may be cleared by OnOpenFinished once the length is
			// known; a missing file clears it, so the fallback uses the longer 2.5-second wait.
			isWait = true;
			PrepareMp3Play();
		}else{
			isWait = false;
			StartCoroutine(MoveToStudy03());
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
		if( this.gameObject.activeSelf)
		{
			len = MP3Player.Length;
			// Example: a clip of length 1.8 clears isWait, so the step waits 2.5 seconds after it
			// ends; a length of 4 keeps the 1.5-second wait.
			if(len < 2.5f){
				isWait = false;
			}
			MP3Player.Play();
		}
	}
	
	void OnPlayFinished (object sender, System.EventArgs e)
	{
		if( this.gameObject.activeSelf)
		{
			StartCoroutine(MoveToStudy03());		
		}
	}
	
	IEnumerator MoveToStudy03() {
		if(isWait){
			yield return new WaitForSeconds(1.5f);
		}else{
			yield return new WaitForSeconds(2.5f);
		}
		GameObject root = GameObject.Find("VocaCube");
		if (root != null) {
			root.SendMessage("bridgeToStudy03");
		}
	}
	
	void OnDisable() {
		MP3Player.OnOpenFinished -= OnOpenFinished;
		MP3Player.OnPlayFinished -= OnPlayFinished;
	}
}

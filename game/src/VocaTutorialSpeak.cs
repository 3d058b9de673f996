using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
/// <summary>
/// Voca Tutorial speak
/// </summary>
public class VocaTutorialSpeak : MonoBehaviour
{
	// Slider load progress
	public UISlider _slider;

	// 3 - 2 - 1 number.
	public UISprite[] StartNumbers;

	// background mp3 playing sound.
	public AudioClip bgSound;
	private AudioSource audioSource;
	private GameObject _audio;

	/// <summary>
	/// The PREQUENCY.
	/// </summary>
	int PREQUENCY = 44100; // sampling frequency.
	/// <summary>
	/// The record time.
	/// </summary>
	private int recTime = 1; // 녹음한 시간/

	// To record a user's voice, To generate the file.
	private AudioClip recClip;
	private AudioClip playClip;

	// recording is start?
	private bool isStart;
	/// <summary>
	/// 녹음 시간을 간이 계산한 변수
	/// </summary>
	private float avg;
	private string saveFilename;
	private Hashtable ht_output;

	// speech rec retry count.
	private int count;

	private void Init(string filename)
	{
		count = 0;
		audioSource = this.GetComponent<AudioSource>();
		avg = 0f;
		isStart = false;
		_slider.sliderValue = 0;
		saveFilename = filename + ".wav";
	}

	IEnumerator StartMp3AndBeepSound()
	{
		if(bgSound != null)
		{
			// The background object is created once and replayed on retries; OnDestroy removes it.
			if( _audio == null )
			{
				_audio = PlayClipAtPoint(bgSound, Camera.main.transform.position, 1, 1);
			}else{
				_audio.audio.Play();
			}
		}

		yield return new WaitForSeconds(1f);

		yield return StartCoroutine("StartNumber");
	}

	GameObject PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float pitch)
	{
		GameObject goSound = new GameObject();
		goSound.transform.position = position;
		goSound.AddComponent<AudioSource>();
		goSound.audio.pitch = pitch;
		goSound.audio.clip = clip;
		goSound.audio.volume = volume;
		goSound.audio.Play();

		return goSound;
	}

	/// <summary>
	/// 녹음 시작.
	/// </summary>
	IEnumerator StartRec()
	{
		// check microphone devices.
		bool isMicrophone = false;
		if ( Microphone.devices.Length > 0 )
		{
			isMicrophone = true;
		}

		if ( isMicrophone )
		{
			isStart = true;
			// A null device name selects the default microphone; loop is false, so recording stops
			// by itself after recTime seconds.
			audioSource.clip = Microphone.Start(null, false, recTime, PREQUENCY);

			// Waiting the full clip length before Microphone.End lets the buffer fill; ending
			// earlier leaves trailing silence in recClip.
			yield return new WaitForSeconds(recTime);

			Microphone.End(null);
			recClip = audioSource.clip;

			yield return StartCoroutine( "RecPlay" );
		}
		else
		{
			// microphone not found!!!
			SendMessageWithShowBottom();
		}
	}

	/// <summary>
	/// play record
	/// </summary>
	IEnumerator RecPlay()
	{
		// Buffer holds exactly recTime seconds at PREQUENCY samples per second, e.g. 1 s × 44100 =
		// 44100 floats, matching the clip length Microphone.Start was asked for.
		float[] samples = new float[PREQUENCY * recTime];
		recClip.GetData( samples, 0);
		// The copy is mono at the same rate, so samples.Length doubles as the clip's frame count.
		playClip = AudioClip.Create("recFile", samples.Length, 1, PREQUENCY, false, false);
		playClip.SetData( samples, 0);

		StartCoroutine(StartIndicator());
		yield return new WaitForSeconds(2);
		StartCoroutine(DismissIndicator());

		createByteFile();

		yield return null;
	}

	IEnumerator StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
		yield return null;
	}

	IEnumerator DismissIndicator()
	{
		LoadingManager.IndicatorStop();
		yield return null;
	}

	private void createByteFile()
	{
		bool bResult = SaveToWav.Save(saveFilename, playClip);
		if (bResult == false)
			return;

		string path;
		// The path is rebuilt here to read back the file SaveToWav wrote under the "voca_record"
		// folder.
		path = Consts.contentsRootPath + "voca_record" + Path.DirectorySeparatorChar + saveFilename;
		
		// 저장한 wav 파일을 읽어서 서버에 전송합니다.
		if ( File.Exists( path ) )
		{
			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			byte[] Data = new byte[fs.Length];
			fs.Read(Data, 0, Data.Length);
			fs.Close();

			WWWForm postParameters = new WWWForm();
			postParameters.AddField( "goods_code", "P000000606" );
			postParameters.AddField( "chapter_code", "C000129231" );
			postParameters.AddField( "chap_sent_cd", "C000129232" );
			postParameters.AddBinaryData("file", Data, saveFilename, "sound/wav");

			StartCoroutine( "SpeechSaveComplete", postParameters );
		}
	}

	/// <summary>
	/// speech evaluating response.
	/// </summary>
	IEnumerator SpeechSaveComplete(WWWForm postParameters)
	{
		// 음성 파일을 미디어 서버에 저장한다.
		WWW www = WWWFactory.createRecord( "tp4025", postParameters );

		WWWRetry retry = new WWWRetry(www, "tp4025", postParameters);
		yield return StartCoroutine(WWWFactory.isCreateRecordResult(retry));

		www = retry.WWW;

		ht_output = JSonUtils.JSONStringToHashtable(www.text);
		if ( ht_output != null )
		{
			// A missing "result_yn" counts as "Y", so an answer without that key moves the learner
			// on.
			string result = ht_output.getObject( "result_yn", "Y" ).ToString();

			if ( result.Equals("N") )
			{
				// 음성인식 실패한 경우 한번만 더 도전
				count++;
				// A second "N" result ends the retries.
				if (count == 2)
				{
					SendMessageWithShowBottom();
				}
				else
				{
					SendMessageWithIncorrectMsg();
				}
			}
			else if ( result.Equals("Y") )
			{
				SendMessageWithShowBottom();
			}
		}
	}
	
	/// <summary>
	/// Send the message with Incorrectly record voice.
	/// </summary>
	void SendMessageWithIncorrectMsg()
	{
		GameObject go = GameObject.Find("VocaTutorial");
		if (go != null)
		{
			go.SendMessage( "ShowIncorrectRecord" );
		}
	}

	/// <summary>
	/// Sends the message with show voca bottom.
	/// </summary>
	void SendMessageWithShowBottom()
	{
		_slider.gameObject.SetActive(false);

		GameObject go = GameObject.Find("VocaTutorial");
		if (go != null)
		{
			go.SendMessage( "showBottom" );
		}

		// Clearing the name makes any later save in this step use only ".wav" unless Init runs
		// again.
		saveFilename = string.Empty;
	}

	/// <summary>
	/// 다시 녹음하기
	/// </summary>
	void ReRecord()
	{
		// Stops a recording chain still in progress before the countdown restarts.
		StopCoroutine("StartRec");

		// 초기화
		avg = 0f;
		isStart = false;
		_slider.sliderValue = 0;
		StartCoroutine("StartMp3AndBeepSound");
	}

	// 321 sound. And count message animation
	IEnumerator StartNumber()
	{
		SoundManager.PlaySound( Sound.EFF_STU_SP_3_2_1 );
		for (int i = 0; i < 3; i++)
		{
			StartNumbers[i].enabled = true;
			yield return new WaitForSeconds(0.45f);
			StartNumbers[i].enabled = false;
		}

		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine("StartRec");
	}

	/// <summary>
	/// 녹음의 진행 상황을 표현함.
	/// </summary>
	void Update()
	{
		if(isStart)
		{
			// Adds the elapsed fraction of recTime each frame, so the slider reaches 1 after
			// recTime seconds; at recTime = 1 and 60 fps each step is about 0.0167.
			avg += Time.deltaTime / (float)recTime;
			_slider.sliderValue = avg;
		}
	}

	/// <summary>
	/// Audio clip destory.
	/// </summary>
	void OnDestroy()
	{
		if(_audio != null)
		{
			Destroy(_audio);
		}
	}
}

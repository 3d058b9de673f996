/*
 * Runs one pronunciation round for a vocabulary item: Init takes the item's hashtable and opens
 * its mp3 if the file exists, otherwise it jumps straight to the countdown. When MP3Player reports
 * the open, the recording length is set from the clip length, and when playback ends a 3-2-1
 * countdown starts. The microphone then records for recTime seconds while Update fills the slider.
 * The take is copied into a new clip, played back, saved as wav and posted to the server. The
 * reply drives the score sound, showBottom on VocaCube and the LoadNumber broadcast to 06Study,
 * and a first "N" result retries through ReInit.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class VocaSpeak : MonoBehaviour {
    /// <summary>
    /// Sample rate passed to Microphone.Start; RecPlay sizes its buffer and clip with the literal
    /// 44100, so the two must stay equal.
    /// </summary>
    int PREQUENCY = 44100;              //샘플링 주파수 (기본 44.1khz)
    /// <summary>
    /// Seconds to record, and the divisor in Update; OnOpenFinished always sets it to at least 1.
    /// </summary>
    private int recTime = 1;                   // 녹음 시간

    public UISlider slider;
    public UISprite[] StartNumbers;

    GameObject tryAgain;
    AudioSource audioSource;
    AudioClip recClip;
    AudioClip playClip;

    /// <summary>
    /// Fraction of the recording time elapsed, fed to the slider each frame while isEnd is false.
    /// </summary>
    float avg;			// 타이머 계산용 변수
    float mp3Length;		// 단어 음성의 play time

    string saveFilename;		// 저장 파일명
    bool isEnd;			// 응시 완료 여부 판단
    bool isPause;		// Pause 여부를 판단하는 timer

    string goods_code;
    string chapter_code;
    string chap_send_cd;
    int avg_score;
    Hashtable ht_output;

	GameObject TimeGaugeController;

    string fullPath;
    string fileName;
    string folderName;
    Hashtable ht;
    AudioSource beep;
    AudioSource mp3Source;
    /// <summary>
    /// Counts "N" results in a row; the second one resets it to 0 and shows the result instead of
    /// retrying.
    /// </summary>
    int _reRectCount;

	void Start() {
		// Needs the tagged controller with the named child and an MP3Player object present when
		// the component starts; tryAgain is read later by ReInit and SpeechSaveComplete.
		TimeGaugeController = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		tryAgain = TimeGaugeController.transform.FindChild("Study_TryAgain(Clone)").gameObject;
		mp3Source = GameObject.Find("MP3Player").GetComponent<AudioSource>();
	}
	
	// Init: GUI Message로 요청하여 초기값을 세팅한다.
	// [param] hash: text 및 mp3 file name
	void Init(Hashtable hash) {
		// MP3Player's events are static, so OnDisable removes these same handlers.
		MP3Player.OnOpenFinished += this.OnOpenFinished;
		MP3Player.OnPlayFinished += this.OnPlayFinished;
		
		GameObject loading = GameObject.Find("LoadingIndicatorController");
		if (loading != null) {
			StartCoroutine(DismissIndicator());
		}
		
		slider.gameObject.SetActive(true);

		ht = hash;
		isEnd = true;

		if (ValueManager.getInstance != null) {
			folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
		}
		
		fileName = ht.getObject("sound_nm", string.Empty).ToString();
		// If ValueManager is absent, folderName stays null and the concatenation treats it as
		// empty.
		fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar + fileName;	// item contents path
		
		goods_code = string.Empty;
		chapter_code = string.Empty;
		chap_send_cd = ht.getObject("chap_sent_cd", string.Empty).ToString();
		
		DateTime dt = DateTime.Now;
		avg = 0f;
		slider.sliderValue = 0f;
		// ReInit does not rebuild this name, so a retry posts under the same file name as the
		// first attempt.
		saveFilename = chap_send_cd+"_"+dt.ToString("yyyyMMddHHmmss")+".wav";
		
		// hashtable for createRecord
		if (ValueManager.getInstance != null) {
			goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
			chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
		}
		
		if (File.Exists(fullPath)) {
			PrepareMp3Play();
		} else {
			// play audio
			StartCoroutine("StartNumber");
		}
	}
	
	/// <summary>
	/// Retry path after an "N" reply: it waits half a second, stops any running countdown and
	/// resets the slider. It replays only when the tryAgain panel is not showing.
	/// </summary>
	IEnumerator ReInit() {
		yield return new WaitForSeconds(0.5f);
        StopCoroutine("StartNumber");

        GameObject indicator = GameObject.Find("LoadingIndicatorController");
		if (indicator != null) {
			StartCoroutine(DismissIndicator());
		}
		
		isEnd = true;
		avg = 0f;
		slider.sliderValue = 0f;

        if (!tryAgain.activeSelf)
        {
            if (File.Exists(fullPath))
            {
                PrepareMp3Play();
            }
            else
            {
                // play audio
                StartCoroutine("StartNumber");
            }
        }
	}
	
	/// <summary>
	/// Pausing covers the countdown beep and the mp3 playback only.
	/// </summary>
	void SetPause(bool pause) {
		isPause = pause;
		
		if (isPause) {
            if (beep != null) beep.Pause();
            MP3Player.Pause();
		} else {
            if (beep != null) beep.Play();
            MP3Player.Play();
		}
	}
	
	void PrepareMp3Play() {
		MP3Player.Open(fullPath);
	}
	
	//녹음 시작하기.
	IEnumerator StartRec() {
		string micName = string.Empty;
        bool isMicrophone = false;

        //입력 장치를 알아낸다.
		if (Microphone.devices.Length > 0) {
            isMicrophone = true;
		}
		
        //녹음을 할수 있다면
        if(isMicrophone)
        {
            // Setting isEnd false is what starts Update advancing the slider.
            isEnd = false;
            //마이크용 오디오소스 컴퍼넌트를 가져온다.
            audioSource = GetComponent<AudioSource>();

            //마이크에서 입력을 받는다.
            audioSource.clip = Microphone.Start(null, false, this.recTime, this.PREQUENCY);

            //지정한 시간만큼 대기한다
            yield return new WaitForSeconds(this.recTime);

            //입력을 중단한다.
            Microphone.End(null);

            //오디오 소스에 녹음된 클립을 참조해서 녹음된 목소리를 변수에 넣는다.
            this.recClip = audioSource.clip;

            StartCoroutine("RecPlay");
           
        }
        else
        {
            //mic을 지원하지 않는다면
			showAlertWithMessage("STUDY_ERROR_DEF_NOMIC");
        }
	} 

    //Play for record controller!!
    IEnumerator RecPlay()
    {
        // Holds recTime seconds of mono samples, for example 132300 floats for recTime 3, copied
        // from the start of the microphone clip.
        float[] samples = new float[44100 * recTime];
        recClip.GetData(samples, 0);

        // Builds a separate mono, non-streamed clip from those samples; this copy is what is
        // played back and saved.
        playClip = AudioClip.Create("recFile", samples.Length, 1, 44100, false, false);
        playClip.SetData(samples, 0);
        StartCoroutine(MyRecordPlay());

        yield return null;
    }

    /// <summary>
    /// Shows the loading indicator, plays the take after half a second, then waits a fixed 3
    /// seconds regardless of recTime before saving.
    /// </summary>
    IEnumerator MyRecordPlay()
    {
        #region Indicator
        StartCoroutine("StartIndicator");
        #endregion
        yield return new WaitForSeconds(0.5f);
        this.audio.PlayOneShot(this.playClip, 1);
        yield return new WaitForSeconds(3f);

        #region Try Catch Finally
        // Any exception while starting the save clears the indicator and ends the round through
        // the shared result path.
        try
        {
            StartCoroutine(createByteFile());
        }
        catch (TimeoutException te)
        {
            #region Indicator
            GameObject indicator = GameObject.Find("LoadingIndicatorController");
            if (indicator != null)
            {
                StartCoroutine(DismissIndicator());
            }
            #endregion
            SendMessageWithShowBottom();
        }
        catch (System.Net.WebException we)
        {
            #region Indicator
            GameObject indicator = GameObject.Find("LoadingIndicatorController");
            if (indicator != null)
            {
                StartCoroutine(DismissIndicator());
            }
            #endregion
            SendMessageWithShowBottom();
        }
        catch (Exception e)
        {
            #region Indicator
            GameObject indicator = GameObject.Find("LoadingIndicatorController");
            if (indicator != null)
            {
                StartCoroutine(DismissIndicator());
            }
            #endregion
            SendMessageWithShowBottom();
        }
        #endregion
    }

    IEnumerator createByteFile()
    {
		string fullResponse = string.Empty;

        #region Wav File 을 저장한 후 그 데이터를 읽어서 byte[] 생성.
        // The saved file is then looked up under contentsRootPath/voca_record by the same name.
        bool isSuccess = SaveToWav.Save(this.saveFilename, playClip);
        if (!isSuccess) {
            #region Indicator
	        GameObject indicator = GameObject.Find("LoadingIndicatorController");
	        if (indicator != null) {
	        	StartCoroutine(DismissIndicator());
	        }
	        #endregion
			SendMessageWithShowBottom();
        } else {
			 string fullFilePath = Consts.contentsRootPath + "voca_record" + Path.DirectorySeparatorChar + this.saveFilename;
			 if(File.Exists(fullFilePath))
			 {
				 try{
				 		// The whole wav is read into memory and sent as a multipart field named
				 		// "file", together with the three codes.
				 		FileStream fs = new FileStream(fullFilePath, FileMode.Open, FileAccess.Read);
						byte[] data = new byte[fs.Length];
						fs.Read(data, 0, data.Length);
						fs.Close();
							
						WWWForm postParameters = new WWWForm();
						postParameters.AddField("goods_code", goods_code);
						postParameters.AddField("chapter_code", chapter_code);
						postParameters.AddField("chap_sent_cd", chap_send_cd);
						postParameters.AddBinaryData("file", data, this.saveFilename, "sound/wav");
						StartCoroutine("SpeechSaveComplete", postParameters);
					} catch(Exception e) {
						#region Indicator
						GameObject indicator = GameObject.Find("LoadingIndicatorController");
						if (indicator != null) {
							StartCoroutine(DismissIndicator());
						}
						#endregion
						SendMessageWithShowBottom();
					}
			 }
		}
        #endregion
    	yield return null;
    }

    IEnumerator SpeechSaveComplete(WWWForm postParameters)
    {
		#region Request Save Recording
        WWW www = WWWFactory.createRecord("tp4025", postParameters);
        WWWRetry retry = new WWWRetry(www, "tp4025", postParameters);				// retry 객체 생성
        // The retry helper repeats the request as needed; retry.WWW holds the final response read
        // below.
        yield return StartCoroutine(WWWFactory.isCreateRecordResult(retry));		// retry 를 요청하여 결과값만 받음					
		www = retry.WWW;
		#endregion

        ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // Clears old digit sprites before any LoadNumber broadcast redraws them.
        DestroyVocaItem();
		
		string result_yn = string.Empty;
		string result_code = string.Empty;
		string result_message = string.Empty;
		
		if (ht_output != null) {
            result_yn = ht_output.getObject("result_yn", "N").ToString();
            result_code = ht_output.getObject("result_code", string.Empty).ToString();
            result_message = ht_output.getObject("result_message", string.Empty).ToString();
            // Only "0000" reads a score; a missing avg_score parses as 0, which plays no score
            // sound.
            if (result_code.Equals("0000"))
            {
                avg_score = int.Parse(ht_output.getObject("avg_score", "0").ToString());

                // Trace: the first "N" takes _reRectCount from 0 to 1 and reruns the round through
                // ReInit. The next "N" takes it to 2, which resets it and shows the result without
                // a score sound.
                if (result_yn.Equals("N"))
                {
                    yield return StartCoroutine(DismissIndicator());

                    if (TimeGaugeController != null)
                    {
                        _reRectCount = _reRectCount + 1;

                        if(_reRectCount < 2)
                        {
                            StartCoroutine(ReInit());
                        }
                        else
                        {
                            _reRectCount = 0;
                            slider.gameObject.SetActive(false);
                            GameObject root = GameObject.Find("VocaCube");
                            if (root != null)
                            {
                                root.SendMessage("showBottom", ht_output);
                            }
                            DestroyVocaItem();

                            GameObject Study06 = GameObject.Find("06Study");
                            if (Study06 != null && ht_output != null)
                            {
                                Study06.BroadcastMessage("LoadNumber", ht_output);
                            }

                            saveFilename = string.Empty;
                        }
                    }
                }
                else if (result_yn.Equals("Y"))
                {
                    #region Indicator
                    StartCoroutine(DismissIndicator());
                    yield return new WaitForSeconds(0.5f);
                    #endregion
                    // With the tryAgain panel showing, the result is left unshown and only the
                    // recording coroutine is stopped.
                    if (tryAgain.activeSelf == false)
                    {
                        SendMessageWithShowBottom();
                    }
                    else if (tryAgain.activeSelf == true)
                    {
                        StopCoroutine("StartRec");
                    }
                }
            }
            else
            {
                #region Indicator
                StartCoroutine(DismissIndicator());
                yield return new WaitForSeconds(0.5f);
                #endregion
                // Other result codes show the server message; its OK button calls SpeakPassOK.
                yield return StartCoroutine("showAlertWithMessage", result_message);
            }
		}
    }
	
	void Update() {
		if (!isEnd) {
			// For recTime 3 at 60 frames per second, this adds about 0.0056 per frame and reaches
			// 1 after 3 seconds.
			avg += Time.deltaTime / recTime;
			slider.sliderValue = avg;
		}
	}
	
    /// <summary>
    /// Shared ending for success and for failures. ht_output may still be null when the save failed
    /// before any reply, and then LoadNumber is not broadcast.
    /// </summary>
    void SendMessageWithShowBottom()
    {
        StopCoroutine("StartRec");
        slider.gameObject.SetActive(false);

		ScoreSoundPlay();
		
        GameObject root = GameObject.Find("VocaCube");
        if (root != null)
        {
            root.SendMessage("showBottom", ht_output);
        }
        DestroyVocaItem();

        GameObject Study06 = GameObject.Find("06Study");
        if (Study06 != null && ht_output != null)
        {
            Study06.BroadcastMessage("LoadNumber", ht_output);
        }

        saveFilename = string.Empty;
    }
	
	void ScoreSoundPlay() {
		// Score bands: 95 plays the 90 sound, 65 plays the 60 sound, 1 to 59 play the 50 sound,
		// and 0 or below plays nothing.
		if (avg_score >= 90) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_90);
		} else if (avg_score >= 80) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_80);
		} else if (avg_score >= 70) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_70);
		} else if (avg_score >= 60) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_60);
		} else if (avg_score >= 1) {
			SoundManager.PlaySound(Sound.EFF_STU_SP_50);
		}
	}
    
    void showAlert(string msg) {
		Hashtable hash = PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
        );
        PopupManager.AlertWindow(hash);
    }
    
    /// <summary>
    /// OK handler of the alert: it stops the slider and asks VocaCube to move on.
    /// </summary>
    void SpeakPassOK() {
    	isEnd = true;	
    	
    	GameObject root = GameObject.Find("VocaCube");
        if (root != null)
        {
            root.SendMessage("noMicrophoneWithNextSeq");
        }
    }
    
    void showAlertWithMessage(string msg) {	// 경고창에서 OK 버튼 누르면 바로 다음에 버튼 활성화
		Hashtable hash = PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Event_OK_Target", gameObject, "Event_OK_Message", "SpeakPassOK",
			"Set_Label", msg
        );
        PopupManager.AlertWindow(hash);   	
    }
	
	IEnumerator StartIndicator() {
		#region Indicator
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
		#endregion
		yield return null;
	}
	
	IEnumerator DismissIndicator() {
		LoadingManager.IndicatorStop();
		yield return null;
	}
	
	void DestroyVocaItem() {
		GameObject[] arr = GameObject.FindGameObjectsWithTag("vocaNumber");
		foreach (GameObject obj in arr) {
			// DestroyImmediate removes them at once, so a LoadNumber broadcast later in the same
			// frame starts from an empty row.
			DestroyImmediate(obj);
		}
	}
	
	void OnOpenFinished(object sender, EventArgs e) {
        if (this.gameObject.activeSelf) {
            mp3Length = MP3Player.Length;
            if (mp3Length <= 0f) {
                this.recTime = 1;
            } else {
                // For example, a 2.4 s clip gives 3 seconds and a 2.6 s clip gives 4; an unknown
                // or zero length gives 1.
                this.recTime = Mathf.RoundToInt(mp3Length) + 1;
            }
            MP3Player.Play();
        }
	}
	
	void OnPlayFinished(object sender, EventArgs e) {
        if (this.gameObject.activeSelf)
        {
            this.StartCoroutine("StartNumber");
        }
    }

    /// <summary>
    /// Shows StartNumbers 0 to 2 for 0.45 s each, so the array needs at least three entries. After
    /// the last one it waits 0.2 s, tweens mp3Source's pitch back to 1, waits 0.5 s, then records.
    /// </summary>
    IEnumerator StartNumber()
    {
        beep = SoundManager.PlaySound(Sound.EFF_STU_SP_3_2_1);

        for (int i = 0; i < 3; i++)
        {
            StartNumbers[i].enabled = true;
            yield return new WaitForSeconds(0.45f);
            StartNumbers[i].enabled = false;
        }
        yield return new WaitForSeconds(0.2f);
        SoundManager.TweenPitchTo(mp3Source, 1f, 0);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine("StartRec");
    }
	
	/// <summary>
	/// Undoes the static event subscriptions made in Init and releases both clips.
	/// </summary>
	void OnDisable() {
        if(audioSource != null)
        {
            audioSource.clip = null;
        }

        if (mp3Source != null)
        {
            mp3Source.Stop();
            mp3Source.clip = null;
        }
        
        MP3Player.Stop();
		MP3Player.OnOpenFinished -= this.OnOpenFinished;
		MP3Player.OnPlayFinished -= this.OnPlayFinished;
	}	
}

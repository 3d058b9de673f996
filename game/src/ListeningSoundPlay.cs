/*
 * Plays a sentence's mp3 through the static MP3Player and reacts to its open, finish and error
 * events. OnSettingSoundFileAndPlay opens the file, OnOpenFinished waits one second and then plays
 * it, and OnPlayFinished either reopens the same file when IsLoop is set or raises
 * OnPlay3TimeFinished. _isStop and _isError are shared between these handlers to suppress playback
 * after a stop. OnPinch sets the AudioSource pitch from the sequence type and the listening_speed
 * option.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class ListeningSoundPlay : MonoBehaviour {
	public ListeningSequenceType SeqType;
	public bool IsLoop;
	
	private bool _isStop;
	private AudioSource _mp3Source;
	private float _length;
	private string _name;
	private int _loopPlayCount;

	private string[] _velocityData;

	private bool _isError;

	/// <summary>
	/// Both events are static, so every subscriber hears them from every instance, with this
	/// instance as sender and null arguments.
	/// </summary>
	public static event EventHandler OnPlay3TimeFinished;
	public static event EventHandler OnMpFileNotFoundError; // Mp3 파일이 없는 경우

	private float _pinch = 1.0f;

	// Listener 등록
	void Start() {
		// These handlers are attached to static MP3Player events and must be removed in OnDestroy.
		MP3Player.OnOpenFinished += new EventHandler(OnOpenFinished);
		MP3Player.OnPlayFinished += new EventHandler(OnPlayFinished);
		MP3Player.OnPlayError += new EventHandler(OnPlayError);

		// mp3 player를 로드함
		_mp3Source = GameObject.Find ("MP3Player").GetComponent<AudioSource>();

		// As in ListeningSequenceSetting, this expects five '/'-separated speeds for SEQ_2 to
		// SEQ_6; any other count falls back to all "1.0".
		_velocityData = ValueManager.getInstance.OnCompanyOption.getObject("listening_speed", string.Empty).ToString().Trim().Split('/');
		if(_velocityData.Length != 5) {
			_velocityData = new string[5];
			for(int i = 0; i < _velocityData.Length; i++) {
				_velocityData.SetValue("1.0", i);
			}
		}
	}
	
	// Listener 해제
	void OnDestroy() {
		// New delegates built from the same instance and method compare equal, so these lines
		// remove the handlers added in Start.
		MP3Player.OnOpenFinished -= new EventHandler(OnOpenFinished);
		MP3Player.OnPlayFinished -= new EventHandler(OnPlayFinished);
		MP3Player.OnPlayError -= new EventHandler(OnPlayError);
		
		if(_mp3Source != null) {
			_mp3Source.Stop();
			_mp3Source.clip = null;
			MP3Player.Stop();
			MP3Player.OnPinch1x();
		}
	}

	private void OnPlayError(object sender, EventArgs e) {
		_isError = true;
		if(OnMpFileNotFoundError != null) {
			OnMpFileNotFoundError(this, null);
		}
	}
	
	// mp3 Open이 끝난 다음 이벤트 실행
	private void OnOpenFinished(object sender, EventArgs e) {
		// A successful open clears the error flag, which lets OnStopMp3 work again.
		_isError = false;
		StartCoroutine(OnWaitTime());
	}

	private IEnumerator OnWaitTime() {
		yield return new WaitForSeconds(1.0f);
		// If OnStopMp3 ran during the one-second wait, the opened file is never played.
		if(_isStop) yield break;
		
		// mp3 해제되기 전에 변수에 값을 복사.
		_length = MP3Player.Length;
		
		if(!IsLoop) {
			// The counter only increases for single plays. It goes back to 0 when playback
			// finishes or after a stop.
			_loopPlayCount++;
		}

		MP3Player.Play();
	}

	// mp3 Play가 끝난 후 다음 이벤트 실행
	private void OnPlayFinished(object sender, EventArgs e) {
		// A stop means the finish is not treated as a completed play, so neither the loop nor the
		// event runs.
		if(_isStop) {
			// stop 버튼을 누른 경우 카운팅을 0으로 리턴
			_loopPlayCount = 0;
			MP3Player.Stop();
			return;
		}

		if(IsLoop) {
			// Reopening the same file leads to OnOpenFinished again, which replays the file after
			// the one-second wait.
			OnSettingSoundFileAndPlay(_name);
		} else if(!IsLoop) {
			_loopPlayCount = 0;
			
			// 1회 play는 해당 이벤트 리스너를 실행한다.
			if(OnPlay3TimeFinished != null) {
				OnPlay3TimeFinished(this, null);
			}
		}
	}

	// 사운드 파일 세팅
	public void OnSettingSoundFileAndPlay(string name) {
		_name = name;
		_isStop = false;

		// Only the file name of the given path is kept. For example, "x/a.mp3" resolves to
		// contentsRootPath + goods_code + separator + "a.mp3".
		string fileName = Path.GetFileName(name);
		string path = Consts.contentsRootPath + ValueManager.getInstance.hashValue["goods_code"] + Path.DirectorySeparatorChar + fileName;
		
		// MP3Player를 이용하여 재생한다.
		MP3Player.Open(path);
	}
	
	// mp3 종료
	public void OnStopMp3() {
		// After a play error, stop requests are ignored until a later open succeeds.
		if(!_isError) {
			_isStop = true;
			MP3Player.Stop();
		}
	}
	
	// mp3 일시정지
	public void OnPauseMp3() {
		MP3Player.Pause();
	}

	// mp3 재생
	public void OnContinuePlay() {
		MP3Player.Play();
	}
	
	/// <summary>
	/// SEQ_1_1 to SEQ_1_3 use fixed rates of 2.0, 1.5 and 1.2. SEQ_2 to SEQ_6 parse their option
	/// entries, and any other type keeps 1.0. A duration of 0 applies the pitch straight away.
	/// </summary>
	public void OnPinch(ListeningSequenceType value) {
		_pinch = 1.0f;
		if(value == ListeningSequenceType.SEQ_1_1) {
			_pinch = 2.0f;
		} else if(value == ListeningSequenceType.SEQ_1_2) {
			_pinch = 1.5f;
		} else if(value == ListeningSequenceType.SEQ_1_3) {
			_pinch = 1.2f;
		} else if(value == ListeningSequenceType.SEQ_2) {
			_pinch = Convert.ToSingle(_velocityData[0]);
		} else if(value == ListeningSequenceType.SEQ_3) {
			_pinch = Convert.ToSingle(_velocityData[1]);
		} else if(value == ListeningSequenceType.SEQ_4) {
			_pinch = Convert.ToSingle(_velocityData[2]);
		} else if(value == ListeningSequenceType.SEQ_5) {
			_pinch = Convert.ToSingle(_velocityData[3]);
		} else if(value == ListeningSequenceType.SEQ_6) {
			_pinch = Convert.ToSingle(_velocityData[4]);
		}
		
		SoundManager.TweenPitchTo(_mp3Source, _pinch, 0.0f);
	}
}

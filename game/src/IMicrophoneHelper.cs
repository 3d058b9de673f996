/*
 * Audio record-and-play contract: recording, playback, stopping, a microphone check and access to
 * the recorded, playback and silence-gap clips.
 */
using UnityEngine;

public interface IMicrophoneHelper 
{
	void Recording(int nTime);
	void Recording_Play(int nTime);
	void RecordingSound_Play(int nTime);
	void RecordingSound_Stop();
	bool GetMicCheck();
	AudioClip GetRecodingClip();
	AudioClip GetPlayClip();
	AudioClip SilenceGapAudioClip();
	void RecordingStop();
	void coroutineStop();
}

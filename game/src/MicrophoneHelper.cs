using System.Collections;
using UnityEngine;

/// <summary>
/// Records the learner on "MicrophoneObject" and plays the recording back through its AudioSource.
/// Times are in seconds: Recording(n) records n seconds, Recording_Play(n) ends the recording and
/// plays its first n seconds, and SilenceGapAudioClip gives the played part with the silence before
/// and after the voice cut down to a short gap, for the upload. The end of a recording and of a playback
/// go to the scene's script on its root (TP_Speaking) as SpeechRecordSave and SpeechRecordPlayComplete.
/// </summary>
public class MicrophoneHelper : MonoBehaviour, IMicrophoneHelper
{
	const int FREQUENCY = 44100;
	const float GAP_SECONDS = 0.2f;
	const float SILENCE = 0.02f;

	AudioSource source;
	AudioClip recClip;
	AudioClip playClip;

	void Awake()
	{
		source = GetComponent<AudioSource>();
		if (source == null)
			source = gameObject.AddComponent<AudioSource>();
	}

	public bool GetMicCheck()
	{
		return Microphone.devices.Length > 0;
	}

	public void Recording(int nTime)
	{
		RecordingStop();
		recClip = Microphone.Start(null, false, nTime, FREQUENCY);
		StartCoroutine("RecordingEnd", nTime);
	}

	IEnumerator RecordingEnd(int nTime)
	{
		yield return new WaitForSeconds(nTime);
		Microphone.End(null);
		transform.root.gameObject.SendMessage("SpeechRecordSave", SendMessageOptions.DontRequireReceiver);
	}

	public void Recording_Play(int nTime)
	{
		StopCoroutine("RecordingEnd");
		Microphone.End(null);
		RecordingSound_Play(nTime);
	}

	public void RecordingSound_Play(int nTime)
	{
		if (recClip == null)
			return;
		playClip = Cut(recClip, 0, Mathf.Min(nTime * recClip.frequency, recClip.samples));
		source.clip = playClip;
		source.Play();
		StartCoroutine(PlayEnd());
	}

	IEnumerator PlayEnd()
	{
		while (source.isPlaying)
			yield return null;
		transform.root.gameObject.SendMessage("SpeechRecordPlayComplete", SendMessageOptions.DontRequireReceiver);
	}

	public void RecordingSound_Stop()
	{
		source.Stop();
	}

	public AudioClip GetRecodingClip()
	{
		return recClip;
	}

	public AudioClip GetPlayClip()
	{
		return playClip;
	}

	/// <summary>The played part (else the whole recording) from just before the voice to just after it; all of it when nothing is heard.</summary>
	public AudioClip SilenceGapAudioClip()
	{
		AudioClip clip = playClip != null ? playClip : recClip;
		if (clip == null)
			return AudioClip.Create("recFile", 0, 1, FREQUENCY, false, false);
		float[] samples = new float[clip.samples];
		clip.GetData(samples, 0);
		int first = 0, last = samples.Length - 1;
		while (first < samples.Length && Mathf.Abs(samples[first]) < SILENCE) first++;
		while (last > first && Mathf.Abs(samples[last]) < SILENCE) last--;
		if (first == samples.Length)
			return clip;
		int gap = (int)(GAP_SECONDS * clip.frequency);
		int from = Mathf.Max(0, first - gap);
		return Cut(clip, from, Mathf.Min(samples.Length, last + 1 + gap) - from);
	}

	/// <summary>Ends the recording and the playback, so that the contents' own sound is heard.</summary>
	public void RecordingStop()
	{
		StopCoroutine("RecordingEnd");
		Microphone.End(null);
		source.Stop();
	}

	public void coroutineStop()
	{
		StopAllCoroutines();
	}

	static AudioClip Cut(AudioClip clip, int from, int count)
	{
		float[] samples = new float[count];
		clip.GetData(samples, from);
		AudioClip cut = AudioClip.Create("recFile", count, 1, clip.frequency, false, false);
		cut.SetData(samples, 0);
		return cut;
	}
}

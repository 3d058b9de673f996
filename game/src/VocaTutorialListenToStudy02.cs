/*
 * Plays a clip on a temporary audio object and, once its AudioSource stops playing, destroys it
 * and sends Study02End to the Voca_Tutorial object.
 */
using UnityEngine;

public class VocaTutorialListenToStudy02 : MonoBehaviour {

	public AudioClip bgSound;
	private GameObject _audio;
	/// <summary>
	/// Starts true so Update stays idle until ListenPlay has created the audio object.
	/// </summary>
	private bool isEnd = true;
	
	void ListenPlay(){
		if (bgSound != null){
			_audio = PlayClipAtPoint(bgSound,  Camera.main.transform.position, 1.0f, 1.0f);
			isEnd = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isEnd){
			// The end is read from the AudioSource itself, not from a timer.
			if (!_audio.audio.isPlaying && _audio != null){
				Destroy(_audio);
				isEnd =true;
				GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
				if (md != null) {
					md.SendMessage("Study02End");
				}
			}
		}
	}
	
	GameObject PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float pitch) {
		GameObject new_audio = new GameObject();
		new_audio.transform.position  = position;
		new_audio.AddComponent<AudioSource>();	
		new_audio.audio.pitch = pitch;
		new_audio.audio.clip = clip;
		new_audio.audio.volume = volume;
		new_audio.audio.Play();
		return new_audio;
	}
}

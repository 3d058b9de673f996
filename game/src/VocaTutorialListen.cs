/*
 * Plays a clip on a temporary audio object and moves a slider with the time elapsed; when the
 * slider reaches 1 it destroys that object and sends StartStudy05 to the Voca_Tutorial object.
 */
using UnityEngine;

public class VocaTutorialListen : MonoBehaviour {

	public AudioClip bgSound;
	public UISlider _slider;

	private float len, avg;
	private bool isEnd;
	private GameObject _audio;

	void Start(){
		len = bgSound.length;
	}

	void ListenPlay(){
		avg = 0;
		isEnd = false;
		_slider.sliderValue = 0;
		if (bgSound != null){
			_audio = PlayClipAtPoint(bgSound,  Camera.main.transform.position, 1.0f, 1.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(_audio != null){
			// Each frame adds deltaTime over the clip length read in Start, so a 4-second clip
			// fills the slider in about 4 seconds at any frame rate.
			avg += Time.deltaTime / len;
			_slider.sliderValue = avg;
			if(_slider.sliderValue == 1 && !isEnd){
				if (_audio != null){
					// call next step.
					Destroy(_audio);
				}
				isEnd=true;
				_audio = null;
				GameObject md = GameObject.FindGameObjectWithTag("Voca_Tutorial");
				if (md != null) {
					md.SendMessage("StartStudy05");
				}
				
			}
		}
	}
	
	/// <summary>
	/// Each call makes a new object that the caller owns and must destroy.
	/// </summary>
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

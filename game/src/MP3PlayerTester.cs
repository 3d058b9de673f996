/*
 * Manual test screen for MP3Player's static API. Buttons open one of three fixed local paths, then
 * play, pause or stop. Update writes the playing state and position/length to one text every
 * frame. The OnPlayFinished event changes the other text.
 */
using UnityEngine;

public class MP3PlayerTester : MonoBehaviour
{
	public GUIText _guiText;
	public GUIText _guiText1;

	void Start(){
		_guiText.text = "debug:\n";
		// This text stays until the finish event arrives.
		_guiText1.text = "finished???";
		MP3Player.OnPlayFinished += OnPlayFinished;
	}
	
	void OnPlayFinished(object sender, System.EventArgs e){
		_guiText1.text = "OnPlayFinished";
	}
	
	void Update(){
		_guiText.text = "isPlaying:"+MP3Player.isPlaying+" ("+MP3Player.CurrentPosition+"/"+MP3Player.Length+")";
	}

	void OnGUI(){
		if(GUI.Button(new Rect(10,10,100,30), "open 1")){
			MP3Player.Open("c://1.mp3");
		}
		
		if(GUI.Button(new Rect(150,10,100,30), "open 2")){
			MP3Player.Open("c://2.mp3");	
		}
		
		if(GUI.Button(new Rect(290,10,100,30), "open 3")){
			MP3Player.Open("c://3.mp3");	
		}
		
		if(GUI.Button(new Rect(10,50,100,30), "play")){
			MP3Player.Play();	
		}
		
		if(GUI.Button(new Rect(10,90,100,30), "pause")){
			MP3Player.Pause();	
		}
		
		if(GUI.Button(new Rect(10,170,100,30), "stop")){
			MP3Player.Stop();	
		}
	}
}

/*
 * Plays an intro movie from movieUrl once. If the PlayerPrefs flag IntroMovieShowCheck exists, the
 * object is destroyed at once. Otherwise the movie streams, is shown on this object's material
 * with its audio, and sets the flag once it starts playing. Update destroys the object when
 * playback ends, and a click stops the movie, which ends it early.
 */
using System.Collections;
using UnityEngine;

public class IntroMoviePlay_Standalone : MonoBehaviour
{
	public string movieUrl = "http://www.movieserver.example/inputMovieName.ogv";
	private WWW www;
	private MovieTexture movieTexture;
	private float currentWaitTime;
	private float waitTime = 7.0f;
	private bool playBack;
	
	IEnumerator Start()
	{
		
		if (PlayerPrefs.HasKey("IntroMovieShowCheck"))
		{
			Destroy(gameObject);
		}
		else
		{
			www = new WWW(movieUrl);
			movieTexture = www.movie;
			
			while(!movieTexture.isReadyToPlay){
				
				// currentWaitTime grows in Update, so the object is destroyed once the movie is
				// not ready after 7 seconds.
				if (currentWaitTime > waitTime){
					Destroy(gameObject);
				}
				yield return null;
			}
			
			
			renderer.material.mainTexture = movieTexture;
			audio.clip = movieTexture.audioClip;
			
			movieTexture.Play();
			audio.Play();
		}
	}
	
	void Update()
	{
		currentWaitTime += Time.deltaTime;
		
		if (movieTexture == null){
			return;
		}
		
		// The flag is written on the first frame the movie plays, so the intro is skipped on later
		// runs even if the player stops it.
		if(movieTexture.isPlaying && !PlayerPrefs.HasKey("IntroMovieShowCheck")){
			
			PlayerPrefs.SetInt("IntroMovieShowCheck", 1);
			
			playBack = true;
		}
		
		if(playBack && !movieTexture.isPlaying){
			Destroy(gameObject);
		}
	}
	
	private void OnMouseDown()
	{
		if (movieTexture.isPlaying){
			movieTexture.Stop();
			audio.Stop();
		}
	}
}

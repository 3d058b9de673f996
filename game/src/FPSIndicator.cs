/*
 * Shows an on-screen frame-rate counter. Update adds up the per-frame rate for updateInterval
 * seconds and writes the average to a GUIText. The text is green at 50 or more, blue at 30 or
 * more, and red below 30.
 */
using UnityEngine;

public class FPSIndicator : MonoBehaviour
{
	public float updateInterval = 0.3f;
	public float IndicatorPositionX = 0.95f;
	public float IndicatorPositionY = 0.95f;
	
	public bool makePersistent = true;
	
	private float accum;
	private int frames;
	private float timeleft;
	private GUIText indicator;

	private void Awake()
	{
		// The counter survives scene loads when makePersistent is set.
		if(makePersistent){
			DontDestroyOnLoad(gameObject);
		}
	}
	
	private void Start()
	{
		indicator = gameObject.AddComponent<GUIText>();
		// GUIText positions are in viewport units from 0 to 1, so 0.95 puts the text near the
		// top-right corner.
		indicator.transform.position = new Vector3(IndicatorPositionX, IndicatorPositionY, 0);
		timeleft = updateInterval; 
	}
	
	private void Update()
	{
		timeleft -= Time.deltaTime;
		// For each frame, timeScale / deltaTime is added. For example, deltaTime 0.02 with
		// timeScale 1 adds 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		if(timeleft <= 0.0){
			float fps = accum / frames;
			indicator.text = string.Format("{0:F0}", fps);
			
			if(fps >= 50){
				indicator.material.color = Color.green;
			}else if(fps >= 30){
				indicator.material.color = Color.blue;
			}else{
				indicator.material.color = Color.red;
			}
			
			// The counters are reset so that each reading covers only its own interval.
			timeleft = updateInterval;
	        accum = 0;
	        frames = 0;
		}
	}
}

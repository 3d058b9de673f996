/*
 * IMGUI test buttons for LoadingManager. The first two buttons open a simple indicator and an
 * animated indicator, and a named coroutine closes each one after 5 s. The third button opens a
 * progress bar and fills it from 0 to 1 with UpdateProgressbar every 0.01 s. It names
 * ProgressbarFullGage on this object as the message to call when the bar is full.
 */
using UnityEngine;
using System.Collections;

public class DebugManager : MonoBehaviour
{
	public bool debug = true;
	private int progressbarValue;
	
	private void OnGUI()
	{
		// OnGUI redraws the label several times per frame, so the button shows the current time.
		if(GUI.Button(new Rect(10,100,250,50), "Simple Indicator Window > "+System.DateTime.Now.ToString("HH:mm:ss"))){
			LoadingManager.IndicatorStart(LoadingManager.Hash(
				"Controller_Name", "Prefabs/LoadingIndicatorController"
			));
			
			// Coroutines are started by name, so the method name and this string must match.
			StartCoroutine("DismissIndicator");
		}
		
		if(GUI.Button(new Rect(10,200,150,50), "Anim Indicator Window")){
			LoadingManager.IndicatorAnimStart(LoadingManager.Hash(
				"Controller_Name", "Prefabs/LoadingIndicatorAnimController"
			));
			
			StartCoroutine("DismissAnimIndicator");
		}

		if(GUI.Button(new Rect(10,300,150,50), "Progressbar Window")){
			LoadingManager.ProgressbarWindow(LoadingManager.Hash(
				"Controller_Name", "Prefabs/LoadingProgressbarController",
				"Event_FullGage_Target", gameObject,
				"Event_FullGage_Message", "ProgressbarFullGage",
				"Set_Label", "Progressbar Window"
			));
			
			progressbarValue = 0;
			InvokeRepeating("UpdateProgressbar", 0, 0.01f);
		}
	}
	
	private void UpdateProgressbar()
	{
		if(progressbarValue >= 1000){
			CancelInvoke("UpdateProgressbar");
		}
		
		// The post-increment sends the value before it grows. At 999 the bar shows 0.999. At 1000
		// the invoke is cancelled and the bar gets 1.0 in that same call.
		LoadingManager.UpdateProgressbar(Mathf.Clamp(progressbarValue++, 0,1000)*0.001f);
	}
	
	private IEnumerator DismissIndicator()
	{
		yield return new WaitForSeconds(5);
		
		LoadingManager.IndicatorStop();
	}
	
	private IEnumerator DismissAnimIndicator()
	{
		yield return new WaitForSeconds(5);
		
		LoadingManager.IndicatorAnimStop();
	}
	
	private void ProgressbarFullGage()
	{
	}
}

/*
 * Debug menu drawn each frame with IMGUI. The top row sets the Localization language to English or
 * Korean. A scroll view below lists each developers entry as a name label followed by wrapping
 * scene buttons, and clicking a button loads that scene asynchronously.
 */
using System;
using UnityEngine;

public class Inspection : MonoBehaviour
{
	/// <summary>
	/// Each entry is a name, then '/', then scene names separated by ':'. An entry with no '/'
	/// throws when Split(...)[1] is read.
	/// </summary>
	public string[] developers; 
	private string devName;
	private string[] scenes;
	
	public Vector2 padding = new Vector2(20f, 20f);
	public int buttonWidth = 160;
	public int buttonHeight = 50;
	public float between = 1f;
	
	private Vector2 scrollPosition = Vector2.zero;
	private Vector2 startP;
	/// <summary>
	/// Height of the scroll view's content. It starts at the screen height and is then set each
	/// frame to the y just below the last row.
	/// </summary>
	private float totalHeight = Screen.height;
	
	
	void Start()
	{		
		// Turns between from a multiple of buttonHeight into units. With the defaults it becomes
		// 50, so each new row is 100 units below the last.
		between *= buttonHeight;
	}
	
	public string korean;
	
	void OnGUI()
	{
		
		
		// Draw SYSTEM label
		startP = padding;
		GUI.Label(new Rect(startP.x, startP.y, buttonWidth, buttonHeight), "SYSTEM");
		
		// English BTN
		if(GUI.Button(new Rect(startP.x + buttonWidth + padding.x, startP.y, buttonWidth, buttonHeight), "English")){
			if(Localization.instance != null) Localization.instance.currentLanguage = "English";
		}
		
		// Korean BTN
		
		if(GUI.Button(new Rect(startP.x + 2 * buttonWidth + 2 * padding.x, startP.y, buttonWidth, buttonHeight), korean)){
			if(Localization.instance != null) Localization.instance.currentLanguage = "Korean";
		}
		
		
		// Make a scroll-view that allows manipulating all buttons at once
		scrollPosition = GUI.BeginScrollView(new Rect(0, 100f, Screen.width - 15, Screen.height - 100), scrollPosition, new Rect(0f, 0f, 0f, totalHeight));
		
		// Loop through all scenes for scrolling
		for(int i = 0; i < developers.Length; i++){
			devName = developers[i].Split('/')[0];
			scenes = developers[i].Split('/')[1].Split(':');
			
			// Draw label with developer's name
			GUI.Label(new Rect(startP.x, startP.y, buttonWidth, buttonHeight), devName);

			float lineStartPos = startP.x;

			// Loop through the current developer's scene list
			for(int j = 0; j < scenes.Length; j++){
				// If the next button would pass the screen width, x wraps to the first column
				// after the name label and y moves down one row.
				startP.x += padding.x + buttonWidth;

				if(startP.x + buttonWidth + padding.x > Screen.width){
					startP.x = lineStartPos + padding.x + buttonWidth;
					startP.y += between + buttonHeight;
				}

				// Button as scene name
				if(GUI.Button(new Rect(startP.x, startP.y, buttonWidth, buttonHeight), scenes[j])){
					Application.LoadLevelAsync(scenes[j]);
				}
			}
			
			// Resets x to the name column for the next developer; y has already moved past this
			// developer's last row.
			startP.x = lineStartPos;
			startP.y += between + buttonHeight;
			
			totalHeight = startP.y;
		}
		
		// End scroll-view
		GUI.EndScrollView();
	}
}

/*
 * Keeps one object across scene loads that draws an "Inspection" button at the top right in every
 * scene except Inspection; clicking it loads that scene asynchronously.
 */
using UnityEngine;

public class Return : MonoBehaviour
{
	public static Return Instance;
	
	private int buttonWidth = 100;
	private int buttonHeight = 50;
	
	void Awake()
	{
		// A second copy, made when its scene loads again, destroys itself, so only one button is
		// ever drawn.
		if(Instance != null && Instance != this){
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void OnGUI()
	{
		if(Application.loadedLevelName != "Inspection"){
			if(GUI.Button(new Rect(Screen.width - buttonWidth, 0, buttonWidth, buttonHeight), "Inspection")){
				Application.LoadLevelAsync("Inspection");
			}
		}
	}
}

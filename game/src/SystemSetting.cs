using UnityEngine;

/// <summary>Sits beside SceneManager and keeps the name of the loaded scene for the logs; SceneManager empties it while a scene loads.</summary>
public class SystemSetting : MonoBehaviour
{
	public static string loadedLevelName = string.Empty;

	void Awake()
	{
		loadedLevelName = Application.loadedLevelName;
	}

	void OnLevelWasLoaded(int level)
	{
		loadedLevelName = Application.loadedLevelName;
	}
}

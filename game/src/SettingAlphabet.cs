using UnityEngine;

/// <summary>Receives LoadAlphabet: the letter's sprite, sprite_name followed by the lower-case letter.</summary>
public class SettingAlphabet : MonoBehaviour
{
	public string sprite_name;

	void LoadAlphabet(string alphabet)
	{
		GetComponent<UISprite>().spriteName = sprite_name + alphabet;
	}
}

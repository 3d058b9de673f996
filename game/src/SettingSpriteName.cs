using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the sprite sprite_name + a value: a shop card's letter (LoadAlphabet), or the medal of a
/// ranking row's rank 1 to 3 under key_name (LoadNumberTop3).
/// </summary>
public class SettingSpriteName : MonoBehaviour
{
	public string key_name;
	public string sprite_name;

	void LoadAlphabet(string alphabet)
	{
		GetComponent<UISprite>().spriteName = sprite_name + alphabet;
	}

	void LoadNumberTop3(Hashtable hashtable)
	{
		if (hashtable[key_name] != null)
			GetComponent<UISprite>().spriteName = sprite_name + hashtable[key_name];
	}
}

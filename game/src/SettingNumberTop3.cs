using UnityEngine;
using System.Collections;

/// <summary>
/// A ranking row's medal: the ranking grids send LoadNumberTop3 instead of LoadNumber for the ranks "1" to
/// "3", and the row's sprite then shows sprite_name followed by the value under key_name.
/// </summary>
public class SettingNumberTop3 : MonoBehaviour {

	public string key_name;
	public string sprite_name;

	void LoadNumberTop3(Hashtable hashtable) {
		if (hashtable[key_name] != null)
			GetComponent<UISprite>().spriteName = sprite_name + hashtable[key_name].ToString();
	}
}

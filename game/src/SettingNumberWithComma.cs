using System.Collections;
using UnityEngine;

/// <summary>Receives LoadNumberWithComma: the row's key_name value, a whole number, with thousands commas in the object's UILabel.</summary>
public class SettingNumberWithComma : MonoBehaviour
{
	public string key_name;

	void LoadNumberWithComma(Hashtable hashtable)
	{
		if (hashtable[key_name] != null)
			GetComponent<UILabel>().text = long.Parse(hashtable[key_name].ToString()).ToString("#,0");
	}
}

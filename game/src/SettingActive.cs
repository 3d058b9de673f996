using System.Collections;
using UnityEngine;

/// <summary>
/// Shown only while the row's value under key_name is active_value (setActive, which the message grid
/// sends each row): a letter's "New" mark stays while its read_yn is N. A row without the key leaves it as it is.
/// </summary>
public class SettingActive : MonoBehaviour
{
	public string key_name;
	public string active_value;

	void setActive(Hashtable hashtable)
	{
		if (hashtable[key_name] != null)
			gameObject.SetActive(hashtable[key_name].ToString() == active_value);
	}
}

using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>Shows the number under key_name with thousands commas: 1250 becomes "1,250".</summary>
public class SettingNumberWithComma : MonoBehaviour
{
	public string key_name;

	void LoadNumberWithComma(Hashtable hashtable)
	{
		if (hashtable[key_name] != null)
			GetComponent<UILabel>().text = double.Parse(hashtable[key_name].ToString(), CultureInfo.InvariantCulture).ToString("#,##0", CultureInfo.InvariantCulture);
	}
}

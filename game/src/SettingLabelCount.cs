/*
 * Counts rows whose key_name value equals the string "Y", shows that count on the label, and hides
 * the object when none match.
 */
using System;
using System.Collections;
using UnityEngine;

public class SettingLabelCount : MonoBehaviour
{
	public string key_name;

	private void LoadCount(IList list)
	{
		UILabel component = base.GetComponent<UILabel>();
		int num = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Hashtable hashtable = list[i] as Hashtable;
			if (hashtable[this.key_name] != null && hashtable[this.key_name].Equals("Y"))
			{
				num++;
			}
		}
		if (num == 0)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			component.text = num.ToString();
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>Receives LoadTextureFromFileOrWWW: the picture at the row's key_name address (a file:// one or a web one) in the object's UITexture.</summary>
public class SettingTexture : MonoBehaviour
{
	public string key_name;

	IEnumerator LoadTextureFromFileOrWWW(Hashtable hashtable)
	{
		string url = hashtable.getObject(key_name, string.Empty).ToString();
		if (url.Equals(string.Empty))
			yield break;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			GetComponent<UITexture>().mainTexture = www.texture;
	}
}

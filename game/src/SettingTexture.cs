using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Shows the picture that key_name names in this object's UITexture: the file itself when it is on
/// this machine, else the address through WWW. An empty or missing value leaves the texture as it is.
/// </summary>
public class SettingTexture : MonoBehaviour
{
	public string key_name;

	IEnumerator LoadTextureFromFileOrWWW(Hashtable hashtable)
	{
		if (hashtable == null || hashtable.getObject(key_name, string.Empty).ToString() == string.Empty)
			yield break;
		string path = hashtable[key_name].ToString();
		WWW www = new WWW(File.Exists(path) ? "file://" + Path.GetFullPath(path) : path);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			GetComponent<UITexture>().mainTexture = www.texture;
	}
}

/*
 * Keeps a single instance of the profile popup manager and opens profile windows whose user data
 * is passed to the new window through SendMessage.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections;

public class ProfilePopupManager : MonoBehaviour
{
	public bool makePersistent = true;
	
	public static ProfilePopupManager Instance { get; private set; }
	
	void Awake() 
	{
		// The newest instance replaces an earlier one by destroying that instance's GameObject.
		if (Instance != null && Instance != this) 
		{
			Destroy(Instance.gameObject);
		}
		Instance = this;
		if (makePersistent) 
		{
			DontDestroyOnLoad(gameObject);
		}
	}
	
	
	public static void AlertWindow(Hashtable hashtable) 
	{
		GameObject prefab = GameObject.Instantiate(Resources.Load(hashtable["Controller_Name"].ToString())) as GameObject;
		// The prefab must have a SetUserInfo receiver that accepts the UserInfo value.
		prefab.SendMessage ("SetUserInfo", hashtable["UserInfo"]);
	}
	

	
	/// <summary>
	/// Same pairing as PopupManager.Hash: odd counts give null, and duplicate keys throw.
	/// </summary>
	public static Hashtable Hash(params object[] args) 
	{
		Hashtable h = new Hashtable(args.Length/2);
		if (args.Length%2 != 0) { 
			return null;
		} else 
		{
			for (int i = 0; i < args.Length - 1; i += 2) 
				h.Add(args[i], args[i + 1]);
		}
		return h;
	}
}

/*
 * Sends a try-again click, chosen by targetName, as a message to the object tagged Study_TryAgain
 * and then deactivates it; unmatched names do nothing.
 */
using UnityEngine;

public class Study_TryAgain_EventReceiver : MonoBehaviour {
	public string targetName;
	
	void OnClick() 
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Study_TryAgain");
		if("btn_List".Equals(targetName))
		{
			obj.SendMessage("TryAgainList");
            obj.SetActive(false);
		}
		else if ("btn_Replay".Equals(targetName))
		{
			obj.SendMessage("TryAgainReplay");
            obj.SetActive(false);
		}
		else if ("btn_Next".Equals(targetName))
		{
			obj.SendMessage("TryAgainNext");
            obj.SetActive(false);
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// The on-screen keyboard (ListeningManager.CustomKeyboard). Each key below it reports its click:
/// a key named Submit stands for Enter, BackSpace removes a letter, and any other key types its
/// label's text (else its name), which OnWordReceiver passes as the sender.
/// </summary>
public class CustomKeyboardManager : MonoBehaviour
{
	public static event EventHandler OnWordReceiver;
	public static event EventHandler OnSubmitPress;
	public static event EventHandler OnBackSpacePress;

	void Start()
	{
		foreach (Collider key in GetComponentsInChildren<Collider>(true))
			if (key.gameObject != gameObject && key.GetComponent<Key>() == null)
				key.gameObject.AddComponent<Key>();
	}

	public static void Press(GameObject key)
	{
		if (key.name == "Submit")
		{
			if (OnSubmitPress != null)
				OnSubmitPress(key, EventArgs.Empty);
		}
		else if (key.name == "BackSpace")
		{
			if (OnBackSpacePress != null)
				OnBackSpacePress(key, EventArgs.Empty);
		}
		else if (OnWordReceiver != null)
		{
			UILabel label = key.GetComponentInChildren<UILabel>();
			OnWordReceiver(label != null && label.text != string.Empty ? label.text : key.name, EventArgs.Empty);
		}
	}

	class Key : MonoBehaviour
	{
		void OnClick()
		{
			SoundManager.PlaySound(Sound.EFF_BTN_CLK);
			Press(gameObject);
		}
	}
}

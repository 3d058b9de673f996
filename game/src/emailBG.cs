/*
 * Shows a placeholder background behind the email input when no email is stored under LOGIN_EMAIL,
 * or when the input is empty after losing focus. Focusing the input hides the background.
 */
using UnityEngine;

public class emailBG : MonoBehaviour {
	public GameObject mailBG;

	void Start () {
		if(PlayerPrefs.GetString("LOGIN_EMAIL")==null || PlayerPrefs.GetString("LOGIN_EMAIL")==string.Empty)
			mailBG.SetActive(true);
		else
			mailBG.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
	}

	void OnSelect(bool isSelected){
			if(isSelected)
				mailBG.SetActive(false);
			else{
				if(gameObject.GetComponent<UIInput>().text==string.Empty || gameObject.GetComponent<UIInput>().text==null)
					mailBG.SetActive(true);
				else
					mailBG.SetActive(false);
			}
	}
}

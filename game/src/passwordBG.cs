/*
 * Hides the password placeholder background while the input has focus, and shows it again on
 * deselect only if the input is empty.
 */
using UnityEngine;

public class passwordBG : MonoBehaviour {
	public GameObject passwdBG;
	public UIInput pwdInput;
	public UILabel pwdLabel;

	void OnSelect(bool isSelected){
			if(isSelected)
				passwdBG.SetActive(false);
			else{
				if(gameObject.GetComponent<UIInput>().text==string.Empty || gameObject.GetComponent<UIInput>().text==null)
					passwdBG.SetActive(true);
				else
					passwdBG.SetActive(false);
			}
	}
}

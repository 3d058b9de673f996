/*
 * Draws the number stored under key_name in the hashtable passed to LoadNumber as a row of digit
 * sprites, each made from the pref prefab as a child of this object. VocaSpeak broadcasts
 * LoadNumber to the 06Study object with the server reply, so any instance below it draws its own
 * field. An empty value shows a single minus sprite instead.
 */
using UnityEngine;
using System.Collections;

public class VocaSettingNumber : MonoBehaviour {

	public string key_name;
	public string sprite_name;
	public GameObject pref;
	
	void LoadNumber(Hashtable hashtable) {
		if (hashtable[key_name] != null) {
			string number = hashtable[key_name].ToString();
			float x = 0f;
			
			if (number.Equals(string.Empty)) {		// 미응시는 마이너스
				GameObject vocaNumber = NGUITools.AddChild(gameObject, pref);
				vocaNumber.name = "vocaNumber";
				UISprite sprite = vocaNumber.GetComponentInChildren<UISprite>();
				sprite.spriteName = "icon_edu01_minus";
				sprite.MakePixelPerfect();
				sprite.transform.localPosition = new Vector3(x,0,0);
			}
			
			// Walks the digits from last to first, so the ones digit sits at x=0 and each higher
			// digit is placed 15 units further left; for "85", the 5 goes at 0 and the 8 at -15.
			for (int i=(number.Length - 1); i>=0; i--) {
				GameObject vocaNumber = NGUITools.AddChild(gameObject, pref);
				vocaNumber.name = "vocaNumber";
				UISprite sprite = vocaNumber.GetComponentInChildren<UISprite>();
				sprite.spriteName = sprite_name + number[i];
				sprite.MakePixelPerfect();
				sprite.transform.localPosition = new Vector3(x,0,0);
				x -= 15;
			}
		}	
	}
	
}

/*
 * Points this object's UISprite at an "atlas/sprite" value read from a hashtable under keyName,
 * choosing the UIAtlas whose name matches the first part.
 */
using UnityEngine;
using System.Collections;

public class SpriteSetting : MonoBehaviour {

public string keyName = "Sprite_BG";
	
    void SetSpriteFromAtlas(Hashtable hashtable) {
		
	UISprite sprite = GetComponent<UISprite>();
    // For "Common/btn_ok" the atlas is Common and the sprite btn_ok; a value with no "/" makes
    // split[1] throw.
    string[] split = hashtable[keyName].ToString().Split('/');
		
	// If no atlas matches, the sprite keeps its current atlas but still gets the new sprite name.
	foreach (UIAtlas atlas in Resources.FindObjectsOfTypeAll(typeof(UIAtlas))) {
		if (atlas.name == split[0]) { sprite.atlas = atlas; break; }
	}
	sprite.spriteName = split[1];
	
	}
}

/*
 * Draws hashtable[key_name] as a row of digit sprites. Each character gets a child from pref whose
 * sprite is sprite_name plus that character. Nothing is drawn if the key is missing.
 */
using UnityEngine;
using System.Collections;

public class LevelupLevelSetting : MonoBehaviour {

	public string key_name;
	public string sprite_name;
	public GameObject pref;

	private void LoadNumber(Hashtable hashtable)
	{
		if(hashtable[key_name] != null)
		{
				string numberingStr = hashtable[key_name].ToString();	
				float width = 0;
				
			for(int i = 0 ; i < numberingStr.Length ; ++i){
				GameObject obj = NGUITools.AddChild(gameObject, pref);
				UISprite obj_UISprite = (UISprite)obj.GetComponentInChildren(typeof(UISprite));
				
				obj_UISprite.spriteName = sprite_name + numberingStr[i];
				obj_UISprite.MakePixelPerfect();
			
				if(i>0)
				{
					// The advance depends on the previous digit: 27 after a "1" and 34 otherwise.
					// For example, "12" puts its digits at x 0 and 27.
					if(numberingStr[i-1].ToString().Equals("1"))
					{
						width += 27;
					}
					else
					{
						width += 34;
					}
					
					
				}
				
			
				obj_UISprite.transform.localPosition = new Vector3(width,0,-4);
				
			}
			
			
		// Numbers of one or two digits are moved to fixed positions; longer numbers keep their
		// current position.
		if(numberingStr.Length == 1)
		{
			gameObject.transform.localPosition = new Vector3(140f,345f,-3f);
		}
		else if(numberingStr.Length == 2)
		{
			gameObject.transform.localPosition = new Vector3(125f,345f,-3f);
		}
		}
	}
}

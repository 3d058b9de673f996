/*
 * Receives the LoadMyLevel broadcast with a ranking hashtable and draws the value under key_name
 * as a row of sprites. It adds one pref child per character, named sprite_name plus that
 * character, and places them left to right. If the key is missing, nothing is drawn.
 */
using UnityEngine;
using System.Collections;

public class RankingMyLevelSetting : MonoBehaviour {
	
	// get에서 받아올 해시키..
	public string key_name;
	
	// 찾을 스프라이트 이름..
	public string sprite_name;
	
	public GameObject pref;
	private void LoadMyLevel ( Hashtable hashtable ){
		
		if (hashtable[key_name] != null ) {
			
			string score = hashtable[key_name].ToString();
			float size = 0;
			for (int i = 0; i < score.Length; i++) {
								
				GameObject go = NGUITools.AddChild(gameObject ,pref);		
				UISprite lvSprite = go.GetComponentInChildren<UISprite>();					
				lvSprite.spriteName = sprite_name + score.ToString()[i];	
				lvSprite.MakePixelPerfect();				
				lvSprite.transform.localPosition = new Vector3(size , 0, -4);
				
				// A "1" glyph advances the next position by 19.5 and any other character by 22.5;
				// "12" places sprites at x 0 and 19.5.
				if(score[i].ToString().Equals("1")){
					size += 19.5f;
				}else{
					size += 22.5f;
				}
				
			}			
			
			// Two- and three-character values shift the whole object left by 10 or 22; other
			// lengths keep its current position.
			if( score.Length  == 2 ){
				gameObject.transform.localPosition = new Vector3(-10, 5, 0);	
			}else if( score.Length  == 3 ){
				gameObject.transform.localPosition = new Vector3(-22, 5 ,0);
			}
			
		}
	}	

}

/*
 * Animates a score as a row of digit sprites. EffectMyScore formats the numeric string with
 * thousands separators and adds one Number prefab child per character. It lays the children out
 * left to right, spins the digits for 40 steps, then starts ChangeScore, which sets the real
 * characters from right to left. arrSprite and formatScore are shared by the two coroutines.
 */
using UnityEngine;
using System.Collections;


public class RankingEffectScore : MonoBehaviour {

	private UISprite[] arrSprite;
	private string formatScore;

	private IEnumerator EffectMyScore(string score) {	
		
		if( score != null && score != string.Empty ){
	
			// For example "1234567" becomes "1,234,567". The # pattern prints nothing for zero, so
			// "0" gives an empty string, which the next line turns into "0". A non-numeric string
			// makes int.Parse throw.
			formatScore = string.Format("{0:#,###}", int.Parse(score) );	
			
			if( formatScore == string.Empty) formatScore = "0";		
			
			GameObject pNumber = Resources.Load("Prefabs/Number") as GameObject;
			// Sets the loaded prefab's sprite before cloning, so each added child starts as digit
			// 0.
			pNumber.GetComponent<UISprite>().spriteName = "img_join_num0";

			for( int i = 0; i < formatScore.Length; i++ )
			{
				NGUITools.AddChild(gameObject, Resources.Load("Prefabs/Number") as GameObject);
			}
			
			// Sprite i is taken to be character i, so this object needs no other UISprite of its
			// own or among earlier children.
			arrSprite = gameObject.GetComponentsInChildren<UISprite>();
			
			for( int i=0; i < formatScore.Length; i ++)
			{
				char tmpChar = formatScore[i];
				
				if( tmpChar.ToString().Equals(",") ){
					
					arrSprite[i].spriteName = "img_join_num"+10;
					arrSprite[i].MakePixelPerfect();
					
					// Commas use sprite 10 and sit 15 units right of the previous character and 5
					// lower. A digit after a comma steps 9 and any other digit steps 15. For
					// "1,234" the x positions are 10, 25, 34, 49 and 64.
					arrSprite[i].transform.localPosition = new Vector3(arrSprite[i-1].transform.localPosition.x+15.0f, -5.0f, 0.0f);
				
				}else{ 
				
					arrSprite[i].MakePixelPerfect();
				
					if (i > 0) {
					
						char tmpChar2 = formatScore[i-1];
						
						if(tmpChar2.ToString().Equals(",")){ 
							arrSprite[i].transform.localPosition = new Vector3(arrSprite[i-1].transform.localPosition.x+9.0f, 0.0f, 0.0f);
						}else{
							arrSprite[i].transform.localPosition = new Vector3(arrSprite[i-1].transform.localPosition.x+15.0f, 0.0f, 0.0f);
						}
						
					} else {
						arrSprite[i].transform.localPosition = new Vector3(10, 0.0f, 0.0f);
					}
				}
			}
			
			int count = 0;
			
			// When j reaches 9 it is reset to 0 and then incremented, so after the first pass the
			// digits cycle 1 to 9. count stops the loop after 40 steps of at least 0.01 s each.
			for(int j = 0; j < 10; j++ )
			{
				for(int i = 0; i < formatScore.Length; i ++ )
				{
					if(!formatScore[i].ToString().Equals(",") ){
						arrSprite[i].spriteName = "img_join_num" + j; 
					}
				}
				
				if(j == 9) j = 0;
				
				count++;
							
            	yield return new WaitForSeconds (.01f);
				
				if(count == 40) break;
			}
				
			// Started by name so the string form of StopCoroutine can stop it.
			StartCoroutine("ChangeScore");
		}
	}   	
	
	private IEnumerator ChangeScore(){	
    	
		// Reveals the real characters from the last to the first, 0.002 s apart; commas keep
		// sprite 10.
		for(int j = formatScore.Length - 1; j >= 0; j-- )
        {						
			if(formatScore[j].ToString().Equals(",") ){
				arrSprite[j].spriteName = "img_join_num" + 10; 
			}else{ 
				arrSprite[j].spriteName = "img_join_num" + formatScore[j].ToString(); 
			}
			arrSprite[j].MakePixelPerfect();
		   	yield return new WaitForSeconds (.002f);   
        }
		
		yield return null;
        StopCoroutine("EffectMyScore");
        StopCoroutine("ChangeScore");
    }
}

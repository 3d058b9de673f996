/*
 * Handles a ranking popup button click: it plays the click sound and, for targetName "OKBtn" or
 * "CloseBtn", sends DestroyRoot to the object tagged RankingChange. Both buttons do the same
 * thing, and any other targetName only plays the sound.
 */
using UnityEngine;

public class RankingClickEventReceiver : MonoBehaviour {

	public string targetName;
	
	void OnClick () {
	
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		if( "OKBtn".Equals( targetName ) ){
			
			GameObject changeRanking = GameObject.FindGameObjectWithTag("RankingChange");
			
			if ( changeRanking != null) {			
				changeRanking.SendMessage("DestroyRoot");
			}
			
		}else if( "CloseBtn".Equals( targetName ) ){
		
			GameObject changeRanking = GameObject.FindGameObjectWithTag("RankingChange");
			
			if ( changeRanking != null) {			
				changeRanking.SendMessage("DestroyRoot");
			}			
		}
	}


}

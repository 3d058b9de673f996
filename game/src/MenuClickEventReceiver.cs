/*
 * Sends a click on a category checkbox to the object named WeekRankingController. After the click
 * sound, targetName picks one of eight category messages. The controller first gets HideMenu and
 * then that category message. If no object of that name exists, or targetName matches no case,
 * only the sound plays.
 */
using UnityEngine;

public class MenuClickEventReceiver : MonoBehaviour {
	/// <summary>
	/// Set per instance in the scene and compared case-sensitively with the Check_ literals. The
	/// literals do not mirror the message names: Check_SP sends LS, Check_WR sends SENTENCE and
	/// Check_V2 sends SPEEDVOCA.
	/// </summary>
	public string targetName;
	
	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		// The comparison calls Equals on the literal, so a null targetName fails every case
		// instead of throwing.
		if("Check_ALL".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("ALL");
			}
		}else if("Check_VO".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("VO");
			}
		}else if("Check_WR".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("SENTENCE");
			}
		}else if("Check_SP".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("LS");
			}
		}else if("Check_LI".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("LISTEN");
			}
		}else if("Check_DI".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("DICTATION");
			}
		}else if("Check_V2".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("SPEEDVOCA");
			}
		}else if("Check_WR2".Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
				WeekRankingController.SendMessage("SENTENCE_BATTLE");
			}
		}
	}
}

/*
 * Routes previous and next page clicks to a list controller: ListType picks the receiver and
 * targetName picks PrevPage or NextPage. The friend, message and weekly ranking lists are found by
 * object name, and the last ranking and friend search lists by tag. The click sound always plays,
 * even when nothing matches or the receiver is absent; in that case nothing else happens.
 */
using UnityEngine;

public class PageClickEventController : MonoBehaviour {

	public string ListType;
	public string targetName;
	
	void OnClick(){
		
		// ■음향 설정 : 버튼 클릭 효과음 (set)
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		if(ListType.Equals("friend")){
			
			// Comparisons are exact and case-sensitive, so only "PREV_BTN" and "NEXT_BTN" do
			// anything.
			if("PREV_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.Find("MyFriend");
				if(objLoader != null){
					objLoader.SendMessage("PrevPage");
				}
				
			}else if("NEXT_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.Find("MyFriend");
				if(objLoader != null){
					objLoader.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("message")){
			
			if("PREV_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.Find("MessageWindowController");
				if(objLoader != null){
					objLoader.SendMessage("PrevPage");
				}
				
			}else if("NEXT_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.Find("MessageWindowController");
				if(objLoader != null){
					objLoader.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("ranking")){
			
			if("PREV_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.Find("WeekRankingController");
				if(objLoader != null){
					objLoader.SendMessage("PrevPage");
				}
				
			}else if("NEXT_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.Find("WeekRankingController");
				if(objLoader != null){
					objLoader.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("last_ranking")){
			
			if("PREV_BTN".Equals(targetName)){
				
				// These two list types find their receiver by tag instead of by object name.
				GameObject objLoader = GameObject.FindGameObjectWithTag("last_ranking_controller");
				if(objLoader != null){
					objLoader.SendMessage("PrevPage");
				}
				
			}else if("NEXT_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.FindGameObjectWithTag("last_ranking_controller");
				if(objLoader != null){
					objLoader.SendMessage("NextPage");
				}
			}
		}else if(ListType.Equals("search_friend")){
			
			if("PREV_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.FindGameObjectWithTag("search_window_controller");
				if(objLoader != null){
					objLoader.SendMessage("PrevPage");
				}
				
			}else if("NEXT_BTN".Equals(targetName)){
				
				GameObject objLoader = GameObject.FindGameObjectWithTag("search_window_controller");
				if(objLoader != null){
					objLoader.SendMessage("NextPage");
				}
			}
		}
	}
}

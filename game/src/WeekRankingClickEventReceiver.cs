/*
 * Sends clicks on the weekly ranking screen's buttons to the WeekRankingController object. After
 * the click sound, targetName is matched against a fixed set of button names, and the matching
 * message is sent. That message switches the top tab (World, Campus, Battle), reloads a category,
 * clears the rows, or opens or closes the category menu. CLOSE_BTN instead loads the main scene
 * through the SceneManager singleton. Each branch first checks that its target exists, so without
 * it the click only plays the sound.
 */
using UnityEngine;

public class WeekRankingClickEventReceiver : MonoBehaviour {
	/// <summary>
	/// Must equal one of the button names below, or the literal ADD_BTN. Any other value, including
	/// null, matches no branch.
	/// </summary>
	public string targetName;
	
	//TOP
	private static string WORLD_BTN="WORLD_BTN";
	private static string ACADEMY_BTN="ACADEMY_BTN";
	private static string BATTLE_BTN="BATTLE_BTN";
	
	//MENU
	private static string ALL_BTN="ALL_BTN";
	private static string VO_BTN="VO_BTN";
	private static string SENTENCE_BTN="SENTENCE_BTN";
	private static string LS_BTN="LS_BTN";
	private static string LISTEN_BTN="LISTEN_BTN";
	
	private static string CLOSE_BTN="CLOSE_BTN";
	private static string SELECT_BTN="SELECT_BTN";
	private static string SELECT_HIDE_BTN="SELECT_HIDE_BTN";
	
	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if(WORLD_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("World");
			}
		}else if(ACADEMY_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("Campus");
			}
		}else if(BATTLE_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("Battle");
			}
		}else if(ALL_BTN.Equals(targetName)){
			// These buttons send only the category message and leave the menu as it is. The
			// category menu's checkboxes send HideMenu first.
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("ALL");
			}
		}else if(VO_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("VO");
			}
		}else if(SENTENCE_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("SENTENCE");
			}
		}else if(LS_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("LS");
			}
		}else if(LISTEN_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("LISTEN");
			}
		}else if(CLOSE_BTN.Equals(targetName)){
			if(SceneManager.getInstance() != null){
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
			}
		}else if("ADD_BTN".Equals(targetName)){
			// ADD_BTN sends destroy, which removes the ranking rows and the paging button without
			// loading new data.
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("destroy");
			}
		}else if(SELECT_BTN.Equals(targetName)){
			// SELECT_BTN opens the category menu and SELECT_HIDE_BTN closes it. The controller
			// picks the normal or battle menu from its current tab.
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("ShowMenu");
			}
		}else if(SELECT_HIDE_BTN.Equals(targetName)){
			GameObject WeekRankingController=GameObject.Find("WeekRankingController");
			if(WeekRankingController!=null){
				WeekRankingController.SendMessage("HideMenu");
			}
		}
	}
}

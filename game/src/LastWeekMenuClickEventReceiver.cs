/*
 * Turns a click on one of the ranking menu's radio options into calls on the object tagged
 * last_ranking_controller. After the click sound, targetName picks one branch. Each branch closes
 * the menu with HideMenu and then sends the message that sets the controller's service type and
 * reloads the ranking; for example, Check_V2 sends SPEEDVOCA and Check_WR2 sends SENTENCE_BATTLE.
 * A targetName that matches no branch only plays the sound, and if no tagged object exists nothing
 * is sent.
 */
using UnityEngine;

public class LastWeekMenuClickEventReceiver : MonoBehaviour
{
		public string targetName;

		private void OnClick ()
		{
				SoundManager.PlaySound (Sound.EFF_BTN_CLK);

        // The string literal is the receiver of Equals, so a null targetName fails every
        // comparison instead of throwing.
        if("Check_ALL".Equals(targetName)) {
          GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						// HideMenu is sent before the reload message, so the menu starts sliding
						// away and the gray layer starts fading before the new request begins.
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("ALL");
					}
        } else if("Check_VO".Equals(targetName)) {
          GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
          if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("VO");
					}
        } else if("Check_WR".Equals(targetName)) {
					GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("SENTENCE");
					}
        } else if("Check_SP".Equals(targetName)) {
					GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("LS");
					}
        } else if("Check_LI".Equals(targetName)) {
					GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("LISTEN");
					}
        } else if("Check_DI".Equals(targetName)) {
					GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("DICTATION");
					}
        } else if("Check_V2".Equals(targetName)) {
					GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("SPEEDVOCA");
					}
        } else if("Check_WR2".Equals(targetName)) {
					GameObject wrankControllerObj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (wrankControllerObj != null) {
						wrankControllerObj.SendMessage ("HideMenu");
						wrankControllerObj.SendMessage ("SENTENCE_BATTLE");
					}
        }
	}
}

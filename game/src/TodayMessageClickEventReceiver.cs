/*
 * Forwards clicks on the today-message popup buttons to the object tagged "today_msg_controller":
 * X clears the text, OK submits it, and both close buttons send close with the controller object
 * itself as the argument.
 */
using UnityEngine;

public class TodayMessageClickEventReceiver : MonoBehaviour {

	public string targetName;
	
	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if(MSG_X_BTN.Equals(targetName)) {
			GameObject obj = GameObject.FindGameObjectWithTag("today_msg_controller");
			if(obj != null) {
				obj.SendMessage("deleteMessage");
			}
		} else if(MSG_OK_BTN.Equals(targetName)) {
			GameObject obj = GameObject.FindGameObjectWithTag("today_msg_controller");
			if(obj != null) {
				obj.SendMessage("ok");
			}
		} else if(MSG_C_BTN.Equals(targetName)) {
			GameObject obj = GameObject.FindGameObjectWithTag("today_msg_controller");
			if(obj != null) {
				// Passing obj makes TodayMessageController.close deactivate that same controller
				// object before its fade-out starts.
				obj.SendMessage("close",obj);
			}
		} else if(CLOSE_BTN.Equals(targetName)) {
			GameObject obj = GameObject.FindGameObjectWithTag("today_msg_controller");
			if(obj != null) {				
				obj.SendMessage("close",obj);
			}
		}
	}	
	/// <summary>
	/// Button names compared against targetName; a mismatch makes the click play only the sound.
	/// </summary>
	static string MSG_X_BTN = "MSG_X_BTN";
	static string MSG_OK_BTN = "MSG_OK_BTN";
	static string MSG_C_BTN = "MSG_C_BTN";
	static string CLOSE_BTN = "CLOSE_BTN";
}

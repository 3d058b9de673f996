/*
 * Routes NGUI clicks and checkbox toggles to window controllers by matching the string in
 * targetName. Each branch finds its controller by tag or by object name and sends it a message by
 * method name. A missing controller is skipped without error, so a renamed tag, object or method
 * turns the button into a no-op apart from the click sound. Some branches also call static
 * PopupManager handlers.
 */
using UnityEngine;

public class ClickEventReceiver : MonoBehaviour
{
	/// <summary>
	/// Must match one of the literal strings in OnClick exactly, including case; any other value
	/// only plays the sound.
	/// </summary>
	public string targetName;
	
	void OnClick ()
	{
		// 버튼 클릭시 사운드 첨부
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		// For the alert OK button, PopupManager is told about OK before the alert controller is
		// asked to dismiss, and it is told even when no controller is found.
		if ("AlertWindow_OK_Button".Equals (targetName)) {
			GameObject alertController = GameObject.FindGameObjectWithTag ("alert_window_controller");

			PopupManager.AlertWindowOKEvent ();
			if (alertController != null)
				alertController.SendMessage ("DismissAlertWindow");
		} else if ("SelectWindow_OK_Button".Equals (targetName)) {
			// For the select window, the controller is dismissed with "OK" or "Cancel" as its
			// argument first, and only then is the matching PopupManager event forwarded.
			GameObject selectController = GameObject.FindGameObjectWithTag ("select_window_controller");

			if (selectController != null)
				selectController.SendMessage ("DismissSelectWindow", "OK");

			PopupManager.ForwardOKEvent ();
		} else if ("SelectWindow_Cancel_Button".Equals (targetName)) {
			GameObject selectController = GameObject.FindGameObjectWithTag ("select_window_controller");

			if (selectController != null)
				selectController.SendMessage ("DismissSelectWindow", "Cancel");

			PopupManager.ForwardCancelEvent ();
		} else if ("EventWindow_Close_Button".Equals (targetName)) {
			// The event window close button looks its controller up by object name, while the
			// checkbox branch below uses the tag.
			GameObject eventController = GameObject.Find ("EventWindowController");

			if (eventController != null)
				eventController.SendMessage ("DestroyRoot");

		} else if ("EventWindow_CheckBox".Equals (targetName)) {
			GameObject eventController = GameObject.FindGameObjectWithTag ("event_window_controller");

			if(eventController != null)
				eventController.SendMessage("SaveEventWindowID");
		} else if("RatingWindow_OK_Button".Equals (targetName)) {
			GameObject ratingController = GameObject.FindGameObjectWithTag("rating_window_controller");

			if(ratingController != null)
				ratingController.SendMessage("DismissRatingWindow");

		} else if("FRIEND_SEARCH_BTN".Equals (targetName)) {
			GameObject searchController = GameObject.FindGameObjectWithTag("search_window_controller");

			if(searchController != null)
				searchController.SendMessage ("Search_Friend");

		} else if("SEARCH_CLOSE_BTN".Equals (targetName)) {
			GameObject searchController = GameObject.FindGameObjectWithTag("search_window_controller");

			if(searchController != null) {
				searchController.SendMessage ("DestroyRoot");
			}

			// After closing search, the object named MyFriend, if present, is asked to refresh its
			// list.
			GameObject closeController = GameObject.Find ("MyFriend");
			if(closeController != null) {
				closeController.SendMessage("RefreshList");
			}
		} else if("MORE_BTN".Equals (targetName)) {
			GameObject moreController = GameObject.FindGameObjectWithTag("search_window_controller");

			if(moreController != null)
				moreController.SendMessage ("MORE");
		} else if("PLUS_BTN".Equals (targetName)) {
			GameObject searchController = GameObject.FindGameObjectWithTag("search_window_controller");

			// Forwards the text of this button's child named "Label", so the button needs such a
			// child carrying a UILabel.
			if(searchController != null)
				searchController.SendMessage ("SetAction", this.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text);

		} else if("ProfileWindow_VS_Button".Equals (targetName)) {
			GameObject profileController = GameObject.FindGameObjectWithTag("profile_window_controller");

			if(profileController != null)
				profileController.SendMessage ("SendToVSMessage");
		} else if("ProfileWindow_Message_Button".Equals (targetName)) {
			GameObject profileController = GameObject.FindGameObjectWithTag("profile_window_controller");

			if(profileController != null)
				profileController.SendMessage ("SendToMessage");
		} else if("ProfileWindow_Add_Button".Equals (targetName)) {
			GameObject profileController = GameObject.FindGameObjectWithTag("profile_window_controller");

			if(profileController != null)
				profileController.SendMessage ("AddFriend");
		} else if("ProfileWindow_Close_Button".Equals (targetName)) {
			GameObject profileController = GameObject.FindGameObjectWithTag("profile_window_controller");

			if(profileController != null)
				profileController.SendMessage ("DestroyRoot");
		} else if("Notice_Close_Btn".Equals (targetName)) {
			GameObject noticeController = GameObject.Find("NoticeWindowController");

			if(noticeController != null)
				noticeController.SendMessage ("DestroyRoot");
		} else if("Notice_Reject_Btn".Equals (targetName)) {
			GameObject controller = GameObject.Find("NoticeWindowController");
			
			if(controller != null)
				controller.SendMessage ("RejectNotice");

		} else if("Event_Popup".Equals (targetName)) {
			GameObject controller = GameObject.Find("EventWindowController");
			
			if(controller != null)
				controller.SendMessage ("showWebUrl");

		} else if("Mission_Close_Btn".Equals (targetName)) {
			GameObject controller = GameObject.Find("MissionWindowController");
			
			if(controller != null)
				controller.SendMessage ("DestroyMissionRoot");
		} else if("Mission_Reject_Btn".Equals (targetName)) {
			GameObject controller = GameObject.Find("MissionWindowController");
			
			if(controller != null)
				controller.SendMessage ("RejectMission");
		}
	}
	
	/// <summary>
	/// NGUI sends this with the checkbox state. Only checking stores a value: the text of the child
	/// label "search_type" goes into the static search type on SearchWindowController. Unchecking
	/// leaves the value as it was.
	/// </summary>
	void OnActivate (bool isChecked)
	{
		if (isChecked) {
			SearchWindowController._search_type = this.gameObject.GetComponent<UICheckbox>().transform.Find("search_type").GetComponent<UILabel>().text;
		}
	}
}

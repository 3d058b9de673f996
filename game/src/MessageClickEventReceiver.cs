/*
 * Turns a click on a message-screen button or list row into a SendMessage call on the window that
 * owns it, chosen by the inspector string targetName. Each branch first plays the click sound,
 * then looks the receiver up at click time by GameObject name, or by tag for friend rows, and does
 * nothing if it is not found. Grid rows pass their own GameObject name, which
 * MessageUIGridInitialization sets to the row's list index. A targetName that matches no branch
 * only plays the sound.
 */
using UnityEngine;

/**
 * 메세지 관련 클릭 처리
 */
public class MessageClickEventReceiver : MonoBehaviour {
	/// <summary>
	/// Must match one of the constants below or one of the literal names tested in OnClick exactly,
	/// including case.
	/// </summary>
	public	string					targetName;
		
	private string  NOTICE_BTN = "NOTICE_BTN";
	private string  LETTER_BTN = "LETTER_BTN";
	private string  MODIFY_BTN = "MODIFY_BTN";
	private string  SEARCH_BTN = "SEARCH_BTN";
	private string  DELETE_BTN = "DELETE_BTN";
	private string  ALL_BTN = "ALL_BTN";
	private string  FINISH_BTN = "FINISH_BTN";
	private string 	CLOSE_BTN = "CLOSE_BTN";
		
	private	string	NOTICE_GRID			= "NOTICE_GRID";
	private	string	LETTER_GRID			= "LETTER_GRID";
	// --------------------------------------	친구찾기 관련
	private	string	MESSAGE_FRIEND_GRID	= "MESSAGE_FRIEND_GRID";
	
	/**
	 * 버튼이나 리스트의 아이템을 클릭한 경우
	 */
	void OnClick() {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if (this.NOTICE_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null)
				main.SendMessage("NoticeMode");
			
		} else if (this.LETTER_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null) 
				main.SendMessage("LetterMode");
			
		} else if (this.MODIFY_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null)
				main.SendMessage("ModifyMode");
			
		} else if (this.SEARCH_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null)
				main.SendMessage("ShowSearchPanel");
			
		} else if (this.DELETE_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null)
				main.SendMessage("Delete");
			
		} else if (this.ALL_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null)
				main.SendMessage("AllCheck");
			
		} else if (this.FINISH_BTN.Equals(targetName)) {
			GameObject main = GameObject.Find("MessageWindowController");
			
			if (main != null) {
				// These SendMessage calls are delivered synchronously in this order: ButtonActive
				// is re-enabled and EditButtonActive disabled before CompleteMode runs.
				main.SendMessage("ButtonActive", true);
				main.SendMessage("EditButtonActive", false);
				main.SendMessage("CompleteMode");
			}
			
		} else if (this.CLOSE_BTN.Equals(targetName)) {
			
			if (SceneManager.getInstance() != null) {
				// Closing this screen loads the main scene instead of destroying a window.
				SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
			}			
		} else if (this.NOTICE_GRID.Equals(targetName)) {
			
			// Hides the row's unread marker as soon as it is clicked. The row needs a child named
			// New.
			gameObject.transform.FindChild("New").gameObject.SetActive(false);
			
			GameObject main = GameObject.Find("MessageWindowController");
			if (main != null) {
				// The row name is the item's list index as a string, for example "3" for the
				// fourth row.
				main.SendMessage("SetNoticeSeq", gameObject.name);
			}
		} else if (this.LETTER_GRID.Equals(targetName)) {
			gameObject.transform.FindChild("New").gameObject.SetActive(false);
			GameObject main = GameObject.Find("MessageWindowController");
			if (main != null) {
				main.SendMessage("SetLetterSeq", gameObject.name);
			}
		} else if (this.MESSAGE_FRIEND_GRID.Equals(targetName)) {
			// Friend rows reach the search window by tag rather than by name.
			GameObject main = GameObject.FindGameObjectWithTag("search_window_controller");
			
			if (main != null) {
				main.SendMessage("SetFriendSeq", gameObject.name);
			}
		} else if (targetName.Equals("LetterReadClose")) {
			// Read-letter buttons go to the LetterReadWindow object. LetterReadClose and
			// LetterReadList both just close it.
			GameObject main = GameObject.Find("LetterReadWindow");
			
			if (main != null) 
				main.SendMessage("Close");
			
		} else if (targetName.Equals("Reject")) {
			GameObject main = GameObject.Find("LetterReadWindow");
			
			if (main != null) 
				main.SendMessage("Reject");
			
		} else if (targetName.Equals("LetterReadList")) {
			GameObject main = GameObject.Find("LetterReadWindow");
			
			if (main != null) 
				main.SendMessage("Close");
			
		} else if (targetName.Equals("Reply")) {
			GameObject main = GameObject.Find("LetterReadWindow");
			
			if (main != null) 
				main.SendMessage("Reply");
			
		} else if (targetName.Equals("LetterWriteOk")) {
			// For the write window, OK validates and sends, while close and cancel both destroy
			// the window without sending.
			GameObject main = GameObject.Find("LetterWriteWindow");
			
			if (main != null)
				main.SendMessage("OK");
			
		} else if (targetName.Equals("LetterWriteClose")) {
			GameObject main = GameObject.Find("LetterWriteWindow");
			
			if (main != null)
				main.SendMessage("Close");
			
		} else if (targetName.Equals("LetterWriteCancel")) {
			GameObject main = GameObject.Find("LetterWriteWindow");
			
			if (main != null)
				main.SendMessage("Close");
		} else if (targetName.Equals("NoticeReadClose")) {
			// Both notice-read buttons close the notice read window.
			GameObject main = GameObject.Find("NoticeReadWindow");
			
			if (main != null)
				main.SendMessage("Close");
			
		} else if (targetName.Equals("NoticeReadList")) {
			GameObject main = GameObject.Find("NoticeReadWindow");
			
			if (main != null)
				main.SendMessage("Close");
			
		} else if (targetName.Equals("NoticePopupClose")) {
			// The notice popup's close and reject buttons go to NoticeWindowController under their
			// own method names.
			GameObject main = GameObject.Find("NoticeWindowController");
			
			if (main != null)
				main.SendMessage("NoticeWindowClose");
			
		} else if (targetName.Equals("NoticePopupReject")) {
			GameObject main = GameObject.Find("NoticeWindowController");
			
			if (main != null)
				main.SendMessage("NoticeWindowReject");	
		}
	}
}

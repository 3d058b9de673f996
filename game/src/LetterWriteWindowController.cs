/*
 * Composes a message to the member stored in the shared ValueManager.letterHashValues table and
 * sends it. Start fills the header labels and member_no through setData. The body is read from
 * messageLabel only when OK arrives from MessageClickEventReceiver. OK rejects an empty body or
 * one equal to the localized COM_NO_COMMENT text; otherwise it starts SendMessage, which posts
 * target_member_no and message_text and closes the window on result code "0000".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LetterWriteWindowController : MonoBehaviour {

	public	UILabel			nameLabel;
	public	UILabel			emailLabel;
	public	UILabel			areaLabel;
	public	UILabel			todayMsg;
	public	UILabel			messageLabel;
	
	string					message;
	private	Hashtable		ht;
	private string member_no;
		
	// Use this for initialization
	void Start () {
		if (ValueManager.getInstance != null) {
			ht = ValueManager.getInstance.letterHashValues;
			
		}
		
		if (ht != null) {
			setData(ht);
		}
		
	}
	
	void setData(Hashtable hash) {
		// Uses the same email rule as the read window: the text before "@", or an empty label when
		// there is none.
		string emailTest = ht.getObject("member_email", string.Empty).ToString();
		int index = emailTest.IndexOf("@");
		
		nameLabel.text = hash.getObject("member_name", string.Empty).ToString();
		if(index != -1 )
			emailLabel.text = emailTest.Substring(0,index);
		else
			emailLabel.text = string.Empty;
		
		float orgPos = nameLabel.relativeSize.x * nameLabel.font.size + nameLabel.transform.localPosition.x + 10;
		emailLabel.transform.localPosition = new Vector3(orgPos,emailLabel.transform.localPosition.y,emailLabel.transform.localPosition.z);
		
		areaLabel.text = hash.getObject("company_name", string.Empty).ToString();
		
		todayMsg.text = hash.getObject("today_message", string.Empty).ToString();
		
		
		member_no = hash.getObject("member_no", string.Empty).ToString();
		
		BroadcastMessage("LoadTextureFromFileOrWWW",hash);
	}
	
	IEnumerator SendMessage() {
		StartIndicator();
		
		Hashtable args = new Hashtable();
		args.Add("target_member_no", member_no);
		args.Add("message_text", message);
		
		WWW www = WWWFactory.create("tp2040", args);
		WWWRetry retry = new WWWRetry(www, "tp2040", args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		// The indicator is hidden before the error check, so it is gone in every outcome.
		DismissIndicator();
		
		if(!string.IsNullOrEmpty(www.error)) {
			showAlert("COM_MSG_SYSTEM_FAILURE");
			throw new System.Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		string result_code = string.Empty;
		string result_message = string.Empty;
	
		// A null parse result shows nothing and leaves the window open.
		if (ht_output != null ) {
			result_code = ht_output.getObject("result_code", string.Empty).ToString();
			result_message = ht_output.getObject("result_message",string.Empty).ToString();
			if (result_code.Equals("0000")) {
				Close();
			}
			else {
				// The server's result_message is passed as the alert label in place of a fixed
				// key.
				showAlert(result_message);
			}
		}
	}
	
	void OK() {
		
		message = messageLabel.text;
		
		// A body equal to the localized COM_NO_COMMENT text is treated the same as an empty one:
		// it plays the error sound and shows an alert.
		if (message == string.Empty || message.Equals(Localization.Localize("COM_NO_COMMENT"))) {
			SoundManager.PlaySound(Sound.EFF_ERR);
			showAlert("COM_NO_COMMENT");
		} else {
						
			// With no target member, pressing OK does nothing, with no sound or alert.
			if (member_no != string.Empty)
				StartCoroutine("SendMessage");
		}
	}
	
	void showAlert(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg));
	}
	
	void StartIndicator() {
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	void DismissIndicator() {
		LoadingManager.IndicatorStop();	
	}
	
	void CloseWithDissmiss() {
		LoadingManager.IndicatorStop();	
		Close();
	}
		
	void Close() {
		Destroy(gameObject);	
	}
}

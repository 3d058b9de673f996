/*
 * Shows one received letter from the shared ValueManager.letterHashValues table and lets the
 * player mark it read, block its sender, reply or close. Start fills the labels through setData,
 * which also stores message_seq and member_no, and only then starts ReadCheck, so the read request
 * carries that seq. Reject and Reply arrive as SendMessage calls from MessageClickEventReceiver.
 * Reject runs RejectMessage with the stored member_no, and Reply opens the write window, which
 * reads the same shared table. Each request shows the loading indicator and reports failures
 * through an alert popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LetterReadWindowController : MonoBehaviour {

	public	UILabel			nameLabel;
	public	UILabel			emailLabel;
	public	UILabel			areaLabel;
	public	UILabel			todayMsg;
	public	UILabel			messageLabel;
	
	private	Hashtable		ht;
	private string member_no;
	private string message_seq;
		
	// Use this for initialization
	void Start () {
		if (ValueManager.getInstance != null) {
			ht = ValueManager.getInstance.letterHashValues;
		}
		
		if (ht != null) {
			setData(ht);
		}
		
		StartCoroutine("ReadCheck");
	}
	
	void setData(Hashtable hash) {
		string emailTest = ht.getObject("member_email", string.Empty).ToString();
		int index = emailTest.IndexOf("@");
		
		nameLabel.text = hash.getObject("member_name", string.Empty).ToString();
		if(index != -1 )
			emailLabel.text = emailTest.Substring(0,index);
		else
			emailLabel.text = string.Empty;
		
		// Places the email label 10 units right of the estimated end of the name text. For
		// example, relativeSize.x 4, font size 20 and x -100 give -100 + 80 + 10 = -10.
		float orgPos = nameLabel.relativeSize.x * nameLabel.font.size + nameLabel.transform.localPosition.x + 10;
		emailLabel.transform.localPosition = new Vector3(orgPos, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);
		
		areaLabel.text = hash.getObject("company_name", string.Empty).ToString();
		
		todayMsg.text = hash.getObject("today_message", string.Empty).ToString();
		// The pattern is a verbatim string, so this removes the two-character sequence
		// backslash-r, not real carriage returns.
		messageLabel.text = hash.getObject("message_text", string.Empty).ToString().Replace(@"\r", string.Empty);
		
		message_seq = hash.getObject("message_seq", string.Empty).ToString();
		
		member_no = hash.getObject("member_no", string.Empty).ToString();
		
		// Lets any child component that handles LoadTextureFromFileOrWWW load its image from the
		// same table. No DontRequireReceiver option is passed here.
		BroadcastMessage("LoadTextureFromFileOrWWW",hash);
	}
	
	
	void Reject() {
		// An empty member_no means there is no sender to block, so no request is sent.
		if (member_no.Equals(string.Empty))
			return;
		
		StartCoroutine("RejectMessage");	
	}
	
	IEnumerator ReadCheck() {
		StartIndicator();
		
		Hashtable args = new Hashtable();
		args.Add("message_seq", message_seq);
		
		WWW www = WWWFactory.create("tp2032", args);
		WWWRetry retry = new WWWRetry(www, "tp2032", args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		// On a transport error the indicator is hidden before the alert, and the throw ends the
		// coroutine.
		if(!string.IsNullOrEmpty(www.error)) {
			DismissIndicator();
			showAlert("COM_MSG_SYSTEM_FAILURE");
			throw new System.Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		// Any result code other than "0000" shows the failure alert, but the window stays open.
		if (!ht_output.getObject("result_code", string.Empty).Equals("0000")) {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		DismissIndicator();
	}
	
	IEnumerator RejectMessage() {
		StartIndicator();
		
		Hashtable args = new Hashtable();
		args.Add("block_member_no", member_no);
		
		WWW www = WWWFactory.create("tp2030", args);
		WWWRetry retry = new WWWRetry(www, "tp2030", args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		
		// The indicator is hidden before any outcome is handled, so both the error branch and the
		// result branch run without it.
		DismissIndicator();
		
		if(!string.IsNullOrEmpty(www.error)) {
			showAlert("COM_MSG_SYSTEM_FAILURE");
			throw new System.Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		if (ht_output.getObject("result_code", string.Empty).Equals("0000")) {
			string permanent_yn = ht_output.getObject("permanent_yn", string.Empty).ToString();
			// Only a "Y" flag adds the notice alert. The window closes on any "0000" result.
			if (permanent_yn.Equals("Y"))
				showAlert("MSG_POPUP_DEF_NO_LONGER_RECEIVE");
			
			Close();
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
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
	
	void Reply() {
		// Destroy takes effect at the end of the frame, so the rest of this method still runs.
		Close();
		
		GameObject go = Instantiate(Resources.Load("Prefabs/_LetterWriteWindow")) as GameObject;
		// MessageClickEventReceiver finds the write window by this exact name for its OK, close
		// and cancel buttons.
		go.name = "LetterWriteWindow";
		go.transform.localPosition = new Vector3(0, 0, -0.5f);
		
	}
	
	void Close() {
		Destroy(gameObject);	
	}
}

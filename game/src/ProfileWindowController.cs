/*
 * Runs one profile popup: it scales the window in, fills the labels from
 * ValueManager.letterHashValues or from SetUserInfo, and offers actions that open a message window
 * or send an add-friend request. The add-friend request shows a loading indicator, waits for the
 * server result through WWWRetry, and then reports the outcome through PopupManager alerts.
 * DismissAlertWindow hides the window and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System;

public class ProfileWindowController : MonoBehaviour {
	
	public GameObject grayLayer;
	public GameObject profileWindow;
	public Material userPhoto;
	
	public UILabel nameLabel;
	public UILabel emailLabel;
	public UILabel academyLabel;
	public UILabel userMessageLabel;
	
	private UITexture texture;
	
	private LevelGageManager userLevelGage;
	
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;
	
	private Hashtable ht;
	
	private string member_no;
	private string member_name;
	
	/// <summary>
	/// The window starts animating before the data is read, and the labels are filled only when a
	/// shared table is available.
	/// </summary>
	void Start() {
		ShowAlertWindow();
		member_no = string.Empty;
		member_name = string.Empty;
		if(ValueManager.getInstance != null) {
			ht = ValueManager.getInstance.letterHashValues;
		}
		if(ht != null) {
			setData (ht);	
		}
	}
	
	/// <summary>
	/// The table must hold member_no, member_name and member_email, because a missing key makes
	/// ToString throw.
	/// </summary>
	private void setData(Hashtable hash) {
		member_no = hash["member_no"].ToString();
		member_name = hash["member_name"].ToString();
		
		nameLabel.text = member_name;
		emailLabel.text = hash["member_email"].ToString();
		academyLabel.text = string.Empty;
		userMessageLabel.text = string.Empty;
	}
	
	private void SendToMessage() {
		GameObject popupobject = GameObject.Instantiate(Resources.Load("Prefabs/FriendSendMessageWindowController")) as GameObject;
		popupobject.name = "FriendSendMessageWindowController";
		
		if(ValueManager.getInstance != null) {
			// Hands the same profile table back through letterHashValues for the message window to
			// read.
			ValueManager.getInstance.letterHashValues = ht;
		}
	}
	
	private void SendToVSMessage() {
		showAlert("Prepare Service...");
	}
	
	private void AddFriend() {
		// Skipped until setData has supplied a member number; starting the coroutine by name lets
		// it be stopped by that name.
		if(!member_no.Equals(string.Empty)) {
			StartCoroutine("AddData", "tp2073");	
		}
	}
	
	private IEnumerator AddData(string jobId) {
		StartIndicator();
		
		Hashtable hs = new Hashtable();
		hs.Add("target_member_no", member_no);

		WWW www = WWWFactory.create(jobId, hs);
		WWWRetry retry = new WWWRetry (www, jobId, hs);
		yield return StartCoroutine (WWWFactory.isResult (retry));
		// The result is read from retry.WWW, since the retry may have replaced the original
		// request.
		www = retry.WWW;

		if(string.IsNullOrEmpty(www.error)) {
			// On success, member_name fills the {0} placeholder of the localized message.
			showLocalizeAlert(Localization.Localize("FRIEND_POPUP_DEF_ADDED_FRIEND"), member_name);
		} else {
			showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		// The indicator is stopped after a 0.5-second delay, on both success and failure.
		StartCoroutine("DismissIndicator");
	}
	
	
	private void showAlert(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
          "Controller_Name", "Prefabs/AlertWindowController",
          "Set_Label", msg));
	}
	
	private void showLocalizeAlert(string msg, string replaceMsg) {
		PopupManager.AlertWindow(PopupManager.Hash(
          "Controller_Name", "Prefabs/AlertWindowController",
          "Set_Label", msg,
		  "Replace_Label", replaceMsg));
	}
	

	/// <summary>
	/// Uses a separate key set from setData: userName, userId, userAcademy and userMessage.
	/// </summary>
	private void SetUserInfo(Hashtable hash) {
		nameLabel.text = hash["userName"].ToString();
		emailLabel.text = hash["userId"].ToString();
		academyLabel.text = hash["userAcademy"].ToString();
		userMessageLabel.text = hash["userMessage"].ToString();
	}
	
	void ShowAlertWindow() 
	{
		// Grows the window from 1% to full size over showAlertWindowTime seconds.
		profileWindow.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin(profileWindow, showAlertWindowTime, Vector3.one);
	}
	
	void DismissAlertWindow() 
	{
		profileWindow.SetActive(false);
		DestroyRoot();
	}
	
	void DestroyRoot() 
	{
		Destroy (gameObject);
	}
	
	void StartIndicator() {
		LoadingManager.IndicatorStart(LoadingManager.Hash ( "Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	IEnumerator DismissIndicator() {
		yield return new WaitForSeconds(0.5f);
		LoadingManager.IndicatorStop();
	}
	
	
	IEnumerator SetUserPhoto(string url) {
        WWW www = new WWW(url);
        yield return www;

		if(!string.IsNullOrEmpty (www.error)) {
		} else {
			// Assigns the texture to the shared material, so every renderer using userPhoto
			// changes; on an error, the old texture is kept.
			userPhoto.mainTexture = www.texture;
		}
	}
}

/*
 * Runs the popup that edits the user's today message. Awake places the panel and fades in the gray
 * backdrop; ok posts the text as job tp1060 with retries, and the result leads to a one-time
 * confirmation alert, a refresh of the settings object for the "my" use type, or an error popup.
 * Every closing path ends in DestroyRoot, which marks MAIN_TODAY_MESSAGE in PlayerPrefs and
 * destroys the popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class TodayMessageController : MonoBehaviour {
	public GameObject grayLayer;
	public GameObject todayMsgAlert;
	public GameObject panel ;
	public UIInput msgInput;
	public float showAlertWindowTime = 0.1f;
	public float fadeInOutTime = 0.15f;
	public float sizeRatio = 2.0f;
	public bool grayLayerEvent = true ;
	public bool showGrayLayer = true ;
	private UITexture texture;

	/// <summary>
	/// Awake sets "normal"; a caller can set "my" afterwards. In that case a successful send skips
	/// the confirmation alert and refreshes the object tagged MyoptSetting.
	/// </summary>
	public string _use_type { get; set; }
	private string inputMsg ;

	void Awake () {
		_use_type = "normal";
		panel.transform.localPosition = new Vector3(0,30,0);
		showAlert ();
	}

	void TodayMsgShow (string msg) {
		msgInput.text = msg;
	}

	void ok () {		
		inputMsg = msgInput.text;

		// Only a fully empty string is rejected; text made only of spaces is sent as is.
		if(inputMsg == string.Empty) {
			SoundManager.PlaySound(Sound.EFF_ERR);
			showPopup("COM_NO_COMMENT");			
		} else {
			// inputMsg was captured just above, so edits made to the field after this point do not
			// change what SendMsg posts.
			StartCoroutine("SendMsg","tp1060");
		}
	}

	void close (GameObject mGameObj) {
		mGameObj.SetActive(false);
		FadeOut ();
		DestroyRoot ();
	}
	
	void deleteMessage () {
		msgInput.text = string.Empty;
	}

	private IEnumerator SendMsg(string jobId) {
		StartIndicator ();
		Hashtable hs = new Hashtable();

		hs.Add("today_message",inputMsg);

		WWW www = WWWFactory.create(jobId, hs);
		WWWRetry retry = new WWWRetry(www, jobId, hs );
		// isResult drives the retries; www is then read back from retry.WWW so the checks below
		// look at the last attempt's response.
		yield return StartCoroutine( WWWFactory.isResult( retry ) );
		www = retry.WWW;

		if(string.IsNullOrEmpty(www.error)) {
			if(!string.IsNullOrEmpty(www.error)) {
				StartCoroutine("DismissIndicator");
				showPopup("COM_NET_NOT_CONNECT");
				throw new Exception(www.error);
			} else {
				Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
				string result_message = string.Empty ;
				string result_code = string.Empty ;
				if(ht_output != null) {
					result_code = ht_output.getObject("result_code",string.Empty).ToString();
					result_message = ht_output.getObject("result_message",string.Empty).ToString();
					DismissIndicator();
					// "0000" is the success code; any other code shows the server's result_message
					// as the popup text.
					if(result_code.Equals("0000")) {					
						// The confirmation shows at most once per device: an unset or "YES" flag
						// allows it, and the flag is set to "NO" at once. The alert's OK button
						// then sends DestroyRoot to this object, while later sends destroy the
						// popup directly.
						if(PlayerPrefs.GetString("IS_TODAY_MESSAGE") == string.Empty || PlayerPrefs.GetString("IS_TODAY_MESSAGE").Equals("YES")) {
							if(!_use_type.Equals("my")){
								PlayerPrefs.SetString("IS_TODAY_MESSAGE","NO");
								showWithMessageAlert("MAIN_POPUP_MSG_MESSAGE", "DestroyRoot");
							} else {
								DestroyRoot();
							}
						} else {
							DestroyRoot();
						}						
						if(_use_type.Equals("my")) {
							GameObject opt = GameObject.FindGameObjectWithTag("MyoptSetting");
							if(opt != null) {
								opt.SendMessage("refresh");							
							}
						}
					} else {						
						showPopup(result_message);
					}
				}
			}
		} else {	
			showPopup("COM_NET_NOT_CONNECT");			
			DismissIndicator();		
		}
	}
	
	private void StartIndicator() {
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController"
		));
	}
	
	private void DismissIndicator() {
		LoadingManager.IndicatorStop();
	}
	
	private void showPopup(string msg) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		));
	} 
	
	private void showWithMessageAlert(string msg, string event_ok) {
		PopupManager.AlertWindow(PopupManager.Hash(
			"Controller_Name", "Prefabs/AlertWindowController",
			"Event_OK_Target", gameObject,
			"Event_OK_Message", event_ok,
			"Set_Label", msg
		));
	}

	private void showAlert () {
		FadeIn();
	}

	private void FadeIn () {
		// Needs a BoxCollider and a UITexture on grayLayer; with grayLayerEvent the collider takes
		// the layer's scale so it can catch clicks behind the popup.
		BoxCollider col = grayLayer.collider as BoxCollider;
		
		if (grayLayerEvent) {
			col.size = grayLayer.transform.localScale;
		} else {
			col.enabled = false;
		}
		
		texture = grayLayer.GetComponent<UITexture>();
		if (!showGrayLayer) {
			texture.enabled = false;
		} else {
			// Scales the backdrop to sizeRatio times the screen, e.g. 1280x720 at 2.0 gives
			// 2560x1440, then tweens its alpha to 0.8 over fadeInOutTime.
			grayLayer.transform.localScale = new Vector3(Screen.width*sizeRatio, Screen.height*sizeRatio, 1);
			
			Color tempColor = texture.color;
			tempColor.a = 0.8f;
			TweenColor.Begin(grayLayer, fadeInOutTime, tempColor);
		}
	}

	private void FadeOut () {
		// Uses the texture stored by FadeIn, so FadeIn must have run first, as Awake ensures.
		if (showGrayLayer) {
			Color tempColor = texture.color;
			tempColor.a = 0;
			TweenColor tween = TweenColor.Begin(grayLayer, fadeInOutTime, tempColor);
			tween.eventReceiver = gameObject;
			tween.callWhenFinished = "DestroyRoot";
		} else {
			DestroyRoot();
		}
	}

	private void DestroyRoot () {
		// Set to "YES" on every destroy path, whether the message was sent or the popup was only
		// closed.
		PlayerPrefs.SetString("MAIN_TODAY_MESSAGE","YES");
		Destroy(gameObject);
	}
}

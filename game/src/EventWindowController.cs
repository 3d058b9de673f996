/*
 * Shows an event popup sized from the camera and screen. It fades in a gray backdrop and scales
 * the window up from 1%. A caller passes a table through SetParameters; the table is kept for
 * later calls and also sent to the event texture for loading. Button messages from
 * ClickEventReceiver call SaveEventWindowID to save a "don't show" entry and showWebUrl to open
 * the event link.
 */
using UnityEngine;
using System.Collections;

public class EventWindowController : MonoBehaviour
{
	public Camera _camera;
	public GameObject grayLayer;
	private UITexture texture;
	public GameObject eventWindow;
	public UICheckbox checkBox;
	public UILabel label;
	public UITexture eventTexture;
	public UIGrid _uigrid;
	private UIDraggablePanel draggablePanel;
	public UIPanel scrollPanel;
	public UISprite eventBG;
	public UISprite eventFrameBG;
	private float screenWidth;
	private float screenHeight;
	/// <summary>
	/// This is the share of the camera-scaled screen width that the frame takes.
	/// </summary>
	private float framePercent = 0.9f;
	public GameObject _scrollbar;
	public UISprite _scrollBarBG;

	private Hashtable hashtable;

	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	public float sizeRatio = 2.0f;
	public float fadeInOutTime = 0.15f;
	public float showAlertWindowTime = 0.1f;

	void Awake()
	{	
		// The panel is fetched in Awake so setGrid can use it before or after Start.
		draggablePanel = scrollPanel.GetComponent<UIDraggablePanel> ();
	}

	void Start ()
	{	
		// Width is orthographicSize times the screen width times 0.9. For example, size 1 and
		// width 1000 give 900, so the frame is 890 wide, the clip area 870 and the scrollbar x
		// 432.
		screenWidth = _camera.orthographicSize * Screen.width * framePercent;
		screenHeight = _camera.orthographicSize * Screen.height * 0.85f;

		eventBG.transform.localScale = new Vector3 (screenWidth, eventBG.transform.localScale.y, 1);
		eventFrameBG.transform.localScale = new Vector3 (screenWidth - 10.0f, eventFrameBG.transform.localScale.y, 1);
		scrollPanel.clipping = UIDrawCall.Clipping.AlphaClip;
		// The clip height follows the frame background's existing y scale, less 39.5.
		scrollPanel.clipRange = new Vector4 (0.0f, scrollPanel.clipRange.y, screenWidth - 30.0f, eventFrameBG.transform.localScale.y - 39.5f);

		_scrollBarBG.transform.localScale = new Vector3(8, screenHeight-110.0f,1);
		_scrollbar.transform.localPosition = new Vector3 (screenWidth / 2.0f - 18.0f, screenHeight / 2.0f - 15.0f, -3);

		ShowEventWindow ();
	}
	
	void FadeIn ()
	{
		BoxCollider boxcollider = grayLayer.collider as BoxCollider;

		if (grayLayerEvent)
			boxcollider.size = grayLayer.transform.localScale;
		else
			boxcollider.enabled = false;

		texture = grayLayer.GetComponent<UITexture> ();
		if(!showGrayLayer) {
			texture.enabled = false;
			return;
		}

		grayLayer.transform.localScale = new Vector3 (Screen.width * sizeRatio, Screen.height * sizeRatio, 1);
		
		Color newAlpha = texture.color;
		newAlpha.a = 0.8f;
		TweenColor.Begin (grayLayer, fadeInOutTime, newAlpha);
	}
	
	void FadeOut ()
	{
		if (showGrayLayer) {
			Color newAlpha = texture.color;
			newAlpha.a = 0.0f;
			TweenColor tweenColor = TweenColor.Begin (grayLayer, fadeInOutTime, newAlpha);
			tweenColor.eventReceiver = gameObject;
			tweenColor.callWhenFinished = "DestroyRoot";
		} else {
			DestroyRoot();
		}
	}
	
	void ShowEventWindow ()
	{
		FadeIn ();
		eventWindow.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin (eventWindow, showAlertWindowTime, Vector3.one);
	}
	
	void DismissEventWindow ()
	{
		Destroy (gameObject);
	}
	
	void DestroyRoot ()
	{
		Destroy (gameObject);
	}

	void SaveEventWindowID ()
	{
		// Entries are appended to the saved string as "/member_popupseq_yyyyMMdd/". Nothing is
		// saved and the window stays open unless the checkbox is checked.
		string appPopupSeq = PlayerPrefs.GetString ("MAIN_EVENT_POPUP_SEQ");

		if (checkBox.isChecked) {
			string memberNo = ValueManager.getInstance.MemberNo;
			// This needs SetParameters to have stored a table with popup_seq first.
			appPopupSeq += "/" + memberNo + "_" + hashtable["popup_seq"].ToString() + "_" + System.DateTime.Now.ToString("yyyyMMdd") + "/";

			PlayerPrefs.SetString ("MAIN_EVENT_POPUP_SEQ", appPopupSeq);

			DismissEventWindow ();
		}
	}
	private void SetParameters(Hashtable ht)
	{
		if (ht != null) {
			// The texture width is the frame width from Start less 35, written into the caller's
			// table before it is stored and broadcast.
			ht["width"] = _camera.orthographicSize * Screen.width * framePercent - 35;
			hashtable = ht;
			eventTexture.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
		}
	}

	void setGrid(){
		// The grid repositions, then the scroll position is reset and the panel refreshed so the
		// clipping matches the new content.
		_uigrid.repositionNow = true;
		draggablePanel.ResetPosition();

		scrollPanel.Refresh();	
	}

	void showWebUrl(){
		// This opens the table's popup_url, if it is set; nothing happens when the value is empty.
		string url = hashtable.getObject ("popup_url", string.Empty).ToString ();
		if (!string.IsNullOrEmpty (url)) {
			Application.OpenURL(url);
		}
	}
}

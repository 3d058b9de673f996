/*
 * Shows an incoming battle invitation as a bar that bounces down from the top, counts down once
 * per second, and ends in accept, reject or timeout. Start removes any leftover result popup and
 * lays the bar out from the screen width. When the drop-in tween finishes it calls NoticeBarShown,
 * which starts the per-second countdown. Accept, reject and timeout each set status once, tell
 * BattleSocketManager, and call DismissNoticeBar, which tweens the bar back up and then destroys
 * the object. OnDestroy sends a reject if status is still EXCEPTION, so a bar destroyed with no
 * answer still declines the invite.
 */
using UnityEngine;

public class BattleNoticeBar : MonoBehaviour
{
    public GameObject	panel;
    public Camera		orthCamera;

    public UISprite		background;
    public UISprite		backgroundBottom;
    public UISprite		countdownSprite;
    public UISprite		battleService;
    public UILabel		message;
    public GameObject	photo;
    public GameObject	ProfilePhoto;
    public GameObject   buttons;
    
    /// <summary>
    /// Works as both the first digit shown and the tick count before timeout. With 9, the ticks
    /// show 9 down to 1, and the tenth tick finds 0 and times out about nine seconds after the
    /// countdown starts.
    /// </summary>
    public int			countdownTime = 9;//for 10.
    
    /// <summary>
    /// EXCEPTION means no answer yet. OnAccept and OnReject act only in this state, and OnDestroy
    /// rejects the invite only in this state.
    /// </summary>
    private NoticeBarStatus	status = NoticeBarStatus.EXCEPTION;
    
    private enum NoticeBarStatus
    {
        ACCEPT,
        REJECT,
        TIMEOUT,
        EXCEPTION
    }

	// Use this for initialization
	void Start ()
    {
        // A leftover battle result popup, if one is found by tag, is destroyed before the bar is
        // laid out.
        GameObject BattleResult = GameObject.FindGameObjectWithTag("BattleResultPopup");
        if (BattleResult != null)
        {
            Destroy(BattleResult);
        }

	    InitUISettings();
	}
	
	void InitUISettings()
	{
		Vector3 panelScale;
		Vector3 bgBottomScale;
		Vector3 countdownLocal;
		
		panelScale = background.transform.localScale;
		// The bottom strip below uses +40 where this uses -10, so the strip is 50 units wider and
		// overhangs by 25 on each side.
		background.transform.localScale = new Vector3(Screen.width * orthCamera.orthographicSize - 10, panelScale.y, panelScale.z);		//Scale View.
		
		// Re-read so the offsets below use the new background width, not the prefab's original
		// scale.
		panelScale = background.transform.localScale;
		bgBottomScale = backgroundBottom.transform.localScale;
		backgroundBottom.transform.localScale = new Vector3(Screen.width * orthCamera.orthographicSize + 40, bgBottomScale.y, bgBottomScale.z);		//Scale View.
		
		// With a background width of 1000, the photo goes to x = -500 + 70 = -430 and the buttons
		// to x = 500 - 200 = 300.
		ProfilePhoto.transform.localPosition = new Vector3(-panelScale.x / 2 + 70 , 80, 0);
		buttons.transform.localPosition = new Vector3((panelScale.x / 2) - 200 , 80, 0);
		
		panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, Screen.height * 0.5f * orthCamera.orthographicSize, panel.transform.localPosition.z);
		
		// The tween moves the panel down by exactly the background height. DismissNoticeBar later
		// moves it up by the same amount.
		Vector3 panelTarget = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y - background.transform.localScale.y , panel.transform.localPosition.z);		
		TweenPosition twPosition = TweenPosition.Begin(panel, 1.3f, panelTarget);
		twPosition.method = UITweener.Method.BounceIn;
		// The tween calls this method by name on eventReceiver, so NoticeBarShown must keep its
		// name. The countdown does not start until the drop-in finishes.
		twPosition.callWhenFinished = "NoticeBarShown";
		twPosition.eventReceiver = gameObject;
		
		// Shows the starting digit at once. The first StartCountDown tick sets the same digit
		// before decrementing.
		countdownSprite.spriteName = "icon_educombo_num" + countdownTime;
		
		// Missing keys fall back to empty strings, so a rival with neither key still formats as
		// "()".
		string member_name = ExtensionMethods.getObject(ValueManagerBattle.Battle_RivalInfo, "member_name", string.Empty).ToString();
		string member_email = ExtensionMethods.getObject(ValueManagerBattle.Battle_RivalInfo, "member_email", string.Empty).ToString();
		// For a background width of 1000, the label wraps at 450.
		message.lineWidth = Mathf.FloorToInt(panelScale.x - 550);
		UILocalize localize = message.gameObject.GetComponent<UILocalize>();
		localize.key = "BAT_POPUP_DEF_BATTLE_ACCEPT";
		// string.Format below works on the text that Localize has just set, so it must run after
		// this call.
		localize.Localize();
		
		Perform.OnMainThread(new Task(() =>		
	    {	
			message.text = string.Format(message.text, member_name + "(" + member_email + ")");          
	    }));
		
		// The photo object receives the whole rival info table rather than a single URL.
		photo.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_RivalInfo);
		
		// Only "VO" and "WR2" pick a service icon. Any other type leaves the sprite as it was.
		if (ValueManagerBattle.Battle_Service_Type.Equals("VO"))
        {
        	battleService.spriteName = "library_view_studyicon_Vocabulary";
        }
		else if (ValueManagerBattle.Battle_Service_Type.Equals("WR2"))
        {
        	battleService.spriteName = "library_view_studyicon_Sentencemaking";
        }
	}
	
	private void NoticeBarShown()
    {
        // Ticks immediately and then every second until CancelInvoke in DismissNoticeBar.
        InvokeRepeating("StartCountDown", 0, 1); 
    }
    
    private void NoticeBarHide()
    {
        // Reached from the hide tween's callback. Destroying the object triggers OnDestroy.
        Destroy(gameObject);
    }

    private void StartCountDown()
    {
        if (countdownTime > 0)
        {
            countdownSprite.spriteName = "icon_educombo_num" + countdownTime;
            countdownTime--;
        }
        else 
        {
            // Status is set before rejecting, so OnDestroy does not send a second reject.
            status = NoticeBarStatus.TIMEOUT;
            BattleSocketManager.RejectBattleInvite(false);
            DismissNoticeBar();
        }
    }
    
    //Listener for accept button.
    private void OnAccept()
    {       
        // Only the first answer counts. After accept, reject or timeout, status is no longer
        // EXCEPTION and later clicks are ignored.
        if (status != NoticeBarStatus.EXCEPTION)
            return;
        status = NoticeBarStatus.ACCEPT;

	    // accept.
	    BattleSocketManager.AcceptBattleInvite();
			
	        DismissNoticeBar();
    }

    //Listener for reject button.
    private void OnReject()
    {
        if (status != NoticeBarStatus.EXCEPTION)
            return;
        status = NoticeBarStatus.REJECT;
        BattleSocketManager.RejectBattleInvite(false);

	        DismissNoticeBar();

    }
    
    //In this method, animation for notice bar will be performed.
    private void DismissNoticeBar()
    {
        // Stops the countdown first so a tick cannot time out while the bar is sliding away.
        CancelInvoke("StartCountDown");
        
        // Moves up by the same background height the drop-in moved down, then NoticeBarHide
        // destroys the object.
        Vector3 panelTarget = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y + background.transform.localScale.y , panel.transform.localPosition.z);
        TweenPosition twPosition = TweenPosition.Begin(panel, 1.3f, panelTarget);
        twPosition.method = UITweener.Method.EaseOut;
        twPosition.callWhenFinished = "NoticeBarHide";
        twPosition.eventReceiver = gameObject;
    }

    // last function called in this script. reject battle in this point.
	void OnDestroy()
    {
        // Still EXCEPTION means the bar is going away with no click and no timeout, so the invite
        // is declined here.
        if (status == NoticeBarStatus.EXCEPTION)
		    BattleSocketManager.RejectBattleInvite(false);

        Resources.UnloadUnusedAssets();
    }
}

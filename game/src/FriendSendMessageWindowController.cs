/*
 * Shows a friend's profile in a pop-up window and posts a typed message to that friend. Start
 * scales the window in, reads the profile hash from ValueManager's letterHashValues and passes it
 * to setData, which fills the labels and keeps member_no. SendToMessage is reached by message from
 * the buttons. It validates the input and starts SendData, which posts request tp2040 through a
 * retry wrapper behind a loading indicator, then closes the window on success or shows an alert on
 * failure.
 */
using System;
using System.Collections;

public class FriendSendMessageWindowController : UnityEngine.MonoBehaviour {
    public UILabel nameLabel;

    public UILabel areaLabel;

    public UILabel todayMsg;

    public UIInput sendMsgInput;

    public UILabel emailLabel;

    private UITexture userPicture;

    private Hashtable ht;

    private string member_no;

    public FriendSendMessageWindowController()
    {
    }

    private void Start()
    {
        // The window starts at 1% scale and tweens to full size in 0.1 s.
        base.gameObject.transform.localScale = 0.01f * UnityEngine.Vector3.one;
        TweenScale.Begin(base.gameObject, 0.1f, UnityEngine.Vector3.one);
        // member_no stays empty unless setData runs, and SendToMessage checks for that.
        this.member_no = string.Empty;
        if (ValueManager.getInstance != null) {
            this.ht = ValueManager.getInstance.letterHashValues;
        }
        if (this.ht != null) {
            this.setData(this.ht);
        }
    }

    private void setData(Hashtable hash)
    {
        this.nameLabel.text = hash.getObject("member_name", string.Empty).ToString();
        // Only the text before the first '@' is shown, so x@y shows x; a value without '@' is
        // shown whole.
        this.emailLabel.text = ((!hash.getObject("member_email", string.Empty).ToString().Contains("@")) ? hash.getObject("member_email", string.Empty).ToString() : hash.getObject("member_email", string.Empty).ToString().Split(new char[]
        {
			'@'
		})[0]);
        this.areaLabel.text = hash.getObject("company_name", string.Empty).ToString();
        this.todayMsg.text = hash.getObject("today_message", string.Empty).ToString();
        this.member_no = hash.getObject("member_no", string.Empty).ToString();
        // Puts the email label 10 units past the estimated end of the name, taken as relative
        // width times font size plus the name's x; e.g. 4 × 20 + 100 + 10 = 190.
        float x = (float)this.nameLabel.relativeSize.x * (float)this.nameLabel.font.size + this.nameLabel.transform.localPosition.x + 10f;
        this.emailLabel.transform.localPosition = new UnityEngine.Vector3(x, this.emailLabel.transform.localPosition.y, this.emailLabel.transform.localPosition.z);
        base.BroadcastMessage("LoadTextureFromFileOrWWW", hash);
    }

    private IEnumerator SendData()
    {
        this.StartIndicator();
        Hashtable args = new Hashtable();
        args.Add("target_member_no", this.member_no);
        args.Add("message_text", this.sendMsgInput.text);
        UnityEngine.WWW www = WWWFactory.create("tp2040", args);
        WWWRetry retry = new WWWRetry(www, "tp2040", args);
        // Once the retries finish, the response is read from retry.WWW rather than from the first
        // request.
        yield return base.StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;
        if (string.IsNullOrEmpty(www.error)) {
            this.CloseWithDissmiss();
        } else {
            this.showAlert("COM_NET_NOT_CONNECT");
        }
        // On both paths the indicator is stopped again 0.5 s later by DismissIndicator.
        base.StartCoroutine("DismissIndicator");
        yield break;
    }

    private void SendToMessage()
    {
        // A message made only of spaces passes this check.
        if (this.sendMsgInput.text == string.Empty) {
            SoundManager.PlaySound(Sound.EFF_ERR);
            this.showAlert("COM_NO_COMMENT");
            return;
        }
        // If no member number was loaded, the click does nothing.
        if (this.member_no != string.Empty) {
            base.StartCoroutine("SendData");
        }
    }

    private void CloseWithDissmiss()
    {
        LoadingManager.IndicatorStop();
        this.Close();
    }

    private void Close()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void showAlert(string msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/AlertWindowController",
			"Set_Label",
			msg
		}));
    }

    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/LoadingIndicatorController"
		}));
    }

    private IEnumerator DismissIndicator()
    {
        yield return new UnityEngine.WaitForSeconds(0.5f);
        LoadingManager.IndicatorStop();
        yield break;
    }
}

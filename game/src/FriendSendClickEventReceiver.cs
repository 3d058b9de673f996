/*
 * Routes a button click to the object named FriendSendMessageWindowController. SEND_OK_BTN makes
 * it send the message, and SEND_CANCEL_BTN makes it close. Any other targetName only plays the
 * click sound.
 */
using System;

public class FriendSendClickEventReceiver : UnityEngine.MonoBehaviour {
    public string targetName;

    public FriendSendClickEventReceiver()
    {
    }

    private void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        // targetName must not be null, because Equals is called on it.
        if (this.targetName.Equals("SEND_OK_BTN")) {
            UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("FriendSendMessageWindowController");
            if (gameObject != null) {
                gameObject.SendMessage("SendToMessage");
                return;
            }
        }
        else {
            if (this.targetName.Equals("SEND_CANCEL_BTN")) {
                UnityEngine.GameObject controller = UnityEngine.GameObject.Find("FriendSendMessageWindowController");
                if (controller != null) {
                    controller.SendMessage("Close");
                }
            }
        }
    }
}

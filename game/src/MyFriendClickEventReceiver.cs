/*
 * Turns clicks and checkbox toggles on friend-list UI elements into commands for a scene object
 * named "MyFriend", looked up by name each time an event arrives. OnClick plays the button sound,
 * then tests targetName against the string constants one after another and, on the first match,
 * finds "MyFriend" and sends it a message by method name, in some cases with the text of the first
 * UILabel under this object. The close branch loads the main scene through SceneManager, and the
 * Kakao and LINE branches call MyFriendController directly. OnActivate passes a checkbox state and
 * the same label text through one reused two-slot array. Besides that array, the only state is
 * targetName, which is set from outside because it is a public field.
 */
using System;

/// <summary>
/// Maps each button's targetName to a command on the "MyFriend" object; the chosen branch depends
/// only on targetName.
/// </summary>
public class MyFriendClickEventReceiver : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Each constant holds the exact text a button's targetName must equal; string.Equals compares
    /// them case-sensitively, so a name that differs only in case, or matches none of them, leaves
    /// OnClick with nothing to do beyond the sound.
    /// </summary>
    private static string VS_BTN = "VS_BTN";

    private static string MSG_BTN = "MSG_BTN";

    private static string RECOMMEND_BTN = "RECOMMEND_BTN";

    private static string NEW_BTN = "NEW_BTN";

    private static string MY_BTN = "MY_BTN";

    private static string MODIFY_BTN = "MODIFY_BTN";

    private static string COPLETE_BTN = "COPLETE_BTN";

    private static string DELETE_BTN = "DELETE_BTN";

    private static string SELECT_BTN = "SELECT_BTN";

    private static string GRID_DELETE_BTN = "GRID_DELETE_BTN";

    private static string CLOSE_BTN = "CLOSE_BTN";

    private static string SEARCH_BTN = "SEARCH_BTN";

    private static string PLUS_BTN = "PLUS_BTN";

    private static string MORE_BTN = "MORE_BTN";

    /// <summary>
    /// USER_IMG is the last name the chain tests, so a profile-image click is handled only after
    /// every other constant has failed to match.
    /// </summary>
    private static string USER_IMG = "USER_IMG";

    /// <summary>
    /// KAKAO_BTN and LINE_BTN lead to the same controller method and differ only in the bool they
    /// pass.
    /// </summary>
    private static string KAKAO_BTN = "KAKAO_BTN";

    private static string LINE_BTN = "LINE_BTN";

    /// <summary>
    /// A public field on a MonoBehaviour, so each button can set it from the Unity inspector; if it
    /// is left null, every Equals call returns false and a click only plays the sound.
    /// </summary>
    public string targetName;

    /// <summary>
    /// One array is reused for every OnActivate call, so the receiver must read it straight away.
    /// </summary>
    private object[] param = new object[2];

    public MyFriendClickEventReceiver()
    {
    }

    /// <summary>
    /// The click sound plays before the dispatch, even when "MyFriend" cannot be found.
    /// </summary>
    private void OnClick()
    {
        // The sound plays before targetName is tested, so even an unrecognised button still gives
        // audible feedback.
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        // Each branch ends with return once it acts; if "MyFriend" is missing, the click does
        // nothing else.
        if (MyFriendClickEventReceiver.VS_BTN.Equals(this.targetName)) {
            // Find runs on every click instead of being cached, so a "MyFriend" object that is
            // recreated between clicks is still reached; GameObject.Find returns only active
            // objects, so an inactive "MyFriend" counts as missing.
            UnityEngine.GameObject myFriend = UnityEngine.GameObject.Find("MyFriend");
            if (myFriend != null) {
                // Sends the text of the first child UILabel, so that label must hold the friend's
                // identifier the receiver expects.
                myFriend.SendMessage("SendToVSMessage", base.gameObject.GetComponentInChildren<UILabel>().text);
                // When the lookup fails, this return is skipped, but no code follows the if-else
                // chain, so the method ends with the same result either way.
                return;
            }
        }
        else {
            if (MyFriendClickEventReceiver.MSG_BTN.Equals(this.targetName)) {
                // SendMessage with its default options logs an error if no component on the target
                // has a method of that name, so these strings must match the receiver's method
                // names exactly.
                UnityEngine.GameObject msgTarget = UnityEngine.GameObject.Find("MyFriend");
                if (msgTarget != null) {
                    // Same label text passed as argument, so row layout must keep that label first
                    // among children.
                    msgTarget.SendMessage("SendToMessage", base.gameObject.GetComponentInChildren<UILabel>().text);
                    return;
                }
            }
            else {
                if (MyFriendClickEventReceiver.PLUS_BTN.Equals(this.targetName)) {
                    UnityEngine.GameObject plusTarget = UnityEngine.GameObject.Find("MyFriend");
                    if (plusTarget != null) {
                        // Adding a friend uses the row label text as its key too.
                        plusTarget.SendMessage("AddFriend", base.gameObject.GetComponentInChildren<UILabel>().text);
                        return;
                    }
                }
                else {
                    // Close leaves for the main scene and needs no "MyFriend" object.
                    if (MyFriendClickEventReceiver.CLOSE_BTN.Equals(this.targetName)) {
                        // If SceneManager has no instance, the close click does nothing beyond the
                        // sound and the current scene stays loaded.
                        if (SceneManager.getInstance() != null) {
                            // The second argument true is passed as shown; its effect is decided
                            // inside SceneManager.
                            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
                            return;
                        }
                    }
                    else {
                        if (MyFriendClickEventReceiver.SEARCH_BTN.Equals(this.targetName)) {
                            UnityEngine.GameObject searchTarget = UnityEngine.GameObject.Find("MyFriend");
                            if (searchTarget != null) {
                                // The search branch only asks the target to show its panel; the
                                // search text is not read here.
                                searchTarget.SendMessage("ShowSearchPanel");
                                return;
                            }
                        }
                        else {
                            // Mode changes and tab switches below send messages with no argument.
                            if (MyFriendClickEventReceiver.MODIFY_BTN.Equals(this.targetName)) {
                                UnityEngine.GameObject modifyTarget = UnityEngine.GameObject.Find("MyFriend");
                                if (modifyTarget != null) {
                                    modifyTarget.SendMessage("OnModifyMode");
                                    return;
                                }
                            }
                            else {
                                if (MyFriendClickEventReceiver.MY_BTN.Equals(this.targetName)) {
                                    UnityEngine.GameObject myTarget = UnityEngine.GameObject.Find("MyFriend");
                                    if (myTarget != null) {
                                        // The message name is the same as the object name:
                                        // "MyFriend" names the method to invoke here, while in
                                        // Find it names the object to search for.
                                        myTarget.SendMessage("MyFriend");
                                        return;
                                    }
                                }
                                else {
                                    if (MyFriendClickEventReceiver.NEW_BTN.Equals(this.targetName)) {
                                        UnityEngine.GameObject newTarget = UnityEngine.GameObject.Find("MyFriend");
                                        if (newTarget != null) {
                                            // The new, my and recommend buttons each send their
                                            // own argument-free message, so switching between
                                            // these lists happens entirely inside the receiver.
                                            newTarget.SendMessage("NewFriend");
                                            return;
                                        }
                                    }
                                    else {
                                        if (MyFriendClickEventReceiver.RECOMMEND_BTN.Equals(this.targetName)) {
                                            UnityEngine.GameObject recommendTarget = UnityEngine.GameObject.Find("MyFriend");
                                            if (recommendTarget != null) {
                                                recommendTarget.SendMessage("RecommendFriend");
                                                return;
                                            }
                                        }
                                        else {
                                            // COPLETE_BTN is spelled this way in the constant as
                                            // well as in the button names it must match.
                                            if (MyFriendClickEventReceiver.COPLETE_BTN.Equals(this.targetName)) {
                                                UnityEngine.GameObject completeTarget = UnityEngine.GameObject.Find("MyFriend");
                                                if (completeTarget != null) {
                                                    // Completing edit mode sends "CompleteMode" as the
                                                    // counterpart of "OnModifyMode", which MODIFY_BTN
                                                    // sends.
                                                    completeTarget.SendMessage("CompleteMode");
                                                    return;
                                                }
                                            }
                                            else {
                                                // Select all and the validated delete act on the
                                                // whole list, not one row.
                                                if (MyFriendClickEventReceiver.SELECT_BTN.Equals(this.targetName)) {
                                                    UnityEngine.GameObject selectTarget = UnityEngine.GameObject.Find("MyFriend");
                                                    if (selectTarget != null) {
                                                        selectTarget.SendMessage("AllSelect");
                                                        return;
                                                    }
                                                }
                                                else {
                                                    if (MyFriendClickEventReceiver.DELETE_BTN.Equals(this.targetName)) {
                                                        UnityEngine.GameObject deleteTarget = UnityEngine.GameObject.Find("MyFriend");
                                                        if (deleteTarget != null) {
                                                            // DELETE_BTN sends "ValidationCheckBox" and not a
                                                            // delete command, so which rows are removed is
                                                            // decided by that method on the receiver.
                                                            deleteTarget.SendMessage("ValidationCheckBox");
                                                            return;
                                                        }
                                                    }
                                                    else {
                                                        // Row delete passes the first child label text, like
                                                        // the send buttons.
                                                        if (MyFriendClickEventReceiver.GRID_DELETE_BTN.Equals(this.targetName)) {
                                                            UnityEngine.GameObject gridDeleteTarget = UnityEngine.GameObject.Find("MyFriend");
                                                            if (gridDeleteTarget != null) {
                                                                // This deletes the single row this button belongs
                                                                // to, identified only by its label text, so two rows
                                                                // with the same text cannot be told apart here.
                                                                gridDeleteTarget.SendMessage("DeleteOne", base.gameObject.GetComponentInChildren<UILabel>().text);
                                                                return;
                                                            }
                                                        }
                                                        else {
                                                            if (MyFriendClickEventReceiver.MORE_BTN.Equals(this.targetName)) {
                                                                UnityEngine.GameObject moreTarget = UnityEngine.GameObject.Find("MyFriend");
                                                                if (moreTarget != null) {
                                                                    // "MORE" is written in capitals and must match the
                                                                    // receiver's method name in the same case, because
                                                                    // SendMessage looks methods up by exact name.
                                                                    moreTarget.SendMessage("MORE");
                                                                    return;
                                                                }
                                                            }
                                                            else {
                                                                // Unlike the others, the messenger buttons call
                                                                // MyFriendController directly, so "MyFriend" must
                                                                // have that component or GetComponent gives null.
                                                                if (MyFriendClickEventReceiver.KAKAO_BTN.Equals(this.targetName)) {
                                                                    UnityEngine.GameObject kakaoTarget = UnityEngine.GameObject.Find("MyFriend");
                                                                    if (kakaoTarget != null) {
                                                                        // true chooses the Kakao path and false chooses LINE
                                                                        // in OnMobileMessenger.
                                                                        kakaoTarget.GetComponent<MyFriendController>().OnMobileMessenger(true);
                                                                        return;
                                                                    }
                                                                }
                                                                else {
                                                                    if (MyFriendClickEventReceiver.LINE_BTN.Equals(this.targetName)) {
                                                                        UnityEngine.GameObject lineTarget = UnityEngine.GameObject.Find("MyFriend");
                                                                        if (lineTarget != null) {
                                                                            // Same lookup as the Kakao branch; only the false
                                                                            // argument differs, and it selects the LINE path.
                                                                            lineTarget.GetComponent<MyFriendController>().OnMobileMessenger(false);
                                                                            return;
                                                                        }
                                                                    }
                                                                    else if (MyFriendClickEventReceiver.USER_IMG.Equals(this.targetName)) {
                                                                        UnityEngine.GameObject imgTarget = UnityEngine.GameObject.Find("MyFriend");
                                                                        if (imgTarget != null) {
                                                                            // Opens the profile window for the row's label text.
                                                                            // This branch has no return, but nothing runs after
                                                                            // it, so the outcome is the same as in the other
                                                                            // branches.
                                                                            imgTarget.SendMessage("ShowProfileWindow", base.gameObject.GetComponentInChildren<UILabel>().text);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checkbox toggle: passes [label text, checked] as one array, since SendMessage carries only
    /// one argument.
    /// </summary>
    private void OnActivate(bool isChecked)
    {
        // GetComponentInChildren checks this object itself before its children, so a UILabel on
        // the toggle's own GameObject is the one chosen; a UILabel must exist somewhere in that
        // hierarchy for .text to be read.
        string text = base.gameObject.GetComponentInChildren<UILabel>().text;
        // The slot order is part of the contract with AddArray: index 0 holds the label text and
        // index 1 holds the state as a boxed bool. For example, ticking a row labelled "abc" sends
        // ["abc", true].
        this.param[0] = text;
        this.param[1] = isChecked;
        // The array is filled before the lookup, so if "MyFriend" is missing the toggle is dropped
        // but param still holds the values from this call until the next toggle overwrites them.
        UnityEngine.GameObject myFriend = UnityEngine.GameObject.Find("MyFriend");
        if (myFriend != null) {
            myFriend.SendMessage("AddArray", this.param);
        }
    }
}

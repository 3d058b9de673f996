/*
 * When sent a hashtable, sets the UILabel on the same object to the key_name value. If the
 * key_name02 value contains '@', the label is prefixed with "(x) - ", where x is the text before
 * the '@'. Nothing changes when the key_name entry is null.
 */
using System;
using System.Collections;

public class FriendSettingText : UnityEngine.MonoBehaviour {
    public string key_name;

    public string key_name02;

    public FriendSettingText()
    {
    }

    private void LoadText(Hashtable hashtable)
    {
        string text = string.Empty;
        if (hashtable[this.key_name] != null) {
            UILabel component = base.GetComponent<UILabel>();
            string email = hashtable.getObject(this.key_name02, string.Empty).ToString();
            int num = email.IndexOf("@");
            if (num != -1) {
                text = "(" + email.Substring(0, num) + ") - ";
            }
            component.text = text + hashtable.getObject(this.key_name, string.Empty).ToString();
        }
    }
}

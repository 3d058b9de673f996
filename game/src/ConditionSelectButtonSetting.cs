/*
 * Passes a checkbox's state to the object tagged ConditionSetting, found once in Start, as
 * OnPrivateState or OnTermState by this object's name; other names, or no such object, send
 * nothing.
 */
using UnityEngine;

public class ConditionSelectButtonSetting : MonoBehaviour {

    private GameObject _root = null;

    // Use this for initialization
    void Start() {

        _root = GameObject.FindGameObjectWithTag("ConditionSetting");

    }
    void OnActivate(bool isActivate) {
        if (null != _root) {
            if (gameObject.name == "Checkbox_PrivateAndPolicy") {
                _root.SendMessage("OnPrivateState", isActivate);
            } else if (gameObject.name == "Checkbox_TearmAndConditions") {
                _root.SendMessage("OnTermState", isActivate);
            }
        }

    }
}

using UnityEngine;

/// <summary>
/// Forwards a checkbox turning on to AgreementState; turning off sends nothing.
/// </summary>
public class AgreementEnable : MonoBehaviour {

    public GameObject agreeState;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    void OnActivate(bool isActivate) {
        if (isActivate) {
            agreeState.SendMessage("agreeSelected");
        }
    }
}

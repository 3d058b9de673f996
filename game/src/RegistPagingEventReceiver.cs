/*
 * Pager button: on click it sends PrevPaging for strButtonKey btn_prev or NextPaging for btn_next
 * to the object named btnAcademySearch; other keys send nothing.
 */
using UnityEngine;

public class RegistPagingEventReceiver : MonoBehaviour {

    public string strButtonKey;

    void OnClick() {
        GameObject goSearchButton = GameObject.Find("btnAcademySearch");
        if ("btn_prev".Equals(strButtonKey)) {
            goSearchButton.SendMessage("PrevPaging");
        } else if ("btn_next".Equals(strButtonKey)) {
            goSearchButton.SendMessage("NextPaging");
        }
    }

}

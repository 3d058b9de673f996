/*
 * While the checkbox is on, the search input and button are shown; turning it off hides both and
 * sends deleteList to grideitemOneList.
 */
using UnityEngine;

public class CheckBoxState : MonoBehaviour {

    public GameObject inputSearchBox;
    public GameObject btnSearch;
    public GameObject grideitemOneList;

    void OnActivate(bool isActivate) {
        if (isActivate) {
            inputSearchBox.SetActive(true);
            btnSearch.SetActive(true);
        } else {
            inputSearchBox.SetActive(false);
            btnSearch.SetActive(false);
            grideitemOneList.SendMessage("deleteList");
        }
    }
}

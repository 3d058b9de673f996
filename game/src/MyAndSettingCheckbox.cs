/*
 * Shows or hides the My, option and logout buttons from the login state kept in PlayerPrefs, and
 * switches between the My and option panels when the checkbox changes. When not logged in, all
 * three are hidden; a guest keeps only logout; a normal login shows all three. Any other stored
 * value leaves them as placed in the scene.
 */
using UnityEngine;

public class MyAndSettingCheckbox : MonoBehaviour
{  
    //Setting과 My Panel 체크
    public GameObject MY;
    public GameObject Option;
    public GameObject LogOutBtn;
    public GameObject myBtn;
    public GameObject OptBtn;
    
    void Start ()
    {
        if (PlayerPrefs.GetString ("LOGIN_BEFORE_AFTER").Equals ("N")) {
            myBtn.SetActive (false);
            OptBtn.SetActive (false);
            LogOutBtn.SetActive (false);
        } else if (PlayerPrefs.GetString ("LOGIN_BEFORE_AFTER").Equals ("Y") && PlayerPrefs.GetString ("LOGIN_TYPE").Equals ("guest")) {
            myBtn.SetActive (false);
            OptBtn.SetActive (false);
            LogOutBtn.SetActive (true);
        } else if (PlayerPrefs.GetString ("LOGIN_BEFORE_AFTER").Equals ("Y") && PlayerPrefs.GetString ("LOGIN_TYPE").Equals ("normal")) {
            myBtn.SetActive (true);
            OptBtn.SetActive (true);
            LogOutBtn.SetActive (true);
        }
    }
    
    /// <summary>
    /// When checked, shows MY, hides Option and asks the object tagged MyoptSetting to run
    /// initSceneData; when unchecked, the two panels swap.
    /// </summary>
    private void OnActivate (bool isActive)
    {
        if (isActive) {
            MY.SetActive (true);
            Option.SetActive (false);
            
            GameObject ob1 = GameObject.FindGameObjectWithTag ("MyoptSetting");
            if (ob1 != null) {
                ob1.SendMessage ("initSceneData");
            }
        } else {
            MY.SetActive (false);
            Option.SetActive (true);
        }
    }
}

using UnityEngine;

/// <summary>
/// Guest logins go back to the login scene; otherwise only the registration popup is destroyed.
/// </summary>
public class RegistComplete : MonoBehaviour {

    public GameObject popupClose;

    void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        // If LOGIN_TYPE was never set, GetString returns an empty string, which takes the
        // non-guest branch.
        if ("guest".Equals(PlayerPrefs.GetString("LOGIN_TYPE")) ) {  // 게스트 회원일 경우, 로그인 박스 내부의 회원 가입.
            if (SceneManager.getInstance() != null) 
            {
                SceneManager.getInstance().LoadScene(Scene.SC_LOGIN.Attribute(), true);
            }
        } else {   // 로그인 후.. 신규 회원 가입, ... 또는 다른 회원 가입
            Destroy(popupClose);
        }
    }
}

/*
 * Moves registration from step 2 to step 3 once both agreement checkboxes are ticked;
 * AgreementEnable sends agreeSelected when a checkbox turns on. The academy name, homepage and
 * logo are copied to the step 3 labels, and registStep01to03 slides so that step 3 takes step 1's
 * place. The step 3 panel then scrolls back to its start.
 */
using UnityEngine;

public class AgreementState : MonoBehaviour {

    public GameObject tearmAndConditions;
    public GameObject privateAndPolicy;

    public GameObject CompanyName;
    public GameObject HomePage;
    public GameObject TextureIcon;

    public GameObject item_GCS;
    public GameObject item_Normal;
    public GameObject item_YoungJalWon;

    public GameObject ThirdName;
    public GameObject ThirdHomepage;
    public GameObject ThirdTexxtureIcon;

    public GameObject firstStep;
    public GameObject ThirdStep;
	
    /// <summary>
    /// 약관동의, 개인정보 정책 체크.
    /// </summary>
    void agreeSelected() {

        bool chkTearm = tearmAndConditions.GetComponent<UICheckbox>().isChecked;
        bool chkPrivate = privateAndPolicy.GetComponent<UICheckbox>().isChecked;

        // item_Normal is activated on every call, even while a box is still unticked.
        item_Normal.SetActive(true);

        if (chkTearm) {
            if (chkPrivate) {

                ThirdName.GetComponent<UILabel>().text = CompanyName.GetComponent<UILabel>().text;
                ThirdHomepage.GetComponent<UILabel>().text = HomePage.GetComponent<UILabel>().text;
                ThirdTexxtureIcon.GetComponent<UITexture>().mainTexture = TextureIcon.GetComponent<UITexture>().mainTexture;

                GameObject RegistStep = GameObject.Find("registStep01to03");

                float fDistance = ThirdStep.transform.localPosition.x - firstStep.transform.localPosition.x;
                TweenPosition tw = TweenPosition.Begin(RegistStep, .5f, new Vector3(-fDistance, 0.0f, 0.0f));
                tw.method = UITweener.Method.EaseInOut;

				// Both boxes are cleared after moving on, so coming back to step 2 means ticking
				// them again.
				tearmAndConditions.GetComponent<UICheckbox>().isChecked = false;
				privateAndPolicy.GetComponent<UICheckbox>().isChecked = false;

                // 학원 검색 초기화
                ThirdStep.transform.FindChild("Panel").GetComponent<UIDraggablePanel>().ResetPosition();
                
            }
        }
    }

}

/*
 * Moves registration from step 1 to step 2 for a normal member without a server request. On click
 * it finds the steps and agreement labels by name and fills the step 2 name, homepage and both
 * agreement labels with fixed text. It fits each label's collider to its text and slides
 * registStep01to03 so step 2 takes step 1's place.
 */
using UnityEngine;

public class NormalMemberSelectButton : MonoBehaviour {
    public GameObject FirstStep;
    public GameObject SecondStep;
    public GameObject LabelTermCondit;
    public GameObject LabelPrivacy;

    // OK버튼 선택
    void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        GameObject RegistStep = GameObject.Find("registStep01to03");
        FirstStep = GameObject.Find("registStep01");
        SecondStep = GameObject.Find("registStep02");
        LabelTermCondit = GameObject.Find("Label_PrivateAndPolicy");
        LabelPrivacy = GameObject.Find("Label_TermAndConditions");


        string strPrivacy_txt = "test";
        string strTermOfServ = "test";
        strTermOfServ = strTermOfServ.Replace("\\r", "\n");
        strPrivacy_txt = strPrivacy_txt.Replace("\\r", "\n");



        SecondStep.transform.FindChild("LabelAcademyName").GetComponent<UILabel>().text = "test"; ;
        SecondStep.transform.FindChild("LabelHomepage").GetComponent<UILabel>().text = "test";

        LabelTermCondit.GetComponent<UILabel>().text = strTermOfServ;
        LabelPrivacy.GetComponent<UILabel>().text = strPrivacy_txt;

        // Each collider matches its label's text bounds and sits 0.25 units toward the camera per
        // depth level, so all of the text is clickable.
        int depthTermCondi = NGUITools.CalculateNextDepth(LabelTermCondit);
        Bounds bTermCondi = NGUIMath.CalculateRelativeWidgetBounds(LabelTermCondit.transform);
        LabelTermCondit.GetComponent<BoxCollider>().center = bTermCondi.center + Vector3.back * (depthTermCondi * 0.25f);
        LabelTermCondit.GetComponent<BoxCollider>().size = new Vector3(bTermCondi.size.x, bTermCondi.size.y, 0);

        int depthPriv = NGUITools.CalculateNextDepth(LabelTermCondit);
        Bounds bPriv = NGUIMath.CalculateRelativeWidgetBounds(LabelPrivacy.transform);
        LabelPrivacy.GetComponent<BoxCollider>().center = bPriv.center + Vector3.back * (depthPriv * 0.25f);
        LabelPrivacy.GetComponent<BoxCollider>().size = new Vector3(bPriv.size.x, bPriv.size.y, 0);


        // The tween target is absolute: step 2 at x 1280 and step 1 at x 0 give a target x of
        // -1280, reached in half a second.
        float fDistance = SecondStep.transform.localPosition.x - FirstStep.transform.localPosition.x;
        TweenPosition tw = TweenPosition.Begin(RegistStep, .5f, new Vector3(-fDistance, 0.0f, 0.0f));
        tw.method = UITweener.Method.EaseInOut;
    }

}

/*
 * Lays out the result screen once at start. The right background is sized to the scaled screen
 * width minus the left background's width plus 14, and the clear image, service label, middle
 * block and arrow buttons are placed from that width. It then sends sendPosition to
 * UIRootEducationClear, so the scroll base is recorded after this layout.
 */
using UnityEngine;

public class TP408_MultiScreen : MonoBehaviour {
    public Camera orthCamera;
    public GameObject RightGameObject;


    public GameObject topLeftClearImg;

    public UISprite leftBg;
    public UISprite rightBg;
    
    public GameObject serviceLebel;
    public GameObject studyButton;
    public GameObject rightMiddleCenter;

    public GameObject leftArrowBtn;
    public GameObject rightArrowBtn;


    // Use this for initialization
    void Start () {
        var tempScale = rightBg.transform.localScale;

        float margin = -14f;
        float screenWidth = Screen.width* orthCamera.orthographicSize;
        // Subtracting the -14 margin adds 14. For example, screen 1000 at size 1 with a 300-wide
        // left background gives 714, which puts the clear image at x -708 and the label at -357.
        rightBg.transform.localScale = new Vector3(screenWidth - leftBg.transform.localScale.x - margin, tempScale.y, tempScale.z);
        var bgScale = rightBg.transform.localScale;
        //topImgs
        topLeftClearImg.transform.localPosition = new Vector3(-bgScale.x + 6, topLeftClearImg.transform.localPosition.y, 0);

        serviceLebel.transform.localPosition = new Vector3(-bgScale.x * 0.5f, serviceLebel.transform.localPosition.y, 0);
        // Centres the middle block over the right background: 500 minus 357 plus 1 gives 144 in
        // the same example.
        rightMiddleCenter.transform.localPosition = new Vector3(screenWidth * 0.5f-rightBg.transform.localScale.x * 0.5f+1, rightMiddleCenter.transform.localPosition.y, rightMiddleCenter.transform.localPosition.z);

        // Each arrow sits 70 units inside an edge of the right area, measured from
        // RightGameObject's x.
        leftArrowBtn.transform.localPosition = new Vector3(-bgScale.x+RightGameObject.transform.localPosition.x+70f, leftArrowBtn.transform.localPosition.y, -1f);
        rightArrowBtn.transform.localPosition = new Vector3(RightGameObject.transform.localPosition.x-70f, rightArrowBtn.transform.localPosition.y, -1f);
        
        GameObject educationClear = GameObject.Find("UIRootEducationClear");
        if (educationClear != null) {
            educationClear.SendMessage("sendPosition");
        }
    }


}

/*
 * Widens the right background at start so it fills the scaled screen width that the left
 * background leaves, less a margin taken from rightObject's position.
 */
using UnityEngine;

public class TP408_EducationClearScale : MonoBehaviour {
    public Camera orthCamera;
    public UISprite leftBg;
    public UISprite rightBg;

    public UISprite rightHead;
    public UISprite rightMid;
    public UISprite rightMid2;
    public UILabel rightHeadLabel;
    public GameObject bookEduList;
    public GameObject rightObject;

    private float margin;



    // Use this for initialization
    void Start () {
        var tempScale = rightBg.transform.localScale;
        // For example, width 1000, size 1 and rightObject x 400 give a margin of 100; the width is
        // then 1000, minus leftBg's width, minus 300, plus 15.
        margin = Screen.width * orthCamera.orthographicSize * 0.5f - rightObject.transform.localPosition.x;
        rightBg.transform.localScale = new Vector3(Screen.width * orthCamera.orthographicSize - leftBg.transform.localScale.x - 3.0f * margin+15, tempScale.y, tempScale.z);
    }

}

/*
 * Lays out the battle popup once, in Start, for the current screen. halfDisplayWidth, the screen
 * width times the camera's orthographic size, drives every value. The six background sprites are
 * stretched to that width with a small overlap. The two info blocks, the waiting block, their
 * characters and the weekly medals are placed at fixed offsets from its edges. Nothing is
 * recalculated after Start.
 */
using UnityEngine;

public class BattlePopupPosition : MonoBehaviour 
{
    public Camera		orthCamera;
    public GameObject topLeftBg;
    public GameObject topRightBg;
    public GameObject midBaseBg;
    public GameObject midWireBg;
    public GameObject botLeftBg;
    public GameObject botRightBg;

    public GameObject myInfo;
    public GameObject rivalInfo;
    public GameObject rivalWaiting;
	
	private float margin = 0.0f;
	
	// Use this for initialization
	void Start () 
    {
        // var
        float halfDisplayWidth = Screen.width * orthCamera.orthographicSize;

        // Both children must exist under these exact names. FindChild returns null otherwise, and
        // the later positioning would throw.
        Transform levelCharacter = myInfo.transform.FindChild("LevelCharacter");
        Transform waitingCharacter = rivalWaiting.transform.FindChild("WaitingCharacter");

        //////////////////////////////////////////////////////////////////////////////
        // scale background sprites 
        {
            // Each half sprite gets 5 extra units and each full-width row gets 10. With
            // halfDisplayWidth 1000, the halves are 505 and the middle rows 1010, so left and
            // right halves overlap by 10 in the middle.
            float overlapScale = 5.0f;		//반절씩 나누어서 중간이 가운데로 와야함.

            topLeftBg.transform.localScale = new Vector3(halfDisplayWidth * 0.5f + overlapScale
                                                         , topLeftBg.transform.localScale.y
                                                         , topLeftBg.transform.localScale.z);
            topRightBg.transform.localScale = new Vector3(halfDisplayWidth * 0.5f + overlapScale
                                                         , topRightBg.transform.localScale.y
                                                         , topRightBg.transform.localScale.z);
            midBaseBg.transform.localScale = new Vector3(halfDisplayWidth + overlapScale * 2
                                                         , midBaseBg.transform.localScale.y
                                                         , midBaseBg.transform.localScale.z);
            midWireBg.transform.localScale = new Vector3(halfDisplayWidth + overlapScale * 2
                                                         , midWireBg.transform.localScale.y
                                                         , midWireBg.transform.localScale.z);
            botLeftBg.transform.localScale = new Vector3(halfDisplayWidth * 0.5f + overlapScale
                                                         , botLeftBg.transform.localScale.y
                                                         , botLeftBg.transform.localScale.z);
		    botRightBg.transform.localScale = new Vector3( halfDisplayWidth * 0.5f + overlapScale
                                                         , botRightBg.transform.localScale.y
                                                         , botRightBg.transform.localScale.z);
        }
        //////////////////////////////////////////////////////////////////////////////
        // setting myInfo, rivalInfo, rivalWaiting.position
        float prop = halfDisplayWidth * 0.25f;

        // Both blocks sit 190 units in from the edges of the stretched width. With
        // halfDisplayWidth 1000, myInfo goes to x = -310, and rivalInfo and rivalWaiting to x =
        // 310.
        myInfo.transform.localPosition = new Vector3(-halfDisplayWidth * 0.5f + 190, myInfo.transform.localPosition.y, myInfo.transform.localPosition.z); 

        // The child's local x is chosen so that myInfo.x plus it equals -prop, a quarter of the
        // width left of centre. With 1000 that is -250 + 310 = 60 locally.
        levelCharacter.localPosition = new Vector3(-prop + Mathf.Abs(myInfo.transform.localPosition.x), levelCharacter.transform.localPosition.y, levelCharacter.transform.localPosition.z);

        rivalInfo.transform.localPosition = new Vector3(halfDisplayWidth * 0.5f - 190, rivalInfo.transform.localPosition.y, rivalInfo.transform.localPosition.z);

        rivalWaiting.transform.localPosition = new Vector3(halfDisplayWidth * 0.5f - 190, rivalWaiting.transform.localPosition.y, rivalWaiting.transform.localPosition.z);

        // This mirrors the left side: prop - rivalWaiting.x makes the parent plus child equal
        // +prop. With 1000 that is 250 - 310 = -60 locally.
        waitingCharacter.localPosition = new Vector3(prop - rivalWaiting.transform.localPosition.x, waitingCharacter.transform.localPosition.y, waitingCharacter.transform.localPosition.z);

		
        {
            //왼쪽, 오른쪽 주간 메달 위치 조절
            var ap = myInfo.transform.localPosition.x;
            var bp = rivalInfo.transform.localPosition.x;

            // The two formulas mirror each other, since -137 + 59 = -78. With info blocks at ±310,
            // the medals land at local x 155 - 78 = 77 and -155 + 78 = -77, both at y 437 and z
            // -10.
            myInfo.transform.FindChild("WeeklyMedal").transform.localPosition = new Vector3(Mathf.Abs(ap / 2.0f) - 137 + 59, 437, -10);
            rivalInfo.transform.FindChild("WeeklyMedal").transform.localPosition = new Vector3( -bp /2.0f + 137 - 59, 437, -10);

        }
        //////////////////////////////////////////////////////////////////////////////
    }
}

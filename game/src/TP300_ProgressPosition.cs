/*
 * Stretches a tip bar sideways to fill the screen width left beside a time gauge, then moves its
 * character, next button and text to match the new width. It runs only once in Start, so
 * timeGaugeWidth must already hold the gauge width before this component starts.
 */
using UnityEngine;

public class TP300_ProgressPosition : MonoBehaviour {
	public GameObject tipCharacter;
	public UISprite tipBackground;
	public UILabel tipContents;
	public UIButton tipBtnNext;

	public Camera orthoCamera;
	private float orthoCameraSize;
	
	public float marginPixel = 5f;
	
	public static float timeGaugeWidth;

	// Use this for initialization
	void Start () {
		// 화면 비율 맞추기
		orthoCameraSize = orthoCamera.orthographicSize;

		float originScale = tipBackground.transform.localScale.x;
		tipBackground.transform.localScale = new Vector3(orthoCameraSize * Screen.width - timeGaugeWidth - marginPixel * 2, tipBackground.transform.localScale.y, 1.0f); // z축은 노말값
		
		// 캐릭터 좌표, 버튼 좌표 업데이트
		tipContents.lineWidth = (int)tipBackground.transform.localScale.x - 550;
		// This is half of the width change. For example, a bar widened from 1000 to 1200 gives a
		// shift of -100, so the character ends up 90 to the left of its old x and the button 80 to
		// the right.
		float shift = -((tipBackground.transform.localScale.x - originScale) / 2);
		tipCharacter.transform.localPosition = new Vector3(tipCharacter.transform.localPosition.x + shift + 10, tipCharacter.transform.localPosition.y, tipCharacter.transform.localPosition.z);
		tipBtnNext.transform.localPosition = new Vector3(tipBtnNext.transform.localPosition.x - shift - 20, tipBtnNext.transform.localPosition.y, tipBtnNext.transform.localPosition.z);
		tipContents.transform.localPosition = new Vector3(tipContents.transform.localPosition.x + shift, tipContents.transform.localPosition.y, tipContents.transform.localPosition.z);
		
	}
}

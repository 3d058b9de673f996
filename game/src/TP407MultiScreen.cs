/*
 * Stretches the right background to fill the width left over by the left background once at
 * startup. It then positions the header images, arrows, score, divider line and arrow buttons from
 * that new width. Finally, it tells the UIRootChapterClear object to send its position.
 */
using UnityEngine;

public class TP407MultiScreen : MonoBehaviour
{
	private void Start()
	{
		Vector3 scale = rightBg.transform.localScale;
		// Subtracting -14 makes the right background 14 units wider than the leftover space.
		float size = -14f;

		// Screen pixel width times orthographic size; for example, 1280 × 1 with a left scale of
		// 400 gives a right scale of 1280 − 400 + 14 = 894.
		float rightW = Screen.width * orthCamera.orthographicSize;
		rightBg.transform.localScale = new Vector3(rightW - leftBg.transform.localScale.x - size, scale.y, scale.z);
		Vector3 rightScale = rightBg.transform.localScale;

		// Header items are offset from -rightScale.x, so they move with the right background's new
		// width.
		this.topClearImg.transform.localPosition = new Vector3(-rightScale.x + 60, this.topClearImg.transform.localPosition.y, 0);
		this.chapterLabelImg.transform.localPosition = new Vector3(-rightScale.x + 160, this.chapterLabelImg.transform.localPosition.y, 0);
		this.arrow.transform.localPosition = new Vector3(-rightScale.x / 2, this.arrow.transform.localPosition.y, 0);
		this.Score.transform.localPosition = new Vector3(rightW * 0.5f - 50, this.Score.transform.localPosition.y, -1);


		_line.transform.localScale = new Vector3(rightScale.x - 55, 4, 1);
			_line.transform.localPosition = new Vector3(RightGameObject.transform.localPosition.x - 26, _line.transform.localPosition.y,0);

		leftArrowBtn.transform.localPosition = new Vector3(-rightScale.x + RightGameObject.transform.localPosition.x + 70, leftArrowBtn.transform.localPosition.y,-1);
		rightArrowBtn.transform.localPosition = new Vector3(RightGameObject.transform.localPosition.x - 70, rightArrowBtn.transform.localPosition.y,-1);

		GameObject gmNode = GameObject.Find("UIRootChapterClear");
		if (gmNode != null)
			gmNode.SendMessage("sendPosition");
	}

	public Camera orthCamera;
	public GameObject RightGameObject;	
	public UISprite leftBg;
	public UISprite rightBg;
	public GameObject topClearImg;
	public GameObject chapterLabelImg;
	public GameObject Score;
	public GameObject arrow;
	public UISprite _line;
	public GameObject StudyButton;
	public GameObject leftArrowBtn;
	public GameObject rightArrowBtn;
}

/*
 * Stretches the question sheet sprites across the top of the screen to the right of the time
 * gauge. It then publishes, in screen pixels, the game area size, its center and ignoredTouchArea,
 * which GameManager and DiceController read. UI units become pixels by dividing by
 * orthographicSize, and orthoCameraSize × Screen.width is the screen width in UI units.
 */
using UnityEngine;

public class QuestionSheet : MonoBehaviour {
	public Camera orthoCamera;
	private float orthoCameraSize;
    public static float sheetWidth;

	public UILabel label_A;
	public UILabel label_Q;

	public UISprite spriteBgTop;
	public UISprite spriteBgBottom;
	
	
	public static float timeGaugeWidth = 73;
	public float marginPixel = 3f;
	private float questStartPos = 45f;
	
	public static Vector2 ignoredTouchArea;
	
	private float spriteBgBottomShadow = 13f;
	// Use this for initialization
	void Awake () {
		orthoCameraSize = orthoCamera.orthographicSize;
		
		transform.localPosition = new Vector3(timeGaugeWidth * .5f, orthoCameraSize*Screen.height * .5f, transform.localPosition.z);
		
		spriteBgTop.transform.localScale = new Vector3(orthoCameraSize*Screen.width - timeGaugeWidth - 2f * marginPixel, spriteBgTop.transform.localScale.y, 1f);
		spriteBgBottom.transform.localScale = new Vector3(orthoCameraSize*Screen.width - timeGaugeWidth - 2f * marginPixel, spriteBgBottom.transform.localScale.y, 1f);

		sheetWidth = spriteBgBottom.transform.localScale.x;

		 // The answer label wraps 100 units short of the sheet's width.
		 label_A.lineWidth = (int)sheetWidth - 100;
		label_Q.transform.parent.localPosition = new Vector3(-spriteBgTop.transform.localScale.x * .5f + questStartPos, 0, label_Q.transform.parent.localPosition.z);
		
		
		GameManager.gameAreaWidth = Screen.width - (timeGaugeWidth / orthoCameraSize);
		// The bottom sprite's 13-unit shadow is added back, so the game area extends under the
		// shadow.
		GameManager.gameAreaHeight = Screen.height - (spriteBgTop.transform.localScale.y+spriteBgBottom.transform.localScale.y - spriteBgBottomShadow) / orthoCameraSize;
		GameManager.gameAreaCenter = new Vector2(timeGaugeWidth / orthoCameraSize * .5f, -(spriteBgTop.transform.localScale.y+spriteBgBottom.transform.localScale.y - spriteBgBottomShadow) / orthoCameraSize * .5f);
		
		// x is the gauge strip's width in pixels and y is the pixel height where the sheet begins;
		// OnDoubleTap ignores taps at or left of x and at or above y.
		ignoredTouchArea = new Vector2(timeGaugeWidth / orthoCameraSize, Screen.height - (spriteBgTop.transform.localScale.y+spriteBgBottom.transform.localScale.y - spriteBgBottomShadow) / orthoCameraSize );
	}
}

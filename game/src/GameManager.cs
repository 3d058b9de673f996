/*
 * Sets three camera viewports to the game area, aligned to the right edge. The main and particle
 * cameras share the bottom rectangle and the inner camera is placed at the top. The area sizes
 * come from QuestionSheet.Awake, so that must run first.
 */
using UnityEngine;


public class GameManager : MonoBehaviour {
	
	public static float gameAreaWidth;
	public static float gameAreaHeight;
	public static Vector2 gameAreaCenter;
	public static float gameAreaRatio;
	public Camera camera;
	public Camera cameraInner;
	public Camera particleCamera;
	public GameObject wall;

	void Awake() {
		// gameAreaCameraRatio is width over height; DiceController divides the wall width by it to
		// find the camera height.
		gameAreaRatio = gameAreaWidth/gameAreaHeight;
		
		float widthRate = gameAreaWidth / Screen.width;
		//                              fromLeft        fromBottom        widthRate          heightRate
		camera.rect = 		new Rect(1 - widthRate,  				0, 		widthRate,     gameAreaHeight / Screen.height);
		
		particleCamera.rect =new Rect(1 - widthRate,  				0, 		widthRate,     gameAreaHeight / Screen.height);
		
		cameraInner.rect = 	new Rect(1 - widthRate, 1 - gameAreaHeight / Screen.height,	widthRate,	   gameAreaHeight / Screen.height);
	}
}

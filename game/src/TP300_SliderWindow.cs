/*
 * Slides a detail window in over the root window and back out, and pops a curriculum window open
 * by scale. ShowDetailWindow finds every window by tag, then moves the root to x -1280 and the
 * detail window to the origin. On close, a mission flow goes to the library main scene; otherwise
 * the slide is reversed, and OnFinish destroys the detail window once that tween ends.
 */
using UnityEngine;

/// <summary>
/// 슬라이드 좌우로 넘기기.
/// </summary>
public class TP300_SliderWindow : MonoBehaviour {
	private UITexture texture;
	public GameObject detailWindow;
	public GameObject categoryWindow;
	public GameObject curriculumWindow;
	public GameObject rootWindow;
	
	public float sizeRatio = 2;
	public float sizeRatioDec = 0.2f;
	public float fadeInOutTime = 0.15f;
	/// <summary>
	/// Duration in seconds shared by every scale and position tween in this class.
	/// </summary>
	public float showAlertWindowTime = 0.1f;
	
	void FadeIn(GameObject Window){
    	
    	Window.transform.localScale = 0.01f * Vector3.one;
    	TweenScale.Begin(Window, showAlertWindowTime, Vector3.one);
    }
    
    void FadeOut(GameObject grayLayer){
    }
    
    void ShowDetailWindow(){
    	rootWindow = GameObject.FindGameObjectWithTag("UIRoot");
		categoryWindow = GameObject.FindGameObjectWithTag("UIRootCategory");
		curriculumWindow = GameObject.FindGameObjectWithTag("UIRootCurriculum");
    	detailWindow = GameObject.FindGameObjectWithTag("UIRootDetail");

		SliderWindow(detailWindow);

    }

	void SliderWindow (GameObject Window)
	{
		if (rootWindow != null) {
			TweenPosition.Begin(rootWindow, showAlertWindowTime, new Vector3 (-1280, 0 , 0));
		}

		TweenPosition _tpos = TweenPosition.Begin (Window, showAlertWindowTime, new Vector3 (0, 0, -0.2f));
		_tpos.eventReceiver = gameObject;
		_tpos.callWhenFinished = "OnFinishShow";
	}

	/// <summary>
	/// Raises the finish show event.
	/// </summary>
	void OnFinishShow ()
	{
	}

	/// <summary>
	/// Destroies the detail window.
	/// </summary>
	void DestroyDetailWindow(){

		SliderWindowDestroy(detailWindow);
		
	}

	/// <summary>
	///  디테일 윈도우 파괴.
	/// </summary>
	/// <param name="Window">Window.</param>
	void SliderWindowDestroy (GameObject Window)
	{
		bool _isMission = false;

		if (ValueManager.getInstance != null) {
			_isMission = ValueManager.getInstance.isMissionToBookDetail;
		}

		// A detail view opened from a mission leaves for the main screen instead of sliding back,
		// and the flag is cleared only when the SceneManager exists.
		if (_isMission) {
						if (SceneManager.getInstance () != null) {

								SceneManager.getInstance ().LoadScene (Scene.SC_LIB_MAIN.Attribute (), true); // 메인화면으로 보내기.

								// 메인화면으로 넘어갔다면 값 false로 바꿔줌. 넘어간것도 처리완료!
								if (ValueManager.getInstance != null) {
										ValueManager.getInstance.isMissionToBookDetail = false;
								}
						}
		} else {

		TweenPosition.Begin(rootWindow, showAlertWindowTime, new Vector3 (0, 0 , 0));

		// This reverses SliderWindow: the root returns to x 0, the detail window moves 1280 to the
		// right, and OnFinish runs when this tween ends.
		TweenPosition _tpos = TweenPosition.Begin (Window, showAlertWindowTime, new Vector3 (1280, 0, -0.3f));
		_tpos.eventReceiver = gameObject;
		_tpos.callWhenFinished = "OnFinish";


		}
	}
	
	void OnFinish(){

		if(GameObject.Find("LeftObject/TP300_Books")!= null){
			GameObject textureBookObj = GameObject.Find("LeftObject/TP300_Books/Texture");
			textureBookObj.SendMessage("UnloadImage");//FB028 화면이 넘어갈때 텍스쳐 이미지 표지와 응시회를 풀어줌
		}

		// Destruction happens here in the tween callback, after the slide-out has finished.
		Destroy(detailWindow);
	}

	void DestroyCurriculumWindow(){
		
		FadeOut(curriculumWindow);
		curriculumWindow.SetActive(false);
	}
	

	void ShowCurriculumWindow(){
		FadeIn(curriculumWindow);
		curriculumWindow.SetActive(true);
	}
}

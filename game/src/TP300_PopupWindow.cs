/*
 * Drives the popup layer: messages sent to the PopupWindow-tagged object open and close the
 * search, book-detail, review-write and category windows. Opening enlarges a gray layer beyond the
 * screen, enables its collider and texture, tweens its alpha, and grows the window from 1% scale.
 * Closing disables that layer's collider and texture. The parameterless fade pair toggles the
 * shared grayLayer object, while the one- and two-argument versions work on the layer passed in.
 * The category window slides vertically, and its show tween calls back into this object when done.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TP300_PopupWindow : MonoBehaviour {
	
	/// <summary>
	/// FadeIn scales the gray layer to the screen size times this value; at 2.0 a 1280x720 screen
	/// gives a 2560x1440 layer.
	/// </summary>
	public float sizeRatio = 2.0f;
	public float sizeRatioDec = 0.2f;
	public float fadeInOutTime = 0.15f;
	/// <summary>
	/// Duration of the window's grow tween from 0.01 to full scale.
	/// </summary>
	public float showAlertWindowTime = 0.1f;
	
	public GameObject grayLayer;
 	/// <summary>
 	/// Cached by the most recent FadeIn of either form and reused by the parameterless FadeOut.
 	/// </summary>
 	private UITexture texture;
	
	public GameObject searchWindow;
	public GameObject bookDetailWindow;
	public GameObject reviewWriteWindow;
	
	public GameObject searchGrayLayer;
	public GameObject bookDetailGrayLayer;
	public GameObject reviewWriteGrayLayer;
	
	public GameObject bookDetailPanel;

	public GameObject categoryWindow;

	public Camera OthroSizeCamera;

	// cdl button 음영
	public UISprite background;
	
	public GameObject menuWindow;
	
	private GameObject popWindow ;
	
	private string sel_goods_code;
	private string sel_comm_code;

	private Hashtable htSearchItem;

	private ArrayList arrData;

	void FadeIn()
	{
		// Activates the shared grayLayer and tweens its alpha to 0.8 over a fixed 0.15 seconds;
		// fadeInOutTime is not used here.
		grayLayer.SetActive( true ) ;

		texture = grayLayer.GetComponent<UITexture>() ;

		Color color = texture.color;
        color.a = 0.8f;
		TweenColor.Begin(grayLayer, 0.15f, color);
	}
	void FadeOut()
	{
		// The layer is deactivated before its alpha tween is started.
		grayLayer.SetActive( false ) ;

		Color color = texture.color;
        color.a = 0.0f;
		TweenColor.Begin(grayLayer, 0.15f, color);
	}

	// 개별검색취소
	void DestroySearchWindow()
	{
		FadeOut() ;
		
		// Slides the search window to y 250; ShowSearchWindow tweens it back to the origin at z
		// -2.
		TweenPosition.Begin(searchWindow, 0.25f, new Vector3(0.0f, 250.0f, 0.0f));
	}
	
	//검색창 열기
	void ShowSearchWindow()
	{
		FadeIn() ;
		TweenPosition.Begin(searchWindow, 0.25f,  new Vector3(0.0f, 0.0f, -2.0f));
	}

	
	//팝업창 닫기
	void DestroyBookDetailWindow()
	{
		FadeOut( bookDetailGrayLayer ) ;
		bookDetailWindow.SetActive( false ) ;
	}
	
	//팝업창 열기
	void ShowBookDetailWindow(Hashtable detailData) 
	{
		// FadeIn shrinks the window to 1% and starts its grow tween before activation, then
		// LoadText is broadcast to every component under the window with the detail data.
		FadeIn(bookDetailGrayLayer, bookDetailWindow) ;
		bookDetailWindow.SetActive( true ) ;

		GameObject spawnedObject = bookDetailWindow.gameObject;
		spawnedObject.BroadcastMessage( "LoadText", detailData );
	}
	
	//비디오 재생창 열기
	void ShowMoviePlayWindow()
	{
		// Video playback reuses searchWindow and searchGrayLayer; here the window is activated
		// before the fade, the reverse of the book-detail order.
		searchWindow.SetActive( true ) ;

		FadeIn(searchGrayLayer, searchWindow) ;
	}
	
	//비디오 재생창 닫기
	void DestroyMoviePlayWindow()
	{
		FadeOut( searchGrayLayer ) ;
		searchWindow.SetActive( false ) ;
	}

	//리뷰쓰기 닫기
	void DestroyReviewWriteWindow()
	{
		FadeOut( reviewWriteGrayLayer ) ;
		reviewWriteWindow.SetActive( false ) ;
	
		
	}
	
	//리뷰쓰기 열기
	void ShowReviewWriteWindow()
	{
		FadeIn(reviewWriteGrayLayer, reviewWriteWindow) ;
		reviewWriteWindow.SetActive( true ) ;
		
		// 정렬해서 배열로 담기
		var grades = GameObject.Find("TP300_RatingBar_Write").GetComponentsInChildren<UISprite>()
		                       .OrderBy(item => item.gameObject.name);  
		
		UISprite[] m_Stars = grades.ToArray() ; 
		
		UILabel resultLabel = GameObject.Find("txt_rating_value").GetComponent<UILabel>() ;
		
		TP300_RatingBar review_bar = new TP300_RatingBar();
		
		review_bar.ReviewWriteStart(2.5f, m_Stars, resultLabel, 1) ;			
	}
	
	//추천하기 확인
	void ReviewWriteOK()
	{
		// The rating is forwarded only when a detail root exists, and it is sent as the label's
		// text string.
		GameObject detailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if(detailObject != null)
		{
			// 결과 값 넘기기
			string gradeValue = GameObject.Find("txt_rating_value").GetComponent<UILabel>().text;
			
			detailObject.SendMessage("ReviewWriteOK", gradeValue) ;
		}
	}
	
	void CategoryWindowShow(){
		// Puts the window at y = Screen.height * 0.5 * orthographicSize before tweening to y 0 in
		// 0.1 seconds; 720 pixels with size 1 starts it at 360.
		categoryWindow.transform.localPosition = new Vector3( categoryWindow.transform.localPosition.x , Screen.height* 0.5f * OthroSizeCamera.orthographicSize, categoryWindow.transform.localPosition.z ) ;
		TweenPosition tweenCategoryWindow = TweenPosition.Begin( categoryWindow, 0.1f , new Vector3( categoryWindow.transform.localPosition.x , 0 , categoryWindow.transform.localPosition.z) ) ;
		tweenCategoryWindow.method = UITweener.Method.EaseIn;
		// These two settings make the finished tween call CategoryWindowShowFinish on this object,
		// which then sends the stored category to the window.
		tweenCategoryWindow.callWhenFinished = "CategoryWindowShowFinish" ;
		tweenCategoryWindow.eventReceiver = gameObject ;
	}
	
	void CategoryWindowShowFinish(){
		print("CategoryWindowShowFinish") ;
		categoryWindow.SendMessage("setCategoryData",TP300_CategoryWindow.SelectCategory) ;
	}
	
	void CategoryWindowClose(){
		categoryWindow.transform.localPosition = categoryWindow.transform.localPosition ;
		// Tweens back up to y 280, while the menu window is hidden at once.
		TweenPosition tweenCategoryWindow = TweenPosition.Begin( categoryWindow, 0.1f , new Vector3( categoryWindow.transform.localPosition.x , 280 , categoryWindow.transform.localPosition.z) ) ;
		tweenCategoryWindow.method = UITweener.Method.EaseIn;
		menuWindow.SetActive(false) ;
	}
	
	void CategoryWindowCloseSearch(){
		// Jumps straight to y 280 with no tween, so the window is already away when ButtonSearch
		// opens the search popup.
		categoryWindow.transform.localPosition = new Vector3( categoryWindow.transform.localPosition.x , 280 , categoryWindow.transform.localPosition.z) ;
		menuWindow.SetActive(false) ;
	}
	
	// 카테고리 목록 불러들이기
	void CategoryDataSetting(){
		categoryWindow.SendMessage("getCategoryList") ;
	}
	
	
	void FadeIn(GameObject grayLayer, GameObject Window)
	{
		popWindow = GameObject.FindGameObjectWithTag("PopupWindow") ;

		// The collider takes the layer's scale from before this call, because the enlargement
		// happens two steps later.
		BoxCollider bCollider = grayLayer.collider as BoxCollider ;

		bCollider.size = grayLayer.transform.localScale ;

		bCollider.enabled = true ;
		
		texture = grayLayer.GetComponent<UITexture>() ;

		texture.enabled = true ;

		grayLayer.transform.localScale = new Vector3( Screen.width * sizeRatio , Screen.height * sizeRatio, 1f ) ;

		// 배경 갯수로 인해 투명도 설정
		Color color = texture.color;
        // 7.85 * 0.1 gives an alpha of 0.785.
        color.a = 7.85f * 0.1f;

		TweenColor.Begin(grayLayer, fadeInOutTime, color);
		
		// The window starts at 1% size and grows to full size over showAlertWindowTime, 0.1
		// seconds by default.
		Window.transform.localScale = 0.01f * Vector3.one;
		TweenScale.Begin(Window, showAlertWindowTime, Vector3.one);
		
	}
	/// <summary>
	/// Leaves the layer active with its scale and color unchanged; the next FadeIn sets them again.
	/// </summary>
	void FadeOut(GameObject grayLayer)
	{
		// The passed layer stops blocking touches and is no longer drawn.
		BoxCollider bCollider = grayLayer.collider as BoxCollider ;
		bCollider.enabled = false ;
		grayLayer.GetComponent<UITexture>().enabled = false ;
	}
}

/*
 * Animates a progress-bar popup. On start it fades in a screen-covering gray layer and grows the
 * bar from near zero to full size. On dismissal it hides the bar, fades the layer out and destroys
 * its own GameObject when the fade ends.
 */
using UnityEngine;

public class LoadingProgressbarController : MonoBehaviour
{
	public float sizeRatio = 2f;
	
	public GameObject grayLayer;
	private UITexture texture;
	public GameObject progressbar;
	public float fadeInOutTime = 0.15f;
	public float showProgressbarTime;
	public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
	
	void Start(){
		ShowProgressbarWindow();
	}
	
	private void FadeIn(){
		BoxCollider box = grayLayer.collider as BoxCollider;
		if(grayLayerEvent){
			// The collider is sized from the layer's scale as it stands before the resize below.
			box.size = grayLayer.transform.localScale;
		} else{
			box.enabled = false;
		}
        texture = grayLayer.GetComponent<UITexture>();
		
		if(showGrayLayer == false){
			texture.enabled = false;
		} else{
			// With sizeRatio 2 on a 1024x768 screen the layer becomes 2048x1536, and its alpha
			// tweens to 230/255.
			grayLayer.transform.localScale = new Vector3 (Screen.width * sizeRatio, Screen.height * sizeRatio, 1.0f);
			Color newAlpha = texture.color;
			newAlpha.a = 230f / 255f;
			TweenColor.Begin(grayLayer, fadeInOutTime, newAlpha);
		}

    }
	
	private void FadeOut(){
		if(showGrayLayer){	// When gray layer is showing..
			// texture is assigned in FadeIn, so FadeOut relies on FadeIn having run first.
			Color newAlpha = texture.color;
			newAlpha.a = 0.0f;
	        TweenColor tweenAlpha = TweenColor.Begin(grayLayer, fadeInOutTime, newAlpha);
	        tweenAlpha.eventReceiver = gameObject;
	        tweenAlpha.callWhenFinished = "DestroyRoot";	// Tween Finished Callback
		} else{	// When gray layer is not showing..
			DestroyRoot();
		}
    }
	
	private void ShowProgressbarWindow(){
		FadeIn();
		progressbar.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(progressbar, showProgressbarTime, Vector3.one);
    }

    private void DismissProgressbarWindow()
    {
		progressbar.SetActive(false);
		FadeOut();
    }
	
	private void DestroyRoot(){
		Destroy(gameObject);
	}
}

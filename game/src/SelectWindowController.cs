/*
 * Shows a select popup over a gray overlay. Start fades the overlay in and scales the window from
 * 0.01 up to full size over showAlertWindowTime. SetLabel, received by message, sets its text.
 * DismissSelectWindow hides the window and fades the overlay out, destroying this object when the
 * fade ends, or at once if the overlay is hidden. It also asks PopupManager for the next queued
 * alert.
 */
using UnityEngine;


/*
 * 팝업창 출력 컨트롤러
 */
public class SelectWindowController : MonoBehaviour
{

    /*
     * 팝업창 변수
     */
    public GameObject grayLayer;
    private UITexture texture;

    public GameObject selectWindow;
    public UILabel label;
    public bool showGrayLayer = true;

    public bool grayLayerEvent = true;
    public float sizeRatio = 2.0f;

    public float fadeInOutTime = 0.15f;
    public float showAlertWindowTime = 0.1f;
	
    void Start()
    {
        this.ShowSelectWindow();
    }

    private void SetLabel(string msg)
    {
        label.text = msg;
    }

    #region "Animation EVENT"
	
    private void FadeIn()
    {
		
		BoxCollider _collider = grayLayer.collider as BoxCollider;
		
		if (grayLayerEvent) {
			// A true grayLayerEvent makes the collider as large as the overlay so it catches taps;
			// false disables it.
			_collider.size = grayLayer.transform.localScale;
		} else { 
			_collider.enabled = false;
		}
		
        texture = grayLayer.GetComponent<UITexture>();
        // Hide the fade
        if (!showGrayLayer) {
            texture.enabled = false;
            return;
        }
        // The overlay covers sizeRatio times the screen, then fades to 60% opacity.
        grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1.0f);
        Color c = texture.color;
        c.a = 0.6f;
        TweenColor.Begin(grayLayer, fadeInOutTime, c);
    }

    private void FadeOut()
    {

        if (showGrayLayer)
        {
            // Reuses the texture cached in FadeIn, so FadeIn must have run first.
            Color c = texture.color;
            c.a = 0.0f;
            TweenColor tween = TweenColor.Begin(grayLayer, fadeInOutTime, c);
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "DestroyRoot";
        }
        else
        {
            DestroyRoot();
        }

    }

    private void ShowSelectWindow()
    {

        FadeIn();
        selectWindow.transform.localScale = 0.01f * Vector3.one;
        TweenScale.Begin(selectWindow, this.showAlertWindowTime, Vector3.one);
    }


    private void DismissSelectWindow()
    {
        selectWindow.SetActive(false);
        FadeOut();
        // The next queued popup is requested while this one is still fading out.
        PopupManager.popAlertWindowFromQueue();
    }

    private void DestroyRoot()
    {
        Destroy(this.gameObject);
    }
    #endregion

}

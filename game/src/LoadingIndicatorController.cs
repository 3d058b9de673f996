/*
 * Shows a loading overlay whose gray layer Start fades to alpha 0.785 over fadeInOutTime. On
 * fade-in it also sends TimegauagePauseExit to a paused study time gauge, if one with that tag
 * exists. DismissIndicatorWindow hides the indicator objects, fades the layer out and destroys
 * this object when the fade ends, or at once if the layer is not shown.
 */
using UnityEngine;
using System;

public class LoadingIndicatorController : MonoBehaviour
{
    public GameObject grayLayer;
    private UITexture texture;
    public bool showGrayLayer = true;
	public bool grayLayerEvent = true;
    public GameObject indicator;
	public GameObject loading;
	public GameObject aniCharacter;

    public float showIndicatorTime;

    public bool IsIndicatorActive;

    public float sizeRatio = 2.0f;

    public float fadeInOutTime = 0.15f;

    // Use this for initialization
    void Start()
    {
        ShowIndicatorWindow();
    }

    void FadeIn()
    {
        GameObject timegauge = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
        if (timegauge != null && timegauge.GetComponent<Study_TimeGauage_Manager>().IsPauseState == true)
        {
            timegauge.SendMessage("TimegauagePauseExit");
        }
		BoxCollider box = grayLayer.collider as BoxCollider;
		if (grayLayerEvent == true) {
			// The collider takes the layer's scale as it is now, before the screen-sized scale is
			// applied below.
			box.size = grayLayer.transform.localScale;
		} else
			box.enabled=false;
        texture = grayLayer.GetComponent<UITexture>();
        // With the layer hidden, IsIndicatorActive stays false and no fade runs.
        if (showGrayLayer == false)
        {
            
            texture.enabled = false;
            return;
        }

        IsIndicatorActive = true;
        // The layer covers sizeRatio times the screen; 1280 by 720 at 2.0 gives 2560 by 1440.
        grayLayer.transform.localScale = new Vector3(Screen.width * sizeRatio, Screen.height * sizeRatio, 1);
        
        Color tempColor = texture.color;
        tempColor.a = 0.785f;

        TweenColor.Begin(grayLayer, fadeInOutTime, tempColor);
    }

    void FadeOut()
    {
        IsIndicatorActive = false;
        try
        {
            if (showGrayLayer == true)
            {
                Color tempColor = texture.color;
                tempColor.a = 0;

                TweenColor temp = TweenColor.Begin(grayLayer, fadeInOutTime, tempColor);
                // The tween calls DestroyRoot on this object once the fade-out ends.
                temp.eventReceiver = this.gameObject;
                temp.callWhenFinished = "DestroyRoot";
            }
            else
            {
                DestroyRoot();
            }
       
        }
        catch
        {
            // Any exception while starting the fade still ends with the object destroyed.
            DestroyRoot();
        }

    }

    void ShowIndicatorWindow()
    {
         FadeIn();
    }


    /// <summary>
    /// Hides the indicator and loading objects at once, skips aniCharacter when it is null, then
    /// fades out.
    /// </summary>
    void DismissIndicatorWindow()
    {
        indicator.SetActive(false);
        loading.SetActive(false); 
		if(aniCharacter!=null)
		aniCharacter.SetActive(false);
        FadeOut();
    }

  
    void DestroyRoot()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

}

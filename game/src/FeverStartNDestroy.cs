/*
 * Slides a fever popup 40 units left and down to y 0 while fading it over 1.2 s. The object is
 * destroyed at 1.25 s, so the tween finishes first.
 */
using UnityEngine;

public class FeverStartNDestroy : MonoBehaviour {
	
    float beforeTime;

    void Start() {
        beforeTime = Time.time;
        TweenPosition.Begin(gameObject, 1.2f, new Vector3(gameObject.transform.localPosition.x - 40, 0, 0));
        TweenAlpha.Begin(gameObject, 1.2f, 0);
    }
    
    void Update() {
        float nowTime = Time.time - beforeTime;

		if( nowTime >= 1.25f ) {
			Destroy(gameObject);
		}
    }
}

/*
 * On click, hides the optional particle, plays the click sound and slides the registStep01to03
 * object over 0.5 seconds to the negative of PrevStep's local x, so 640 gives -640.
 */
using UnityEngine;

public class MoveBackPopup : MonoBehaviour {
	public GameObject PrevStep;
	public GameObject particle;
	
	void OnClick(){
		StopParticle();
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		GameObject item = GameObject.Find("registStep01to03");

        TweenPosition srcResVariable = TweenPosition.Begin(item, 0.5f, new Vector3(-PrevStep.transform.localPosition.x, 0f, 0f));
        srcResVariable.method = UITweener.Method.EaseInOut;
	}
	
	private void StopParticle(){
		if(particle != null){
			particle.SetActive(false);
		}
	}
}

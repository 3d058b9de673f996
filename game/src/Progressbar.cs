/*
 * Receives UpdateProgressbar broadcasts and writes the value into the attached UISlider.
 */
using UnityEngine;

public class Progressbar : MonoBehaviour {
	UISlider slider;

	void Start () {
		slider = GetComponent<UISlider>();
	}
	
	void UpdateProgressbar(float val){
		slider.sliderValue = val;
	}
}

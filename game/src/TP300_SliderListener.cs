using UnityEngine;

public class TP300_SliderListener : MonoBehaviour {
		CommonNumberToSprite numberToSprte;
		
		void Awake(){
			numberToSprte = GetComponent<CommonNumberToSprite>();
		}
		
		/// <summary>
		/// NGUI calls this by name, so renaming it stops the updates.
		/// </summary>
		void OnSliderChange(float val){ // 이벤트 핸들러 이름은 정해져 있다!!
			// The value is shown as a whole percentage, e.g. 0.456 gives 46.
			numberToSprte.DontDestroyNumberToString(Mathf.RoundToInt(val*100).ToString(),"%");// 확률 출력
		}
}

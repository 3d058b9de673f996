/*
 * Drives a row of leaf icons and a score label from a UISlider, in half-leaf steps. init sorts the
 * child sprites by GameObject name, which sets the order the slider fills them in, and hooks
 * OnValueChanged onto the slider.
 */
using UnityEngine;
using System.Linq;


public class TP300_RatingBar : MonoBehaviour {
	UISprite[] stars;
	string[] spriteNames = new string[]{"library_view_leaf_off","library_view_leaf_half","library_view_leaf_on"}; //0:off 1:half 2:on
	UILabel label;
	// Use this for initialization
	void Start () {
		init();
	}
	public void ReviewWriteStart(float starcnt,UISprite[] stars , UILabel label, int flag)//리뷰 쓰기화면을 다녀와서 나왔을때
	{
		CommonFunction.setStarRating( starcnt, stars);	
		label.text = starcnt.ToString();
	}

	void init()
	{
		stars = GetComponentsInChildren<UISprite>().OrderBy(item => item.gameObject.name).ToArray();
		UISlider _instance = GetComponent<UISlider>();
		_instance.onValueChange = OnValueChanged;
		label = GetComponentInChildren<UILabel>();
	}
	void OnValueChanged(float val) // 값이 변경될 때 자동으로 호출해 줌
	{
		// The slider value is turned into tenths, rounded up, then split into whole leaves and a
		// half. For example, 0.25 gives 3, so one leaf is on, the second is half, the rest are
		// off, and the label shows 1.5.
		int count = Mathf.CeilToInt(val * 10) /2;
		int half = Mathf.CeilToInt(val * 10) %2;
		for(int i = 0 ;i < stars.Length;++i){
			if(i < count){
				stars[i].spriteName = spriteNames[2];
			} else if( i == count){
				stars[i].spriteName = spriteNames[half];
			} else{
				stars[i].spriteName = spriteNames[0];
			}
		}
		// 평점 라벨 처리
		label.text = (count+half*.5f).ToString("F1");
	}
}

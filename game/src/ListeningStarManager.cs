/*
 * Tracks remaining lives as star sprites switched between an on and an off sprite: stars can be
 * reset to on, dimmed one at a time, or counted.
 */
using UnityEngine;

// 별 관리 클래스
public class ListeningStarManager : MonoBehaviour {

	public GameObject[] Stars;

	public void OnStarInit() {
		for(int i = 0; i < Stars.Length; i++) {
			Stars[i].GetComponent<UISprite>().spriteName = "ico_star_on";
		}
	}

	/// <summary>
	/// Dims the first lit star. It returns false when that star was the last in the array or when
	/// none are lit. With 3 stars, successive calls return true, true and then false.
	/// </summary>
	public bool IsStarMinusAndContinueGame() {
		for(int i = 0; i < Stars.Length; i++) {
			if("ico_star_on".Equals(Stars[i].GetComponent<UISprite>().spriteName)) {
				Stars[i].GetComponent<UISprite>().spriteName = "ico_star_off";
				if(i == Stars.Length-1) {
					return false;
				}
				
				return true;
			}
		}
		
		return false;
	}

	public int OnStarCount() {
		int count = 0;
		for(int i = 0; i < Stars.Length; i++) {
			if("ico_star_on".Equals(Stars[i].GetComponent<UISprite>().spriteName)) {
				count ++;
			}
		}
		
		return count;
	}
}

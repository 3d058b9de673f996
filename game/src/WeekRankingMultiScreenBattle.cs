/*
 * When it starts, sizes one battle ranking row to _ScrollBG like the normal row, but the score
 * sits 181 units in from the right edge and 4.5 higher.
 */
using UnityEngine;

public class WeekRankingMultiScreenBattle : MonoBehaviour {
	public GameObject Background;
	public GameObject MainObject;
	public GameObject Score;
	// Use this for initialization
	void Start () {
		GameObject _scrollBG=GameObject.Find("_ScrollBG");
		this.gameObject.GetComponent<BoxCollider>().size=new Vector3(_scrollBG.transform.localScale.x-90f,130f,1f);
		Background.transform.localScale=new Vector3(_scrollBG.transform.localScale.x-80f,120f,1f);
		Background.transform.localScale=new Vector3(_scrollBG.transform.localScale.x-75f,120f,1f);
		// Later positions use this width. For example, with _ScrollBG 1000 wide the backdrop is
		// 925, the main block is at -342.5 and the score is at 281.5.
		Vector3 scale=this.Background.transform.localScale;
		this.MainObject.transform.localPosition=new Vector3(-scale.x/2f+120f,0f,0f);
		this.MainObject.transform.Find("AreaLabel").GetComponent<UILabel>().lineWidth=(int)(scale.x-350f);
		Score.transform.localPosition=new Vector3(scale.x/2f-181f,4.5f,-2f);
	}
}

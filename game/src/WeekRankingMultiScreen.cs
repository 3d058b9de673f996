/*
 * When it starts, sizes one ranking row to the object named _ScrollBG: narrower collider and
 * backdrop, main block near the left edge, score near the right.
 */
using UnityEngine;

public class WeekRankingMultiScreen : MonoBehaviour {
	public GameObject Background;
	public GameObject MainObject;
	public GameObject Score;
	// Use this for initialization
	void Start () {
		GameObject _scrollBG=GameObject.Find("_ScrollBG");
		
		this.gameObject.GetComponent<BoxCollider>().size=new Vector3(_scrollBG.transform.localScale.x-90f,130f,1f);
		Background.transform.localScale=new Vector3(_scrollBG.transform.localScale.x-65f,120f,1f);
		// For example, with _ScrollBG 1000 wide the backdrop is 935, the main block is at -347.5,
		// the area label wraps at 585 and the score is at 427.5.
		Vector3 scale=this.Background.transform.localScale;
		this.MainObject.transform.localPosition=new Vector3(-scale.x/2f+120f,0f,0f);
		this.MainObject.transform.Find("AreaLabel").GetComponent<UILabel>().lineWidth=(int)(scale.x-350f);
		Score.transform.localPosition=new Vector3(scale.x/2f-40f,0f,-2f);
	}
}

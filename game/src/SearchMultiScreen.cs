using UnityEngine;

public class SearchMultiScreen : MonoBehaviour {
	
	public GameObject NEW;
	public GameObject Background;
	public GameObject UserGroup;
	public GameObject Button;
	
	// Use this for initialization
	void Start () {
		// An object named _SearchBG must exist, or the lines below throw.
		GameObject window = GameObject.Find("_SearchBG");
		
		// BoxCollider 크기 설정
		this.transform.gameObject.GetComponent<BoxCollider>().size = new Vector3( window.transform.localScale.x-90 , 130, 1);
		
		// 검색창 크기
		Background.transform.localScale = new Vector3( window.transform.localScale.x-60 , 130, 1);
		
		// Example: a background width of 600 gives a collider of 510, a row of 540, user group x
		// -190, label width 290, button x 200 and NEW x 230.
		Vector3 windowScale = Background.transform.localScale;
		
		// 사용자 그룹 초기 설정
		UserGroup.transform.localPosition = new Vector3( windowScale.x/2*-1+80, 125, 0);
		
		// 라벨폭 설정( 창크기 - 옵션버튼크기 - 받은 유저 라벨 크기 ), 인라인 페이드 아웃 실행될 수 있게.
		UserGroup.transform.FindChild("MsgLabel").GetComponent<UILabel>().lineWidth = (int)(windowScale.x-250);
		
		// 옵션 버튼 위치 설정
		if(Button != null)
			Button.transform.localPosition = new Vector3( windowScale.x/2-70, 125, -1 );
		
		// new 표시 위치 설정
		if(NEW != null)
			NEW.transform.localPosition = new Vector3( windowScale.x/2-40, 125, -1 );
	}
}

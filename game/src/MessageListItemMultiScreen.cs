using UnityEngine;

/**
 * 메세지 리스트의 아이템을 멀티스크린에 맞춰 표시화 함.
 * 각 오브젝트별로 표시회 함.
 */
public class MessageListItemMultiScreen : MonoBehaviour {

	/**
	 * 백그라운드 이미지 
	 */
	public	GameObject				Background;
	/**
	 * 체크박스
	 */
	public	GameObject				CheckBox;
	/**
	 * 메인 텍스트 컨트롤러
	 */
	public	GameObject				MainObject;
	/**
	 * Transform 이 아일랜드 모드일 때, 정상적으로 보이기 위한 백그라운드 가상 버튼
	 */
	public	GameObject				TransformBase;
	/**
	 * Transform 이 아일랜드 모드일 때, 좌표를 이동시키기 위한 버튼
	 */
	public	GameObject				TransformMove;
	/**
	 * 새로 온 아이템 표시
	 */
	public	GameObject				NewIcon;
	
	/**
	 * 시작시 호출되어 _BG 크기에 맞게 크기 조정 함.
	 */
	void Start () {
		// Sizes the row from the scene object _BG, which must exist. With a _BG 720 wide the
		// collider is 640 by 130 and the background 665 by 120.
		GameObject BG = GameObject.Find("_BG");
		gameObject.GetComponent<BoxCollider>().size = new Vector3(BG.transform.localScale.x - 80, 130, 1);
		Background.transform.localScale = new Vector3(BG.transform.localScale.x - 55, 120, 1);
		
		Vector3 bgSize = (Vector3) Background.transform.localScale;
		
		// Positions are from the row's left edge, half the background width: with 665 the checkbox
		// sits at -277.5 and the text at 247.5.
		CheckBox.transform.localPosition = new Vector3(-bgSize.x / 2 + 55, 0, 0);
		MainObject.transform.localPosition = new Vector3(-(bgSize.x / 2) + 580, 0, 0);
		
		// Title wraps 250 units short of the background and Writer 500 short, so with 665 they
		// wrap at 415 and 165.
		MainObject.transform.FindChild("Title").GetComponent<UILabel>().lineWidth = (int) (bgSize.x - 250);
		MainObject.transform.FindChild("Writer").GetComponent<UILabel>().lineWidth = (int) (bgSize.x - 500);
		
		NewIcon.transform.localPosition = new Vector3((bgSize.x / 2) - 50, 0.5f, 0);
		
		TransformBase.transform.localPosition = new Vector3(MainObject.transform.localPosition.x, 0, 0);
		TransformMove.transform.localPosition = new Vector3(TransformBase.transform.localPosition.x + 60, 0, 0);
	}
}

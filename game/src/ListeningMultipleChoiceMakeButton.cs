/*
 * Sizes a choice button to fit its text. The label text is set, the background is stretched to the
 * text width plus a margin on each side, the label is moved in by one margin, and the box collider
 * is centred on and matched to the background.
 */
using UnityEngine;

// 버튼 배너 관리, 콜라이더 동적 할당 코드
public class ListeningMultipleChoiceMakeButton : MonoBehaviour {

	public BoxCollider ButtonCollider;
	public GameObject BG;
	public GameObject Label;
	
	private float _margin = 20.0f;
	
	public float OnLabelSetting(string text) {
		Label.GetComponent<UILabel>().text = text;
		Label.GetComponent<UILabel>().MakePixelPerfect();
		// The text width is relativeSize.x times the font size; for example, 5 × 20 = 100 plus 2 ×
		// 20 margin gives a background 140 wide.
		BG.transform.localScale = new Vector3(Label.GetComponent<UILabel>().relativeSize.x * Label.GetComponent<UILabel>().font.size + _margin * 2, BG.transform.localScale.y, BG.transform.localScale.z);
		Label.transform.localPosition = new Vector3(_margin, Label.transform.localPosition.y, Label.transform.localPosition.z);
		ButtonCollider.center = new Vector3(BG.transform.localScale.x / 2.0f, ButtonCollider.center.y, ButtonCollider.center.z);
		ButtonCollider.size = BG.transform.localScale;
		// The return value is the background width plus one more margin, so 140 in the example
		// above gives 160.
		return BG.transform.localScale.x + _margin;
	}
}

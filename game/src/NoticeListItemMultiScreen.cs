/*
 * Sizes a notice row from the width of the object named "_BG": the collider is 80 narrower, the
 * background 55 narrower, and children are offset from the background's left edge. For a 600-wide
 * _BG, the background is 545 wide, the photo sits at -212.5, and the title wraps at 315.
 */
using UnityEngine;

public class NoticeListItemMultiScreen : MonoBehaviour
{
	public GameObject Background;

	public GameObject Photo;

	public GameObject Title;

	public GameObject DateLabel;

	public GameObject Date;

	public GameObject Split;

	public GameObject MemberType;

	public GameObject Writer;

	public GameObject NewIcon;

	private void Start()
	{
		GameObject gameObject = GameObject.Find("_BG");
		base.gameObject.GetComponent<BoxCollider>().size = new Vector3(gameObject.transform.localScale.x - 80f, 130f, 1f);
		this.Background.transform.localScale = new Vector3(gameObject.transform.localScale.x - 55f, 120f, 1f);
		Vector3 localScale = this.Background.transform.localScale;
		this.Photo.transform.localPosition = new Vector3(-localScale.x / 2f + 60f, 0f, 0f);
		this.Title.transform.localPosition = new Vector3(-localScale.x / 2f + 118f, 13f, -2f);
		this.Title.GetComponent<UILabel>().lineWidth = (int)(this.Background.transform.localScale.x - 230f);
		this.DateLabel.transform.localPosition = new Vector3(-localScale.x / 2f + 118f, -17f, -2f);
		this.Date.transform.localPosition = new Vector3(-localScale.x / 2f + 180f, -17f, -2f);
		this.Split.transform.localPosition = new Vector3(-localScale.x / 2f + 306f, -17f, -2f);
		this.MemberType.transform.localPosition = new Vector3(-localScale.x / 2f + 325f, -17f, -2f);
		this.Writer.transform.localPosition = new Vector3(-localScale.x / 2f + 335f, -17f, -2f);
		// The new icon is anchored 50 in from the right edge instead of the left.
		this.NewIcon.transform.localPosition = new Vector3(localScale.x / 2f - 50f, 0.5f, 0f);
	}
}

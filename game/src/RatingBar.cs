/*
 * Turns a slider value into a leaf-icon rating in half steps, with full, half and empty sprites
 * and a label, and lays out the icons evenly when gizmos are drawn.
 */
using System.Linq;
using UnityEngine;

public class RatingBar : MonoBehaviour
{
	UISprite[] stars;
	UILabel label;
	string[] spriteNames = new[] { "icon_leaf03", "icon_leaf02", "icon_view_leaf01" };


	void Start ()
	{		
		init ();
	}
	
	void init()
	{
		// Icons are ordered by child name, so those names set the left-to-right order.
		stars = GetComponentsInChildren<UISprite> ().OrderBy (item => item.gameObject.name).ToArray ();
		
		var slider = GetComponent<UISlider> ();
		
		slider.onValueChange = OnValueChanged;
		
		label = GetComponentInChildren<UILabel> ();
	}
	
	void OnValueChanged (float val)
	{
		// 0.65 gives CeilToInt(6.5)=7, so num=3 and remainder=1: three full icons, a half icon at
		// index 3, and the label "3.5". 0.73 gives 8, so four full icons and "4.0".
		int num = Mathf.CeilToInt (val * 10) / 2;
		int remainder = Mathf.CeilToInt (val * 10) % 2;
		
		for (int i = 0; i < stars.Length; i++) {
			if (i < num) {
				stars [i].spriteName = spriteNames [2];
			} else if (i == num) {
				stars [i].spriteName = spriteNames [remainder];
			} else {
				stars [i].spriteName = spriteNames [0];
			}
		}

		label.text = (num + remainder * 0.5f).ToString("F1");
	}

	void OnDrawGizmos ()
	{
		init();
		
		BoxCollider c = (BoxCollider)collider;
		// Icon i sits at (2i+1)/10 of the collider width, which is 0.1, 0.3, 0.5 and so on.
		c.size = new Vector3(c.size.x, (stars[0].GetAtlasSprite()).outer.height, c.size.z);
		c.center = new Vector3(c.size.x * 0.5f, c.center.y, c.center.z);

		for (int i = 0; i < stars.Length; i++) {
			stars[i].transform.localPosition = new Vector3 (c.size.x * 0.1f * (2 * i + 1), 0, 0);
		}
	}
}

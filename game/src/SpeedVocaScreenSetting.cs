/*
 * Lays out the top bar and word counter from the screen size at start. The width value is
 * Screen.width times the camera's orthographic size: with 1280 and 1, the bar parent sits at x =
 * -540, the bar is 1160 wide, the label is centred at 580 with line width 1120, and the counter
 * sits at x = 440.
 */
using UnityEngine;

public class SpeedVocaScreenSetting : MonoBehaviour 
{
    public Camera MainCamera;

    public GameObject TopBG;
    public GameObject TopLabel;
    public GameObject WordCountGroup;

    private void Start()
    {
		float widthL_wXh = Screen.width * MainCamera.orthographicSize;

		TopBG.transform.parent.transform.localPosition = new Vector3 (-widthL_wXh / 2f + 100f, 360f, 0);
		TopBG.transform.localScale = new Vector3 (widthL_wXh - 120f, TopBG.transform.localScale.y, TopBG.transform.localScale.z);

		TopLabel.transform.localPosition = new Vector3 (TopBG.transform.localScale.x / 2f, TopLabel.transform.localPosition.y, TopLabel.transform.localPosition.z);
		TopLabel.GetComponent<UILabel>().lineWidth = (int)(TopBG.transform.localScale.x - 40f);

        WordCountGroup.transform.localPosition = new Vector3(widthL_wXh / 2f - 200f, 220f, 0);
    }
}

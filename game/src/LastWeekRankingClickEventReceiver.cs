/*
 * Routes clicks on the last-week ranking window's buttons to the object tagged
 * last_ranking_controller, after playing the click sound. targetName is compared with the static
 * button names and the TAB01 to TAB06 literals, and the first match sends one message. The OK and
 * close buttons both end the window, the select buttons open or close the category menu, and the
 * three list buttons switch between the A, C and B ranking lists. No match, or no tagged object,
 * means nothing is sent.
 */
using UnityEngine;

public class LastWeekRankingClickEventReceiver : MonoBehaviour
{
		public string targetName;
		
    //UIClickEvent에 등록하는 타겟명 설정
    private static string OK_BTN = "OK_BTN";
    private static string CLOSE_BTN = "CLOSE_BTN";
    private static string SELECT_BTN = "SELECT_BTN";
    private static string SELECT_HIDE_BTN = "SELECT_HIDE_BTN";
    private static string ALL_BTN = "ALL_BTN";
    private static string ACADEMY_BTN = "ACADEMY_BTN";
    private static string BATTLE_BTN = "BATTLE_BTN";

    private void OnClick ()
		{
				SoundManager.PlaySound (Sound.EFF_BTN_CLK);

        //확인버튼 클릭옵션
        if (OK_BTN.Equals(targetName)) {
          GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
          if (obj != null) {
						obj.SendMessage ("closeOfThisWeek");
					}
        }else if (CLOSE_BTN.Equals(targetName)) {
          GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
          if (obj != null) {
						obj.SendMessage ("closeOfThisWeek");
					}
        } else if (SELECT_BTN.Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("ShowMenu");
					}
        } else if (SELECT_HIDE_BTN.Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("HideMenu");
					}
        } else if (ALL_BTN.Equals(targetName)) {
          GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
          if (obj != null) {
						obj.SendMessage ("World");
					}
        } else if (ACADEMY_BTN.Equals(targetName)) {
          GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
          if (obj != null) {
						obj.SendMessage ("Campus");
					}
        } else if (BATTLE_BTN.Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("Battle");
					}
				} else if("TAB01".Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("setTabColor", 1);
					}
				} else if("TAB02".Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("setTabColor", 2);
					}
				} else if("TAB03".Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("setTabColor", 3);
					}
				} else if("TAB04".Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("setTabColor", 4);
					}
				} else if("TAB05".Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("setTabColor", 5);
					}
				} else if("TAB06".Equals(targetName)) {
					GameObject obj = GameObject.FindGameObjectWithTag ("last_ranking_controller");
					if (obj != null) {
						obj.SendMessage ("setTabColor", 6);
					}
				}
	}
}

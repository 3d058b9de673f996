/*
 * On Awake, hides or rearranges UI parts according to the company options and the country code
 * held by ValueManager: the message button, the friend send-message object, the world ranking tab
 * and the library course and test categories. Each step checks its reference for null first, so a
 * prefab can leave unrelated fields empty.
 */
using UnityEngine;
using System;

public class TypeManager : MonoBehaviour {
	public GameObject MessageBtn;
	public Transform ShelfBGSprite;
	
	public GameObject FriendSendMessage;

	public GameObject WWR_AllBtn;
	public GameObject WWR_AcademyBtn;
	public GameObject WWR_BattleBtn;	

	public GameObject LIB_btn_category_course;
	public GameObject LIB_btn_category_test;
	
	void Awake() {
		MainObject();
		FriendListObject();
		WeeklyWorldRankingObject();
		LibraryCategory();
	}
	
	private void MainObject () {
		// A missing option defaults to "Y", so only an explicit "N" hides anything; the empty
		// strings seeded in ValueManager.Awake also keep the UI shown.
		if(ExtensionMethods.getObject (ValueManager.getInstance.OnCompanyOption, "use_message_yn", "Y").ToString().Equals("N")) {
			if(MessageBtn != null) {			
				MessageBtn.SetActive(false);
				// Narrows the shelf background by 120 units in x to close the space left by the
				// hidden button.
				ShelfBGSprite.localScale = new Vector3(ShelfBGSprite.localScale.x - 120f, ShelfBGSprite.localScale.y, ShelfBGSprite.localScale.z);
			}
		}		
	}
	
	private void FriendListObject() {
		if(ExtensionMethods.getObject (ValueManager.getInstance.OnCompanyOption, "world_friend_yn", "Y").ToString().Equals("N")) {
			if(FriendSendMessage != null) {
				FriendSendMessage.SetActive(false);
			}
		}
	}
	
	private void WeeklyWorldRankingObject() {
		//	전체 랭킹이 없을 경우
		//	전체 랭킹 탭을 완전히 숨긴다.
		if(ExtensionMethods.getObject (ValueManager.getInstance.OnCompanyOption, "world_rank_yn", "Y").ToString().Equals("N")) {
			if(WWR_AllBtn != null) {
				WWR_AllBtn.SetActive(false);
				// Shifts the tabs left one slot: Battle takes Academy's old spot, then Academy
				// takes All's. Reversing the two lines would put Battle on All's spot too.
				WWR_BattleBtn.transform.localPosition = WWR_AcademyBtn.transform.localPosition;
				WWR_AcademyBtn.transform.localPosition = WWR_AllBtn.transform.localPosition;
			}
		}
	}

	private void LibraryCategory() {
		//	한국이 아닌 경우 코스와 시험지를 비활성화 한다.
		if (!ValueManager.getInstance.OnCountryCode.Equals("KR")) {
			if(LIB_btn_category_course != null) {
				LIB_btn_category_course.SetActive(false);
				LIB_btn_category_test.SetActive(false);
			}
		}
	}
}

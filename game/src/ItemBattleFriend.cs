/*
 * Fills one row of a friend or battle list from a hashtable. In state "battle" it shows the crown,
 * the win percent and the win count as digit sprites; any other state shows the high score
 * instead. The row also sets its mine/friend background, a medal or digit rank, the VS button, the
 * photo and a hidden member number. The table is kept in htBattle first, because the digit and
 * texture loaders receive the whole table.
 */
using UnityEngine;
using System.Collections;

public class ItemBattleFriend : MonoBehaviour {

		public UISprite bgImgMy;
		public UISprite bgImgFriend;
		public UISprite ranking;
		public GameObject rankingNum;
		public UILabel nameLabel;
		public UILabel percentage;
		public UIButton vsBtn;
		public GameObject ProfilePhotoImage; 			// profile
		public GameObject battleCount;
		/// <summary>
		/// Set by SettingData before SettingBattleCountImg and SettingMemberScore read it to pick
		/// their x offset.
		/// </summary>
		string state;
		public UILabel member_no_Label;
		Hashtable htBattle;
		public UISprite CrownSprite;

		/// <summary>
		/// A null table leaves the row as it was.
		/// </summary>
		void SettingData(Hashtable ht) {
				if (ht != null) {
						htBattle = ht;

						//WinPercent, HiScore 에 따라서 셋팅

						state = ht.getObject ("state", string.Empty).ToString ();// state battle

						if (state == "battle") {
								percentage.enabled = true;
								CrownSprite.enabled = true;
								SettingPercentage (ht.getObject ("win_percent", "0").ToString ());
								SettingBattleCountImg (ht.getObject ("win_count", "0").ToString ());
						} else {
								percentage.enabled = false;
								CrownSprite.enabled = false;
								SettingMemberScore (ht.getObject ("hi_score", "0").ToString ());
						}

						SettingBgImg (ht.getObject ("my_yn", "N").ToString ());
						// A missing rank falls back to "100", which takes the digit path.
						SettingRankingImg (ht.getObject ("rank", "100").ToString ());
						SettingNameLabel (ht.getObject ("member_name", string.Empty).ToString ());
						SettingVSButton (ht.getObject ("session_state", "OFF").ToString ());
						SettingProfilePhoto (ht.getObject ("member_image", string.Empty).ToString ());
						SettingMemberNo (ht.getObject ("member_no", string.Empty).ToString ());
				}
		}

		void SettingBgImg(string index) {

		string loginType = PlayerPrefs.GetString("LOGIN_TYPE");
		
		// Guest logins hide the VS button and leave both backgrounds untouched; otherwise the
		// player's own row ("Y") hides the button.
		if(loginType.Equals("guest"))
		vsBtn.GetComponent<UIButton>().VisibleOffButtonSprite();
		else
		{
				if ("Y".Equals (index)) {
					bgImgMy.enabled = true;
						bgImgFriend.enabled = false;
						vsBtn.GetComponent<UIButton>().VisibleOffButtonSprite();
				} else {
					bgImgMy.enabled = false; 
					bgImgFriend.enabled = true;
					vsBtn.GetComponent<UIButton>().VisibleOnButtonSprite();
				}
		}
		}

		void SettingRankingImg(string index) {

				int rankIndex = int.Parse (index);
				int l = index.Length;
				// Ranks 1–3 use medal sprites result_icon_medal_01 to _03, sized pixel-perfect and
				// then shrunk to 80%.
				if (rankIndex <= 3) {
						ranking.enabled = true;
						rankingNum.SetActive (false);
						ranking.spriteName = "result_icon_medal_0" + rankIndex;
						ranking.MakePixelPerfect ();
						float x = ranking.transform.localScale.x * 0.8f;
						float y = ranking.transform.localScale.y * 0.8f;
						ranking.transform.localScale = new Vector3 (x, y, 1);
				} else {
						ranking.enabled = false;
						rankingNum.SetActive (true);
						UISprite[] sprites = rankingNum.GetComponentsInChildren<UISprite> ();
						// Old digit sprites are removed before LoadNumber builds new ones from the
						// stored table.
						foreach (UISprite sp in sprites) {
								Destroy (sp.gameObject);
						}

						float xPos = 30;
						float yPos = rankingNum.transform.localPosition.y;
						float rankXPos = 0;

						// Multi-digit ranks shift 10 units left; for example "7" sits at x 30 and
						// "45" at x 20.
						if (index.Length >= 2) {
								rankXPos = xPos - 10;
						} else {
								rankXPos = xPos;
						}

						rankingNum.SendMessage ("LoadNumber", htBattle);
						rankingNum.transform.localPosition = new Vector3 (rankXPos, yPos, 0);
				}
		}

	void SettingBattleCountImg(string score) {
		GameObject obj = battleCount;
		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
		foreach (UISprite sp in sprites) {
			Destroy(sp.gameObject);
		} 
		
		float xPos = obj.transform.localPosition.x;
		float yPos = obj.transform.localPosition.y;
		float zPos = obj.transform.localPosition.z;
		
		// The number component's return value becomes the new x, replacing the position read
		// above, and is then nudged by the state offset.
		xPos = (float) obj.GetComponent<CommonNumberToSprite>().NumberToString(score);
		
		if (state == "battle"){
		xPos -= 7;
		}
		else{
		xPos -= 40;
		}
		obj.transform.localPosition = new Vector3(xPos, yPos, zPos);

	}



	void SettingNameLabel(string name) {
		nameLabel.text = name;
	}


	void SettingPercentage(string percent) {
		percentage.text = "(" + percent + "%)";
	}

	void SettingVSButton(string index) {
        // Unless study_kind is voca or gram or the battle lobby is open, the button is forced OFF;
        // only the exact value "ON" enables it.
        if (!ValueManager.getInstance.hashValue["study_kind"].ToString().Equals("voca") && !ValueManager.getInstance.hashValue["study_kind"].ToString().Equals("gram") && !ValueManagerBattle.getInstance.IsBattleLobby)
        {
			index = "OFF";
		}

		
		if (index != "ON"){
		vsBtn.GetComponent<UIButton>().DisableButtonSprite();
			
		}
		else{
		vsBtn.GetComponent<UIButton>().EnableButtonSprite();
		}
	}

	void SettingProfilePhoto(string index) {

		if (!string.IsNullOrEmpty(index)) {
			ProfilePhotoImage.transform.Find("member_image").GetComponent<UITexture>().enabled = true;
			ProfilePhotoImage.transform.Find("member_noimage").GetComponent<UITexture>().enabled = false;
			ProfilePhotoImage.transform.Find("member_image").BroadcastMessage("LoadTextureFromFileOrWWW", htBattle);
		} else {
			ProfilePhotoImage.transform.Find("member_image").GetComponent<UITexture>().enabled = false;
			ProfilePhotoImage.transform.Find("member_noimage").GetComponent<UITexture>().enabled = true;

		}
	}

	void SettingMemberNo(string index) {
		// The number stays on a disabled label, so the row carries it without showing it.
		member_no_Label.enabled = false;
		member_no_Label.text = index;
	}
	
	/// <summary>
	/// Works like SettingBattleCountImg but draws the high score, with a 48-unit left shift outside
	/// battle state.
	/// </summary>
	void SettingMemberScore(string score) {
		GameObject obj = battleCount;
		UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
		foreach (UISprite sp in sprites) {
			Destroy(sp.gameObject);
		} 
		
		float xPos = obj.transform.localPosition.x;
		float yPos = obj.transform.localPosition.y;
		float zPos = obj.transform.localPosition.z;
		
		xPos = (float) obj.GetComponent<CommonNumberToSprite>().NumberToString(score);
		
		if (state == "battle"){
		xPos -= 7;
		}
		else{
		xPos -= 48;
		}
		obj.transform.localPosition = new Vector3(xPos, yPos, zPos);
		
	}

}

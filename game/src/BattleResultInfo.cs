/*
 * Fills one player's panel on the battle result screen from the table that BattleResult sends to
 * setData. The table is kept in MemberInfo because the photo and flag loaders receive the whole
 * table rather than one image value. setData then sets the name, company and win or lose display.
 * For the "VO" play type only, it shows either the bingo mark or the score. Awake hides the win
 * effect until setData decides.
 */
using UnityEngine;
using System.Collections;

public class BattleResultInfo : MonoBehaviour
{
	public UITexture MemberProfile;
	public UILabel MemberName;
	public UITexture MemberFlag;
	public UILabel CompanyName;	
	public GameObject WinParticle;
	public GameObject MemberScore;
	public GameObject LoseSprite;
	public GameObject bingo;
	
	public GameObject WinLose;
	

	private Hashtable MemberInfo;
	
	void Awake()
	{
		WinParticle.SetActive(false);
	}
	
	void setData(Hashtable ht)
	{
		// Must be stored before the photo and flag calls below, which broadcast it.
		MemberInfo = ht;
		SettingProfilePhoto(ExtensionMethods.getObject(ht, "member_image", string.Empty).ToString());		//양쪽 다 오긴왔네
		SettingFlag(ExtensionMethods.getObject(ht, "flag_image", string.Empty).ToString());				//양쪽 다 오긴왔네
		SettingNameLabel(ExtensionMethods.getObject(ht, "member_name", string.Empty).ToString());			//양쪽 다 오긴왔네
		SettingCompanyNameLabel(ExtensionMethods.getObject(ht, "company_name", string.Empty).ToString());	//양쪽 다 오긴왔네
		SettingWinner(ExtensionMethods.getObject(ht, "WinnerState", "N").ToString());
		
		// Any other play type, including the "WR2" default, leaves the bingo and score objects
		// untouched.
		if (ExtensionMethods.getObject(ht, "play_type", "WR2").ToString().Equals("VO"))
		{
			if (ExtensionMethods.getObject(ht, "WinnerState", "N").ToString().Equals("Y") && ExtensionMethods.getObject(ht, "bingo_yn", "N").ToString().Equals("Y"))
			{
				WinLose.transform.localPosition = new Vector3(WinLose.transform.localPosition.x, -65, WinLose.transform.localPosition.z);
				bingo.SetActive(true);
			}
			else
			{
				WinLose.transform.localPosition = new Vector3(WinLose.transform.localPosition.x, -65, WinLose.transform.localPosition.z);
				MemberScore.SetActive(true);
				SettingScoreLabel(ExtensionMethods.getObject(ht, "score", "0").ToString());
			}
	
		}
	}	
	
	void SettingProfilePhoto(string index)
	{
		if(!string.IsNullOrEmpty(index))
		{
			// The image value is only tested for emptiness. The loaders get the full table.
			MemberProfile.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);		//여기는 거기까지 만으로 뽑는다.		
		}
	}	
	
	void SettingFlag(string index)
	{
		{
			MemberFlag.BroadcastMessage("LoadTextureFromFileOrWWW", MemberInfo);	//만약 플래그정보가 없으면 executeDefaultImage에서 null이라서 에러가 발생할꺼임.
		}
	}	
	
	void SettingNameLabel(string val)
	{
		MemberName.GetComponent<UILabel>().text = val;
	}
	
	void SettingCompanyNameLabel(string val)
	{
		CompanyName.GetComponent<UILabel>().text = val;
	}
	
	void SettingWinner(string winner)
	{
		if(winner == "Y")
		{
			WinParticle.SetActive(true);
			LoseSprite.GetComponent<UISprite>().enabled = false;
		}
		else
		{
			WinParticle.SetActive(false);
			LoseSprite.GetComponent<UISprite>().enabled = true;
		}
	}
	
	void SettingScoreLabel(string score)
	{
        // Old digit sprites are destroyed before the new number is drawn, so repeated calls do not
        // stack digits.
        foreach(UISprite sprite in MemberScore.GetComponentsInChildren<UISprite>())
        {
            Destroy(sprite.gameObject);
        }

        // 자릿수 계산
        float positionX = MemberScore.transform.localPosition.x;
        float positionY = MemberScore.transform.localPosition.y;
        float positionZ = MemberScore.transform.localPosition.z;

        //  점수수정
		float scoreWidth = MemberScore.GetComponent<CommonNumberToSprite>().NumberToString(score, string.Empty);
		
		// Moves the score right by half the width NumberToString returns; a width of 60 shifts it
		// 30 units. Each call shifts again from the current position.
		positionX = positionX + scoreWidth / 2.0f;
		
        MemberScore.transform.localPosition = new Vector3(positionX, positionY, positionZ);
	}
}

/*
 * Fills one player's panel on the round result screen from a hashtable received through setData.
 * Profile and flag image loading is handed to child components by broadcasting the whole
 * hashtable. The name labels are set, and the score is drawn as sprites and repositioned. Then
 * either the win particle or the lose sprite is shown.
 */
using UnityEngine;
using System.Collections;

public class BattleRoundResultInfo : MonoBehaviour
{
	#region Field
	
	private Hashtable MemberInfo;
	
	#endregion
	#region unity UI UX setting
	public UITexture MemberProfile;
	public UILabel MemberName;
	public UITexture MemberFlag;
	public UILabel CompanyName;
	public GameObject MemberWinningRate;
	public GameObject WinParticle;
	public GameObject MemberScore;
	
	public GameObject LoseSprite;


	#endregion
	#region Unity Main Method
	
	void Awake()
	{
		// The particle stays hidden until setData marks this side as the winner.
		WinParticle.SetActive(false);
	}
	
	#endregion
	#region Private Method 
	
	void setData(Hashtable ht)
	{
		// Stored first because the image setters broadcast this whole hashtable, not the string
		// they are given.
		MemberInfo = ht;
		SettingProfilePhoto (ht.getObject ("member_image",string.Empty).ToString ());
		SettingFlag( ht.getObject ("flag_image",string.Empty).ToString ());
		SettingNameLabel (ht.getObject ("member_name",string.Empty).ToString ());
		SettingCompanyNameLabel (ht.getObject ("company_name",string.Empty).ToString ());
		SettingWinningRate(ht.getObject("score",string.Empty).ToString());
		SettingWinner (ht.getObject ("WinnerState","N").ToString ());
	}
	void SettingProfilePhoto(string index)
	{
		// Profile loading is skipped when member_image is empty; the flag has no such check.
		if(!string.IsNullOrEmpty(index))
		{
			MemberProfile.BroadcastMessage ("LoadTextureFromFileOrWWW",MemberInfo);
		}
	}
	void SettingFlag(string index)
	{
		MemberFlag.BroadcastMessage("LoadTextureFromFileOrWWW",MemberInfo);
	}

	void SettingNameLabel(string val)
	{
		MemberName.GetComponent<UILabel>().text = val;
	}
	void SettingCompanyNameLabel(string val)
	{
		CompanyName.GetComponent<UILabel>().text = val;
	}

	void SettingWinningRate(string score)
	{
		// NumberToString draws the score and returns its width; half of it minus 17 sets the x
		// position, so width 60 gives x 13.
		float _width = MemberWinningRate.GetComponent<CommonNumberToSprite>().NumberToString(score, string.Empty);
		_width = _width/2 - 17;
		MemberWinningRate.transform.localPosition = new Vector3(_width,-5,0);
	}

	void SettingWinner(string winner)
	{
		// Any other value, including the default N for a missing key, shows the lose sprite.
		if(winner == "Y")
		{
			LoseSprite.GetComponent<UISprite>().enabled = false;
			WinParticle.SetActive(true);
		}else{
			LoseSprite.GetComponent<UISprite>().enabled = true;
			WinParticle.SetActive(false);
		}
	}

	#endregion
}

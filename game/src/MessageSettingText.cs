/*
 * Fills its UILabel from one key of a message row's Hashtable when LoadText is broadcast,
 * formatting dates, emails and member types. A missing or null value leaves the label text as it
 * was.
 */
using UnityEngine;
using System.Collections;
public class MessageSettingText : MonoBehaviour {

	public	string				key_name;										// hashTable의 key 이름 넣어주세용
	private	string				text;
	
	void LoadText(Hashtable hashtable) {
		UILabel label = GetComponent<UILabel>();	
		if (null != hashtable[key_name]) {
			
			if (key_name == "reg_date" ||
				key_name == "notice_start_dtime") {
				text = ConvertDate(hashtable[key_name].ToString());
			} else if (key_name == "reg_member_email" ||
					   key_name == "member_email") {
				text = "("+hashtable[key_name].ToString()+")";
			} else if (key_name == "member_type") {
				text = ConverMembType(hashtable[key_name].ToString());
			} else {
				text = hashtable[key_name].ToString();
			}

			label.text = text;
		}
	}
	
	/// <summary>
	/// Keeps the first eight characters, with dots after the fourth and sixth, and prefixes any
	/// existing label text plus a space. For example, label "Sent" and input "12345678" give "Sent
	/// 1234.56.78".
	/// </summary>
	string ConvertDate(string date) {
		int length = date.Length;
		string convertDate = string.Empty;
		
		UILabel label = GetComponent<UILabel>();
		
		for (int i=0;i<length; i++) {
			if (!string.IsNullOrEmpty(label.text) && i == 0) {
				convertDate = convertDate + label.text + " " + date[i];
			} else if (i == 4) {
				convertDate = convertDate + "." + date[i];
			} else if (i == 6) {
				convertDate = convertDate + "." + date[i];
			} else if (i == 8) break;
			else {
				convertDate = convertDate + date[i];
			}
		}
		return convertDate;
	}
	
	string ConverMembType(string type) {
		
		string _type = string.Empty;
		
		// Any type not listed returns an empty string.
		switch(type) {
		case "memb_type01"	:
			_type = "S.";
			break;
		case "memb_type02"	:
			_type = "P.";
			break;
		case "memb_type03"	:
			_type = "A.";
			break;
		case "memb_type04"	:
			_type = "T.";
			break;
		}
		
		return _type;
		
	}
}

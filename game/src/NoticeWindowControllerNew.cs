/*
 * Fills a notice or mission popup from a table passed to setData, then broadcasts the table for
 * texture loading. The "mod" value picks the mode: "N" uses the notice fields and key, and "M"
 * uses the mission fields and key with the checkbox hidden. The saved PlayerPrefs string is read
 * in setData and extended on close or reject. Either path destroys the popup and asks Main for the
 * next window.
 */
using UnityEngine;
using System.Collections;

public class NoticeWindowControllerNew : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel emailLabel;
	public UILabel areaLabel;

	public UILabel dateLabel;
	public UILabel titleLabel;
	public UILabel contentLabel;

	public GameObject ObjCheckbox;

	private string article_seq;
	/// <summary>
	/// notice_mod is set only in setData, so setData must run before DestroyRoot or a reject.
	/// </summary>
	private string notice_mod;
	private Hashtable htmain;
	/// <summary>
	/// This holds the PlayerPrefs string read for the current mode; close and reject append to it
	/// before saving.
	/// </summary>
	private string aSeq;

	void Start ()
	{
	}
	
	void setData(Hashtable ht){
		htmain = ht;

		string objEmail = ht.getObject ("member_email", string.Empty).ToString();
		nameLabel.text = ht.getObject ("member_name", string.Empty).ToString();
		emailLabel.text = objEmail;

		// The email label is placed 10 units right of the name's rendered width, which is relative
		// width times font size, added to the name's x.
		float emailLabelXPosition = nameLabel.relativeSize.x * nameLabel.font.size +  nameLabel.transform.localPosition.x + 10.0f;
		emailLabel.transform.localPosition = new Vector3 (emailLabelXPosition, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);

		areaLabel.text = ht.getObject ("company_name", string.Empty).ToString();
		titleLabel.text = ht.getObject ("title", string.Empty).ToString();

		// When the label wrapped or cut the title, the shown part gets "..." and the line is
		// widened by 20 to make room.
		if (titleLabel.text.Length > titleLabel.processedText.Length) {
			titleLabel.text = titleLabel.processedText + "...";
			titleLabel.lineWidth = titleLabel.lineWidth + 20;
		}

		notice_mod = ht.getObject ("mod", "N").ToString();
		if (ht.getObject ("mod", "N").ToString ().Equals ("N")) {
			ObjCheckbox.SetActive(true);
			article_seq = htmain.getObject("article_seq", "0").ToString();
			aSeq = PlayerPrefs.GetString ("MAIN_NOTICE_ARTICLE_SEQ");

			string RegData = ht.getObject ("reg_date", string.Empty).ToString();
			if(RegData != string.Empty)
				RegData = ConvertDate(RegData);

			// Literal backslash-r sequences in the content are removed.
			contentLabel.text = ht.getObject ("app_popup_contents", string.Empty).ToString().Replace("\\r", string.Empty);
			dateLabel.text = RegData;
		} else if(ht.getObject ("mod", "N").ToString ().Equals ("M")){
			ObjCheckbox.SetActive(false);
			article_seq = htmain.getObject("mission_seq", "0").ToString();
			aSeq = PlayerPrefs.GetString ("MAIN_MISSION_ARTICLE_SEQ");

			string RegDataStart = ht.getObject ("start_date", string.Empty).ToString();
			if(RegDataStart != string.Empty)
				RegDataStart = ConvertDate(RegDataStart);

			string RegDataFinish = ht.getObject ("finish_date", string.Empty).ToString();
			if(RegDataFinish != string.Empty)
				RegDataFinish = ConvertDate(RegDataFinish);

			contentLabel.text = ht.getObject ("memo", string.Empty).ToString().Replace("\\r", string.Empty);

			// Dates appear only when both the start and the finish are present; otherwise the date
			// label keeps its earlier text.
			if(RegDataStart != string.Empty && RegDataFinish != string.Empty)
				dateLabel.text = RegDataStart + " ~ " + RegDataFinish;
		}

		BroadcastMessage("LoadTextureFromFileOrWWW", ht);
	}

	/// <summary>
	/// Inserts dots before positions 4 and 6 and stops at position 8, so "abcdefghij" becomes
	/// "abcd.ef.gh". Shorter input ends early, and empty input returns empty.
	/// </summary>
	private string ConvertDate(string date){
		int length = date.Length;
		string resultString = string.Empty;

		for(int i = 0; i < length; i++){
			if(!string.IsNullOrEmpty(date) && i == 0){
				resultString += date[i];
			} else if(i == 4 || i == 6){
				resultString += "." + date[i];
			} else if(i == 8) {
				break;
			}else {
				resultString += date[i];
			}
		}

		return resultString;
	}

	private void showAlert(string msg){
		PopupManager.AlertWindow(
			PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController", 
			"Set_Label", msg
			)
			);
	}
	
	private void StartIndicator() {
		LoadingManager.IndicatorStart (LoadingManager.Hash ("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	
	private void DismissIndicator() {
		LoadingManager.IndicatorStop ();
	}

	void DestroyRoot ()
	{
		NoticeWindowClose ();
	}

	private void NoticeWindowClose() {

		// In mission mode, closing records "/member_articleseq/" so the mission is remembered.
		if (notice_mod.Equals ("M") && article_seq != null && !article_seq.Equals (string.Empty)) {
			string memberNo = ValueManager.getInstance.MemberNo;
			aSeq += "/" + memberNo + "_"+ article_seq + "/";

			PlayerPrefs.SetString ("MAIN_MISSION_ARTICLE_SEQ", aSeq);
		}

		// Unity carries out Destroy at the end of the frame, so the message to Main below still
		// goes out.
		Destroy (gameObject);
		
		GameObject Main = GameObject.Find("Main");		
		if (Main != null)
			Main.SendMessage ("ShowNextNoticeWindow");
	}

	private void NoticeWindowReject() {

		// In notice mode, reject records the notice under the notice key and then runs the normal
		// close.
		if (notice_mod.Equals ("N") && article_seq != null && !article_seq.Equals (string.Empty)) {
			string memberNo = ValueManager.getInstance.MemberNo;
			aSeq += "/" + memberNo + "_"+ article_seq + "/";

			PlayerPrefs.SetString ("MAIN_NOTICE_ARTICLE_SEQ", aSeq);
		}

		NoticeWindowClose();
	}
	
}

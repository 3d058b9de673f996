/*
 * Runs simple notice and mission popups. Closing either one asks the object named Main to show the
 * next notice or mission. Rejecting first appends the article sequence to a string saved in
 * PlayerPrefs under that popup's key.
 */
using UnityEngine;

public class NoticeWindowController : MonoBehaviour
{
	public UILabel label;
	private string article_seq;

	void Start ()
	{
	}
	
	void SetLabel (string msg)
	{
		label.text = msg;
	}

	void SetArticleSeq(string seq){
		// The sequence set here is what a reject records; while it is null or empty, a reject only
		// closes the popup.
		article_seq = seq;
	}
	
	void DismissAlertWindow ()
	{
		PopupManager.popAlertWindowFromQueue ();
	}

	void RejectNotice(){

		string appPopupSeq = PlayerPrefs.GetString ("MAIN_NOTICE_ARTICLE_SEQ");
		if (article_seq != null && !article_seq.Equals (string.Empty)) {
			// Each rejected sequence is wrapped in slashes, for example "12" becomes "/12/", and
			// added to the existing saved string.
			appPopupSeq += "/" + article_seq + "/";
			PlayerPrefs.SetString ("MAIN_NOTICE_ARTICLE_SEQ", appPopupSeq);
		}

		GameObject Main = GameObject.Find("Main");

		if (Main != null)
			Main.SendMessage ("ShowNextNotcie");

		DestroyRoot ();
	}

	void DestroyRoot ()
	{
		GameObject Main = GameObject.Find("Main");
		
		if (Main != null)
			Main.SendMessage ("ShowNextNotcie");

		Destroy (gameObject);
	}

	void RejectMission(){
		
		string appPopupSeq = PlayerPrefs.GetString ("MAIN_MISSION_ARTICLE_SEQ");
		if (article_seq != null && !article_seq.Equals (string.Empty)) {
			appPopupSeq += "/" + article_seq + "/";
			PlayerPrefs.SetString ("MAIN_MISSION_ARTICLE_SEQ", appPopupSeq);
		}
		
		GameObject Main = GameObject.Find("Main");
		
		if (Main != null)
			Main.SendMessage ("ShowNextMission");
		
		DestroyMissionRoot ();
	}
	
	void DestroyMissionRoot ()
	{
		GameObject Main = GameObject.Find("Main");
		
		if (Main != null)
			Main.SendMessage ("ShowNextMission");
		
		Destroy (gameObject);
	}
}

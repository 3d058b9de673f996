/*
 * Routes NGUI clicks on shared buttons to one of three outcomes: a scene load, a message sent to
 * another root object, or values written into ValueManager. The action is chosen from targetName,
 * and in two branches from the names of parent objects. Each click first plays the button sound.
 * After that, the first matching test in the if-else chain wins, so the order of the tests decides
 * which action runs. Keys such as study_kind, chapter_code and sentence_code are written into
 * hashValue before the matching scene change starts.
 */
using UnityEngine;

public class CommonClickReceiver : MonoBehaviour {
	public string targetName;
	public string targetValue;
	private string chapter_code;
	
	private void OnClick() {
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if("btn_addfriend".Equals(targetName)){
			AddFriend();
		}else if("btn_more".Equals(targetName)){
			GameObject contentScroll = GameObject.FindGameObjectWithTag("content_panel");
			if(contentScroll != null) contentScroll.SendMessage ("getDataStart");
		}else if(this.transform.parent.parent.name.ToString() == "btn_education"){
			GameObject goEducation = GameObject.FindGameObjectWithTag("RootEducationClear");
			if(goEducation != null) goEducation.SendMessage ("EducationClick",this.transform.parent.name);
		}else if("btn_close_screen".Equals(targetName)){
			if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}else if("btn_edu_kind".Equals(targetName)){
			// The enabled state of the education_clear child sprite picks the path. If it is
			// enabled, the click goes straight to the chapter list. If it is disabled, an open
			// root object is asked to start the book study.
			if(this.transform.Find ("education_clear").GetComponent<UISprite>().enabled){
				// Keeps the text before the first underscore, e.g. targetValue "voca_01" gives
				// study_kind "voca".
				string studyKind = targetValue.Split("_"[0])[0];
				ValueManager.getInstance.hashValue["study_kind"] = studyKind;
				ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
				CommonFunction cf = new CommonFunction();
				cf.ChapterListGo();
			}else{
				// Roots are tried in the order UIRootDetail, RootChapterClear, RootEducationClear.
				// The latter two send BookSelectStudyStart and return at once, so only the
				// UIRootDetail path switches the battle socket to the Channel state before
				// sending.
				GameObject RootDetailObject = GameObject.FindGameObjectWithTag("UIRootDetail");
				if(RootDetailObject == null){
					RootDetailObject = GameObject.FindGameObjectWithTag ("RootChapterClear");
					if(RootDetailObject != null){
						RootDetailObject.SendMessage ("BookSelectStudyStart", targetValue);
						return;
					}else if(RootDetailObject == null){
						RootDetailObject = GameObject.FindGameObjectWithTag("RootEducationClear");
						if(RootDetailObject != null){
							RootDetailObject.SendMessage ("BookSelectStudyStart", targetValue);
							return;
						}
					}
				}
				if(RootDetailObject != null){
					BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.Channel);
					RootDetailObject.SendMessage ("BookSelectStudyStart", targetValue);
				}
			}
		}else if("btn_book_movie".Equals(targetName)){
			if(ValueManager.getInstance != null){
				ValueManager.getInstance.hashValue["study_kind"] = "mov";
				ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
				ValueManager.getInstance.hashValue["mov_yn"] = "Y";
			}
			CommonFunction cf = new CommonFunction();
			cf.ChapterListGo();
			
		}else if("btn_book_ebook".Equals(targetName)){
			if(ValueManager.getInstance != null && !string.IsNullOrEmpty(ValueManager.getInstance.hashValue.getObject("ebook_url", string.Empty).ToString())){
				Application.OpenURL (ValueManager.getInstance.hashValue.getObject("ebook_url", string.Empty).ToString());
			}
		}else if ("btn_sentence".Equals(targetName)) {
			if(ValueManager.getInstance != null){
				// The chapter code comes from the TP406_SentenceMainGrid_New three levels up, and
				// the sentence code from the parent's TP406_ChapterSubDataSetting. This button
				// therefore needs that exact hierarchy around it.
				ValueManager.getInstance.hashValue["chapter_code"] = (this.transform.parent.parent.parent).GetComponent<TP406_SentenceMainGrid_New>().Chapter_code;
				ValueManager.getInstance.hashValue["sentence_code"] = (this.transform.parent.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_cd);
			}
			CommonFunction.SentenceSelectClick();
		}else if("btn_chapter".Equals(targetName)){
			// For chapter buttons, the grandparent's object name is the chapter code.
			// sentence_code is cleared so that no sentence from an earlier selection stays set.
			ValueManager.getInstance.hashValue["chapter_code"] = (this.transform.parent.parent).name;
			ValueManager.getInstance.hashValue["sentence_code"] = string.Empty;
			CommonFunction.SentenceSelectClick();
		}else if(this.transform.parent.name.ToString() == "TP406_EducationTabButtons"){
			// The last underscore-separated part of targetName names the tab, e.g. "btn_tab_gram"
			// sends "gram" to getSentenceList on the RootChapterList object.
			string[] getButtonName = targetName.Split ("_"[0]);
			TabButtonClick(getButtonName[getButtonName.Length - 1]);
			
		}else if("btn_ProgramGo".Equals(targetName)){
			ValueManager.getInstance.MainSelectMenuData = "btn_program";
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(),false);
		}else if("btn_close".Equals(targetName)){
			SentenceClose();
		}else if("btn_close_mission_chapter".Equals(targetName)){
			CommonFunction.MissionChapterListGo();
		}
	}
	
	#region 클릭메소드
	#region 기능
	private void AddFriend(){
		if(SceneManager.getInstance() != null) SceneManager.getInstance().LoadScene(Scene.SC_FRIEND.Attribute(), true);
	}
	#endregion
	
	private void TabButtonClick(string btn){
		GameObject goLeaning = GameObject.FindGameObjectWithTag("RootChapterList");
		if(goLeaning != null) goLeaning.SendMessage ("getSentenceList", btn);
	}

	/// <summary>
	/// If the txt_video_yn label under TP_Common_btn_close_screen reads "Y", the user goes back to
	/// the library main scene on the btn_my menu with the category cleared. Otherwise the
	/// chapter-clear, education-clear and chapter-list roots are destroyed, and a new detail window
	/// is built for the stored goods_code.
	/// </summary>
	private void SentenceClose()
	{
		if(GameObject.Find ("TP_Common_btn_close_screen/txt_video_yn") != null && GameObject.Find ("TP_Common_btn_close_screen/txt_video_yn").GetComponent<UILabel>().text.Equals("Y"))
		{
			ValueManager.getInstance.MainSelectMenuData = "btn_my";
			TP300_CategoryWindow.SelectCategory = string.Empty;
			SceneManager.getInstance().LoadScene(Scene.SC_LIB_MAIN.Attribute(),false);
		}
		else
		{
			GameObject goTemp = GameObject.FindGameObjectWithTag("RootChapterClear");
			if(goTemp != null) Destroy(goTemp);
			
			goTemp = GameObject.FindGameObjectWithTag("RootEducationClear");
			if(goTemp != null) Destroy(goTemp);
			
			goTemp = GameObject.FindGameObjectWithTag("RootChapterList");
			if(goTemp != null) Destroy(goTemp);

			ValueManager.getInstance.isMissionToBookDetail = true;
			
			GameObject ResultCheck = Instantiate(Resources.Load("Prefabs/TP300_UIRootDetail")as GameObject) as GameObject;
			ResultCheck.SendMessage ("ShowDetailWindowInit", ValueManager.getInstance.hashValue["goods_code"].ToString());
		}
	}
	#endregion
}

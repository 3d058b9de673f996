/*
 * Shows the end-of-stage score panel from the static ht_Score_Setting table. SetScore sets the
 * mode and calls SettingData, which lays out the score and point digits and picks the mission or
 * normal button layout. SettingData then clears stars from any earlier run and restarts the
 * StarScore coroutine. StarScore adds stars one at a time, may show the high-score sprite, then
 * destroys the panel. It then either raises StepScoreEnd or opens the mission chapter clear
 * prefab. The button handlers are private and are reached by message names such as those
 * GameScore_Button_event sends.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameScore_Multiscreen : MonoBehaviour
{
	
	
	public GameObject ParentPanel;
	
	public GameObject NowScorePrefabs;
	public GameObject pointPrefabs;
	public GameObject levelPointPrefabs;
	public GameObject LabelHightScore;
	public GameObject Stars;
	public GameObject highScoreSprite;
	
	public GameObject LvPointSprite;
	public GameObject PointSprite;
	
	private ArrayList arrItem;
	
	/// <summary>
	/// X of the next star in the first row. SettingData resets it to -180 and each star moves it 72
	/// to the right.
	/// </summary>
	private float fXposition = -180f;
	private float fXpositionMission = -180f;

    private CommonFunction _commonFunction = new CommonFunction();
	
	
	private int iTotalStarCount;
	
	/// <summary>
	/// Must be filled before SetScore runs. SettingData calls ToString on the "score", "add_point",
	/// "plus_point" and "high_score" lookups directly, so a missing key throws rather than falling
	/// back to a default.
	/// </summary>
	public static Hashtable ht_Score_Setting;
	
	private bool _isMission = false;

    public GameObject btnOK;
    public GameObject btnList;
    public GameObject btnMission;
    public GameObject YourMarkObj;
    public GameObject YourMarkObjParent;
	
	private int iTotalStarCountMission;
    public UISprite IconFailPass;
    public GameObject Buttons;
    public GameObject btn_mission_retry;

	public static event System.EventHandler StepScoreEnd;
	public static event System.EventHandler StepScoreReplay;

    /// <summary>
    /// Needs an object tagged Study_TimeGauageAndPause in the scene, so that its time gauge is
    /// paused while the panel is shown.
    /// </summary>
    void Start() {
        highScoreSprite.SetActive(false);
        highScoreSprite.transform.localPosition = new Vector3(1.7f, 2f, -5f);
        GameObject obj = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
        obj.SendMessage("PauseTimeGauage");
	}
	

	private void SettingData()
	{
		SoundManager.StopNoLoopingSound();
		// Stops a star coroutine left over from an earlier SetScore, so it cannot keep adding
		// stars after the list is rebuilt.
		StopAllCoroutines();
		
		Stars = Resources.Load("Prefabs/GameScoreStar_Sentence_Dict") as GameObject;
		
		// The float each NumberToString call returns is used as the width of the drawn number. The
		// score is placed at half that width, and the points are placed beside their label sprites
		// by their full width.
		float fScoreWidth = NowScorePrefabs.GetComponent<CommonNumberToSprite>().NumberToString(ht_Score_Setting["score"].ToString(),"");
		float fPointWidth = pointPrefabs.GetComponent<CommonNumberToSprite>().NumberToString(ht_Score_Setting["add_point"].ToString(),"");
		
		float fPlusPointWidth = levelPointPrefabs.GetComponent<CommonNumberToSprite>().NumberToString(ht_Score_Setting["plus_point"].ToString(),"");
		
		LabelHightScore.GetComponent<UILabel>().text = ht_Score_Setting["high_score"].ToString();
		
		NowScorePrefabs.transform.localPosition = new Vector3(fScoreWidth/2,215f,-2f);

		// Each point number sits 70 units plus its own width to the right of its label sprite's x,
		// on the y = -94 row.
		pointPrefabs.transform.localPosition = new Vector3(PointSprite.transform.localPosition.x +fPointWidth + 70,-94f,-2f);

		levelPointPrefabs.transform.localPosition = new Vector3(LvPointSprite.transform.localPosition.x + fPlusPointWidth + 70, -94f, -2f);
		
		// Mission mode turns on from SetScore(true) or from MissionYN "Y". Nothing here turns it
		// off again, so only a later SetScore(false) resets it.
		if(_isMission.Equals(false) &&ExtensionMethods.getObject((Hashtable) ht_Score_Setting, "MissionYN", "N").ToString().Equals("Y")){
			_isMission = true;
		}
		
		
		// Destroys the previous run's stars before arrItem is replaced, because the new list would
		// no longer reference them.
		DeleteList();
		
		arrItem = new ArrayList();
		
		iTotalStarCount = 0;
		iTotalStarCountMission = 0;
		
		if (_isMission.Equals(true))
		{
			YourMarkObj.SetActive(true);
			levelPointPrefabs.SetActive(false);
			pointPrefabs.SetActive(false);
			// In mission mode, basic_starcount from mission_info fills the first row and starcount
			// fills a second row under YourMarkObjParent. A missing key gives "0", so that row
			// gets no stars.
			iTotalStarCount = System.Convert.ToInt32(ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable,"basic_starcount","0").ToString());
			iTotalStarCountMission = System.Convert.ToInt32(ExtensionMethods.getObject((Hashtable) ht_Score_Setting,"starcount","0").ToString());

            IconFailPass.enabled = true;

            // On a pass, the icon's sprite name has "fail" swapped for "pass", retry is hidden and
            // OK is moved to the centre. Otherwise retry is shown and OK is shifted right to make
            // room.
            if (ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "pass_yn", "N").ToString().Equals("Y"))
            {
                IconFailPass.spriteName = IconFailPass.spriteName.Replace("fail", "pass");
                btn_mission_retry.SetActive(false);
                Buttons.transform.localPosition = new Vector3(70f, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                btnOK.transform.localPosition = new Vector3(0f, btnOK.transform.localPosition.y, btnOK.transform.localPosition.z);
            }
            else
            {
                btn_mission_retry.SetActive(true);
                Buttons.transform.localPosition = new Vector3(0, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                btnOK.transform.localPosition = new Vector3(130f, btnOK.transform.localPosition.y, btnOK.transform.localPosition.z);
                IconFailPass.spriteName = IconFailPass.spriteName.Replace("pass", "fail");

            }
            //chap_pass_yn
            if (ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "chap_pass_yn", "N").ToString().Equals("Y"))
            {
                // When the chapter is cleared, OK, List and retry are all replaced by the mission
                // button alone. StarScore also opens the chapter clear screen by itself when it
                // ends.
                btnOK.SetActive(false);
                btnList.SetActive(false);

                btn_mission_retry.SetActive(false);

                btnMission.SetActive(true);

                Buttons.transform.localPosition = new Vector3(0f, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
                
                
            }

		}
		else
		{
			YourMarkObj.SetActive(false);
			levelPointPrefabs.SetActive(true);
			pointPrefabs.SetActive(true);
			// Normal mode shows a single star row taken from starcount and hides the fail/pass
			// icon.
			iTotalStarCount = System.Convert.ToInt32(ExtensionMethods.getObject((Hashtable) ht_Score_Setting,"starcount","0").ToString());

            IconFailPass.enabled = false;
            Buttons.transform.localPosition = new Vector3(70f, Buttons.transform.localPosition.y, Buttons.transform.localPosition.z);
            btnOK.transform.localPosition = new Vector3(0f, btnOK.transform.localPosition.y, btnOK.transform.localPosition.z);


		}
		
		fXposition = -180f;
		fXpositionMission = -180f;
		
		StopAllCoroutines();
		
		// Starts the coroutine by its string name and passes the first row's star count as its
		// only argument.
		StartCoroutine("StarScore",iTotalStarCount);
	}
	

	
	/// <summary>
	/// Sets the mode before SettingData, which reads _isMission to choose the layout and star rows.
	/// </summary>
	private void SetScore(bool isMission)
	{
		_isMission = isMission;
		SettingData();
	}
	
	
	/// <summary>
	/// Destroys every star in arrItem but leaves the list itself; SettingData replaces it right
	/// after.
	/// </summary>
	private void DeleteList()
	{
		if (arrItem != null)
		{
			foreach(GameObject starObj in arrItem){
				NGUITools.Destroy(starObj);
			}
		}
	}
	

	/// <summary>
	/// Counts frame time up to one second, then hides the high-score sprite.
	/// </summary>
	private IEnumerator HighScoreEvent()
	{
		float ftime = 0.0f;
		
		while (ftime < 1.0f)
		{
			ftime = ftime + Time.deltaTime;
			yield return null;
		}
		
		highScoreSprite.SetActive(false);
		//HighScore End
	
	}
	
	
	
	/// <summary>
	/// Places each star 72 units right of the previous one, with 0.2 s between stars. For example,
	/// iCount 3 places stars at x -180, -108 and -36 over about 0.6 s. The mission row follows,
	/// starting again at -180 on its own parent.
	/// </summary>
	private IEnumerator StarScore(int iCount)
	{
		for(int i = 0 ; i < iCount ; i ++)
		{
			
			SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
			GameObject starFill = Instantiate(Stars) as GameObject ;
			
			starFill.transform.parent = ParentPanel.transform;
			
			starFill.transform.localScale = new Vector3(77f,73f,1f);
			
			starFill.transform.localPosition = new Vector3(fXposition,22f,0f);

            starFill.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";

			fXposition = fXposition + 72;
			
            starFill.GetComponent<UISprite>().depth = 17;
			
			starFill.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
			
			// Each star shrinks from scale 150 to its set scale over one second, so it pops in.
			iTween.ScaleFrom(starFill, new Vector3(150,150,150),1);
			
			arrItem.Add(starFill);
			
			
			yield return new WaitForSeconds(0.2f);			
		}
		
		if (_isMission.Equals(true))
		{
			for(int i = 0 ; i < iTotalStarCountMission ; i ++)
			{
				
				SoundManager.PlaySound(Sound.EFF_STU_CLR_STR);
				GameObject starFill = Instantiate(Stars) as GameObject ;
				
				starFill.transform.parent = YourMarkObjParent.transform;
				
				starFill.transform.localScale = new Vector3(77f,73f,1f);
				
				starFill.transform.localPosition = new Vector3(fXpositionMission,22f,0f);
				
                starFill.GetComponent<UISprite>().spriteName = "result_clear_icon_star_on";

                fXpositionMission = fXpositionMission + 72;

                starFill.GetComponent<UISprite>().depth = 17;

                starFill.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;

                iTween.ScaleFrom(starFill, new Vector3(150, 150, 150), 1);
				
				
				
				
				arrItem.Add(starFill);
				
				
				yield return new WaitForSeconds(0.2f);
			}

            
		}
		
		// The high-score sprite shows only in normal mode and only when the score is strictly
		// greater than high_score; an equal score does not count.
		if (System.Convert.ToInt32(ht_Score_Setting["score"].ToString()) > System.Convert.ToInt32(ht_Score_Setting["high_score"].ToString()) && _isMission.Equals(false))
		{
			SoundManager.PlaySound(Sound.EFF_STU_CLR_STO);
			highScoreSprite.SetActive(true);
			
			//HighScore
			
		}
		
		yield return new WaitForSeconds(2f);
		
		// Destroy takes effect at the end of the frame, so the event calls below still run during
		// this step.
		Destroy(gameObject);
        // A cleared chapter goes on to the chapter clear screen; every other case, with or without
        // mission_info, raises StepScoreEnd.
        if (ht_Score_Setting["mission_info"] != null)
        {
            if (ExtensionMethods.getObject(ht_Score_Setting["mission_info"] as Hashtable, "chap_pass_yn", "N").ToString().Equals("Y"))
            {
                MissionButtonEvent();
            }
            else
            {
                if (StepScoreEnd != null) StepScoreEnd(this, null);
            }
        }
        else
        {
            if (StepScoreEnd != null) StepScoreEnd(this, null);
        }
	}
	
	private void OkButtonEvent()
	{
		// The event is raised before the panel is destroyed, so listeners run while the panel
		// still exists.
		if (StepScoreEnd != null) StepScoreEnd(this, null);
		
		Destroy(gameObject);

		//Panel End
	}
	
	
	
	
	private void RetryButtonEvent()
	{

		if (StepScoreReplay != null) StepScoreReplay(this, null);
		Destroy(gameObject);
		
		
		//Panel End		
		
	}
	
	
	
	
	private void ListButtonEvent()
	{
		
		// Goes to the mission list or the chapter list by mode. The panel is not destroyed here.
		if (_isMission.Equals(true))
		{
            CommonFunction.MissionListGo();
		}
		else
		{
            _commonFunction.ChapterListGo();
		}
	}

    private void MissionButtonEvent()
    {
        Destroy(gameObject);
        // Destroys this panel and hands mission_info to a freshly loaded MissionChapterClear
        // prefab through a setMissionChapterClear message.
        GameObject objMissionChapterClear = Instantiate(Resources.Load("Prefabs/MissionChapterClear")) as GameObject;
        objMissionChapterClear.SendMessage("setMissionChapterClear", ht_Score_Setting["mission_info"] as Hashtable);

    }
	
}

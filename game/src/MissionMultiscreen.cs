/*
 * Drives the weekly mission screen. It keeps one day in _date whose week is on show, asks the
 * server for that week's missions, and hands the reply to whichever of the three tab panels (main,
 * ranking, medal) is active. Start and the week arrows both rewrite the week label and rerun
 * initMissionList. That coroutine caches the reply in _outData together with the Monday string it
 * asked for in _monday, so the tab handlers can redraw a panel without a new request. The chosen
 * day is also written to ValueManager so the same week comes back when the scene reloads, and
 * ExitEvent clears it. After a successful load, a weekly result popup appears at most once per
 * Monday-to-Sunday week, tracked in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MissionMultiscreen : MonoBehaviour 
{
    public Camera CameraOthSize;
    public GameObject MainExitBtn;
    public GameObject Top3Button;

    public GameObject MainButton;
    public GameObject RankingButton;
    public GameObject MedalButton;
    public GameObject DayGameObject;
    public GameObject MissionMain;
    public GameObject MissionRanking;
    public GameObject MissionMedal;

    public GameObject MissionWeeklyRankingResultPopup;

    /// <summary>
    /// Any day inside the shown week; getMonday and getSunday derive the week from it, and a Sunday
    /// here stands for the week that begins the next day.
    /// </summary>
    private DateTime _date;
    /// <summary>
    /// Latest parsed server reply, stored before its result_code is checked; null until the first
    /// reply arrives.
    /// </summary>
    private Hashtable _outData;
    /// <summary>
    /// Monday string (yyyyMMdd) sent with the request that produced _outData, so the ranking panel
    /// gets the week matching the data even after _date has moved on.
    /// </summary>
    private string _monday;
    
    private void Start()
    {
        // The exit button is pinned 50 units inside halfXPos, the day label 47 units left of the
        // exit button, and Top3Button at the mirrored -halfXPos.
        float halfXPos = CameraOthSize.orthographicSize * Screen.width / 2;
        float halfYPos = CameraOthSize.orthographicSize * Screen.height / 2;
        MainExitBtn.transform.localPosition = new Vector3(halfXPos-50, 310, 0);
        DayGameObject.transform.localPosition = new Vector3(MainExitBtn.transform.localPosition.x-47, DayGameObject.transform.localPosition.y, DayGameObject.transform.localPosition.z);
        Top3Button.transform.localPosition = new Vector3(-halfXPos,Top3Button.transform.localPosition.y, Top3Button.transform.localPosition.z);
            
         // getMonday maps a Sunday to the following Monday, so on a Sunday the day is stepped back
         // to Saturday to keep today's Monday-to-Sunday week on screen: Saturday (6) plus 1-6 = -5
         // days gives the Monday six days before today.
         _date = DateTime.Today.DayOfWeek == DayOfWeek.Sunday ? DateTime.Today.AddDays(-1) : DateTime.Today;
        // A default date means no week was saved (the exit path clears it), so start on today's week;
        // otherwise return to the week the user last viewed.
        if (default(DateTime) == ValueManager.getInstance.OnMissionSaveCurrentDate)
        {
            ValueManager.getInstance.OnMissionSaveCurrentDate = _date;
        }
        else
        {
            _date = ValueManager.getInstance.OnMissionSaveCurrentDate;
        }
        // The label reads as the Monday in yyyy.MM.dd, a tilde, and the Sunday in MM.dd; both come
        // from the string helpers and are parsed back with the same yyyyMMdd pattern.
        DateTime monday = DateTime.ParseExact(this.getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture);
        DateTime sunday = DateTime.ParseExact(this.getSunday(), "yyyyMMdd", CultureInfo.InvariantCulture);
        DayGameObject.transform.FindChild("Daylabel").GetComponent<UILabel>().text = monday.ToString("yyyy.MM.dd") + " ~ " + sunday.ToString("MM.dd");
        this.MissionWeeklyRankingResultPopup.SetActive(false);
        this.MissionMain.SetActive(true);
        // The reply arrives asynchronously; until then _outData still holds the previous reply, or
        // null on first entry.
        StartCoroutine(this.initMissionList(this.getMonday()));
    }

    /// <summary>
    /// Clears the saved day, then goes back to the main scene only when a SceneManager instance
    /// exists.
    /// </summary>
    private void ExitEvent()
    {
        // 메인에서 새로운 미션 인포가 떠야한다
        ValueManager.getInstance.OnMissionSaveCurrentDate = default(DateTime);
        if (null != SceneManager.getInstance())
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
        }
    }
    /// <summary>
    /// Each tab handler gives only its own button the _on sprite, activates only its own panel and
    /// pushes the cached reply into it; no request is made.
    /// </summary>
    private void OnMissionMain()
    {
        MainButton.GetComponent<UISprite>().spriteName = "menu_mission_on";
        RankingButton.GetComponent<UISprite>().spriteName = "menu_ranking_off";
        MedalButton.GetComponent<UISprite>().spriteName = "menu_medal_off";
        this.MissionMain.SetActive(true);
        this.MissionRanking.SetActive(false);
        this.MissionMedal.SetActive(false);
        // The main panel gets the Monday of the current _date, while the ranking handler below
        // uses _monday from the reply.
        this.MissionMain.GetComponent<MissionMainDaySetting>().OnDataSetting(this._outData, DateTime.ParseExact(this.getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture));
    }
    
    private void OnMissionRanking()
    {
        MainButton.GetComponent<UISprite>().spriteName = "menu_mission_off";
        RankingButton.GetComponent<UISprite>().spriteName = "menu_ranking_on";
        MedalButton.GetComponent<UISprite>().spriteName = "menu_medal_off";
        this.MissionMain.SetActive(false);
        this.MissionRanking.SetActive(true);
        this.MissionMedal.SetActive(false);
        // MissionRanking skips rebuilding when it is handed the same Hashtable again, so switching
        // back to this tab keeps its page.
        this.MissionRanking.GetComponent<MissionRanking>().OnDataSetting(this._outData, this._monday);
    }
    
    private void OnMissionMedal()
    {
        MainButton.GetComponent<UISprite>().spriteName = "menu_mission_off";
        RankingButton.GetComponent<UISprite>().spriteName = "menu_ranking_off";
        MedalButton.GetComponent<UISprite>().spriteName = "menu_medal_on";
        this.MissionMain.SetActive(false);
        this.MissionRanking.SetActive(false);
        this.MissionMedal.SetActive(true);
        this.MissionMedal.GetComponent<MissionMedalSetting>().OnDataSetting(this._outData);
    }
    
    private void OnLeftRightDayButton(bool isLeft)
    {
        if (isLeft)
        {
            // Left moves _date to the Monday of the previous week: from a Wednesday (3), 1-3-7 =
            // -9 days; from a Sunday, 1-0-7 = -6 days lands on the Monday of the week before the
            // one shown.
            _date = _date.AddDays((Convert.ToInt32(DayOfWeek.Monday)-Convert.ToInt32(_date.DayOfWeek))-7); 
        }
        else
        {
            // Right moves _date to the Sunday ending the current Monday-to-Sunday week, e.g.
            // Wednesday 0-3+7 = +4, and since getMonday reads a Sunday as the start of the next
            // week, the next week is shown; from a Sunday it adds 7.
            _date = _date.AddDays((Convert.ToInt32(DayOfWeek.Sunday)-Convert.ToInt32(_date.DayOfWeek))+7); 
        }
        // Saved right away so that Start restores this week if the scene is loaded again.
        ValueManager.getInstance.OnMissionSaveCurrentDate = _date;
        DateTime monday = DateTime.ParseExact(this.getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture);
        DateTime sunday = DateTime.ParseExact(this.getSunday(), "yyyyMMdd", CultureInfo.InvariantCulture);
        DayGameObject.transform.FindChild("Daylabel").GetComponent<UILabel>().text = monday.ToString("yyyy.MM.dd") + " ~ " + sunday.ToString("MM.dd");
        StartCoroutine(initMissionList(this.getMonday()));
    }

    /* 날짜를 선택후 리스트뷰로 보내줌 */
    private void OnDayButtonToListScene(string missionDate)
    {
        // MissionWeekDayButtonSetting.OnClick sends this method by name with a yyyyMMdd day, which
        // is stored in ValueManager before the list scene is loaded.
        ValueManager.getInstance.OnMissionDate = missionDate;
        if (null != SceneManager.getInstance())
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MISSION_LIST.Attribute(), true);
        }
    }
    
    /* 월요일 가져오기 */
    private string getMonday()
    {
        // Adds Monday (1) minus the weekday: Wednesday gives -2 and Saturday -5, but Sunday (0)
        // gives +1, so a Sunday yields the next Monday; en-US keeps Gregorian digits in the
        // string.
        return _date.AddDays((Convert.ToInt32(DayOfWeek.Monday) - Convert.ToInt32(_date.DayOfWeek))).ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"));
    }

    /* 일요일 가져오기 */
    private string getSunday()
    {
        // Adds 7 minus the weekday, which always lands six days after getMonday's result:
        // Wednesday gives +4, Saturday +1, Sunday +7.
        return _date.AddDays((Convert.ToInt32(DayOfWeek.Sunday) - Convert.ToInt32(_date.DayOfWeek)) + 7).ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"));
    }

    /* 일주일간의 미션리스트 호출 */
    private IEnumerator initMissionList(string monday)
    {
        StartCoroutine("StartIndicator");
        Hashtable hArgs = new Hashtable();
        hArgs.Add("start_date", monday);
        // The week is requested as tp1200 with start_date; the retry wrapper may replace the WWW,
        // so the final one is read back from retry.WWW after waiting.
        WWW www = WWWFactory.create("tp1200", hArgs);
        WWWRetry retry = new WWWRetry(www, "tp1200", hArgs);
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        // A transport error stops the spinner, shows an alert whose OK returns to the main scene,
        // and throws, which ends this coroutine before any panel or cache is updated.
        if (string.IsNullOrEmpty(www.error) != true)
        {
            StopIndicator();
            this.OnshowAlert("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "OnAleartEvent");
            throw new Exception(www.error);
        }

        // The reply and its Monday are cached before result_code is checked, so even a failed
        // reply replaces the earlier data.
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        this._outData = ht_output;
        this._monday = monday;

        // Only the active panel is filled here; the others get the cached data when their tab is
        // picked.
        if (this._outData["result_code"].ToString().Equals("0000"))
        {
            if (MissionMain.activeSelf)
            {
                this.MissionMain.GetComponent<MissionMainDaySetting>().OnDataSetting(this._outData, DateTime.ParseExact(this.getMonday(), "yyyyMMdd", CultureInfo.InvariantCulture));
            }
            if (this.MissionRanking.activeSelf)
            {
                this.MissionRanking.GetComponent<MissionRanking>().OnDataSetting(this._outData, this._monday);
            }
            if (this.MissionMedal.activeSelf)
            {
                this.MissionMedal.GetComponent<MissionMedalSetting>().OnDataSetting(this._outData);
            }
            
            // saveDate is the yyyyMMdd day the popup last appeared, treated as 0 when never
            // stored.
            string saveDate = PlayerPrefs.GetString("MISSION_WEEKLY_RESULT_DATE");

            DateTime today = DateTime.Today;
            // (weekday+6)%7 counts days since Monday, with Sunday giving 6, so nowMonday is this
            // week's Monday even on a Sunday.
            DateTime nowMonday = today.AddDays(-((Convert.ToInt32(today.DayOfWeek) + 6) % 7));
            // yyyyMMdd digits are fixed-width, so comparing them as integers orders days by date.
            int td = Convert.ToInt32(today.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));
            int nd = Convert.ToInt32(nowMonday.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));

            if (string.IsNullOrEmpty(saveDate))
            {
                saveDate = "0";
            }
            int sd = Convert.ToInt32(saveDate);
            PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_STATE", "Y");

            // nd <= td always holds, so the state turns N exactly when the popup was last shown on
            // or after this week's Monday; shown on a Tuesday, it stays blocked until the next
            // Monday.
            if (nd <= td
                && nd <= sd)
            {
                PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_STATE", "N");
            }
            string popupState = PlayerPrefs.GetString("MISSION_WEEKLY_RESULT_STATE");
            // A missing prev_medal_info_yn reads as empty and still lets the popup show; only an
            // explicit N blocks it.
            string prev_medal_info_yn = this._outData.getObject("prev_medal_info_yn", string.Empty).ToString();

            if("Y".Equals(popupState)
                && !"N".Equals(prev_medal_info_yn))
            {
                // The day of showing is saved at once, so every later load in the same week, of
                // whichever week, skips the popup.
                PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_STATE", "N");
                PlayerPrefs.SetString("MISSION_WEEKLY_RESULT_DATE", td.ToString());

                this.MissionWeeklyRankingResultPopup.SetActive(true);
                this.MissionWeeklyRankingResultPopup.GetComponent<MissionWeeklyRankingResultPopup>().OnDataSetting(this._outData);

                // The ranking tab is opened behind the popup and filled from the same reply.
                this.OnMissionRanking();
            }
        }
        else
        {
            // Any result_code other than 0000 shows the general failure alert, whose OK also
            // returns to the main scene.
            this.OnshowAlert("COM_MSG_SYSTEM_FAILURE", "OnAleartEvent");
        }
        
        StartCoroutine("StopIndicator");
    }
    
    /// <summary>
    /// Passes this object and the event_ok method name as the OK target and message, with msg as
    /// the label.
    /// </summary>
    private void OnshowAlert(string msg, string event_ok)
    {
        PopupManager.AlertWindow(
            PopupManager.Hash(
                "Controller_Name", "Prefabs/AlertWindowController",
                "Event_OK_Target", this.gameObject,
                "Event_OK_Message", event_ok,
                "Set_Label", msg )
            );
    }

    private void OnAleartEvent()
    {
        if (null != SceneManager.getInstance())
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
        }
    }
    
    private void StartIndicator()
    {
        LoadingManager.IndicatorStart(LoadingManager.Hash(
            "Controller_Name", "Prefabs/LoadingIndicatorController"));
    }

    private void StopIndicator()
    {
        LoadingManager.IndicatorStop();
    }
}

/*
 * Drives one day button of the weekly mission view. setDate stores the day and writes a localized
 * day label; OnDataSetting shows one of the End, Ing or Future panels from a day's mission entry;
 * OnNotMissionSetting shows the NotMission state. Both settings enable or disable the BoxCollider,
 * which the click needs. A click sends the yyyyMMdd day to the object tagged missionMain, where
 * MissionMultiscreen opens the mission list. setDate must run before the other methods, since all
 * of them compare against _date.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Globalization;

public class MissionWeekDayButtonSetting : MonoBehaviour
{
    public GameObject Ing;
    public GameObject End;
    public GameObject Future;
    public UILabel DayLabel;
    public UISprite BG;
    public GameObject NotMission;
    private DateTime _date;
    /* 일주일간 미션 확인하기 */
    private void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        // If no object carries the tag, the click only plays the sound.
        GameObject go = GameObject.FindGameObjectWithTag("missionMain");
        
        if (null != go)
        {
            go.SendMessage("OnDayButtonToListScene", _date.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));
        }
    }
    
    /*NOTE : 선택한 날짜를 담는다*/
    public void setDate(DateTime date)
    {
        this._date = date;

        /* NOTE : 전세계 언어 날짜 표기 변환 */
        string currentLanguage = Localization.instance.currentLanguage;
        string convertLanguage = "ko";

        ArrayList lang = Nations.ArrNationLanguageList();

        // Each nation row is a string array: index 1 is matched to the current language ignoring
        // case, and index 3 supplies the code. There is no break, so the last matching row wins;
        // with no match the code stays ko.
        for (int i = 0; i < lang.Count; i++)
        {
            string[] element = (string[])lang[i];

            if (currentLanguage.ToString().ToUpper() == element[1].ToString().ToUpper())
            {
                convertLanguage = element[3].ToString();
            }
        }

        // dd(ddd) gives the day of month and the abbreviated weekday in that culture, e.g. 05(Wed)
        // for en-US; codes other than ko, zh and ja all use en-US.
        if ("ko".Equals(convertLanguage))
        {
            this.DayLabel.text = this._date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("ko-KR"));
        }
        else if("zh".Equals(convertLanguage))
        {
            this.DayLabel.text = this._date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("zh-CN"));
        }
        else if("ja".Equals(convertLanguage))
        {
            this.DayLabel.text = this._date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("ja-JP"));
        }
        else if("en".Equals(convertLanguage))
        {
            this.DayLabel.text = this._date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("en-US"));
        }
        else
        {
            this.DayLabel.text = this._date.ToString("dd(ddd)", CultureInfo.GetCultureInfo("en-US"));
        }
    }

    public bool isSameDate(Hashtable data)
    {
        // A missing mission_date becomes an empty string and never matches.
        string date = data.getObject("mission_date", string.Empty).ToString().Trim();
        string selDate = _date.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"));

        if (selDate.Equals(date))
        {
            return true;
        }
        return false;
    }

    /*NOTE 오늘 이후로 클리어 없이 미션이 없을때*/
    public void OnNotMissionSetting()
    {
        this.gameObject.GetComponent<BoxCollider>().enabled = false;
        this.End.SetActive(false);
        this.Ing.SetActive(false);
        this.Future.SetActive(false);
        this.NotMission.SetActive(true);
        DateTime today = DateTime.Today;
        // DateTime.Today is at midnight, so the today background needs _date to carry no time of
        // day.
        if (today == _date)
        {
            BG.spriteName = "img_weekly_todaybg";
        }
        else
        {
            BG.spriteName = "img_weekly_daybg";
        }
    }

    public void OnDataSetting(Hashtable data)
    {
        // Every state is reset first so nothing from an earlier call stays visible.
        End.SetActive(false);
        Ing.SetActive(false);
        Future.SetActive(false);
        gameObject.GetComponent<BoxCollider>().enabled = true;
        BG.spriteName = "img_weekly_daybg";
        NotMission.SetActive(false);
        DateTime today = DateTime.Today;
        
        // Days are compared as yyyyMMdd integers; a missing mission_date (empty string) makes
        // Convert.ToInt32 throw FormatException.
        int td = Convert.ToInt32(today.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US"))); 
        string date = data.getObject("mission_date", string.Empty).ToString().Trim();
        int attend_medal = Convert.ToInt32(data.getObject("attend_medal", 0));

        // 완료한 챕터 수
        int current_chap = Convert.ToInt32(data.getObject("complete_chap_count", 0));
        // 총 챕터 수
        int total_chap = Convert.ToInt32(data.getObject("chap_count", 0));
        // 완료한 문장 수
        int current_cnt = Convert.ToInt32(data.getObject("complete_sent_count", 0));
        //총 문장 수
        int total_cnt = Convert.ToInt32(data.getObject("sent_count", 0));
        //플레이 여부
        string play_yn = data.getObject("play_yn", "N").ToString();

        if (td < Convert.ToInt32(date))
        {
            // A future day cannot be clicked and shows Future together with NotMission.
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            this.Future.SetActive(true);
            this.NotMission.SetActive(true);
        }

        else
        {
            this.gameObject.GetComponent<BoxCollider>().enabled = true;
            // For today or earlier: any attendance medal means End, an unplayed day (play_yn N)
            // shows Future, and otherwise Ing; the collider stays enabled in all three cases.
            if (0 < attend_medal)
            {
                this.End.SetActive(true);
            }
            else if ("N".Equals(play_yn))
            {
                Future.SetActive(true);
            }
            else
            {
                Ing.SetActive(true);
            }
        }

        // Only the day equal to today gets the today background.
        if (td == Convert.ToInt32(date))
        {
            BG.spriteName = "img_weekly_todaybg";
        }
        else
        {
            BG.spriteName = "img_weekly_daybg";
        }

        //NOTE : 날짜에 따른 메달
        if (3 <= attend_medal)
        {
            End.transform.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = "dailymedal_small03";
        }
        else if (2 <= attend_medal)
        {
            End.transform.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = "dailymedal_small02";
        }
        else
        {
            End.transform.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = "dailymedal_small01";
        }

        End.transform.FindChild("MedalSprite").GetComponent<UISprite>().MakePixelPerfect();

        /* NOTE : 문장 클리어 y/n 완료 */
        End.transform.FindChild("CompleteLabel").GetComponent<UILabel>().text = current_chap.ToString();
        End.transform.FindChild("TotalLabel").GetComponent<UILabel>().text = total_chap.ToString();

        // Ing repeats End's chapter counts, and labels on hidden panels are filled too.
        Ing.transform.FindChild("CompleteLabel").GetComponent<UILabel>().text = current_chap.ToString();
        Ing.transform.FindChild("TotalLabel").GetComponent<UILabel>().text = total_chap.ToString();
        
        // This is float division, so 3 of 12 sentences gives 0.25, and a sent_count of 0 yields
        // NaN or infinity rather than an exception.
        Ing.transform.FindChild("SliderBar").GetComponent<UISprite>().fillAmount = (float)current_cnt / (float)total_cnt;
        
        Future.transform.FindChild("Label").GetComponent<UILabel>().text = total_chap.ToString();
    }
}

/*
 * Fills one ranking row from a rank Hashtable. It looks up the child widgets under Object,
 * broadcasts the entry to child scripts for image and text, and then chooses the background, the
 * rank display, the medal count and the weekly medal icon. SetStartDate has to be called first,
 * because isCurrentWeek compares the week of that yyyyMMdd date with today's week to decide
 * between the default icon and a weekly medal grade.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class MissionRankingItem : MonoBehaviour
{
    private string _startDate;
    private GameObject _obj;
    private UISprite _bg;
    private GameObject _rank_number;
    private UISprite _rank_sprite;
    private GameObject _medal_number;
    private UISprite _weeklyMedal;

    public void SetStartDate(string startDate)
    {
        this._startDate = startDate;
    }

    public void OnSettingData(Hashtable rank, bool isFirst)
    {
        this._obj = this.gameObject.transform.FindChild("Object").gameObject;
        this._bg = this._obj.transform.FindChild("BG").GetComponent<UISprite>();
        this._rank_number = this._obj.transform.FindChild("rank_number").gameObject;
        this._rank_sprite = this._obj.transform.FindChild("rank_sprite").GetComponent<UISprite>();
        this._medal_number = this._obj.transform.FindChild("medal_number").gameObject;
        this._weeklyMedal = this._obj.transform.FindChild("weeklyMedal").GetComponent<UISprite>();

        // Every child component with LoadTextureFromFileOrWWW or LoadText receives the whole
        // entry.
        this.gameObject.BroadcastMessage("LoadTextureFromFileOrWWW", rank);
        this.gameObject.BroadcastMessage("LoadText", rank);

        if (isFirst)
            this._bg.spriteName = "ranking_list_box_my_bg";
        else
            this._bg.spriteName = "ranking_list_box_bg";

        // Ranks 1 to 3 are compared as strings and get a medal sprite in place of the number; a
        // missing rank reads as empty and falls through to the number branch.
        if ("1".Equals(rank.getObject("rank", string.Empty).ToString()))
        {
            this._rank_number.SetActive(false);
            this._rank_sprite.enabled = true;
            this._rank_sprite.spriteName = "result_icon_medal_01";
        }
        else if ("2".Equals(rank.getObject("rank", string.Empty).ToString()))
        {
            this._rank_number.SetActive(false);
            this._rank_sprite.enabled = true;
            this._rank_sprite.spriteName = "result_icon_medal_02";
        }
        else if ("3".Equals(rank.getObject("rank", string.Empty).ToString()))
        {
            this._rank_number.SetActive(false);
            this._rank_sprite.enabled = true;
            this._rank_sprite.spriteName = "result_icon_medal_03";
        }
        else
        {
            this._rank_number.SetActive(true);
            this._rank_sprite.enabled = false;
            
            // NumberToString returns the width of the drawn number, and from two digits up the
            // number moves right by half that width. The shift adds to the current position, so it
            // relies on one call per freshly made row, as MissionRanking does.
            float numberSize = this._rank_number.GetComponent<CommonNumberToSprite>().NumberToString((rank.getObject("rank", 0).ToString()), string.Empty);
            if (Convert.ToInt32(rank.getObject("rank", (int)0).ToString()) >= 10)
            {
                this._rank_number.transform.localPosition =
                    new Vector3(this._rank_number.transform.localPosition.x + numberSize / 2,
                        this._rank_number.transform.localPosition.y, this._rank_number.transform.localPosition.z);
            }
        }

        // The total medal count uses the same two-digit shift as the rank number.
        float medalSize = this._medal_number.GetComponent<CommonNumberToSprite>().NumberToString((rank.getObject("total_medal", 0).ToString()), string.Empty);
        if (Convert.ToInt32(rank.getObject("total_medal", (int)0).ToString()) >= 10)
        {
            this._medal_number.transform.localPosition =
                new Vector3(this._medal_number.transform.localPosition.x + medalSize / 2,
                    this._medal_number.transform.localPosition.y, this._medal_number.transform.localPosition.z);
        }

        if (isCurrentWeek())
        {
            this._weeklyMedal.spriteName = "ico_dailymission_default";
        } 
        else
        {

            // For other weeks week_medal picks a grade: 5 or more gives 04, 3 to 4 gives 03, 2
            // gives 02, anything lower 01.
            int convertMap = Convert.ToInt32(rank.getObject("week_medal", 0));
            if (convertMap >= 5)
            {
                this._weeklyMedal.spriteName = "weeklymedal_small04";
            }
            else if (convertMap >= 3)
            {
                this._weeklyMedal.spriteName = "weeklymedal_small03";
            }
            else if (convertMap >= 2)
            {
                this._weeklyMedal.spriteName = "weeklymedal_small02";
            }
            else
            {
                this._weeklyMedal.spriteName = "weeklymedal_small01";
            }
        }
        // Resizes the sprite to the native size of whichever sprite was chosen.
        this._weeklyMedal.MakePixelPerfect();

    }

    private bool isCurrentWeek()
    {
        // A null or empty start date counts as not current.
        if(this._startDate != null)
        {
            if (!string.Empty.Equals(this._startDate))
            {
                CultureInfo culture = new CultureInfo("en-US");
                string targetWeek, currentWeek;
                // Both dates get a week number with weeks starting on Monday and week 1 being the
                // first with four days in the year; only these two numbers are compared.
                int targetWeeks = culture.Calendar.GetWeekOfYear(this.OnStringToDate(this._startDate), CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                targetWeek = targetWeeks.ToString();
                currentWeek = culture.Calendar.GetWeekOfYear(DateTime.Today, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString();

                if (targetWeek.Equals(currentWeek))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private DateTime OnStringToDate(string date)
    {
        // Throws FormatException unless the string is exactly eight yyyyMMdd digits forming a real
        // date.
        return DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture);
    }
}

/*
 * Sets the weekly medal image for the week holding startDate. The current week and later weeks
 * show the plain img_weeklymedal; earlier weeks show a grade from week_medal (5 or more, 3 or
 * more, 2, 1), or the plain image for 0. Monday is found as the day plus (1 - weekday), so a
 * Sunday maps to the next Monday, as in MissionMultiscreen's getMonday.
 */
using System;
using System.Collections;
using UnityEngine;

public class MissionWeekDayMedalSetting : MonoBehaviour
{
    public UISprite MedalImage;

    /* 메달 이미지 설정 */
    public void OnMedalImageSetting(Hashtable data, DateTime startDate)
    {
        DateTime today = DateTime.Today;
        //초기시작 월요일
        DateTime monday = today.AddDays((Convert.ToInt32(DayOfWeek.Monday)-Convert.ToInt32(DateTime.Today.DayOfWeek)));
        //변경데이트 해당 월요일
        DateTime startMonday = startDate.AddDays((Convert.ToInt32(DayOfWeek.Monday)-Convert.ToInt32(startDate.DayOfWeek)));
        int weekMedal = Convert.ToInt32(data.getObject("week_medal", "0").ToString());
        
        if (monday == startMonday)
        {
            MedalImage.spriteName = "img_weeklymedal";
        }
        else
        {
            if (5 <= weekMedal) { MedalImage.spriteName = "weeklymedal_small04"; }
            else if (3 <= weekMedal) { MedalImage.spriteName = "weeklymedal_small03"; }
            else if (2 <= weekMedal) { MedalImage.spriteName = "weeklymedal_small02"; }
            else if (1 <= weekMedal) { MedalImage.spriteName = "weeklymedal_small01"; }
            else { MedalImage.spriteName = "img_weeklymedal"; }
        }

        
        // Runs after the grading and overrides it for any week after the current one.
        if (monday < startMonday)
        {
            MedalImage.spriteName = "img_weeklymedal";
        }
        
        MedalImage.MakePixelPerfect();
    }
}

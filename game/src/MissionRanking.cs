/*
 * Shows the weekly medal ranking as MissionRankingItem rows under a UIGrid, 20 per page, with a
 * countdown label to the end of the current week. OnDataSetting takes the reply cached by the
 * multiscreen and rebuilds only when a different Hashtable arrives, resetting to page 1. SetPaging
 * destroys the old rows and builds the current page, adding a MissionPaging prefab when there are
 * more than 20 entries. PrevPaging and NextPaging move within the bounds kept in _nowPage and
 * _totPage. Start fixes the countdown target once, and Update redraws the remaining time every
 * frame.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/***************
 * 메델 랭킹화면
 ***************/
public class MissionRanking : MonoBehaviour
{
    public GameObject GridObject;
    public UILabel D_DayLabel;
    public GameObject NoData;

    /// <summary>
    /// Entries of the reply's rank_list; each is handed to a row as a Hashtable.
    /// </summary>
    private ArrayList _rank_list;
    private int _nowPage = 1;
    private int _totPage;
    private GameObject _pagingObject;
    /// <summary>
    /// Rows currently in the grid, destroyed before each rebuild.
    /// </summary>
    private ArrayList _item = new ArrayList();
    /// <summary>
    /// Starts as an empty Hashtable so the first reply never matches it by reference.
    /// </summary>
    private Hashtable _htOutData = new Hashtable();
    private string _startDate;

    /// <summary>
    /// _dNowDT is now to the whole second; _dRefDT is 23:59:59 on the coming Sunday.
    /// </summary>
    private DateTime _dNowDT;
    private DateTime _dRefDT;
    private void Start()
    {
        DateTime dToday = DateTime.Now;
        // getAddDays gives the days left until Sunday, so on a Sunday the target is the same day.
        int addDay = getAddDays((int)dToday.DayOfWeek);
        string sDate = dToday.AddDays(addDay).ToString("yyyy-MM-dd");
        DateTime dtTemp = DateTime.Parse(sDate);
        // This format does not print the zero offset, so parsing the string back gives 23:59:59 on
        // that day with no conversion.
        DateTimeOffset dtoaRefDT = new DateTimeOffset(dtTemp.Year, dtTemp.Month, dtTemp.Day, 23, 59, 59, TimeSpan.Zero);

        string sTemp = dtoaRefDT.ToString("yyyy-MM-dd HH:mm:ss");
        _dRefDT = DateTime.Parse(sTemp);
    }

    private void Update()
    {
        // The string round trip drops fractions of a second, so the countdown ticks in whole
        // seconds.
        _dNowDT = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        TimeSpan tsCalTime = (_dRefDT - _dNowDT);
        // TimeSpan.ToString prints d.hh:mm:ss once a full day remains, so 2 days 3 hours becomes
        // 2.03:00:00 and shows as D-2 03:00:00; under a day it is plain hh:mm:ss.
        string sCalTime = tsCalTime.ToString();

        if (sCalTime.Contains("."))
            this.D_DayLabel.text = "D-" + sCalTime.Replace(".", " ");
        else
            this.D_DayLabel.text = sCalTime;
    }
    
    public void OnDataSetting(Hashtable ht_out, string startDate)
    {
        DateTime today = DateTime.Today;
        int td = Convert.ToInt32(today.ToString("yyyyMMdd", CultureInfo.GetCultureInfo("en-US")));
        int targetDay = Convert.ToInt32(startDate);

        // startDate and today compared as yyyyMMdd integers: a week starting after today shows
        // NoData, and this check runs even when the data is unchanged.
        if (td < targetDay)
        {
            NoData.SetActive(true);
        }
        else
        {
            NoData.SetActive(false);
        }

        // The multiscreen passes the same cached Hashtable on every tab switch, so this reference
        // check keeps the list and page until a new reply arrives.
        if (this._htOutData == ht_out)
            return;
        else
            this._htOutData = ht_out;

        D_DayLabel.text = string.Empty;
        this._nowPage = 1;
        this._totPage = 0;
        this._startDate = startDate;
        // rank_list is read with as, so a value of another type becomes null.
        this._rank_list = ht_out["rank_list"] as ArrayList;
        this.SetPaging();
    }

    private void SetPaging()
    {
        foreach(GameObject obj in this._item)
        {
            if (null != obj)
            {
                NGUITools.Destroy(obj);
            }
        }

        this._item = new ArrayList();
        // The page count rounds up: 45 entries give 3 pages, while exactly 20 gives 1 and takes
        // the unpaged branch.
        this._totPage = Mathf.CeilToInt(this._rank_list.Count/20f);
        if (this._rank_list.Count > 20)
        {
            int maxPageItemCount;
            // The page's end index is capped at the entry count, so page 3 of 45 covers indices 40
            // to 44.
            if (this._rank_list.Count >= (this._nowPage*20))
            {
                maxPageItemCount = this._nowPage*20;
            }
            else
            {
                maxPageItemCount = this._rank_list.Count;
            }
            
            Hashtable item_info = new Hashtable();
            
            for (int i = (this._nowPage - 1) * 20; i < maxPageItemCount; i++)
            {
                item_info = this._rank_list[i] as Hashtable;
                GameObject item = Instantiate(Resources.Load("Prefabs/MissionRankingItem")) as GameObject;
                item.transform.parent = GridObject.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                // SetStartDate must come before OnSettingData, which reads it to pick the weekly
                // medal icon.
                item.GetComponent<MissionRankingItem>().SetStartDate(this._startDate);
                
                // Index 0 of the whole list gets the ranking_list_box_my_bg background, so no row
                // on later pages does.
                if (i == 0)
                    item.GetComponent<MissionRankingItem>().OnSettingData(item_info, true);
                else
                    item.GetComponent<MissionRankingItem>().OnSettingData(item_info, false);
                
                this._item.Add(item);
            }
            
            if (null != this._pagingObject)
            {
                NGUITools.Destroy(this._pagingObject);
            }
            this._pagingObject = Instantiate(Resources.Load("Prefabs/MissionPaging")) as GameObject;
            this._pagingObject.transform.parent = this.GridObject.transform;
            this._pagingObject.transform.localScale = new Vector3(1, 1, 1);
            this._pagingObject.transform.localPosition = new Vector3(this._pagingObject.transform.localPosition.x, this._pagingObject.transform.localPosition.y, -10);
            
            Hashtable ht_pagingData = new Hashtable();
            ht_pagingData["totalPage"] = this._totPage;
            ht_pagingData["curPage"] = this._nowPage;
            
            // The pager gets totalPage and curPage in a Hashtable through SendMessage.
            this._pagingObject.SendMessage("setPagingStart", ht_pagingData);
            
            // Reposition lays out the new rows; ResetPosition on the grid's parent panel scrolls
            // it back to its start.
            GridObject.GetComponent<UIGrid>().Reposition();
            
            GridObject.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }
        else
        {
            // With 20 or fewer entries, any pager left from an earlier, longer list is removed.
            if (null != this._pagingObject)
            {
                NGUITools.Destroy(this._pagingObject);
            }
            
            for (int i = 0; i < this._rank_list.Count; i++)
            {
                Hashtable item_info = this._rank_list[i] as Hashtable;
                GameObject item = Instantiate(Resources.Load("Prefabs/MissionRankingItem")) as GameObject;
                item.transform.parent = GridObject.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.GetComponent<MissionRankingItem>().SetStartDate(this._startDate);
                
                if (i == 0)
                    item.GetComponent<MissionRankingItem>().OnSettingData(item_info, true);
                else
                    item.GetComponent<MissionRankingItem>().OnSettingData(item_info, false);
                
                this._item.Add(item);
            }
            
            GridObject.GetComponent<UIGrid>().Reposition();
        
            GridObject.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        }        
    }

    /// <summary>
    /// Days from the given weekday (0 = Sunday) to the next Sunday, e.g. Monday 6 and Saturday 1; a
    /// Sunday and any value outside 0 to 6 give 0.
    /// </summary>
    private int getAddDays(int dayOfWeek)
    {
        int addDay = 0;
        switch (dayOfWeek)
        {
            case 0:
                addDay = 0;
                break;
            case 1:
                addDay = 6;
                break;
            case 2:
                addDay = 5;
                break;
            case 3:
                addDay = 4;
                break;
            case 4:
                addDay = 3;
                break;
            case 5:
                addDay = 2;
                break;
            case 6:
                addDay = 1;
                break;
            default:
                addDay = 0;
                break;
        }
        return addDay;
    }

    private void PrevPaging()
    {
        // Does nothing on the first page; each step rebuilds the rows.
        if (this._nowPage >= 2)
        {
            this._nowPage--;
            this.SetPaging();
        }
    }
    
    private void NextPaging()
    {
        // Stops at _totPage, which SetPaging recomputes from the list size.
        if (this._nowPage < this._totPage)
        {
            this._nowPage++;
            this.SetPaging();
        }
    }
}

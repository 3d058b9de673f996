/*
 * Shows a ranking list in pages of 20 reusable items and keeps each member's online state fresh by
 * polling. SetBattleRank or SetChapterRank stores the full list with a state tag, rebuilds up to
 * 20 items from the Item_Battle_Friend prefab and starts the poll. The page buttons refill those
 * same items with another slice of rankDataHolder. LoadData fetches session states, and
 * SetMemberSessionState applies them to the visible page, then starts LoadData again three seconds
 * later. The loop ends for guest logins or a closed battle channel, or when StopAllCoroutines runs
 * on the next rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BattleRanking : MonoBehaviour 
{
    private string state;
    private ArrayList rankDataHolder;
    public UIGrid grid;
    private GameObject itemBattleFriend;

    //paging
    public GameObject paging;
    public UIScrollBar scrollbar;
    private int PagingTotalCount;
    private int TotalCount;
    /// <summary>
    /// Kept as a float so the page count divides as a real number: 45 entries give 2.25, and
    /// CeilToInt makes 3 pages. Index math casts it back to 20.
    /// </summary>
    private float PagingCount = 20.0f;
    private int PagingCurPage = 1; 
    private ArrayList arrRankList;

    //invite kakao
    public GameObject MyFriendAdd;
	
	private int SessionRefreshTimer = 0;
	private bool RankFlag = false;

    private void SetBattleRank(ArrayList arr) 
    {
        state = "battle";
        rankDataHolder = arr;
        SetRankData();
    }
    
    private void SetChapterRank(ArrayList arr) 
    {
        state = "chapter";
        rankDataHolder = arr;
        SetRankData();
    }
    
    private void SetRankData() 
    {
        // Old items are destroyed before a new list is built, so switching between battle and
        // chapter ranks never stacks two sets in the grid.
        if (arrRankList != null)
        {
            for (int i=0; i<arrRankList.Count; i++)
            {
                Destroy((GameObject)arrRankList[i]);
            }
        }
		  
        // Stops the running session poll before the list it indexes into is replaced.
        StopAllCoroutines();
        itemBattleFriend = Resources.Load("Prefabs/Item_Battle_Friend") as GameObject;
        TotalCount = rankDataHolder.Count;
        PagingTotalCount = Mathf.CeilToInt(rankDataHolder.Count / PagingCount);
        PagingCurPage = 1;
        paging.SetActive(false);

        arrRankList = new ArrayList();
        int i2 = 0;
        foreach(Hashtable rank in rankDataHolder)
        {
            // Only the first page's worth of items is ever created. Later pages reuse these
            // objects with new data.
            if(i2 < PagingCount)
            {
                rank["state"] = state;
                GameObject item = Instantiate(itemBattleFriend) as GameObject;
                // Zero-padding makes name order match index order for 0-19: "09" sorts before
                // "10", while "9" would not.
                if(i2 < 10)
                {
                    item.name = "0"+i2;
                }
                else
                {
                    item.name = ""+i2;
                }
                item.transform.parent = grid.gameObject.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(0, 0, -2.0f);
                Destroy(item.GetComponent<UIPanel>()); 
                    
                if(item != null)
                {
                    try 
                    {
                        // Any exception from the item's SettingData is swallowed, and the item
                        // stays in the list.
                        item.SendMessage("SettingData", rank);
                    }
                    catch 
                    {
                        
                    }
                }
                arrRankList.Add(item);
            }
            else
            {
                break;
            }
            i2++;
        }

		SessionRefreshTimer = 0;
        // Starts the polling loop, with this string passed as the job id to LoadData.
        StartCoroutine("LoadData", "tp2076");

        PagingRefresh();		
    } 

	//1페이지에 가져오는 목록이 변경되었을때.
    private void setPagingData() 
    {
        paging.SetActive(false);
        
        // The friend-add entry is hidden here, and PagingRefresh shows it again only on the last
        // page.
        MyFriendAdd.SetActive(false);
        Destroy(MyFriendAdd.GetComponent<UIPanel>());
        // This is the index of the first entry on the current page; page 3 starts at 40. For 45
        // entries, page 3 fills 5 items and hides the other 15.
        int i2 = (PagingCurPage-1)*(int)PagingCount;
        int i3 = i2;
        foreach (GameObject item in arrRankList) 
        {
            if(i3 < TotalCount)
            {
                item.SetActive(true);
                Hashtable list = (Hashtable)rankDataHolder[i3];
                list["state"] = state;
                try 
                {
                    item.SendMessage("SettingData", rankDataHolder[i3]);
                }
                catch 
                {
                    
                }
            }
            else
            {
                item.SetActive(false);
            }
            i3++;
        }
        grid.repositionNow = true;

        PagingRefresh();
    }
    
    private void PagingRefresh()
    {
        // With 20 or fewer entries there is one page, and the paging control stays hidden as set
        // by the callers.
        if (PagingTotalCount > 1) //when battle mode
        {
            paging.SetActive(true);          
            Hashtable target = new Hashtable();
            target.Add("totalPage", PagingTotalCount);
            target.Add("curPage", PagingCurPage);
            
            try 
            {
                paging.SendMessage("setPagingStart", target);
            }
            catch 
            {
                
            }
        }
        //mylevel
        string btnKind = PlayerPrefs.GetString("LOGIN_TYPE");
        if (btnKind.Equals("guest"))
        {
            MyFriendAdd.SetActive(false);
        }
        else if (PagingCurPage == PagingTotalCount)
        {
            MyFriendAdd.SetActive(true);
            Destroy(MyFriendAdd.GetComponent<UIPanel>());
        }
        grid.repositionNow = true;
        // Scrolls back to the top whenever the page content changes.
        scrollbar.GetComponent<UIScrollBar>().scrollValue = 0;        
    }

	//랭킹창에 이전페이지로 가기 눌렀을때.
    private void SetBattleRankPrevPage() 
    {
        if (PagingCurPage == 1) return;
        
        PagingCurPage--; 
		
        StartCoroutine("setPagingData");
    }
    
	//랭킹창에 다음 페이지로 가기 눌렀을대.
    private void SetBattleRankNextPage() 
    {
        if (PagingCurPage == PagingTotalCount) return;
        
        PagingCurPage++;
        
		StartCoroutine("setPagingData");
    }
    
    private IEnumerator LoadData(string jobId)
    {
        Hashtable ht_input = new Hashtable();
        WWW www = WWWFactory.create(jobId, ht_input);
        WWWRetry retry = new WWWRetry(www, jobId, ht_input);
        // The response is read from retry.WWW, not from the request created above.
        yield return StartCoroutine(WWWFactory.isResult(retry));
        www = retry.WWW;

        Hashtable result = new Hashtable();

        try
        {
            if(!string.IsNullOrEmpty(www.error))
            {
                // An HTTP error and a parse failure both reach the catch, which shows the failure
                // popup; result then stays an empty table.
                throw new Exception(www.error);
            }
            result = JSonUtils.JSONStringToHashtable(www.text); 
            
        }
        catch(Exception e)
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
        }
        finally
        {
            // This decides whether polling continues. It runs even after a failed request, in
            // which case "list" is missing and SetMemberSessionState gets null.
            string btnKind = PlayerPrefs.GetString("LOGIN_TYPE");

            if (btnKind.Equals("guest"))
            {
            }
            else if (!BattleSocketManager.IsChannelOpened)
            {
                //when battle on pause.
            }
            else
            {
                //when not finish battle.
                StartCoroutine(SetMemberSessionState(result.getObject("list", null) as IList));  
            }
        }
    }   

    /// <summary>
    /// OK on the failure popup loads the main scene.
    /// </summary>
    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
        {SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);}
    }

    private IEnumerator SetMemberSessionState(IList lst)
    {    
        if (lst != null)
        {

            Dictionary<string, string> keyValue = new Dictionary<string, string>();
            // This is the rank index of the first visible item, the same page slice setPagingData
            // uses.
            int start = ((PagingCurPage - 1) * (int)PagingCount);

            foreach(Hashtable htState in lst)
            {                
                // Dictionary.Add throws on a repeated member_no, which would end this coroutine
                // and the polling loop with it.
                keyValue.Add(htState.get("member_no", string.Empty), htState.get("session_state", "OFF"));
				   
            }
           
            for (int i = start; i < TotalCount && i < start + PagingCount; i++)
            {
                //0~20, 20~40 이런식으로 페이지 적용시킴
                GameObject obj = (GameObject)arrRankList[i - start];

                Hashtable ht = (Hashtable)rankDataHolder[i];
                string member_no = ht.get("member_no", string.Empty);

                string session_state = "OFF";

                // Members missing from the server list count as "OFF".
                if (keyValue.ContainsKey(member_no))
                {
                    session_state = keyValue[member_no];
                }
                // change session state.
                if (!ht.ContainsKey("session_state") || !ht.get("session_state", "OFF").Equals(session_state))
                {
                    try 
                    {
                        obj.SendMessage("SettingVSButton", session_state);
						   
                    }
                    catch (Exception e)
                    {
                    }
                }

                ((Hashtable)rankDataHolder[i])["state"] = state;
                ((Hashtable)rankDataHolder[i])["session_state"] = session_state;
                // Yields once per row, so a page of 20 is updated over 20 frames.
                yield return null;
            }
		   
        }
        
        // Waits three seconds and polls again; this also happens when lst is null.
        yield return new WaitForSeconds(3.0f);
        StartCoroutine("LoadData", "tp2076");
    }
}

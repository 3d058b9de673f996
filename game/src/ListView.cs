/*
 * Binds a list of chapter Hashtables, each holding a "sent_list" of sentence entries, to a
 * recycling UIDraggablePanel2. OnDataSetting first works out each chapter's block height and top
 * Y. It stores them back into the chapter table and into _positionList, then calls DragPanel.Init
 * with a bind callback and two lookups that map a scroll offset to the first and last visible
 * chapter index. The bind callback fills one pooled chapter row: its codes and geometry, its
 * stars, its lock state, two-digit number sprites, and a pool of sentence sub-rows that grows on
 * demand and hides what it does not need. _list and _positionList are kept as fields because the
 * panel calls these closures again later while scrolling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 목록화면 공통 class
/// </summary>

//Item pool
//목차 돌리기
public class ListView : MonoBehaviour 
{
    /// <summary>
    /// Grid whose cellHeight is the height of one row of sentence sub-items and so drives every
    /// chapter height computed below.
    /// </summary>
    public UIGrid TP406_ScrollPanel_Chapter_Grid;
    public UIDraggablePanel2 DragPanel;
    public int count;
    /// <summary>
    /// Kept so the bind callback can look up the chapter for any index the panel asks for, long
    /// after OnDataSetting returns.
    /// </summary>
    private IList _list;
    /// <summary>
    /// Top Y of each chapter in _list order, starting at 0 and decreasing downward; both index
    /// lookups passed to Init search it.
    /// </summary>
    private List<float> _positionList;
    /// <summary>
    /// Each element of list must be a Hashtable holding "sent_list", "chapter_starcount" and
    /// "complete_yn"; the sentence entries need "chapter_starcount" and "complete_yn" too.
    /// </summary>
    public void OnDataSetting(IList list)
    {        
        _list = list;
        _positionList = new List<float>();
        count = _list.Count;
        float cellHeight = TP406_ScrollPanel_Chapter_Grid.cellHeight;
        float pos = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            Hashtable parendData = list[i] as Hashtable;
            IList childData = parendData.getObject("sent_list", null) as IList;
            // Sentences are laid out five to a row, so 7 sentences with a cellHeight of 100 give
            // Ceiling(1.4) = 2 rows, a height of 200.
            float height = (float)System.Math.Ceiling(childData.Count / 5.0f) * cellHeight;            
            // Hashtable.Add throws on a duplicate key, so the same chapter tables cannot be passed
            // through here a second time.
            parendData.Add("CurrentHeight", height);
            parendData.Add("PositionY", pos);            
            _positionList.Add(pos);
            // Heights of 200 then 100 give tops of 0 and -200, and pos ends at -300.
            pos -= height;            
        }
        // The total span is shortened by two rows and used as the last template's Y. A span of
        // -1000 with a cellHeight of 100 becomes -800; a span under two rows would turn positive
        // and is held at 0.
        pos += cellHeight * 2;
        if (pos > 0)
        {
            pos = 0f;
        }
        // Passes the chapter count, the list's bottom Y, the per-row bind callback, and the header
        // and tail index lookups.
        DragPanel.Init(count, pos, (item, index) =>
        {            
            // Runs every time the panel recycles a row to show chapter index, so every field of
            // the row has to be rewritten, not just added to.
            Hashtable parendData = _list[index] as Hashtable;
            IList childData = parendData.getObject("sent_list", null) as IList;
            item.Target.name = parendData.getObject("chapter_code", string.Empty).ToString();
            item.Target.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code = parendData.getObject("chapter_code", string.Empty).ToString();
            item.Target.GetComponent<TP406_SentenceMainGrid_New>().Chapter_no = parendData.getObject("chapter_no", string.Empty).ToString();
            // The unboxing casts work because this method stored CurrentHeight and PositionY as
            // float; UpdatePosition later reads PositionY to place the row.
            item.Target.GetComponent<TP406_SentenceMainGrid_New>().CurrentHeight = (float)parendData.getObject("CurrentHeight", 0f);
            item.Target.GetComponent<TP406_SentenceMainGrid_New>().PositionY = (float)parendData.getObject("PositionY", 0f);
            // Called only after the code, number and geometry fields are assigned.
            item.Target.GetComponent<TP406_SentenceMainGrid_New>().OnSubItemSet();            
            UISprite[] starOffArray = item.Target.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => item.Target.name).ToArray();            
            for (int x = 0; x < starOffArray.Length; x++)
            {
                // A star count of 2 with three star sprites switches sprites 0 and 1 to "_on" and
                // forces sprite 2 back to "_off", clearing whatever a previous binding left.
                if (x < float.Parse(parendData["chapter_starcount"].ToString()))
                {
                    starOffArray[x].spriteName = starOffArray[x].spriteName.ToString().Replace("_off", "_on");
                }
                else
                {
                    starOffArray[x].spriteName = starOffArray[x].spriteName.ToString().Replace("_on", "_off");
                }            
            }
            UISprite[] spr_list = item.Target.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>();
            UIButton[] btn_list = item.Target.transform.Find("TP406_ChapterMain").GetComponentsInChildren<UIButton>();
            // An incomplete chapter ("N") gets its first button disabled and its first lock sprite
            // shown; any other value reverses both.
            if (parendData["complete_yn"].ToString() == "N")
            {
                ExtensionFunction.DisableButtonSprite(btn_list[0]);
                spr_list[0].enabled = true;
            }
            else
            {
                ExtensionFunction.EnableButtonSprite(btn_list[0]);
                spr_list[0].enabled = false;
            }
            string[] numArray;
            Vector3 origin_pos = Vector3.zero;
            // The chapter number shown is the 1-based index, split into two digit sprites.
            numArray = getNumber(index + 1);
            UISprite[] mainNumArray = item.Target.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
            mainNumArray[0].spriteName = numArray[0].ToString();
            mainNumArray[1].spriteName = numArray[1].ToString();
            // SubItems is a pool kept on the row object, so it survives recycling and may hold
            // more entries than this chapter needs.
            int maxCount = item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems.Count;
            int countNum = 1;
            if (childData.Count < maxCount)
            {
                // Pooled sub-rows beyond this chapter's sentence count are hidden from the end,
                // not destroyed, so a later chapter can reuse them.
                for (int x = maxCount - 1; x >= childData.Count; x--)
                {
                    (item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems[x] as GameObject).SetActive(false);
                }
            }
            // countNum is the 1-based position of the sentence inside the chapter and also picks
            // the pool slot countNum - 1.
            foreach (Hashtable chapSent in childData)
            {                
                GameObject subitem;
                // The pool is too small for this sentence, so a new sub-row is instantiated from
                // the prefab and appended to the pool for later bindings.
                if (countNum > maxCount)
                {                    
                    subitem = Instantiate(Resources.Load("Prefabs/TP406_ChapterSub")) as GameObject;
                    subitem.transform.parent = item.Target.transform.Find("TP406_SubGrid").transform;
                    // Each time a sub-row is created, the parent sub-grid's Y is set to -5 while
                    // its X and Z are kept.
                    subitem.transform.parent.localPosition = new Vector3(subitem.transform.parent.localPosition.x, -5f, subitem.transform.parent.localPosition.z);
                    subitem.transform.localScale = Vector3.one;
                    subitem.name = "TP406_ChapterSub_" + countNum.ToString();                    
                    item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems.Add(subitem);
                }
                else
                {
                    (item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems[countNum - 1] as GameObject).SetActive(true);
                    subitem = item.Target.GetComponent<TP406_SentenceMainGrid_New>().SubItems[countNum - 1] as GameObject;
                }
                if (subitem != null)
                {
                    subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_cd = chapSent.getObject("chap_sent_cd", string.Empty).ToString();
                    subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_no = chapSent.getObject("chap_sent_no", string.Empty).ToString();
                    UISprite[] subNumArray = subitem.transform.Find("chaptermain").Find("TP406_SubNumber").GetComponentsInChildren<UISprite>();
                    // Sub-row numbers restart at 1 in every chapter, since they come from countNum
                    // rather than the data.
                    numArray = getNumber(System.Convert.ToInt32(countNum));
                    subNumArray[0].spriteName = numArray[0].ToString();
                    subNumArray[1].spriteName = numArray[1].ToString();
                    UISprite[] subStarOffArray = subitem.transform.Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => subitem.gameObject.name).ToArray();                    
                    for (int x = 0; x < subStarOffArray.Length; x++)
                    {
                        // Each sentence's own "chapter_starcount" decides how many of its stars
                        // are on.
                        if (x < float.Parse(chapSent["chapter_starcount"].ToString()))
                        {
                            subStarOffArray[x].spriteName = starOffArray[x].spriteName.ToString().Replace("_off", "_on");
                        }
                        else
                        {
                            subStarOffArray[x].spriteName = starOffArray[x].spriteName.ToString().Replace("_on", "_off");
                        }
                    }
                    UISprite[] spr = subitem.transform.Find("chapter_lock").GetComponentsInChildren<UISprite>();
                    BoxCollider[] colls = subitem.transform.Find("chapter_lock").GetComponentsInChildren<BoxCollider>();
                    // Lock handling is applied only when the "chapter_lock" child has at least one
                    // sprite and one collider.
                    if (spr != null && colls != null && spr.Length > 0 && colls.Length > 0)
                    {
                        BoxCollider box = colls[0].collider as BoxCollider;
                        // A locked sentence disables its button, shows the lock sprite and enables
                        // the lock collider; an unlocked one does the reverse.
                        if (chapSent["complete_yn"].ToString() == "N")
                        {
                            ExtensionFunction.DisableButtonSprite(subitem.transform.Find("chaptermain").GetComponent<UIButton>());
                            spr[0].enabled = true;
                            box.enabled = true;
                        }
                        else
                        {
                            ExtensionFunction.EnableButtonSprite(subitem.transform.Find("chaptermain").GetComponent<UIButton>());
                            spr[0].enabled = false;
                            box.enabled = false;
                        }
                    }
                    countNum++;
                }
                // Holds the local position of the last sub-row handled, taken before the
                // Reposition call below.
                origin_pos = subitem.transform.localPosition;
            }                                    
            Vector3 line_pos = item.Target.transform.Find("TP300_Img_viewbooktitle_line").transform.localPosition;            
            // The divider line is placed 72 units below that last sub-row, keeping its own X and
            // Z.
            item.Target.transform.Find("TP300_Img_viewbooktitle_line").transform.localPosition = new Vector3(line_pos.x, origin_pos.y - 72f, line_pos.z);
            // Lays out the sub-grid after all sub-rows have been shown, hidden or added.
            item.Target.transform.Find("TP406_SubGrid").GetComponent<UIGrid>().Reposition();
        },
        position =>
        {
            // Returns one less than the first index whose top lies below position. With tops 0,
            // -200, -400, a position of -250 first passes at index 2 and returns 1; a position
            // above 0 returns -1, which the panel clamps to 0.
            for (int i = 0; i < _positionList.Count; i++)
            {
                if (i > 0 && _positionList[i - 1] <= position && position > _positionList[i])
                {
                    return i - 1;
                }
                else if (position > _positionList[i])
                {    
                    return i - 1;
                }                
            }
            return _positionList.Count - 1;
        },
        position =>
        {
            // Scans from the bottom for the last top that lies above position. With tops 0, -200,
            // -400, a position of -300 returns 1 and -450 returns 2; if none is above, the last
            // index is returned.
            for (int i = _positionList.Count - 1; i >= 0; i--)
            {
                if (position < _positionList[i])
                {
                    return i;
                }
            }
            return _positionList.Count - 1;
        });                    
    }
    /// <summary>
    /// Builds two digit sprite names: 7 gives "img_score_num0" and "img_score_num7", 12 gives
    /// "...num1" and "...num2". Only the first two digits are used, so 123 shows as 12.
    /// </summary>
    private string[] getNumber(int num)
    {
        string[] numArray = new string[2];
        if (num >= 10)
        {
            numArray[0] = "img_score_num" + num.ToString().Substring(0, 1);
            numArray[1] = "img_score_num" + num.ToString().Substring(1, 1);
        }
        else
        {
            numArray[0] = "img_score_num0";
            numArray[1] = "img_score_num" + num.ToString().Substring(0, 1);
        }
        return numArray;
    }
}

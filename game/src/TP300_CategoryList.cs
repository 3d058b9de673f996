/*
 * Awake caches the three column grids, the scroll bar, the background grid and the object tagged
 * UIRoot, so all of these must exist in the scene by then. CategoryListInit clears the previous
 * build, resets the scroll bar and starts initSceneData. That coroutine shows a loading indicator,
 * fetches "tp3000" with retries, and sends the response's "list" entry to SetDataForCategoryItems
 * on this same object. SetDataForCategoryItems turns each non-header entry into a prefab cell in
 * its group's column, lays out the grids, and adds one background line per row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the three category columns (subject, course and test) and the background row lines from
/// the server's category list.
/// </summary>
public class TP300_CategoryList : MonoBehaviour {

    GameObject partScroll;
    GameObject courseScroll;
    GameObject testScroll;
    UIScrollBar ScrollBarPos;
    GameObject backScroll;
    GameObject root;
    
    void Awake()
    {
        partScroll      = GameObject.Find("UIGridPart");
        courseScroll    = GameObject.Find("UIGridCourse");
        testScroll      = GameObject.Find("UIGridTest");
        ScrollBarPos    = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
        backScroll      = GameObject.Find("BackGrid");
        // Found by tag. An empty category list is reported to this object through setNoResult.
        root            = GameObject.FindGameObjectWithTag("UIRoot");
    }

    void CategoryListInit()
    {

        // Clears the cells and lines from the previous build before fetching again.
        UIButton[] objAllButtons = GameObject.Find("ItemPanel").GetComponentsInChildren<UIButton>();
        foreach (UIButton button in objAllButtons)
        {
            // Unity's Destroy takes effect at the end of the frame. The old cells are already gone
            // before new ones arrive, because the fetch yields first.
            Destroy(button.transform.gameObject);
        }
        UISprite[] objAllSprite = GameObject.Find("BackGrid").GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in objAllSprite)
        {
            Destroy(sprite.transform.gameObject);
        }

        // Resets the view to the top so the rebuilt list does not open at the old scroll position.
        ScrollBarPos.scrollValue = 0;

        // Started by name, so it can also be stopped by name.
        StartCoroutine("initSceneData");

    }

    IEnumerator initSceneData() 
    {
        StartCoroutine("StartIndicator");

        Hashtable ht_input = new Hashtable();

        WWW www = WWWFactory.create("tp3000", ht_input);
        WWWRetry retry = new WWWRetry(www, "tp3000", ht_input);

        // The retry wrapper may replace the request, so www is read back from retry.WWW below.
        yield return StartCoroutine(WWWFactory.isResult(retry));

        www = retry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // On error the indicator started above is stopped before throwing.
            StopIndicator();
            throw new System.Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // SendMessage to this GameObject calls SetDataForCategoryItems on a component of the same
        // object.
        this.SendMessage("SetDataForCategoryItems", ht_output["list"]);
        StartCoroutine("StopIndicator");

    }

	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}
	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
    
    void SetDataForCategoryItems(IList list)
    {
        GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().scrollValue = 0;

        // An empty list shows the no-result view and builds nothing.
        if(list.Count < 1)
        {
            root.SendMessage("setNoResult", true);
        }
        else
        {
            GameObject categorItem = null;
            // Per-column item counts. They decide how many background lines are drawn.
            int partHeightPos = 0;
            int courseHeightPos = 0;
            int testHeightPos = 0;

            foreach (Hashtable ht in list)
            {
                // Entries whose code equals their group are group headers, not selectable
                // categories.
                if (ExtensionMethods.getObject(ht, "category_group", string.Empty).ToString() == ExtensionMethods.getObject(ht, "category_code", string.Empty).ToString())
                {
                    continue;
                }
                // Loaded from a Resources folder. Every non-header entry gets a fresh instance.
                categorItem = Instantiate(Resources.Load("Prefabs/TP300_Category_item")) as GameObject;
                UILabel[] lbl = categorItem.GetComponentsInChildren<UILabel>();

                // For example, a name "Math" with cnt 12 gives "Math (12)". A missing cnt shows as
                // "(0)".
                string lblString = ExtensionMethods.getObject(ht, "category_name", string.Empty).ToString() + " (" + ExtensionMethods.getObject(ht, "cnt", "0").ToString() + ")";
                // For Arabic, the parentheses inside the name are swapped. For example, "a(b)"
                // becomes "a)b(". The count is appended as " )n(", so the mirrored brackets read
                // correctly after ConvertToArabic.
                if (PlayerPrefs.GetString("Language").Equals(Language.Arabic.ToString()))
                {
                    lblString = ExtensionMethods.getObject(ht, "category_name", string.Empty).ToString();

                    if (lblString.IndexOf("(") > -1)
                    {
                        char[] charSeparators = new char[] { '(' };
                        string[] chrStar = lblString.Split(charSeparators);

                        lblString = string.Empty;
                        int inx = 0;
                        foreach (string str in chrStar)
                        {
                            lblString += str.Replace(")", "(");
                            if(inx < chrStar.Length - 1)
                            {
                                lblString += ")";
                            }
                            inx++;
                        }
                    }

                    // For example, "x(y)" with cnt 3 becomes "x)y( )3(" before ConvertToArabic.
                    lblString = lblString + " )" + ExtensionMethods.getObject(ht, "cnt", "0").ToString() + "(";
                    lblString = lblString.ConvertToArabic();
                }
                // The display text goes to the first UILabel found in the prefab. The group is
                // written separately to the child named txt_category_group.
                lbl[0].text = lblString;

                if(ExtensionMethods.getObject(ht, "category_group", string.Empty).ToString() == "goods_category_subject")
                {
                    // A group other than these three leaves the item unparented at the scene root,
                    // although it is still counted nowhere.
                    categorItem.transform.parent = partScroll.transform;
                    partHeightPos++;
                }
                else if (ExtensionMethods.getObject(ht, "category_group", string.Empty).ToString() == "goods_category_course")
                {
                    categorItem.transform.parent = courseScroll.transform;
                    courseHeightPos++;
                }
                else if (ExtensionMethods.getObject(ht, "category_group", string.Empty).ToString() == "goods_category_test")
                {
                    categorItem.transform.parent = testScroll.transform;
                    testHeightPos++;
                }

                // The object name carries the category code, and the txt_category_group label
                // carries the group, so both travel with the cell.
                categorItem.name = ExtensionMethods.getObject(ht, "category_code", string.Empty).ToString();
                categorItem.transform.Find("txt_category_group").GetComponent<UILabel>().text = ExtensionMethods.getObject(ht, "category_group", string.Empty).ToString();

                // Reparenting keeps the world transform, so scale and position are reset locally.
                // The z of -1 keeps the cell in front, and UIGrid.Reposition sets its x and y
                // afterwards.
                categorItem.transform.localScale = new Vector3(1f, 1f, 1f);
                categorItem.transform.localPosition = new Vector3(0f, 0f, -1f);
            }

            // Repositioning runs once, after all cells are parented, so each grid stacks its final
            // set of children.
            partScroll.GetComponent<UIGrid>().Reposition();
            courseScroll.GetComponent<UIGrid>().Reposition();
            testScroll.GetComponent<UIGrid>().Reposition();

            // One background line is drawn per row of the tallest column. For example, columns of
            // 3, 5 and 2 give 5 lines.
            int maxPos = System.Math.Max(partHeightPos, courseHeightPos);
            maxPos = System.Math.Max(maxPos, testHeightPos);

            for (int i = 0; i < maxPos; i++)
            {
                GameObject lineItem = Instantiate(Resources.Load("Prefabs/TP300_Img_viewbooktitle_line")) as GameObject;
                lineItem.transform.parent = backScroll.transform;
                // The line prefab is stretched by scale into a bar 1050 wide and 2 high.
                lineItem.transform.localScale = new Vector3(1050f, 2f, 1f);
                lineItem.transform.localPosition = new Vector3(0f, 0f, -1f);
            }
            backScroll.GetComponent<UIGrid>().Reposition();
        }
    }

}

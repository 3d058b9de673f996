/*
 * Stretches the top bars to the screen width and handles a category-group choice. setCategoryData
 * builds comma-joined name(cnt) and code lists for the group's child categories from
 * TP300_BookMain.arrCategoryList, preselects the first child, and asks the object tagged UIRoot to
 * search with that group and code. setCategoryItemList later passes those lists to the menu
 * window, so it relies on setCategoryData having run.
 */
using UnityEngine;
using System.Collections;

public class TP300_CategoryWindow : MonoBehaviour {

    public Transform TopBG;
    public Transform TopBGBar;
    public GameObject category_list;
    public Camera OthroSizeCamera;
    
    /// <summary>
    /// Last chosen group, shared statically and also copied to ValueManager.SelectMenuList.
    /// </summary>
    public static string SelectCategory = string.Empty;
    public GameObject menuWindow;
    
    ArrayList arrCategoryList;
    /// <summary>
    /// Built by setCategoryData and read by setCategoryItemList.
    /// </summary>
    string category_label = string.Empty;
    string category_data = string.Empty;
    void Awake()
    {
        TopBG.localScale = new Vector3(Screen.width * OthroSizeCamera.orthographicSize - 20f, TopBG.localScale.y, TopBG.localScale.z);
        TopBGBar.localScale = new Vector3(Screen.width * OthroSizeCamera.orthographicSize + 30f, TopBGBar.localScale.y, TopBGBar.localScale.z);
    }

    void setCategoryData(string _category)
    {
        print("_category == " + _category);

        // Empty input means the all-categories choice.
        if (_category.Equals(string.Empty))
        {
            _category = "goods_category_all";
        }
        
        GameObject.Find(_category).GetComponent<UICheckbox>().isChecked = true;

        // Must already be loaded for any group other than all, because the loop below reads its
        // Count.
        arrCategoryList = TP300_BookMain.arrCategoryList;

        ValueManager.SelectMenuList = _category;
        SelectCategory = _category;

        category_list.transform.Find("LabelData").GetComponent<UILabel>().text = string.Empty;
        menuWindow.SetActive(false);

        string categoryCode = string.Empty;

        // The all choice has no child list, so the sub-list is hidden and categoryCode stays
        // empty.
        if (SelectCategory.Equals("goods_category_all"))
        {
            category_list.SetActive(false);
        }
        else
        {
            category_label = string.Empty;
            category_data = string.Empty;
            for (int i = 0; i < arrCategoryList.Count; i++)
            {
                Hashtable getHT = arrCategoryList[i] as Hashtable;
                // Rows whose code equals their group are the group's own entry, not a child, and
                // are skipped.
                if (ExtensionMethods.getObject(getHT, "category_code", string.Empty).ToString().Equals(ExtensionMethods.getObject(getHT, "category_group", string.Empty).ToString()))
                {
                    continue;
                }

                if (SelectCategory.Equals(ExtensionMethods.getObject(getHT, "category_group", string.Empty).ToString()))
                {
                    // E.g. children A (cnt 3, code a1) and B (cnt 0, code b1) give A(3),B(0) and
                    // a1,b1 once the trailing comma is cut, with a1 preselected.
                    category_label += ExtensionMethods.getObject(getHT, "category_name", string.Empty).ToString() + "(" + ExtensionMethods.getObject(getHT, "cnt", "0").ToString() + ")" + ",";
                    category_data += ExtensionMethods.getObject(getHT, "category_code", string.Empty).ToString() + ",";
                    // Only the first matching child fills Label and LabelData, making it the
                    // default.
                    if (category_list.transform.Find("LabelData").GetComponent<UILabel>().text.Equals(string.Empty))
                    {
                        category_list.transform.Find("Label").GetComponent<UILabel>().text = ExtensionMethods.getObject(getHT, "category_name", string.Empty).ToString();
                        category_list.transform.Find("LabelData").GetComponent<UILabel>().text = ExtensionMethods.getObject(getHT, "category_code", string.Empty).ToString();
                    }
                }
            }

            if (category_data.Equals(string.Empty))
            {
                category_list.SetActive(false);
            }
            else
            {
                category_list.SetActive(true);
                if (category_label.Length > 0)
                {
                    category_label = category_label.Substring(0, category_label.Length - 1);
                }
                if (category_data.Length > 0)
                {
                    category_data = category_data.Substring(0, category_data.Length - 1);
                }
            }
            
            categoryCode = category_list.transform.Find("LabelData").GetComponent<UILabel>().text;

        }

        GameObject objRoot = GameObject.FindGameObjectWithTag("UIRoot");

        if (objRoot != null)
        {
            Hashtable ht = new Hashtable();
            ht.Add("category_group", SelectCategory);
            ht.Add("category_code", categoryCode);
            objRoot.SendMessage("BookListSearchItem", ht);
        }


    }
    
    void setCategoryItemList()
    {
        // Finds the menu window by tag here, not through the menuWindow field; if none is found,
        // nothing is sent.
        GameObject menuWindow = GameObject.FindGameObjectWithTag("menuWindow");
        if (menuWindow != null)
        {
            string categoryCode = category_list.transform.Find("LabelData").GetComponent<UILabel>().text;
            
            Hashtable ht = new Hashtable();
            ht.Add("ItemLabel", category_label);
            ht.Add("ItemData", category_data);
            ht.Add("MaxCount", "2");
            ht.Add("SelectData", categoryCode);

            ValueManager.SelectMenuList = SelectCategory;

            menuWindow.SendMessage("ShowMenuWindowWindow", ht);

        }
    }
}

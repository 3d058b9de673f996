/*
 * Runs when a menu entry is clicked. Its label and data are copied into one filter field, picked
 * by ValueManager.SelectMenuList: goods level, sort order, or category. It then closes MenuWindow
 * and sends BookListSearchItem with a small Hashtable of search parameters to the object tagged
 * UIRoot.
 */
using UnityEngine;
using System.Collections;

public class MenuListClickEvent : MonoBehaviour
{
	public string targetName;

	public UILabel Label;
	public UILabel LabelData;

	void OnClick ()
	{
		// Only objects whose targetName is "MenuItem" react to clicks.
		if(targetName.Equals("MenuItem"))
		{
			GameObject uiRoot;
			uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
			if(ValueManager.SelectMenuList.Equals("Lib_Goods_Level"))
			{
				if(GameObject.FindGameObjectWithTag("UIRoot") != null) 
				{
					// The popup list's field is used when it exists; otherwise the item list's
					// field is written.
					if(GameObject.Find("TP300_PopupList/goods_level/Label") != null )
					{
						GameObject.Find("TP300_PopupList/goods_level/Label").GetComponent<UILabel>().text = Label.text;
						GameObject.Find("TP300_PopupList/goods_level/LabelData").GetComponent<UILabel>().text = LabelData.text;
					}else
					{
						GameObject.Find("TP300_ItemList/goods_level/Label").GetComponent<UILabel>().text = Label.text;
						GameObject.Find("TP300_ItemList/goods_level/LabelData").GetComponent<UILabel>().text = LabelData.text;
					}
					
					// GameObject.Find only returns active objects, so MenuWindow must still be
					// active here; deactivating it closes the menu.
					GameObject.Find("MenuWindow").SetActive(false);
					if(uiRoot != null) 
					{
						string goodslevel = LabelData.text;
						
						Hashtable param = new Hashtable();
						param.Add("program_code",goodslevel);
						
						uiRoot.SendMessage("BookListSearchItem",param);
					}
				}
			}
			else if(ValueManager.SelectMenuList.Equals("Lib_Sort")) //정렬순서
			{
				if(GameObject.FindGameObjectWithTag("UIRoot") != null) 
				{
					if(GameObject.Find("TP300_PopupList/sort/Label") != null )
					{
						GameObject.Find("TP300_PopupList/sort/Label").GetComponent<UILabel>().text = Label.text;
						GameObject.Find("TP300_PopupList/sort/LabelData").GetComponent<UILabel>().text = LabelData.text;
					}else
					{
						GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILabel>().text = Label.text;
						GameObject.Find("TP300_ItemList/sort/LabelData").GetComponent<UILabel>().text = LabelData.text;
					}
					
					GameObject.Find("MenuWindow").SetActive(false);
					if(uiRoot != null) 
					{
						string sort = LabelData.text;
						
						Hashtable param = new Hashtable();
						param.Add("sort",sort);
						
						uiRoot.SendMessage("BookListSearchItem",param);
					}
				}
			}
			else{
				if(GameObject.FindGameObjectWithTag("UIRoot") != null) 
				{
					
					// Only the text before the first '(' is kept, so "Fiction (12)" becomes
					// "Fiction " with its trailing space.
					GameObject.Find("TP300_ItemList/category_list/Label").GetComponent<UILabel>().text = Label.text.Split("("[0])[0].ToString();
					GameObject.Find("TP300_ItemList/category_list/LabelData").GetComponent<UILabel>().text = LabelData.text;
					
					GameObject.Find("MenuWindow").SetActive(false);
					if(uiRoot != null) 
					{
						//category
						Hashtable param = new Hashtable();
						// The group key is the menu list name itself, and the code is the clicked
						// entry's data.
						param.Add("category_group", ValueManager.SelectMenuList);
						param.Add("category_code", LabelData.text);
						
						uiRoot.SendMessage("BookListSearchItem",param);
					}
				}
			}
		}
	}
}

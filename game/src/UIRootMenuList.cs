/*
 * Builds a radio-button menu sized to the screen. ShowMenuWindowWindow scales the background and
 * grid and loads the item and line prefabs. It shows the window and destroys the previous entries,
 * then starts initSceneData. initSceneData reads MaxCount (the column count), the comma lists
 * ItemLabel and ItemData, and SelectData. It creates one localized entry per label and checks the
 * one whose data matches. It adds separator lines and repositions both grids.
 * DestroyMenuWindowWindow clears ValueManager.SelectMenuList, the value MenuListClickEvent uses to
 * choose its branch, and hides the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class UIRootMenuList : MonoBehaviour
{	
	public GameObject menuWindow;
	public Camera OthroSizeCamera;
	private List<GameObject> arrItemList = new List<GameObject>();
	private List<GameObject> arrLineList = new List<GameObject>();
	private string sel_goods_code;
	private string sel_comm_code;
	private Hashtable htSearchItem;
	public UIGrid ItemGrid;
	public UIGrid LineGrid;
	public UISprite MenuBG;
	private string SearchSelectItem;
	private string SearchSelectItemValue;
	private GameObject Menu;
	private GameObject MenuLine;
	private float screenWidth;
	
	void DestroyMenuWindowWindow()
	{
		ValueManager.SelectMenuList = string.Empty;
		menuWindow.SetActive(false);	
	}
	
	void ShowMenuWindowWindow(Hashtable ht)
	{
		// The width is screen pixels times the camera's orthographic size: 1280 × 1 gives 1280.
		screenWidth = Screen.width * OthroSizeCamera.GetComponent<Camera>().orthographicSize;
		MenuBG.transform.localScale = new Vector3 (screenWidth, MenuBG.transform.localScale.y, MenuBG.transform.localScale.z);
		// The grid starts at -((width - 100) / 2): for 1280 that is -590.
		ItemGrid.transform.localPosition = new Vector3 (-((screenWidth - 100) / 2), ItemGrid.transform.localPosition.y, ItemGrid.transform.localPosition.z);
		Menu = Resources.Load("Prefabs/MenuListRadioPrefab") as GameObject;
		MenuLine = Resources.Load("Prefabs/TP300_Img_viewbooktitle_line") as GameObject;
		menuWindow.SetActive(true);

		int i;
		for(i=0;i<arrItemList.Count;i++)
		{
			
			if(arrItemList[i].gameObject != null)
			{
				Destroy(arrItemList[i].gameObject);				
			}
		}

		arrItemList.Clear();

		int j;
		for(j=0;j<arrLineList.Count;j++)
		{
			
			if(arrLineList[j].gameObject != null)
			{
				Destroy(arrLineList[j].gameObject);				
			}
		}

		arrLineList.Clear();

		// Starting the coroutine by name lets it be stopped by name.
		StartCoroutine("initSceneData", ht);
	}
	
	IEnumerator initSceneData(Hashtable ht)
	{
		// Destroy takes effect only at the end of the frame, so waiting a frame keeps old entries
		// out of the grid's Reposition.
		yield return null;
		int lineCount = 0;
		// Without MaxCount one column is used; a non-numeric value makes float.Parse throw.
		float maxCount = float.Parse(ht.getObject("MaxCount", "1").ToString());
		// ItemData needs at least as many entries as ItemLabel, and an empty ItemLabel still
		// yields one entry.
		string[] itemLabel = ht.getObject("ItemLabel", string.Empty).ToString().Split(","[0]);
		string[] itemData = ht.getObject("ItemData", string.Empty).ToString().Split(","[0]);
		
		float itemCnt = itemLabel.Length;
		string selectData = ht.getObject("SelectData", string.Empty).ToString();
		
		ItemGrid.maxPerLine = (int)maxCount;
		// Cells split the width evenly: 1280 / 2 gives 640.
		ItemGrid.cellWidth = screenWidth / maxCount;
		
		// The line count is items ÷ columns, rounded: 6 / 2 gives 3, while 5 / 2 = 2.5 gives 2,
		// since Mathf.RoundToInt rounds halves to even.
		lineCount = Mathf.RoundToInt(itemCnt / maxCount); 
		//arrItemList
		for(int i=0;i< itemCnt;i++)
		{
			GameObject item;
			item = Instantiate(Menu) as GameObject;
			item.transform.parent = ItemGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Menu.transform.localPosition;
			// Sharing ItemGrid as the radio root means checking one entry unchecks the others.
			item.GetComponent<UICheckbox>().radioButtonRoot = ItemGrid.transform;
			// The collider width is (1280 - 10) / 2 - 20 = 615, and its centre x is 615 / 2 - 150
			// = 157.5.
			item.GetComponent<BoxCollider>().size = new Vector3 ((screenWidth - 10) / maxCount - 20, item.GetComponent<BoxCollider>().size.y, item.GetComponent<BoxCollider>().size.z);
			item.GetComponent<BoxCollider>().center = new Vector3 (item.GetComponent<BoxCollider>().size.x / 2 - 150, item.GetComponent<BoxCollider>().center.y, item.GetComponent<BoxCollider>().center.z);
			
			string itemKey = itemLabel[i].ToString().Trim();
			UILocalize localize = item.transform.Find("Label").GetComponent<UILocalize>();
			localize.key = itemKey;
			localize.Localize();
			
			item.transform.Find("LabelData").GetComponent<UILabel>().text = itemData[i].ToString().Trim();
			// Only the entry whose data equals SelectData starts checked.
			if(item.transform.Find("LabelData").GetComponent<UILabel>().text.Equals(selectData))
			{
				item.GetComponent<UICheckbox>().isChecked = true;
			}
			else
			{
				item.GetComponent<UICheckbox>().isChecked = false;
			}
			arrItemList.Add(item);
		}
		ItemGrid.Reposition();
		
		//arrLineList
		for(int i=0;i< lineCount;i++)
		{
			GameObject item;
			item = Instantiate(MenuLine) as GameObject;
			item.transform.parent = LineGrid.transform;
			// Each line is 20 units narrower than the menu.
			item.transform.localScale = new Vector3(screenWidth - 20, MenuLine.transform.localScale.y, MenuLine.transform.localScale.z);
			item.transform.localPosition = MenuLine.transform.localPosition;
			arrLineList.Add(item);
		}
		LineGrid.Reposition();
	}
}

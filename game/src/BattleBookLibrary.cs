/*
 * Lays out and fills the book-picking shelf in the battle lobby. Start sizes the right background
 * from the screen width, then derives the clip area, shelf width, column count and grid offset
 * from it. CreateBooks builds a pool of six book items once and fills the first entries from the
 * given goods list. InitBooks blanks and hides the filled items again while keeping the pool for
 * reuse.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleBookLibrary : MonoBehaviour {
	
	public Camera orthCamera;
	
	public UISprite leftBg;
	public UISprite rightBg;
	
	public GameObject bookGrid;
	public GameObject bookShelf;
	public GameObject libraryBg;
	public GameObject gridPanel;
	
	/// <summary>
	/// Pool of book item objects, created once by CreateBooks and kept across refills.
	/// </summary>
	private ArrayList arrItemList = new ArrayList();
	private Hashtable htSearch = new Hashtable();
	private GameObject item = null;
    private string state ;
	private float bookWidth  = 200;
	private ArrayList arrBackItemList = null;
	private ArrayList rankDataHolder = null;
	void Start () {
		SetBgScalePosition();
	}
	
	private void SetBgScalePosition () {
		Vector3 oriRightScale = rightBg.transform.localScale;
		
		float oriPosOffset=  -4;
		float bookWidth = bookGrid.GetComponent<UIGrid>().cellWidth;                  
		
		// Right panel takes the screen width in scaled units minus the left panel's width, plus 4
		// from the negative offset.
		rightBg.transform.localScale = new Vector3(Screen.width * orthCamera.orthographicSize - leftBg.transform.localScale.x - oriPosOffset, oriRightScale.y, oriRightScale.z);
		// Clip window is 40 narrower than the panel and 500 high.
		gridPanel.GetComponent<UIPanel>().clipRange = new Vector4(0,0,rightBg.transform.localScale.x - 40, 500 );
		gridPanel.transform.localPosition = new Vector3(-rightBg.transform.localScale.x / 2 + 1 , gridPanel.transform.localPosition.y, gridPanel.transform.localPosition.z);
		
		bookShelf.transform.localScale = new  Vector3( rightBg.transform.localScale.x -42 , bookShelf.transform.localScale.y, bookShelf.transform.localScale.z);
		bookShelf.transform.localPosition = new Vector3(bookShelf.transform.localPosition.x + 3, bookShelf.transform.localPosition.y, bookShelf.transform.localPosition.z);
		
		
		Vector3 tempShelfScale = bookShelf.transform.localScale;
		// Counts the whole cells that fit the shelf: a 1000-wide shelf with 200-wide cells gives 5
		// columns.
		int cols = (int)(Math.Floor(tempShelfScale.x / bookWidth));
		
		bookGrid.GetComponent<UIGrid>().maxPerLine = cols;
		// Shifts the grid so its columns are centred: for 5 columns of 200, x = -500 + 100 = -400.
		bookGrid.transform.localPosition = new Vector3(-bookWidth * cols / 2 + bookWidth / 2, bookGrid.transform.localPosition.y, bookGrid.transform.localPosition.z);
	}
	
	private void CreateBooks (IList list) {
		// The pool is built only on the first call; later calls reuse the same six items.
		if(arrItemList.Count == 0) {
			GameObject item = null;
			for(int i=0; i<6; i++)       //HardCoding
			{
				item = Instantiate(Resources.Load("Prefabs/BattleBook") as GameObject) as GameObject;
				item.transform.parent = bookGrid.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				arrItemList.Add(item);
			}
			// Asks the grid to lay out the new children.
			bookGrid.GetComponent<UIGrid>().repositionNow = true;
		}
		
		// The list may hold at most six entries, one per pooled item. Items past the list count
		// keep their earlier state, which InitBooks leaves hidden.
		for(int i=0; i<list.Count; i++)
		{
			(arrItemList[i] as GameObject).SetActive(true);
			(arrItemList[i] as GameObject).BroadcastMessage("LoadText", list[i] as Hashtable);
			(arrItemList[i] as GameObject).BroadcastMessage("LoadTextureFromFileOrWWW", list[i] as Hashtable);
			(arrItemList[i] as GameObject).GetComponent<BattleLobbyClickEventReceiver>().targetId = ((list[i] as Hashtable)["goods_code"]).ToString();
		}
		
		// Frees assets no longer referenced after the covers are requested.
		Resources.UnloadUnusedAssets();
	}
	
	private void InitBooks() {
		// Only active items are wiped: cover and title are blanked and the item hidden, leaving
		// the pool ready for the next CreateBooks.
		if(arrItemList.Count > 0) {
			foreach(GameObject objData in arrItemList) {
				if(objData.activeSelf) {
					objData.transform.FindChild("BookCover").GetComponent<UITexture>().mainTexture = null;
					objData.transform.FindChild("BookTitle").GetComponent<UILabel>().text = string.Empty;
					objData.SetActive(false);
				}
			}
		}
	}
}

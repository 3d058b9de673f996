/*
 * Fills a scrolling grid with one ranking row per friend record, followed by an add-friend button,
 * or shows a no-result panel when the list is empty. SetDataForItems creates the row objects
 * hidden and stores both the objects and their records. SetDataGrid then fills each row, places
 * its score display and sets its battle button. Finally it repositions the grid and resets the
 * scroll bar.
 */
using UnityEngine;
using System.Collections;

public class CommonFriendList : MonoBehaviour {

	public GameObject GridScroll;
	public UIScrollBar ScrollBarPos;
	private UIPanel scroll_panel;
	private GameObject noResult;
	private GameObject btnAddFriend;
	private GameObject btnMore;
	private int page_num;
	private int tmp_page_num;

	/// <summary>
	/// Records are appended here by every SetDataForItems call. SetDataGrid pairs its i-th entry
	/// with the i-th object in arrItemList by position.
	/// </summary>
	private ArrayList totalArray = new ArrayList();
	private ArrayList arrItemList;
	private GameObject ItemList;


	private int scrollVal = 0;
	
	void Awake()
	{
		scroll_panel = (GameObject.FindGameObjectWithTag("scroll_panel")).GetComponent<UIPanel>();
		page_num = 0;
		tmp_page_num = 0;
	}
	
	private void SetDataForItems(IList list)
	{
		if(list.Count < 1){
			noResult = Instantiate(Resources.Load("Prefabs/TP300_ListNoresult")) as GameObject;
			noResult.SetActive(true);
			noResult.transform.parent = GridScroll.transform;
			noResult.transform.localScale = Vector3.one;
			// The no-result panel takes the scroll panel's local z rather than the -1 used for
			// rows.
			noResult.transform.localPosition = new Vector3(180f, -300f, scroll_panel.transform.localPosition.z);
			return;
		}
		
		arrItemList = new ArrayList ();
		int num = 0;
		foreach(Hashtable row in list){
			ItemList = Instantiate(Resources.Load("Prefabs/TP407_RankingList")) as GameObject;
			// Each row is named by its index in this call, starting at "0".
			ItemList.name = num.ToString();
			
			ItemList.transform.parent = GridScroll.transform;
			ItemList.transform.localScale = Vector3.one;
			ItemList.transform.localPosition = new Vector3(0,0,-1f);
			arrItemList.Add(ItemList);
			totalArray.Add(row);
			// Rows stay hidden until SetDataGrid fills and activates them.
			ItemList.SetActive(false);
			num++;
		}
		
		btnAddFriend = Instantiate(Resources.Load("Prefabs/TP407_AddFriend")) as GameObject;
		btnAddFriend.transform.parent = GridScroll.transform;
		btnAddFriend.transform.localScale = Vector3.one;
		btnAddFriend.transform.localPosition = new Vector3(0,0,-1f);
		
		StartCoroutine("SetDataGrid");
	}
	
	private void SetDataGrid()
	{
		UISprite[] sprite_;
		int rankInt = 1;
		int num = 0;
		foreach(Hashtable stIL in totalArray){
			GameObject Item = arrItemList[num] as GameObject;
			Item.SetActive(true);
			Item.transform.Find ("txt_name").GetComponent<UILabel>().text = stIL.getObject("member_name", string.Empty).ToString();

			sprite_ = Item.GetComponentsInChildren<UISprite>();
			float FriendRankingLastX = 0;
			
			// Ranks 1 to 3 show a medal sprite whose name uses the row position rankInt, not the
			// rank value, e.g. the third row gets icon_study_level03. Other ranks hide the medal
			// and draw the number with sprites.
			if(int.Parse(stIL.getObject("rank", "0").ToString()) <= 3){
				sprite_[0].enabled = true;
				sprite_[0].spriteName = "icon_study_level0" + rankInt.ToString();
			}else{
				sprite_[0].enabled = false;
				FriendRankingLastX = Item.transform.Find ("FriendRanking").GetComponent<CommonNumberToSprite>().NumberToString(stIL.getObject("rank", "0").ToString(), string.Empty);
			}
			
			// Only the value returned for the score is kept, so the score's x is 150 plus that
			// value, e.g. 40 gives 190.
			FriendRankingLastX = Item.transform.Find ("FriendScore").GetComponent<CommonNumberToSprite>().NumberToString(stIL.getObject("hi_score", "0").ToString(), string.Empty);
			float FriendScoreLastX = 150f + FriendRankingLastX;
			Item.transform.Find ("FriendScore").transform.localPosition = new Vector3(FriendScoreLastX, Item.transform.Find ("FriendScore").transform.localPosition.y, Item.transform.Find ("FriendScore").transform.localPosition.z);// 떨어지는 간격
			
			UIButton[] btn_ = Item.GetComponentsInChildren<UIButton>();
			UISprite[] innerSp = btn_[1].GetComponentsInChildren<UISprite>();
			
			// For the user's own entry, the background is highlighted and the first button is
			// disabled. For others, btn_vs is enabled unless session_state is "ON".
			if(stIL.getObject("my_yn", "N").ToString() == "Y"){//내가 참가
				innerSp[0].spriteName = "img_study_img10";
				ExtensionFunction.DisableButtonSprite(btn_[0]);
			}else if(stIL.getObject("session_state", "OFF").ToString() != "ON"){
				innerSp[0].spriteName = "img_kind_bg";
				ExtensionFunction.EnableButtonSprite(Item.transform.Find ("btn_vs").GetComponent<UIButton>());
			}else{
				innerSp[0].spriteName = "img_kind_bg";
				ExtensionFunction.DisableButtonSprite(Item.transform.Find ("btn_vs").GetComponent<UIButton>());
			}
			
			num++;
			rankInt++;
		}
		
		// Repositioning runs after every row is active. scrollVal stays 0 here, so the scroll bar
		// returns to its start.
		GridScroll.GetComponent<UIGrid>().Reposition();
		
		ScrollBarPos.scrollValue = scrollVal;
	}

}

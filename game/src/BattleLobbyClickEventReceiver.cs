/*
 * Handles a click on a lobby or battle button and picks its action from the targetName string set
 * on the component. Most actions find the lobby root by the UIRoot tag and call or message its
 * BattleLobby. Before starting, they read the battle_option block of its detail data to check that
 * a book and a game type are chosen. Book items created by the shelf carry their goods code in
 * targetId, and game-type buttons carry the service type there.
 */
using UnityEngine;
using System.Collections;

public class BattleLobbyClickEventReceiver : MonoBehaviour {
	/// <summary>
	/// Value this button acts on: a service type for game-type buttons, a goods code for book
	/// items.
	/// </summary>
	public string targetId;
	/// <summary>
	/// Selects the branch taken in OnClick.
	/// </summary>
	public string targetName;
	/// <summary>
	/// Shared by all instances: whether the item tray is currently raised.
	/// </summary>
	public static bool isitemOnOff;
	
	public UILabel targetNo;
	public static GameObject ItemCarrier;
	private string[] servType = null;
	
	void OnClick() {
		
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
			
		if("SHOP_BTN".Equals(targetName)){
		
			if(SceneManager.getInstance() != null) {
				SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
			}

		} else if("QUICK_MATCH_BTN".Equals(targetName)){
			
			// Quick match needs both a goods code and a marked game type. A missing book is
			// pointed out before a missing game type.
			GameObject RootLobby = GameObject.FindGameObjectWithTag("UIRoot");
			bool isSelectedService = RootLobby.GetComponent<BattleLobby>().IsSelectedService();
			
			if(RootLobby != null) {
				Hashtable detailData = RootLobby.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable;
				if(!string.IsNullOrEmpty(detailData["battle_goods_code"].ToString()) && isSelectedService!=false) {
				RootLobby.SendMessage("QuickMatchStart");
				
				} else if(string.IsNullOrEmpty(detailData["battle_goods_code"].ToString())) {
					RootLobby.SendMessage("CreateGuideFinger", "book");
				} else if(!isSelectedService) {
					RootLobby.SendMessage("CreateGuideFinger", "service");
				}
			}
		} else if ("btn_edu_kind".Equals(targetName)){
			GameObject RootLobby = GameObject.FindGameObjectWithTag("UIRoot");

			if(RootLobby != null) {
				Hashtable ht_input = new Hashtable();
				
				// The new game type is posted with the current book's code unchanged.
				ht_input["battle_chap_serv_type"] = targetId;
				ht_input["battle_goods_code"] = ((Hashtable)RootLobby.GetComponent<BattleLobby>().GetDetailData()["battle_option"])["battle_goods_code"].ToString();
				
				RootLobby.SendMessage("DisableAllRoundSprites");
				RootLobby.SendMessage("DestroyGuideFigner");
				
				// The mark is set at once, before the server replies; SendData with service only
				// reloads.
				this.transform.Find("SelectedRound").gameObject.SetActive(true);
				
				RootLobby.GetComponent<BattleLobby>().StartSendData(ht_input, "service");
			}
		} else if("VS_BTN".Equals(targetName)){
			// Falls back through three root tags: the lobby, then a chapter-clear root, then an
			// education-clear root.
			GameObject RootLobby = GameObject.FindGameObjectWithTag("UIRoot");
			if(RootLobby == null) {
				RootLobby = GameObject.FindGameObjectWithTag("RootChapterClear");
			}
			
			if(RootLobby == null) {
				RootLobby = GameObject.FindGameObjectWithTag("RootEducationClear");
			}
			
			if(RootLobby != null)	{
				// Only the lobby checks the book and game type. The other roots start the friend
				// battle directly with the member number in targetNo.
				if(RootLobby.CompareTag("UIRoot")) {
					bool isSelectedService = RootLobby.GetComponent<BattleLobby>().IsSelectedService();
					Hashtable detailData = RootLobby.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable;
					if(!string.IsNullOrEmpty(detailData["battle_goods_code"].ToString()) && isSelectedService!=false) {
						RootLobby.SendMessage("FriendSelectStart", targetNo.text);
					} else if(string.IsNullOrEmpty(detailData["battle_goods_code"].ToString())) {
						RootLobby.SendMessage("CreateGuideFinger", "book");
					} else if(!isSelectedService) {
						RootLobby.SendMessage("CreateGuideFinger", "service");
					}
				} else {
					RootLobby.SendMessage("FriendSelectStart", targetNo.text);
				}
			}
		} else if ("btn_prev_page".Equals(targetName)) {
			GameObject RankingList = GameObject.FindGameObjectWithTag("RankingList");
			if(RankingList != null) {
				RankingList.SendMessage("SetBattleRankPrevPage");
			}
		} else if ("btn_next_page".Equals(targetName)) {
			GameObject RankingList = GameObject.FindGameObjectWithTag("RankingList");
			if(RankingList != null) {
				RankingList.SendMessage("SetBattleRankNextPage");
			}
		} else if("btn_Item".Equals(targetName))
		{
			ItemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
			if(ItemCarrier != null) {
				// The toggle flips the shared flag and moves the tray down or up to match.
				if(isitemOnOff) {
					isitemOnOff = false;
					ItemCarrier.SendMessage("MoveDownEvent");
				} else {
					isitemOnOff = true;
					ItemCarrier.SendMessage("MoveUpEvent");
				}	
			}
		} else if("BOOK_SELECT_BEFORE".Equals(targetName)){
			GameObject RootLobby = GameObject.FindGameObjectWithTag("UIRoot");
			
			if(RootLobby != null) {
				RootLobby.SendMessage("DestroyGuideFigner");
				
				RootLobby.GetComponent<BattleLobby>().quickMatch.SetActive(false);
				RootLobby.GetComponent<BattleLobby>().btnQuickMatch.SetActive(false);
				RootLobby.GetComponent<BattleLobby>().fire.SetActive(false);
				
				RootLobby.GetComponent<BattleLobby>().library.SetActive(true);
				
				// Opens the shelf and fills it from goods_list of the current detail data.
				RootLobby.GetComponent<BattleLobby>().library.SendMessage("CreateBooks", RootLobby.GetComponent<BattleLobby>().GetDetailData()["goods_list"] as IList);
			}
			
			Resources.UnloadUnusedAssets();
		} else if("BOOK_SELECT_AFTER".Equals(targetName)){
			GameObject RootLobby = GameObject.FindGameObjectWithTag("UIRoot");
			
			if(RootLobby != null) {
				Hashtable ht_input = new Hashtable();
				
				Hashtable detailData = RootLobby.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable;
				RootLobby.SendMessage("DisableAllRoundSprites");
				// targetId holds this book's goods code, set by BattleBookLibrary.CreateBooks. The
				// current game type is kept, or is empty if absent.
				ht_input["battle_goods_code"] = targetId;
				ht_input["battle_chap_serv_type"] = detailData.getObject("battle_chap_serv_type", string.Empty).ToString();
				
				RootLobby.GetComponent<BattleLobby>().StartSendData(ht_input, "book");
			}
		}
	}

}

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The controller of the ShopDetail scene (object "ShopDetail"). The card tab sells the letter cards that
/// spell the word of the member's level (the whole word lifts the level), shows the member's cards and
/// opens the collection; the item tab lists the items, by kind, each opening Prefabs/ItemDetail to buy it.
/// The tab shown first is the one the gateway left in ValueManager.strValues ("item"; the cards
/// otherwise), and the value is used up here. Each tab first asks tp1090 for the points and the level.
/// </summary>
public class ShopDetailController : MonoBehaviour
{
	/// <summary>The member's level, 1 to 18: it picks the card art and locks the items of a higher level.</summary>
	public static int member_level = 1;

	public GameObject CardWindow;
	public GameObject CardShop;
	public GameObject MyCard;
	public GameObject cardGrid;
	public GameObject myCardGrid;
	public UILabel wordLabel;
	public GameObject ItemWindow;
	public GameObject ItemMenu;
	public GameObject itemGrid;
	public UILabel pointLabel;
	public GameObject CardList;
	public GameObject LevelupWindow;

	private Hashtable cardInfo = new Hashtable();
	private IList items = new ArrayList();
	private IList shownItems = new ArrayList();
	private string card_char;

	void Start()
	{
		string tab = ValueManager.getInstance.strValues;
		ValueManager.getInstance.strValues = string.Empty;
		if ("item".Equals(tab))
			StartCoroutine(LoadItem());
		else
			StartCoroutine(LoadCard());
	}

	/// <summary>The member's points (ItemDetail checks them before a purchase) and level.</summary>
	IEnumerator LoadUserInfo(string jobId)
	{
		return Send(jobId, new Hashtable(), ht => {
			ValueManager.getInstance.memberPointValues = ht.getObject("member_point", "0").ToString();
			member_level = int.Parse(ht.getObject("member_level", "1").ToString());
			pointLabel.text = ValueManager.getInstance.memberPointValues;
		});
	}

	IEnumerator LoadCard()
	{
		ItemWindow.SetActive(false);
		CardWindow.SetActive(true);
		yield return StartCoroutine(LoadUserInfo("tp1090"));
		yield return StartCoroutine(Send("tp1080", new Hashtable(), ht => {
			cardInfo = ht;
			wordLabel.text = ht.getObject("correct_word", string.Empty).ToString();
			if (MyCard.activeSelf)
				ShowMyCard();
			else
				ShowCardShop();
		}));
	}

	void ShowCardShop()
	{
		MyCard.SetActive(false);
		CardShop.SetActive(true);
		Fill(cardGrid, new object[] { cardInfo, cardInfo.getObject("list", new ArrayList()) });
	}

	void ShowMyCard()
	{
		CardShop.SetActive(false);
		MyCard.SetActive(true);
		Fill(myCardGrid, new object[] { cardInfo, cardInfo.getObject("list", new ArrayList()) });
	}

	/// <summary>The level cards already won; a member of level 1 has none.</summary>
	void OpenCollection()
	{
		if (member_level == 1)
		{
			showAlert("SHOP_POPUP_DEF_LEVELUP_USE");
			return;
		}
		GameObject collection = Instantiate(CardList) as GameObject;
		collection.name = "ShopCollection";
	}

	/// <summary>A card of the shop, its button named by the letter's index: bought after a confirmation when the points reach its price.</summary>
	void CheckPointToBuy(GameObject button)
	{
		card_char = ((char)('A' + int.Parse(button.name))).ToString();
		string points = ValueManager.getInstance.memberPointValues;
		if ((points.Equals(string.Empty) ? 0 : int.Parse(points)) < int.Parse(cardInfo.getObject("card_point", "0").ToString()))
		{
			SoundManager.PlaySound(Sound.EFF_ERR);
			showAlert("SHOP_POPUP_DEF_NOT_ENOUGH_POINTS");
			return;
		}
		showSelectWindow("SHOP_POPUP_DEF_BUY_ITEM", "BuyCard");
	}

	void BuyCard()
	{
		Hashtable args = new Hashtable();
		args.Add("card_char", card_char);
		StartCoroutine(Send("tp1081", args, ht => {
			SoundManager.PlaySound(Sound.EFF_SHP_CASH);
			if (ht.getObject("levelup_yn", "N").ToString().Equals("Y"))
			{
				LevelupWindowController levelup = (Instantiate(LevelupWindow) as GameObject).GetComponent<LevelupWindowController>();
				levelup.setWordLabel(ht.getObject("correct_word", string.Empty).ToString());
				levelup.setLevel(ht.getObject("member_level", "1").ToString());
			}
			StartCoroutine(LoadCard());
		}));
	}

	IEnumerator LoadItem()
	{
		CardWindow.SetActive(false);
		ItemWindow.SetActive(true);
		yield return StartCoroutine(LoadUserInfo("tp1090"));
		yield return StartCoroutine(Send("tp1110", new Hashtable(), ht => {
			items = ht.getObject("list", new ArrayList()) as IList;
			ShowItems(null);
		}));
	}

	/// <summary>The items whose flag of that kind (voca_yn, ...) is Y; all of them for null.</summary>
	void ShowItems(string kind)
	{
		shownItems = new ArrayList();
		foreach (Hashtable ht in items)
			if (kind == null || ht.getObject(kind, "N").ToString().Equals("Y"))
				shownItems.Add(ht);
		Fill(itemGrid, shownItems);
	}

	void ALL() { ShowItems(null); }
	void VO() { ShowItems("voca_yn"); }
	void SENTENCE() { ShowItems("gram_yn"); }
	void LS() { ShowItems("speak_yn"); }
	void LISTEN() { ShowItems("lc_yn"); }
	void DICTATION() { ShowItems("dic_yn"); }
	void SPEEDVOCA() { ShowItems("svoca_yn"); }

	/// <summary>The item row's button is named by its index among the items shown.</summary>
	void sendItemIndexToItemDetail(GameObject button)
	{
		ValueManager.getInstance.shopHashValues = (Hashtable)shownItems[int.Parse(button.name)];
	}

	/// <summary>The kind menu, each kind with the count of its items.</summary>
	void ShowMenu()
	{
		ItemMenu.SetActive(true);
		ItemMenu.BroadcastMessage("LoadCount", items, SendMessageOptions.DontRequireReceiver);
	}

	void HideMenu()
	{
		ItemMenu.SetActive(false);
	}

	/// <summary>Empties a grid and has it build its rows again.</summary>
	void Fill(GameObject grid, object data)
	{
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
			DestroyImmediate(grid.transform.GetChild(i).gameObject);
		grid.SendMessage("SetDataForItems", data);
	}

	/// <summary>Sends a job and hands a successful answer on; a failure shows its message.</summary>
	IEnumerator Send(string jobId, Hashtable args, Action<Hashtable> done)
	{
		WWWRetry retry = new WWWRetry(WWWFactory.create(jobId, args), jobId, args);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		if (!string.IsNullOrEmpty(retry.WWW.error))
		{
			showAlert("COM_MSG_SYSTEM_FAILURE");
			yield break;
		}
		Hashtable ht = JSonUtils.JSONStringToHashtable(retry.WWW.text);
		if (ht.getObject("result_code", string.Empty).ToString().Equals("0000"))
			done(ht);
		else
		{
			SoundManager.PlaySound(Sound.EFF_ERR);
			showAlert(ht.getObject("result_message", string.Empty).ToString());
		}
	}

	private void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController", "Set_Label", msg));
	}

	private void showSelectWindow(string msg, string delegateMsg)
	{
		PopupManager.SelectWindow(PopupManager.Hash("Controller_Name", "Prefabs/SelectWindowController",
			"Event_OK_Target", gameObject, "Event_OK_Message", delegateMsg,
			"Event_Cancel_Target", gameObject, "Event_Cancel_Message", "cancel", "Set_Label", msg));
	}

	private void cancel()
	{
	}
}

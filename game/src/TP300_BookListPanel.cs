using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The library's book list (object "BookListPanel"). TP300_BookMain sends it the search (my_yn, and the
/// filters of the other tabs) with BookListInit and the edit mode with BookListEdit. It asks the server
/// for the books a page at a time (tp3020; setPageNextPrev turns the page) and puts one row per book in
/// the grid, named by its goods code, which is what TP300_BookListClick opens when the book is clicked;
/// a book the member may not use (enable_yn N) shows its lock. In edit mode the rows' checkboxes choose
/// books to remove from the member's books (tp3021) or to download.
/// </summary>
public class TP300_BookListPanel : MonoBehaviour
{
	public GameObject bookGrid;

	bool editFlag;
	Hashtable search = new Hashtable();
	int page = 1;
	int totalPage = 1;

	void BookListInit(Hashtable htSearch)
	{
		search = htSearch;
		page = 1;
		LoadPage();
	}

	void setPageNextPrev(string direction)
	{
		int next = direction.Equals("next") ? page + 1 : page - 1;
		if (next < 1 || next > totalPage)
			return;
		page = next;
		LoadPage();
	}

	void LoadPage()
	{
		foreach (Transform row in bookGrid.transform)
			Destroy(row.gameObject);
		Hashtable ht_input = new Hashtable(search);
		ht_input["page_number"] = page.ToString();
		StopCoroutine("initSceneData");
		StartCoroutine("initSceneData", ht_input);
	}

	/// <summary>In edit mode each row shows its checkbox, and a tap on the book itself then does nothing.</summary>
	void BookListEdit(bool flag)
	{
		editFlag = flag;
		foreach (Transform row in bookGrid.transform)
			row.Find("Checkbox").localScale = flag ? Vector3.one : Vector3.zero;
	}

	IEnumerator initSceneData(Hashtable htSearch)
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
		WWW www = WWWFactory.create("tp3020", htSearch);
		WWWRetry retry = new WWWRetry(www, "tp3020", htSearch);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		LoadingManager.IndicatorStop();

		if (!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}

		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		if (ht_output.getObject("result_code", string.Empty).Equals("0000"))
		{
			totalPage = ht_output.get<int>("total_page", 1);
			SetDataForItems(ht_output["list"] as IList);
		}
		else
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
	}

	void SetDataForItems(IList list)
	{
		GameObject.FindGameObjectWithTag("UIRoot").SendMessage("setNoResult", list.Count < 1);
		foreach (Hashtable ht in list)
		{
			GameObject row = Instantiate(Resources.Load("Prefabs/TP300_BookItem")) as GameObject;
			row.transform.parent = bookGrid.transform;
			// The goods code is the row's name: the click opens that book.
			row.name = ht["goods_code"].ToString();
			row.transform.localScale = Vector3.one;
			row.transform.localPosition = new Vector3(0, 0, -1);
			row.transform.Find("Label").GetComponent<UILabel>().text = ht.getObject("goods_name", string.Empty).ToString();
			row.transform.Find("Checkbox").localScale = editFlag ? Vector3.one : Vector3.zero;
			row.transform.Find("enable_false_sprite").GetComponent<UISprite>().enabled = ht.getObject("enable_yn", "Y").Equals("N");
			row.SendMessage("setBookListData", new string[] { ht.getObject("complete_yn", "N").ToString(),
				ht.getObject("sample_yn", "N").ToString(), ht.getObject("recommend_yn", "N").ToString() });
			row.SendMessage("setBookPayState", ht);
		}
		bookGrid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>Checks every row ("all" from the select-all button) or none.</summary>
	void MyBookListEditSelectReject(bool all)
	{
		foreach (Transform row in bookGrid.transform)
			row.Find("Checkbox/Checkmark").GetComponent<UISprite>().enabled = all;
	}

	/// <summary>"del" removes the checked books from the member's books, "down" downloads them.</summary>
	void MyBookListEditSelect(string mode)
	{
		List<string> codes = new List<string>(), names = new List<string>();
		foreach (Transform row in bookGrid.transform)
			if (row.Find("Checkbox/Checkmark").GetComponent<UISprite>().enabled)
			{
				codes.Add(row.name);
				names.Add(row.Find("Label").GetComponent<UILabel>().text);
			}
		if (codes.Count == 0)
			return;
		if (mode.Equals("del"))
			StartCoroutine("DeleteBooks", string.Join(",", codes.ToArray()));
		else
			StartCoroutine(TP300_BookDetail.DownloadBooks(codes.ToArray(), string.Join(", ", names.ToArray())));
	}

	IEnumerator DeleteBooks(string goodsCodes)
	{
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code_list", goodsCodes);
		WWW www = WWWFactory.create("tp3021", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp3021", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if (!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}
		BookListInit(search);
	}

	void NetworkOKPressed()
	{
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
	}
}

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The library's book list (object "BookListPanel"). TP300_BookMain sends it the search (my_yn, and the
/// filters of the other tabs) with BookListInit and the edit mode with BookListEdit. It asks the server
/// for the books (tp3020) and puts one row per book in the grid, named by its goods code, which is what
/// TP300_BookListClick opens when the book is clicked.
/// </summary>
public class TP300_BookListPanel : MonoBehaviour
{
	public GameObject bookGrid;

	bool editFlag;

	void BookListInit(Hashtable htSearch)
	{
		foreach (Transform row in bookGrid.transform)
			Destroy(row.gameObject);
		StopCoroutine("initSceneData");
		StartCoroutine("initSceneData", htSearch);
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
			SetDataForItems(ht_output["list"] as IList);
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
			row.SendMessage("setBookListData", new string[] { ht.getObject("complete_yn", "N").ToString(),
				ht.getObject("sample_yn", "N").ToString(), ht.getObject("recommend_yn", "N").ToString() });
			row.SendMessage("setBookPayState", ht);
		}
		bookGrid.GetComponent<UIGrid>().Reposition();
	}

	void NetworkOKPressed()
	{
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
	}
}

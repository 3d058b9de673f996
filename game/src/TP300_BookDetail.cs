using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The book detail (prefab TP300_UIRootDetail, tag UIRootDetail, which TP300_SliderWindow slides in and out).
/// ShowDetailWindowInit asks the server for the book (tp3030) and shows it: its labels through LoadText, the
/// rating leaves, the reviews and the tips. It makes the book the one the chapter list opens, out of any
/// mission (the ValueManager values goods_code, goods_name, ebook_url, mission_seq "0" and the *_yn of each study
/// kind). The buttons (TP300_ClickEventReceiver) send it the introduction popup (setBookDetail), the next tip, the
/// PDF, a review's grade (ReviewWriteOK, tp3032) and the download of the book's content (tp3033, then
/// ContentsHelper into Consts.contentsRootPath/goods_code/, with a progress bar).
/// </summary>
public class TP300_BookDetail : MonoBehaviour
{
	public GameObject reviewGrid;
	public UILabel tipLabel;

	static readonly string[] studyKinds = { "voca", "gram", "speak", "lc", "dic", "svoca", "mov" };

	Hashtable detailData = new Hashtable();
	string goodsCode = string.Empty;
	int tipIndex;

	void ShowDetailWindowInit(string goods_code)
	{
		goodsCode = goods_code;
		SendMessage("ShowDetailWindow");
		StartCoroutine("initSceneData");
	}

	IEnumerator initSceneData()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code", goodsCode);
		WWW www = WWWFactory.create("tp3030", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp3030", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		LoadingManager.IndicatorStop();

		if (!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}

		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		if (!ht_output.getObject("result_code", string.Empty).Equals("0000"))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			yield break;
		}
		detailData = ht_output;

		Hashtable values = ValueManager.getInstance.hashValue;
		values["goods_code"] = goodsCode;
		values["goods_name"] = detailData.getObject("goods_name", string.Empty).ToString();
		values["ebook_url"] = detailData.getObject("ebook_url", string.Empty).ToString();
		values["mission_seq"] = "0";
		foreach (string kind in studyKinds)
			values[kind + "_yn"] = detailData.getObject(kind + "_yn", "N").ToString();

		gameObject.BroadcastMessage("LoadText", detailData, SendMessageOptions.DontRequireReceiver);
		UISprite[] leaves = transform.Find("TP300_RatingBar").GetComponentsInChildren<UISprite>().OrderBy(item => item.gameObject.name).ToArray();
		CommonFunction.setStarRating(detailData.get<float>("grade", 0f), leaves);

		foreach (Transform row in reviewGrid.transform)
			Destroy(row.gameObject);
		foreach (Hashtable review in detailData["review_list"] as IList)
		{
			GameObject row = Instantiate(Resources.Load("Prefabs/TP300_ReviewItem")) as GameObject;
			row.transform.parent = reviewGrid.transform;
			row.transform.localScale = Vector3.one;
			row.BroadcastMessage("LoadText", review, SendMessageOptions.DontRequireReceiver);
		}
		reviewGrid.GetComponent<UIGrid>().Reposition();

		tipIndex = -1;
		setTipContents();
	}

	/// <summary>The next tip, round and round.</summary>
	void setTipContents()
	{
		IList tips = detailData.getObject("tip_list", new ArrayList()) as IList;
		if (tips.Count == 0)
		{
			tipLabel.text = string.Empty;
			return;
		}
		tipIndex = (tipIndex + 1) % tips.Count;
		tipLabel.text = tips[tipIndex].ToString();
	}

	void setBookDetail()
	{
		if (GameObject.FindGameObjectWithTag("PopupWindow") == null)
			Instantiate(Resources.Load("Prefabs/TP300_UIRootPopup"));
		GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("ShowBookDetailWindow", detailData);
	}

	void getBookPDFDown()
	{
		string url = detailData.getObject("pdf_url", string.Empty).ToString();
		if (!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}

	void ReviewWriteOK(string gradeValue)
	{
		StartCoroutine("ReviewWrite", gradeValue);
	}

	IEnumerator ReviewWrite(string gradeValue)
	{
		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code", goodsCode);
		ht_input.Add("grade", gradeValue);
		WWW www = WWWFactory.create("tp3032", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp3032", ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if (!string.IsNullOrEmpty(www.error))
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}

		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		if (!ht_output.getObject("result_code", string.Empty).Equals("0000"))
		{
			CommonFunction.MessageBox(ht_output.getObject("result_message", string.Empty).ToString());
			yield break;
		}
		GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("DestroyReviewWriteWindow");
		StartCoroutine("initSceneData");
	}

	void BookDownLoadStart()
	{
		StartCoroutine(DownloadBooks(new string[] { goodsCode }, detailData.getObject("goods_name", string.Empty).ToString()));
	}

	/// <summary>
	/// Asks the server for each book's content files (tp3033) and downloads them with ContentsHelper, which
	/// keeps each book in its own folder and fetches it again when its version changes; a progress bar shows
	/// the share of files done.
	/// </summary>
	public static IEnumerator DownloadBooks(string[] goodsCodes, string title)
	{
		List<Hashtable> products = new List<Hashtable>();
		foreach (string code in goodsCodes)
		{
			Hashtable ht_input = new Hashtable();
			ht_input.Add("goods_code", code);
			WWW www = WWWFactory.create("tp3033", ht_input);
			WWWRetry retry = new WWWRetry(www, "tp3033", ht_input);
			yield return WWWFactory.isResult(retry);
			www = retry.WWW;
			Hashtable ht_output = string.IsNullOrEmpty(www.error) ? JSonUtils.JSONStringToHashtable(www.text) : null;
			if (ht_output == null || !ht_output.getObject("result_code", string.Empty).Equals("0000"))
			{
				CommonFunction.MessageBox("MAIN_EXCEP_MSG_SYSTEM_FAILURE");
				yield break;
			}
			Hashtable product = new Hashtable();
			product["product_id"] = ht_output["product_id"].ToString();
			product["product_version"] = ht_output["product_version"].ToString();
			product["product_contents"] = (ht_output["product_contents"] as IList).Cast<object>().Select(url => url.ToString()).ToList();
			products.Add(product);
		}

		LoadingManager.ProgressbarWindow(LoadingManager.Hash("Controller_Name", "Prefabs/TP300_ProgressbarController", "Set_Label", title));
		bool finished = false, failed = false;
		EventHandler<ContentsHelperEventArgs> onFinished = (sender, e) => finished = true;
		EventHandler<ContentsHelperEventArgs> onError = (sender, e) => failed = true;
		ContentsHelper.OnDownloadFinished += onFinished;
		ContentsHelper.OnError += onError;
		ContentsHelper.DownloadProducts(products);
		do
		{
			yield return null;
			LoadingManager.UpdateProgressbar(ContentsHelper.Progress);
		} while (!finished && !failed);
		ContentsHelper.OnDownloadFinished -= onFinished;
		ContentsHelper.OnError -= onError;
		LoadingManager.OnCloseProgressBar();
		if (failed)
			CommonFunction.MessageBox("MAIN_EXCEP_MSG_SYSTEM_FAILURE");
	}

	void NetworkOKPressed()
	{
		if (SceneManager.getInstance() != null)
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
	}
}

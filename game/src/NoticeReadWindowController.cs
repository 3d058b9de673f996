/*
 * Shows one notice article. Start reads the article sequence that SetNoticeSeq stores in
 * ValueManager before it creates this window, and starts LoadData only when that sequence is
 * non-empty. LoadData shows the loading indicator and requests job "tp2010" with article_seq
 * through a retrying request. On success the parsed JSON goes to setData, which fills the labels
 * and broadcasts the table to child components; on failure a system-failure alert is shown. Close
 * destroys the window.
 */
using System;
using System.Collections;
using UnityEngine;

public class NoticeReadWindowController : MonoBehaviour
{
	public UILabel nameLabel;

	public UILabel emailLabel;

	public UILabel areaLabel;

	public UILabel dateLabel;

	public UILabel titleLabel;

	public UILabel contentLabel;

	private string article_seq;

	private void Start()
	{
		// Without a ValueManager instance, article_seq stays null, no request is made and the
		// labels keep their prefab text.
		if (ValueManager.getInstance != null)
		{
			this.article_seq = ValueManager.getInstance.strValues;
		}
		if (!string.IsNullOrEmpty(this.article_seq))
		{
			base.StartCoroutine("LoadData");
		}
	}

	private IEnumerator LoadData()
	{
		this.StartIndicator();
		Hashtable args = new Hashtable();
		args.Add("article_seq", this.article_seq);
		WWW www = WWWFactory.create("tp2010", args);
		WWWRetry retry = new WWWRetry(www, "tp2010", args);
		// The response is read back from retry.WWW, not from the www created above.
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;
		if (string.IsNullOrEmpty(www.error))
		{
			Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
			this.setData(ht_output);
		}
		else
		{
			this.showAlert("COM_MSG_SYSTEM_FAILURE");
		}
		// Reached after either branch, so the indicator stops whether the request succeeded or
		// failed.
		this.DismissIndicator();
		yield break;
	}

	private void setData(Hashtable ht)
	{
		// Dates are compact digit strings; only non-empty ones are reformatted.
		string startDate = ht.getObject("notice_start_dtime", string.Empty).ToString();
		if (startDate != string.Empty)
		{
			startDate = this.ConvertDate(startDate);
		}
		string email = ht.getObject("member_email", string.Empty).ToString();
		this.nameLabel.text = ht.getObject("member_name", string.Empty).ToString();
		this.emailLabel.text = email;
		// Places the email 10 units after the rendered end of the name, so the name text must be
		// set first.
		float emailX = this.nameLabel.relativeSize.x * this.nameLabel.font.size + this.nameLabel.transform.localPosition.x + 10f;
		this.emailLabel.transform.localPosition = new Vector3(emailX, this.emailLabel.transform.localPosition.y, this.emailLabel.transform.localPosition.z);
		this.areaLabel.text = ht.getObject("company_name", string.Empty).ToString();
		this.titleLabel.text = ht.getObject("article_title", string.Empty).ToString();
		// processedText is what fits the label; when shorter, the title is cut and "..." appended,
		// with 20 extra width so the dots fit.
		if (this.titleLabel.text.Length > this.titleLabel.processedText.Length)
		{
			this.titleLabel.text = this.titleLabel.processedText + "...";
			this.titleLabel.lineWidth += 20;
		}
		// The pattern is a literal backslash followed by r, not a carriage return.
		this.contentLabel.text = ht.getObject("app_contents", string.Empty).ToString().Replace("\\r", string.Empty);
		this.dateLabel.text = startDate;
		// Every component on this window or its children with LoadTextureFromFileOrWWW receives
		// the whole response table.
		base.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
	}

	/// <summary>
	/// Adds a dot before index 4 and 6 and drops everything from index 8. Example: "20240131093000"
	/// becomes "2024.01.31".
	/// </summary>
	private string ConvertDate(string date)
	{
		int length = date.Length;
		string text = string.Empty;
		for (int i = 0; i < length; i++)
		{
			if (!string.IsNullOrEmpty(date) && i == 0)
			{
				text += date[i];
			}
			else if (i == 4 || i == 6)
			{
				text = text + "." + date[i];
			}
			else
			{
				// A date of eight characters or fewer keeps all its digits. Example: "202401"
				// becomes "2024.01".
				if (i == 8)
				{
					break;
				}
				text += date[i];
			}
		}
		return text;
	}

	private void showAlert(string msg)
	{
		PopupManager.AlertWindow(PopupManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/AlertWindowController",
			"Set_Label",
			msg
		}));
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]
		{
			"Controller_Name",
			"Prefabs/LoadingIndicatorController"
		}));
	}

	private void DismissIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	private void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}

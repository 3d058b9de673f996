/*
 * Builds a chapter screen for the selected study kind. Start caches the scroll panel's original
 * position and clip range, then getSentenceList reads the selection from ValueManager, lights only
 * the matching tab, destroys earlier grids and resets the scroll. Study kind "5" is handed to
 * getMovieList on the RootChapterList object by SendMessage. Any other kind goes to initSceneData,
 * which sends a tpNum request and then fills either a single chapter row (SetDataChapterForItems,
 * for "svoca") or a chapter with sentence rows (SetDataForItems with setSentenceData). A failed
 * request or a non-"0000" result shows a popup whose OK button returns to the main scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class MissionChapterList : MonoBehaviour
{
	// UI Component Pointers
	private GameObject panelForGrid;
	/// <summary>
	/// Captured once in Start so getSentenceList can put the panel back after the user has
	/// scrolled; getSentenceList therefore relies on Start having run first.
	/// </summary>
	private Vector3 panelPosition;
	private Vector4 panelClippingRange;
	private GameObject PrefabItem;
	/// <summary>
	/// Running vertical offset for chapter rows: reset to 0 when either SetData coroutine begins
	/// and moved downward by setSentenceData.
	/// </summary>
	private float posy = 0;
	private UIScrollBar ScrollBarPos;
	private CommonFunction _commonFunction = new CommonFunction();
	
	/// <summary>
	/// Study kind from ValueManager "study_kind". "5" routes to the movie list, "svoca" to the
	/// single-row layout, and anything else to the sentence layout.
	/// </summary>
	private string selStudy = string.Empty;
	// 문장 서비스 번호 (2차 오픈) - 기본적으로 문장 서비스 챕터를 보여준다.
	private string tpNum = "tp4014";

	/// <summary>
	/// These four values are sent as request parameters by initSceneData; chap_serv_type is derived
	/// from selStudy there.
	/// </summary>
	private string goods_code = string.Empty;
	private string mission_seq = string.Empty;
	private string chapter_code = string.Empty;
	private string chap_serv_type = string.Empty;

	void Awake()
	{
		CommonFunction.BGMPlayStart();
	}

	// Use this for initialization
	void Start()
	{
		ScrollBarPos = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
		
		panelForGrid = GameObject.Find("TP406_ScrollPanel");
		panelPosition = panelForGrid.transform.localPosition;
		panelClippingRange = panelForGrid.GetComponent<UIPanel>().clipRange;

		getSentenceList();
	}

	void getSentenceList()
	{
		// With no ValueManager instance, the fields keep their previous values, which are empty
		// strings on the first call.
		if (ValueManager.getInstance != null)
		{
			goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
			mission_seq = ValueManager.getInstance.hashValue["mission_seq"].ToString();
			chapter_code = ValueManager.getInstance.hashValue["chapter_code"].ToString();
			
			selStudy = ValueManager.getInstance.hashValue["study_kind"].ToString();
		}

		#region TabOff/On
		UIButton[] buttons = GameObject.Find("TP406_EducationTabButtons").GetComponentsInChildren<UIButton>();
		for (int i = 0; i < buttons.Length; i++)
		{
			// The third '_'-separated part of a tab's name is compared with selStudy, so a button
			// named "Tab_Study_3" is lit when selStudy is "3". Every tab name needs at least three
			// parts.
			string[] name = buttons[i].name.Split('_');
			UISprite[] icons = buttons[i].GetComponentsInChildren<UISprite>();
			
			BoxCollider collider = buttons[i].GetComponent<BoxCollider>();
			// Tabs are display-only here, so their clicks are switched off.
			collider.enabled = false; // 기존 버튼 클릭 효과X

			if (name[2].Equals(selStudy))
			{
				icons[0].spriteName = icons[0].spriteName.Replace("_off", "_on");
				ExtensionFunction.EnableButtonSprite(buttons[i]);
			}
			else
			{
				icons[0].spriteName = icons[0].spriteName.Replace("_on", "_off");
				ExtensionFunction.DisableButtonSprite(buttons[i]);
			}
		}
		#endregion

		// Grids from an earlier call are removed so that repeated calls do not stack rows.
		GameObject[] GridDelete = GameObject.FindGameObjectsWithTag("TP406_SentenceMainGrid");
		foreach (GameObject grid in GridDelete)
		{
			Destroy(grid.gameObject);
		}

		// Scroll bar, panel offset and clip range are all restored together; NGUI scrolls by
		// moving the panel and shifting its clip, so resetting only one would leave content
		// misaligned.
		ScrollBarPos.scrollValue = 0;
		panelForGrid.transform.localPosition = panelPosition;
		panelForGrid.GetComponent<UIPanel>().clipRange = panelClippingRange;

		GameObject.Find("TP406_ScrollPanel_Chapter_Grid").GetComponent<UIGrid>().Reposition();

		if (selStudy == "5")
		{
			// 동영상.
			GameObject.FindGameObjectWithTag("RootChapterList").SendMessage("getMovieList");
		}
		else
		{
			// Started by name, so it could also be stopped with StopCoroutine("initSceneData").
			StartCoroutine("initSceneData");
		}
	}

	IEnumerator initSceneData()
	{
		StartIndicator();
		
		chap_serv_type = _commonFunction.SelStudyKind(selStudy);
		
		Hashtable ht_input = new Hashtable();

		ht_input.Add("mission_seq", mission_seq);
		ht_input.Add("goods_code", goods_code);
		ht_input.Add("chapter_code", chapter_code);
		ht_input.Add("chap_serv_type", chap_serv_type);

		WWW www = WWWFactory.create(tpNum, ht_input);
		WWWRetry retry = new WWWRetry(www, tpNum, ht_input);
		yield return StartCoroutine( WWWFactory.isResult(retry) );
		
		www = retry.WWW;
		if (!string.IsNullOrEmpty(www.error))
		{
			StopIndicator();
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
			// The indicator is stopped and the popup shown before throwing, because the exception
			// ends the coroutine.
			throw new Exception(www.error);
		}
		
		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
		if (selStudy == "svoca")
		{
			// 보캠인 경우.
			yield return StartCoroutine("SetDataChapterForItems", ht_output);
		}
		else
		{
			yield return StartCoroutine("SetDataForItems", ht_output);
		}

		StopIndicator();
	}

	/// <summary>
	/// Invoked by name from the failure popup.
	/// </summary>
	void NetworkOKPressed()
	{
		if (SceneManager.getInstance() != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(),false);
		}
	}

	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(new object[]{"Controller_Name", "Prefabs/LoadingIndicatorController"}));
	}

	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	/// <summary>
	/// Fills a single chapter row with its own star count and pass icon, with no sentence sub-rows.
	/// </summary>
	IEnumerator SetDataChapterForItems(Hashtable ht_output)
	{
		posy = 0;
		// 테이블 타입.
		if (ht_output.getObject("result_code", string.Empty).Equals("0000"))
		{
			Hashtable ht = ht_output["chap_info"] as Hashtable;
			GameObject.Find("txt_Study_Title").GetComponent<UILabel>().text = ht.getObject("chapter_name", string.Empty).ToString();
			
			UISprite[] passstarcnt = GameObject.Find("PassMarkStarCount").GetComponentsInChildren<UISprite>();
			// With basic_starcount "2", sprites at index 0 and 1 switch from _off to _on. The rest
			// keep their current sprite; nothing is switched back off.
			string passmarkstarcount = ht.getObject("basic_starcount", "2").ToString();
			
			for(int s = 0; s < passstarcnt.Length; s++)
			{
				if(s < float.Parse(passmarkstarcount))
				{
					passstarcnt[s].spriteName = passstarcnt[s].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			GameObject item = Instantiate(Resources.Load("Prefabs/TP406_SentenceMainGrid")) as GameObject;
			item.transform.parent = GameObject.Find("TP406_ScrollPanel_Sentence_Grid").transform;
			item.transform.localScale = Vector3.one;
			item.name = ht.getObject("chapter_code", string.Empty).ToString();
			item.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code = ht.getObject("chapter_code", string.Empty).ToString();
			
			item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = ht.getObject("chapter_code", string.Empty).ToString();
			
			item.transform.Find("TP406_ChapterMain").Find("chaptermain").GetComponent<UIButtonScale>().enabled = true;
			
			UISprite[] starcnt = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => item.name).ToArray();
			
			for(int s = 0; s < starcnt.Length; s++)
			{
				if(s < float.Parse(ht["chapter_starcount"].ToString()))
				{
					starcnt[s].spriteName = starcnt[s].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			// The sub-grid and title line are removed because this layout has no sentence rows.
			Destroy(item.GetComponent<UIPanel>());
			Destroy(item.transform.Find("TP406_SubGrid").gameObject);
			Destroy(item.transform.Find("TP300_Img_viewbooktitle_line").gameObject);
			
			UISprite[] spritelock = item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>();
			spritelock[0].enabled = false;
			
			item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponent<BoxCollider>().enabled = false;
			
			UISprite[] num = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
			// The main number always reads 0 and 1 in this layout.
			num[0].spriteName = "img_score_num0";
			num[1].spriteName = "img_score_num1";

			// 챕터 통과여부 표시용(보캠은 문장 갯수가 1개이므로 기존 pass_yn으로 판단 가능)
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().enabled = true;
			// Three cases: "Y" shows the pass icon, "N" the fail icon, and any other value,
			// including a missing key, hides the icon.
			string passYN = ht.getObject("pass_yn", string.Empty).ToString();
			if (passYN.Equals("Y"))
			{
				item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().spriteName = "ico_pass";
			}
			else if (passYN.Equals("N"))
			{
				item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().spriteName = "ico_fail";
			}
			else
			{
				item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapter_mission_pass").GetComponentInChildren<UISprite>().enabled = false;
			}
			// Only one row exists, so its position is fixed rather than taken from posy.
			item.transform.localPosition = new Vector3(0 ,-40, 0);

			yield return null;
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);

			yield return null;
		}
	}

	/// <summary>
	/// Fills a chapter header with the chapter star count and main number hidden and the pass
	/// background and label shown, then hands the sentence list to setSentenceData.
	/// </summary>
	IEnumerator SetDataForItems(Hashtable ht_output)
	{
		posy = 0;
		// 테이블 타입.
		if (ht_output.getObject("result_code", string.Empty).Equals("0000"))
		{
			Hashtable ht = ht_output["chap_info"] as Hashtable;
			GameObject.Find("txt_Study_Title").GetComponent<UILabel>().text = ht.getObject("chapter_name", string.Empty).ToString();
			
			UISprite[] passstarcnt = GameObject.Find("PassMarkStarCount").GetComponentsInChildren<UISprite>();
			string passmarkstarcount = ht.getObject("basic_starcount", "2").ToString();
			
			for(int s = 0; s < passstarcnt.Length; s++)
			{
				if(s < float.Parse(passmarkstarcount))
				{
					passstarcnt[s].spriteName = passstarcnt[s].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			GameObject item = Instantiate(Resources.Load("Prefabs/TP406_SentenceMainGrid")) as GameObject;
			item.transform.parent = GameObject.Find("TP406_ScrollPanel_Sentence_Grid").transform;
			item.transform.localScale = Vector3.one;
			item.name = ht.getObject("chapter_code", string.Empty).ToString();
			item.GetComponent<TP406_SentenceMainGrid_New>().Chapter_code = ht.getObject("chapter_code", string.Empty).ToString();
			
			item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = ht.getObject("chapter_code", string.Empty).ToString();

			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_StarCount").gameObject.SetActive(false);
			
			Destroy(item.GetComponent<UIPanel>());
			
			UISprite[] spritelock = item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>();
			spritelock[0].enabled = false;
			
			UISprite[] num = item.transform.Find("TP406_ChapterMain").Find("chaptermain").Find("TP406_MainNumber").GetComponentsInChildren<UISprite>();
			num[0].enabled = false;
			num[1].enabled = false;

			// 챕터 통과여부 표시용.
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapterpassbg").GetComponentInChildren<UISprite>().enabled = true;
			item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/txt_chapterpass").GetComponentInChildren<UILabel>().enabled = true;

			setSentenceData(item, ht_output["sent_list"] as IList, ht);

			yield return null;
		}
		else
		{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);

			yield return null;
		}
	}

	/// <summary>
	/// Counts passed sentences for the header, creates one sub-row per sentence with its number,
	/// stars and lock state, then lays out the chapter's height and advances posy.
	/// </summary>
	void setSentenceData(GameObject item, IList sublist, Hashtable mainHt)
	{
		// Looks up the first UIGrid under the object named TP406_SubGrid in the scene; its
		// cellHeight and maxPerLine drive the layout below.
		UIGrid[] grid = GameObject.Find("TP406_SubGrid").GetComponentsInChildren<UIGrid>();

		float cellHeight = grid[0].cellHeight;
		float totalCount = sublist.Count;
		int no = 1;
		
		int sentejoin = 0;
		bool sentetrue = false;

		foreach (Hashtable ht in sublist)
		{
			// A sentence without pass_yn counts as not passed.
			if (ht.getObject("pass_yn", "N").ToString().Equals("Y"))
			{
				sentejoin = sentejoin + 1;
			}
		}
		UISprite MissionCheck = item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/chapterpass").GetComponentInChildren<UISprite>();
		MissionCheck.enabled = true;
		// An empty list gives 0 == 0, so the chapter shows as passed with the label "0/0".
		if(sentejoin == sublist.Count)
		{
			MissionCheck.spriteName = MissionCheck.spriteName.Replace("_fail","_pass");
			sentetrue = true;
		}
		// For example, 3 passed out of 5 shows "3/5".
		item.transform.Find("TP406_ChapterMain/chaptermain/TP406_Mission/txt_chapterpass").GetComponentInChildren<UILabel>().text = sentejoin.ToString() + "/" + sublist.Count.ToString();

		// Only the first sentence with play_yn "N" is unlocked; later unplayed sentences stay
		// locked until that one is played.
		bool isPlay = false;
		foreach (Hashtable ht in sublist)
		{
			GameObject subitem = Instantiate(Resources.Load("Prefabs/TP406_ChapterSub")) as GameObject;
			
			subitem.transform.parent = item.transform.Find("TP406_SubGrid");
			subitem.transform.parent.localPosition = new Vector3(subitem.transform.parent.localPosition.x,-5,subitem.transform.parent.localPosition.z);
			subitem.transform.localScale = Vector3.one;
			subitem.name = ht.getObject("chap_sent_cd", string.Empty).ToString();
			subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_cd = ht.getObject("chap_sent_cd", string.Empty).ToString();
			subitem.GetComponent<TP406_ChapterSubDataSetting>().Chap_sent_no = ht.getObject("chap_sent_no", string.Empty).ToString();
			subitem.transform.Find("chaptermain").Find("txt_chapter_no").GetComponent<UILabel>().text = mainHt.getObject("chapter_code", string.Empty).ToString();
			
			UISprite[] num = subitem.transform.Find("chaptermain").Find("TP406_SubNumber").GetComponentsInChildren<UISprite>();
			// Sentences are numbered from 1 in list order, as two digits.
			string[] result = getNumber(Convert.ToInt32(no));
			
			// Every "0" in the sprite name is replaced with the digit, so the base sprite names
			// are expected to carry a 0 placeholder.
			num[0].spriteName = num[0].spriteName.ToString().Replace("0", result[0].ToString());
			num[1].spriteName = num[1].spriteName.ToString().Replace("0", result[1].ToString());
			
			UISprite[] starcnt = subitem.transform.Find("chaptermain").Find("TP406_StarCount").GetComponentsInChildren<UISprite>().OrderBy(sort => subitem.name).ToArray();
			
			for(int s = 0; s < starcnt.Length; s++)
			{
				// A missing sent_starcount lights no stars.
				if(s < float.Parse(ht.getObject("sent_starcount", "0").ToString()))
				{
					starcnt[s].spriteName = starcnt[s].spriteName.ToString().Replace("_off","_on");
				}
			}
			
			UISprite[] spritelock = subitem.transform.Find("chapter_lock").GetComponentsInChildren<UISprite>();
			BoxCollider[] collider = subitem.transform.Find("chapter_lock").GetComponentsInChildren<BoxCollider>();
			UISprite mission_pass = subitem.transform.Find("chaptermain/chapter_mission_pass").GetComponent<UISprite>();
			BoxCollider spritecol = collider[0].collider as BoxCollider;
			UIButton[] button = subitem.transform.Find("chaptermain").GetComponentsInChildren<UIButton>();
			
			if (ht.getObject("play_yn", "N").ToString() == "N")
			{
				if(isPlay.Equals(false))
				{
					isPlay = true;
					ExtensionFunction.EnableButtonSprite(button[0]);
					spritelock[0].enabled = false;
					spritecol.enabled = false;
					mission_pass.enabled = false;
				}
				else
				{
					ExtensionFunction.DisableButtonSprite(button[0]);
					spritelock[0].enabled = true;
					spritecol.enabled = true;
					mission_pass.enabled = false;
				}
			}
			else
			{
				spritelock[0].enabled = false;
				spritecol.enabled = false;
				mission_pass.enabled = true;

				// A played but failed sentence shows the fail icon. A passed sentence has its
				// button dimmed only while the chapter as a whole is not fully passed.
				if (ht.getObject("pass_yn", "N").ToString().Equals("N"))
				{
					mission_pass.spriteName = mission_pass.spriteName.Replace("_pass", "_fail");
				}
				else if (sentetrue.Equals(false))
				{
					ExtensionFunction.DisableButtonSprite(button[0]);
				}
			}
			no++;
		}
		
		// Number of grid rows. For example, 5 sentences with maxPerLine 2 gives ceil(2.5) = 3.
		int gridNum = Mathf.CeilToInt(totalCount / grid[0].maxPerLine) ;
		// With cellHeight 100 and 3 rows, height is -(50 + 200 + 5) = -255, and the next line
		// makes it -295.
		float height = -((cellHeight * 0.5f) + (cellHeight * (gridNum - 1)) + 5.0f);
		height -= 40f;
		// Starting from posy 0, the chapter is placed at -40. Afterwards posy becomes -40 - (100 *
		// 3 + 20) = -360 for the same numbers.
		posy -= 40;
		
		item.transform.Find("TP300_Img_viewbooktitle_line").localPosition = new Vector3(item.transform.Find("TP300_Img_viewbooktitle_line").localPosition.x,height,item.transform.Find("TP300_Img_viewbooktitle_line").localPosition.z);
		item.transform.Find("TP406_SubGrid").GetComponent<UIGrid>().repositionNow = true;
		item.transform.localPosition = new Vector3(0,posy,0);
		
		posy -= (cellHeight * gridNum + 20);
	}

	/// <summary>
	/// Splits a number into two digit strings: 7 gives {"0","7"} and 12 gives {"1","2"}. For 100
	/// and above, only the first two digits are kept.
	/// </summary>
	string[] getNumber(int num)
	{
		string[] sum = new string[2];
		
		if(num >= 10)
		{
			sum[0] = num.ToString().Substring(0,1);
			sum[1] = num.ToString().Substring(1,1);
		}
		else
		{
			sum[0] = "0";
			sum[1] = num.ToString().Substring(0,1);
		}
		
		return sum;
	}
}

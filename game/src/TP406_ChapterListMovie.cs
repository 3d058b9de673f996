/*
 * Requests the chapter movie list for the current goods code, classifies each chapter as locked,
 * open or unavailable, and fills a scroll grid with one prefab row per chapter that has a movie
 * URL. getMovieList loads the row prefab and starts initSceneData. initSceneData shows a loading
 * indicator and sends the request. On a successful result for a normal login, it waits for
 * SetDataChapterForItems to build the rows before it stops the indicator. The chapter to highlight
 * comes from a PlayerPrefs JSON map of goods code to chapter number, which is written when a movie
 * is opened. On a network or result failure, a popup sends the user back to the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class TP406_ChapterListMovie : MonoBehaviour
{
	public GameObject TP406_ScrollPanel;
	public GameObject TP406_ScrollPanel_Other;	
	public GameObject TP406_ScrollPanel_Scroll;
	public GameObject TP406_ScrollPanel_Other_Scroll;
	private float posy;
	private int totalCount = 0;
	private int completeCount = 0;
	private GameObject ItemMovie;

	/// <summary>
	/// Goods-code-to-chapter map parsed from the SAVE_LAST_VIDEO_CHAPTER preference; it is read
	/// once while rows are built.
	/// </summary>
	private Hashtable _textList;
	private string selStudy = string.Empty;
	/// <summary>
	/// Comma-separated chapter numbers to unlock, or "all"; it is replaced by the server's
	/// chapt_open value, with "1" as the default.
	/// </summary>
	private string openChapter ="1";
	private int chapterNum = 1;
	private int scrollIdx = 1;

	private void getMovieList()
	{
		ItemMovie = Resources.Load("Prefabs/TP406_ChapterMovie") as GameObject;

		// Marks the movie tab as the active tab and disables its collider so it cannot be pressed
		// again.
		GameObject.Find("TP406_TabButton_mov").GetComponent<UIButton>().EnableButtonSprite();
		GameObject.Find("TP406_TabButton_mov/Background").GetComponent<UISprite>().spriteName.ToString().Replace("_off","_on");	
		GameObject.Find("TP406_TabButton_mov").GetComponent<BoxCollider>().enabled = false;

		StartCoroutine("initSceneData");
	}

	private IEnumerator initSceneData()
	{
		StartIndicator();

		string tpNum = "tp4013";
		string goods_code = "P000000001";

		// Without a ValueManager the request uses the fallback goods code; with one, it also
		// records the study kind as movie.
		if(ValueManager.getInstance != null) {
			goods_code = ValueManager.getInstance.hashValue["goods_code"].ToString();
			ValueManager.getInstance.hashValue["study_kind"] = "mov";
		}

		totalCount = 0;
		completeCount = 0;

		Hashtable ht_input = new Hashtable();
		ht_input.Add("goods_code", goods_code);

		WWW www = WWWFactory.create(tpNum, ht_input);
		
		WWWRetry retry = new WWWRetry(www, tpNum, ht_input);
		yield return StartCoroutine(WWWFactory.isResult(retry));
		www = retry.WWW;

		if(String.IsNullOrEmpty(www.error) == false)
		{
			StopIndicator();
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			// The popup is shown before throwing because the exception ends the coroutine; the
			// popup's OK handler, NetworkOKPressed, loads the main scene.
			throw new Exception(www.error);
		}

		Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);

		if(ht_output.getObject("result_code", string.Empty).Equals("0000"))		// result_code가 0000일때만 성공으로 본다. 나머지는 다 실패
		{
			openChapter = ht_output.getObject("chapt_open","1").ToString();
			// Only normal logins get rows; for any other login type the grid stays empty, but the
			// indicator is still stopped.
			if(PlayerPrefs.GetString("LOGIN_TYPE").Equals("normal"))
			{
				yield return StartCoroutine("SetDataChapterForItems", ht_output["list"]);
			}
		} 
		else 
		{
			CommonFunction.NetworkCheckPopup ("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
		}
		
		StopIndicator();
	}

	/// <summary>
	/// Callback named in the failure popup; it does nothing when SceneManager has no instance.
	/// </summary>
	private void NetworkOKPressed() {
		if(SceneManager.getInstance() != null) {
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}

	private void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	private void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}

	private IEnumerator SetDataChapterForItems(IList list)
	{

		// Rows are placed into the grid under the Other panel, so the default panel and its scroll
		// bar are hidden.
		TP406_ScrollPanel.SetActive(false);
		TP406_ScrollPanel_Scroll.SetActive(false);
		TP406_ScrollPanel_Other.SetActive(true);
		TP406_ScrollPanel_Other_Scroll.SetActive(true);

		string[] openChapterArr = openChapter.Split(',');

		posy = 0;

		bool isFirst = false;

		chapterNum = 1;
		string complete = string.Empty;

		// The first pass rewrites complete_yn in place: X when there is no media URL, Z for the
		// first N and for an N right after a Y, and O for chapters listed in chapt_open. For
		// example, statuses Y,N,N with chapt_open "1" become O,Z,N, so only the third row is
		// locked, because the Y check looks at the previous row's final value.
		foreach(Hashtable ht in list)
		{
			// Hashtable.Add throws if the entry already contains NoImagePath.
			ht.Add("NoImagePath", "/resources/images/ico_video_on.png");
			
			ht["image_url"] = ht.getObject("image_url","/resources/images/ico_video_on.png").ToString();

			if( ht.getObject("media_url",string.Empty).ToString() == string.Empty)
			{
				ht["complete_yn"] = "X";
			}


			if(ht["complete_yn"].ToString() == "N" && !isFirst)
			{
				ht["complete_yn"] = "Z";
				isFirst = true;
			}

			if(ht["complete_yn"].ToString() == "N" && complete == "Y")
			{
				ht["complete_yn"] = "Z";
			}

			// OPEN_CHAPT이랑 비교해서 오픈되어 있는 챕터면 it의 complete_yn을 "O"로 바꿔줌
			for(int i=0; i< openChapterArr.Length; i++)
			{
				if(openChapter.ToLower() =="all".ToLower())
				{
					if(ht["complete_yn"] != "X")
						ht["complete_yn"] = "O";
				}
				else
				{
					// chapterNum counts every list entry from 1, including entries without media,
					// and int.Parse throws on a non-numeric chapt_open entry.
					if( chapterNum == int.Parse(openChapterArr[i].ToString()))
					{
						if(ht["complete_yn"] != "X")
						{
							ht["complete_yn"] = "O";
						}
					}
				}
			}

			complete = ht["complete_yn"].ToString();
			chapterNum++;
		}

		string goods_code = ValueManager.getInstance != null ? ValueManager.getInstance.hashValue.getObject("goods_code",string.Empty).ToString() : "P000000001";
		

		if(!string.IsNullOrEmpty(PlayerPrefs.GetString("SAVE_LAST_VIDEO_CHAPTER").ToString()))
		{
			_textList = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<Hashtable> (PlayerPrefs.GetString("SAVE_LAST_VIDEO_CHAPTER").ToString());
		}
		else
		{
			_textList = new Hashtable();

		}
				
		// This stays empty when nothing is saved for this goods code, and that makes the first
		// shown row the highlighted one.
		string vod_chap_no = string.Empty;
		if(_textList != null)
		{
			foreach( string key in _textList.Keys)		// 새로 고칠 때, 마지막에 선택한 Chapter를 찾기 위함.
			{
				if(key.Equals(goods_code))
				{
					vod_chap_no = _textList.getObject(key,string.Empty).ToString();
					break;
				}
			}						
		}

		// The second pass creates a row only for entries that have a media URL, handling one entry
		// per frame.
		foreach(Hashtable ht in list)
		{
			if(!string.IsNullOrEmpty(ht.getObject("media_url",string.Empty).ToString()))
			{	

			GameObject item = Instantiate(ItemMovie) as GameObject;				// 해당 object는 테이블 하나당 들어가는 데이터값임.	
			UISprite[] spritelock = item.transform.Find("TP406_ChapterMain").Find("chapter_lock_main").GetComponentsInChildren<UISprite>();		// 버튼에 해당하는 색상이 많으니 childen중 하나만 잡아서 작업함.		

			BoxCollider bc = item.transform.Find("TP406_ChapterMain").GetComponent<BoxCollider>();
			UIButton[] subBtn = item.transform.Find("TP406_ChapterMain").GetComponentsInChildren<UIButton>();
			
			item.transform.Find("TP406_ChapterMain/btn_vimeo/chapter_mov_second/txt_chapter_mov_second").GetComponent<UILabel>().text = ht.getObject("media_time",string.Empty).ToString();
			
			// Removes the prefab's own UIPanel so the row is drawn by the scroll panel it is
			// parented under.
			if(item.GetComponent<UIPanel>() != null)
			{
				Destroy(item.GetComponent<UIPanel>());
			}
			

			if(ht.getObject("complete_yn","N").ToString() == "X")
			{
				ht["image_url"] = string.Empty;

				spritelock[0].enabled = false;
			}
			else if(ht["complete_yn"].ToString() == "N")
			{
				subBtn[0].DisableButtonSprite();
				spritelock[0].enabled = true;
				bc.enabled = true;
			}
			else	// 열린건 Complete기준으로 하기때문에 여기로 온다.
			{
				// Y, Z and O all count toward completeCount, so the header counts unlocked rows,
				// not only finished ones.
				completeCount++;
				spritelock[0].enabled = false;
				bc.enabled = false;
			}
			
			item.transform.parent = TP406_ScrollPanel_Other.transform.FindChild("TP406_ScrollPanel_Chapter_Mov_Grid_Other").transform;// grid에 들어가서 채워지게 한다.
			item.transform.localScale = Vector3.one;

			// 이 아래 부분은 학습하면서 불러와서 클릭할 때 학습에 필요한 데이터를 넘기는 부분
			item.name = ht["chapter_code"].ToString();
			item.transform.Find("TP406_ChapterMain/btn_vimeo/txt_mov_link_url").GetComponent<UILabel>().text = ht.getObject("media_url",string.Empty).ToString();

			string chapter_name = ht.getObject("chapter_name","Chapter " + (totalCount+1)).ToString();	// Chapter 이름이 null인 경우엔 Chapter N으로 표시됩니다.
			// This also covers an empty name; for example, the third shown row becomes "Chapter
			// 3", because totalCount counts only shown rows.
			if(string.IsNullOrEmpty(chapter_name)){
				chapter_name = "Chapter " + (totalCount+1);
			}
			item.transform.Find("TP406_ChapterMain/btn_vimeo/txt_chapter_name").GetComponent<UILabel>().text = chapter_name;
			item.transform.Find("TP406_ChapterMain/btn_vimeo/txt_chapter_mov_title").GetComponent<UILabel>().text = ht.getObject("media_title",string.Empty).ToString();
			if(!string.IsNullOrEmpty(ht.getObject("image_url",string.Empty).ToString()))
			{
				// The whole entry, including image_url and NoImagePath, is passed to the texture
				// loader.
				item.transform.Find("TP406_ChapterMain/btn_vimeo/Background").BroadcastMessage("LoadTextureFromFileOrWWW",ht);	
				item.GetComponent<TP406_VodItemSetting>().NoImage.SetActive(false);
			}
			else
			{
				item.GetComponent<TP406_VodItemSetting>().NoImage.SetActive(true);
			}

			// Without a duration, the badge is hidden and the placeholder is shown even when an
			// image was requested.
			if(string.IsNullOrEmpty(ht.getObject("media_time",string.Empty).ToString()))
			{
				item.transform.Find("TP406_ChapterMain/btn_vimeo/chapter_mov_second").gameObject.SetActive(false);
				item.GetComponent<TP406_VodItemSetting>().NoImage.SetActive(true);
			}
			
		
			item.transform.Find("TP406_ChapterMain").Find("btn_vimeo").Find("txt_chapter_no").GetComponent<UILabel>().text
			= ht.getObject("chapter_no",string.Empty).ToString();
			
			// Keeps the divider only on shown rows 0, 5, 10 and so on.
			if( totalCount%5 != 0 ) {
				Destroy(item.transform.Find("TP300_Img_viewbooktitle_line").gameObject);
			}

			// Highlights one row with a border and yellow labels: the first shown row when nothing
			// is saved, otherwise the row whose trimmed chapter_no equals the saved value.
			if(string.IsNullOrEmpty(vod_chap_no) && totalCount == 0) {
				item.GetComponent<TP406_VodItemSetting>().Border.SetActive(true);
				// The Vector4 converts to an opaque yellow Color.
				Color color = new Vector4(1, 1, 0, 1);
				item.GetComponent<TP406_VodItemSetting>().ChapterName.GetComponent<UILabel>().color = color;
				item.GetComponent<TP406_VodItemSetting>().VodTitle.GetComponent<UILabel>().color = color;
			}
			else if(vod_chap_no.Equals(ht.getObject("chapter_no",string.Empty).ToString().Trim())) {
				item.GetComponent<TP406_VodItemSetting>().Border.SetActive(true);
				Color color = new Vector4(1, 1, 0, 1);
				item.GetComponent<TP406_VodItemSetting>().ChapterName.GetComponent<UILabel>().color = color;
				item.GetComponent<TP406_VodItemSetting>().VodTitle.GetComponent<UILabel>().color = color;
			}

			totalCount++;
			}
			yield return null;
		}

		// Repositioning happens only after every row is parented, so the grid lays out the full
		// list.
		TP406_ScrollPanel_Other.transform.FindChild("TP406_ScrollPanel_Chapter_Mov_Grid_Other").GetComponent<UIGrid>().repositionNow = true;

		if( GameObject.Find("txt_TotalCount") != null ) {
			// Shows unlocked rows over shown rows, for example "2/5".
			GameObject.Find("txt_TotalCount").GetComponent<UILabel>().text = completeCount +"/"+ totalCount;
		}

	}

	private void BGMPlay()
	{
		CommonFunction.BGMPlayStart();
	}
}

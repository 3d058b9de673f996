/*
 * Fills a scroll grid with program entries fetched from the server. ProgramListInit destroys the
 * grid's UIButton children, resets the scroll bar and starts initSceneData. initSceneData shows a
 * loading indicator and requests tp3010 with no parameters through the retry helper. On result
 * code 0000 it passes the list to SetDataForItems, which reports to UIRoot whether the list is
 * empty and instantiates one TP300_ProgramItem per entry under the grid. Network or result
 * failures show a popup whose OK returns to the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TP300_ProgramList : MonoBehaviour {
	private GameObject GridScroll;
	private UIScrollBar ScrollBarPos;
	private GameObject root;
	
	// Use this for initialization
	void Awake()
	{		
		GridScroll = GameObject.Find("ProgramGrid");
		ScrollBarPos = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
		root = GameObject.FindGameObjectWithTag("UIRoot");
	}
	
	/// <summary>
	/// program init after onclick;
	/// </summary>
	void ProgramListInit()
	{
		// Lookups are repeated here, not only in Awake, so a grid or UIRoot created after this
		// object woke is still found.
		GridScroll = GameObject.Find("ProgramGrid");
		ScrollBarPos = GameObject.Find("ScrollBar").GetComponent<UIScrollBar>();
		root = GameObject.FindGameObjectWithTag("UIRoot");

		UIButton[] objs = GridScroll.GetComponentsInChildren<UIButton>();
		
		foreach (UIButton obj in objs)
		{
			// Children are found through their UIButton, so grid children without one are kept.
			Destroy (obj.transform.gameObject);
		}
		
		ScrollBarPos.scrollValue = 0;
		
		StartCoroutine("initSceneData");
	}

	IEnumerator initSceneData()
	{
		// Started by name, so the error path can stop it with StopIndicator.
		StartCoroutine ("StartIndicator");
		Hashtable ht_input = new Hashtable();
		WWW www = WWWFactory.create("tp3010", ht_input);
		WWWRetry retry = new WWWRetry(www, "tp3010", ht_input);
		// The retry helper may replace the request, so the WWW is read back from it after waiting.
		yield return StartCoroutine( WWWFactory.isResult(retry));
		www =retry.WWW;

		// On a network error the indicator is stopped and a popup is shown before the exception
		// ends the coroutine.
		if ( !string.IsNullOrEmpty(www.error) ) {
			StartCoroutine ("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);
			throw new Exception(www.error);
		}

		Hashtable ht_output = JSonUtils.JSONStringToHashtable( www.text );
		// A missing result_code defaults to an empty string and counts as a failure.
		if(ht_output.getObject("result_code",string.Empty).Equals("0000")){   
			SendMessage("SetDataForItems",ht_output["list"]);
		}else{
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", gameObject);		
		}
		StartCoroutine ("StopIndicator");
	}

	/// <summary>
	/// Callback named in the network popups; loads the main scene, passing false as the second
	/// argument, when a SceneManager instance exists.
	/// </summary>
	void NetworkOKPressed()
	{
		if(SceneManager.getInstance() != null){
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
	}
	
	void StartIndicator()
	{
		LoadingManager.IndicatorStart(LoadingManager.Hash(
			"Controller_Name", "Prefabs/LoadingIndicatorController") );
	}
	
	void StopIndicator()
	{
		LoadingManager.IndicatorStop();
	}
	
	void SetDataForItems(IList list)
	{
		GameObject.Find("ScrollBar").GetComponent<UIScrollBar>().scrollValue = 0;
		// An empty list only reports no result to UIRoot and returns, so the grid is not
		// repositioned.
		if( list.Count<1 ){
			root.SendMessage("setNoResult",true);
			return;
		}else{
			root.SendMessage("setNoResult",false);
			foreach(Hashtable ht in list ){
				GameObject ItemPrefab = Instantiate ( Resources.Load("Prefabs/TP300_ProgramItem" ) ) as GameObject;

				// Labels follow the prefab's hierarchy order: the first gets the program name, the
				// second the member name.
				UILabel[] labels = ItemPrefab.GetComponentsInChildren<UILabel>();

				labels[0].text = ht.getObject("program_name",string.Empty).ToString();
				labels[1].text = ht.getObject("member_name",string.Empty).ToString();

				string program_code = ht.getObject("program_code",string.Empty).ToString();
				UISprite icon = ItemPrefab.transform.Find ("icon_program").GetComponent<UISprite> ();
				
				if(program_code == string.Empty){
					icon.enabled = false;
				}else{
					icon.enabled = true;
					// junior in the sprite name is replaced by the program code; with code abc a
					// sprite named icon_junior becomes icon_abc.
					icon.spriteName = icon.spriteName.Replace ("junior", program_code);
				}
				
				ItemPrefab.transform.parent = GridScroll.transform;
				
				// The object name carries program_seq; TP300_ProgramClick sends gameObject.name
				// under that key.
				ItemPrefab.name = ht["program_seq"].ToString();
				ItemPrefab.transform.localScale = Vector3.one;
				ItemPrefab.transform.localPosition = new Vector3(0, 0, -1);
				
				// level_test items get a label color with zero blue, which sets them apart from
				// the other entries.
				if(program_code == "level_test"){
			    	ItemPrefab.transform.Find ("curri_teacher_name").GetComponent<UILabel>().color = new Color(255,255,0,255);
			    	ItemPrefab.transform.Find ("curri_title").GetComponent<UILabel>().color = new Color(255,255,0,255);
				}else{
			    	ItemPrefab.transform.Find ("curri_teacher_name").GetComponent<UILabel>().color = new Color(255,255,255,255);
			    	ItemPrefab.transform.Find ("curri_title").GetComponent<UILabel>().color = new Color(255,255,255,255);
				}
			    
				Destroy(ItemPrefab.GetComponent<UIPanel>());
			}
		}
		
		// Lays out all new children once every item has been added.
		GridScroll.GetComponent<UIGrid>().Reposition();
	}
}

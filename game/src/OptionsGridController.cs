/*
 * Builds the language radio list at start. It loads a checkbox prefab and a divider line prefab,
 * creates one checkbox per nation entry under NationParent and one line per two entries under
 * LineParent, then lets the UIGrids lay them out. Each checkbox name ends in "_" plus the language
 * code, which the click receivers and OptionsController split back out.
 */
using UnityEngine;
using System.Collections;

public class OptionsGridController : MonoBehaviour {

	//언어 설정 카테고리
	GameObject ObjNation;
	GameObject ObjLine;
	UIGrid grdNation;
	UIGrid grdLine;
	public GameObject LineParent;
	public GameObject NationParent;
	
	public Camera OrthroCamera;
	float screenWidth;
	float screenHeight ;
	
	global::System.Collections.ArrayList arrNationList = null;
	
	// Use this for initialization
	void Start () {
		arrNationList = new global::System.Collections.ArrayList();
		
		//언어 설정 카테고리		
		ObjNation = Resources.Load("Prefabs/NationPrefab") as GameObject;
		ObjLine = Resources.Load("Prefabs/TP300_Img_viewbooktitle_line") as GameObject;
		
		grdNation = NationParent.GetComponent<UIGrid>();
		grdLine = LineParent.GetComponent<UIGrid>();
		
		GetOptionNationList();	
		GetOptionNationLine();
	}
	
	void GetOptionNationLine (){
		
		GameObject objLine;
		int cnt=0;
		
		global::System.Collections.ArrayList ArrNationList = Nations.ArrNationLanguageList();
		foreach(string[] item in ArrNationList){

			// One line per pair of entries: with 5 entries, cnt 0, 2 and 4 give three lines at y
			// offsets 0, -65 and -130 from the prefab's own y.
			if(cnt % 2 == 0){ 
				objLine = Instantiate(ObjLine) as GameObject; 
				objLine.name = "CheckLine"+cnt; 
				objLine.transform.parent = LineParent.transform; 
				objLine.transform.localScale = new Vector3(1280, ObjLine.transform.localScale.y, ObjLine.transform.localScale.z); 
				objLine.transform.localPosition = new Vector3(ObjLine.transform.localPosition.x,ObjLine.transform.localPosition.y-cnt*65/2f,-2);
			}
			   
			cnt++;
		}
	}	
	
	void GetOptionNationList (){
			
		GameObject objParent;
		GameObject objPrefab;
		GameObject objNation;
		int cnt=0;
		
		objParent = NationParent;
		objPrefab = ObjNation;
		
		global::System.Collections.ArrayList ArrNationList = Nations.ArrNationLanguageList();
		SetPosition();
		foreach(string[] item in ArrNationList){
			objNation = Instantiate(objPrefab) as GameObject; 
			// Names take the form Checkbox{cnt}_{item[1]}, e.g. Checkbox2_Thai.
			objNation.name = "Checkbox"+cnt+"_"+item[1].ToString();			
			objNation.transform.parent = objParent.transform;
			objNation.transform.localScale = Vector3.one;
			objNation.transform.localPosition = new Vector3(objParent.transform.localPosition.x,objParent.transform.localPosition.y,-2);
			string strName = item[1].ToUpper();
			
			if(item[5].ToString()=="1"){
				objNation.transform.Find("Label").GetComponent<UILabel>().text = item[7].ToString().ConvertToArabic();
			}
			else
			{	
				objNation.transform.Find("Label").GetComponent<UILabel>().text = item[7].ToString();
			}
			
			// Only entries whose item[4] is "1" get an enabled collider; the others are shown but
			// cannot be clicked.
			if(item[4].ToString()=="1"){
				objNation.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				objNation.GetComponent<BoxCollider>().enabled = false;
			}
			
			arrNationList.Add(objNation);
			cnt++;
			
		}
		grdNation.Reposition();
		grdLine.Reposition();
	}
	
	void SetPosition(){
		
		float gray_width = Screen.width * OrthroCamera.orthographicSize + 4;
		
		LineParent.transform.localPosition = new Vector3(0, -79f, -2);
		// With width 1280 and size 1, gray_width is 1284, so the grid starts at x = -572 and each
		// cell is 622 wide, just under half.
		NationParent.transform.localPosition = new Vector3(-gray_width/2 +70 , -47, -2);		
		NationParent.GetComponent<UIGrid>().cellWidth = gray_width/2 - 20;
				
	}

}

/*
 * Fills the ranking grid with row objects. For each entry it makes a prefab copy and broadcasts
 * the entry hashtable to the row's components, which load rank, picture, numbers and text. It then
 * parents the row under this grid and shifts the email label to sit after the user name. The
 * controller sends SetDataForObject with a five-item array, while SetDataForItems takes a plain
 * list. Both reposition the grid once, after all rows are added.
 */
using UnityEngine;
using System.Collections;

public class WeekRankingUIGridInitialization : MonoBehaviour {
	public GameObject itemPrefabs;
	public GameObject myItemPrefabs;
	public GameObject itemBattlePrefabs;
	public GameObject myItemBattlePrefabs;
	
	/// <summary>
	/// Draws every entry in the list. The first entry uses the myItemPrefabs copy.
	/// </summary>
	void SetDataForItems(IList list) {
		Hashtable ht;
		GameObject item;
		string TOP="";
		
		for(int i=0 ; i<list.Count ; i++) {
			//설정 준비
			if(i==0){
				item = Instantiate(myItemPrefabs)as GameObject;
			}else{
				item = Instantiate(itemPrefabs)as GameObject;
			}
			ht=list[i] as Hashtable;
			TOP=ht.getObject("rank",string.Empty).ToString();
			// Ranks 1 to 3 go to LoadNumberTop3. They are compared as text, so a value such as 01
			// goes to LoadNumber.
			if( TOP.Equals("1") || TOP.Equals("2") || TOP.Equals("3") ){
				item.BroadcastMessage("LoadNumberTop3", ht);
			}else{
				item.BroadcastMessage("LoadNumber", ht);
			}
			item.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
			item.BroadcastMessage("LoadNumberWithComma", ht);
			item.BroadcastMessage("LoadText", ht);
			
			item.transform.parent=gameObject.transform;
			item.transform.localScale=Vector3.one;
			item.transform.localPosition=new Vector3(0f,0f,-1f);
			
			// Labels are looked up scene-wide by tag after the row is parented, and index i
			// selects this row's labels.
			GameObject[] userName=GameObject.FindGameObjectsWithTag("name_label");
			GameObject[] email=GameObject.FindGameObjectsWithTag("email_label");
			
			UILabel userNameLabel=userName[i].GetComponent<UILabel>();
			UILabel emailLabel=email[i].GetComponent<UILabel>();
			
			// The email x is the name's text width (relativeSize.x times font size) plus the
			// name's x plus 10. For example, width 5 at font size 20 with the name at x 100 puts
			// the email at 210.
			float x = userNameLabel.relativeSize.x*userNameLabel.font.size + userNameLabel.transform.localPosition.x + 10f;
			emailLabel.transform.localPosition = new Vector3(x, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);
			
			Destroy(item.GetComponent<UIPanel>());
		}
		gameObject.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Unpacks the array in the order the controller fills param: list, start index, end index,
	/// count and tab mode.
	/// </summary>
	void SetDataForObject(object[] obj) {
		IList list=(IList) obj[0];
		int start = (int)obj[1];
		int len = (int)obj[2];
		int count = (int)obj[3];
		string mode = obj[4].ToString();

		// j counts the rows made in this call and indexes the tag lookups, because the controller
		// removes earlier pages' rows before calling this.
		int j=0;
		// Clamps the end to the row count: an end of 60 with 45 rows stops at 45.
		if(count < len) len = count;
		
		Hashtable ht;
		GameObject item;
		string TOP="";
		// An empty list draws no rows, but the grid is still repositioned.
		if(list.Count>0){
			for(int i=start ; i<len ; i++) {
				//설정 준비
				if(mode.Equals("B")){
					if(i==0){
					item = Instantiate(myItemBattlePrefabs)as GameObject;
					}else{
					item = Instantiate(itemBattlePrefabs)as GameObject;
					}
				}else{
					if(i==0){
					item = Instantiate(myItemPrefabs)as GameObject;
					}else{
					item = Instantiate(itemPrefabs)as GameObject;
					}
				}
				ht=list[i] as Hashtable;
				TOP=ht.getObject("rank",string.Empty).ToString();
				if( TOP.Equals("1") || TOP.Equals("2") || TOP.Equals("3") ){
					item.BroadcastMessage("LoadNumberTop3", ht);
				}else{
					item.BroadcastMessage("LoadNumber", ht);
				}
				item.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
				item.BroadcastMessage("LoadNumberWithComma", ht);
				item.BroadcastMessage("LoadText", ht);

				item.transform.parent=gameObject.transform;
				item.transform.localScale=Vector3.one;
				item.transform.localPosition=new Vector3(0f,0f,-1f);

				GameObject[] userName=GameObject.FindGameObjectsWithTag("name_label");
				GameObject[] email=GameObject.FindGameObjectsWithTag("email_label");
				
				UILabel userNameLabel=userName[j].GetComponent<UILabel>();
				UILabel emailLabel=email[j].GetComponent<UILabel>();
				// The name label moves 6 right and 10 down before the email's x is worked out from
				// its new position.
				userNameLabel.transform.localPosition=new Vector3(userNameLabel.transform.localPosition.x + 6f,
				                                                  userNameLabel.transform.localPosition.y - 10f, -2f);
				float x = userNameLabel.relativeSize.x * userNameLabel.font.size + userNameLabel.transform.localPosition.x + 10f;
				emailLabel.transform.localPosition = new Vector3(x,
				                                                 emailLabel.transform.localPosition.y-10f,
				                                                 emailLabel.transform.localPosition.z);
				// Each row is named by its index in the full list.
				item.name=i.ToString();
				j++;
				Destroy(item.GetComponent<UIPanel>());
			}
		}
		gameObject.GetComponent<UIGrid>().Reposition();
	}
}

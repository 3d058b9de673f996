/*
 * Builds ranking rows under a UIGrid from lists of Hashtables. SetDataForObject gets one page from
 * the ranking controller, given as list, start, end index, row count and list type, and creates
 * rows for list indexes from start up to the end index. SetDataForItems builds a row for every
 * entry. Each row is a prefab chosen by position and list type and is filled by broadcasting its
 * entry to the prefab's components. Its email label is then placed right after its name label.
 */
using UnityEngine;
using System.Collections;

public class LastWeekRankingUIGridInitialization : MonoBehaviour
{ 
    public GameObject itemPrefabs;
	public GameObject myItemPrefabs;
	
    public GameObject itemBattlePrefabs;
	public GameObject myItemBattlePrefabs;

    /// <summary>
    /// Unlike SetDataForObject, this indexes the name and email label arrays by the list index i
    /// and always uses the non-battle prefabs.
    /// </summary>
    private void SetDataForItems (IList list)
    {
        for (int i = 0; i < list.Count; i++) {
			GameObject item;

			//첫번째 항목은 내 순위
			if (i == 0) {
				item = (GameObject)Instantiate (myItemPrefabs) as GameObject;
			} else {
				item = (GameObject)Instantiate (itemPrefabs) as GameObject;
			}

			Hashtable hashtable = list [i] as Hashtable;
			string rank = hashtable.getObject ("rank", string.Empty).ToString ();

			//1~3위는 별도 표기
			if (rank.Equals ("1") || rank.Equals ("2") || rank.Equals ("3")) {
				item.BroadcastMessage ("LoadNumberTop3", hashtable);
			} else {
				item.BroadcastMessage ("LoadNumber", hashtable);
			}
            item.BroadcastMessage ("LoadTextureFromFileOrWWW", hashtable);
            item.BroadcastMessage ("LoadNumberWithComma", hashtable);
            item.BroadcastMessage ("LoadText", hashtable);

            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3 (0.0f, 0.0f, -1f);
			
            GameObject[] nameLabelObjs = GameObject.FindGameObjectsWithTag ("name_label");
            GameObject[] emailLabelObjs = GameObject.FindGameObjectsWithTag ("email_label");
            UILabel nameLabel = nameLabelObjs [i].GetComponent<UILabel> ();
            UILabel emailLabel = emailLabelObjs [i].GetComponent<UILabel> ();
            float emailPosX = nameLabel.relativeSize.x * nameLabel.font.size + nameLabel.transform.localPosition.x + 10.0f;
            emailLabel.transform.localPosition = new Vector3 (emailPosX, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);
            
            item.name = i.ToString ();
            
            Destroy (item.GetComponent<UIPanel> ());
        }
        
        GetComponent<UIGrid> ().Reposition ();
    }
    
    /// <summary>
    /// obj must hold, in order, the IList, the start index, the end index len, the total count and
    /// the list type; the casts throw if the order or the types differ.
    /// </summary>
    private void SetDataForObject (object[] obj)
    {
        //전체 개수를 읽음
        IList list = (IList)obj [0];

        //읽기 시점(20개씩 읽음)
        int start = (int)obj [1];
        //읽기 양
        int len = (int)obj [2];

        //읽어 와야할 전체 데이터
        int count = (int)obj [3];

        string list_type = obj [4].ToString ();
        
        // Cuts the end index down to the list size; with count 45 and len 60, only rows 40 to 44
        // are built.
        if (count < len) {
            len = count;
        }

        //현재 페이지에서 생성된 항목 순번(라벨 인덱스)
        int labelIndex = 0;

        for (int i = start; i < len; i++) {
            GameObject item;

			//첫번째 항목은 내 순위
			if (list_type.Equals ("B")) {
                // Index 0 is the player's own entry, so it gets the my-item prefab. It is reached
                // only on the page that starts at 0.
                if (i == 0) {
                    item = (GameObject)Instantiate (myItemBattlePrefabs) as GameObject;
                } else {
                    item = (GameObject)Instantiate (itemBattlePrefabs) as GameObject;
                }
			} else if (i == 0) {
                item = (GameObject)Instantiate (myItemPrefabs) as GameObject;
            } else {
                item = (GameObject)Instantiate (itemPrefabs) as GameObject;
            }

			Hashtable hashtable = list [i] as Hashtable;
			string rank = hashtable.getObject ("rank", string.Empty).ToString ();

			//1~3위는 별도 표기
			if (rank.Equals ("1") || rank.Equals ("2") || rank.Equals ("3")) {
				item.BroadcastMessage ("LoadNumberTop3", hashtable);
			} else {
				item.BroadcastMessage ("LoadNumber", hashtable);
			}
            item.BroadcastMessage ("LoadTextureFromFileOrWWW", hashtable);
            item.BroadcastMessage ("LoadNumberWithComma", hashtable);
            item.BroadcastMessage ("LoadText", hashtable);

            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector3 (0.0f, 0.0f, -1f);

            GameObject[] nameLabelObjs = GameObject.FindGameObjectsWithTag ("name_label");
            GameObject[] emailLabelObjs = GameObject.FindGameObjectsWithTag ("email_label");
            // labelIndex, not i, indexes the tag arrays, since only rows of the current page exist
            // after the controller clears the old ones; on the second page, row 20 uses label 0.
            UILabel nameLabel = nameLabelObjs [labelIndex].GetComponent<UILabel> ();
            UILabel emailLabel = emailLabelObjs [labelIndex].GetComponent<UILabel> ();
            // Places the email just past the name's rendered width plus 10: relativeSize.x 3.5,
            // font size 20 and name x 50 give 3.5 * 20 + 50 + 10 = 130.
            float emailPosX = nameLabel.relativeSize.x * nameLabel.font.size + nameLabel.transform.localPosition.x + 10.0f;
            emailLabel.transform.localPosition = new Vector3 (emailPosX, emailLabel.transform.localPosition.y, emailLabel.transform.localPosition.z);
            
            // Rows are named by their index in the whole list, not by their position on the page.
            item.name = i.ToString ();
			
			labelIndex++;
            // Each row's own UIPanel is destroyed, so the row is not drawn as a separate panel.
            Destroy (item.GetComponent<UIPanel> ());
        }

        // Lays out the new rows immediately; the controller's setGrid also sets repositionNow
        // afterwards.
        GetComponent<UIGrid> ().Reposition ();

    }
}

/*
 * Builds message list rows under this UIGrid from Hashtables by cloning the prefab held in
 * ValueManager.gameObjectValues. Each clone receives the LoadTextureFromFileOrWWW, LoadText and
 * setActive broadcasts. It is then parented here at scale one and z -1, named with its list index
 * and stripped of its UIPanel. The grid is repositioned even when no prefab is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * 메세지 리스트를 초기화하는 스크립트
 * IList list를 파라미터로 받아와, 각 Hashtable마다 아이템 GameObject을 생성한다.
 * 이때, Hashtable로 데이터를 받을 텍스트들은 MessageSettingText 으로 정의된다.
 */
public class MessageUIGridInitialization : MonoBehaviour {
	
	GameObject	itemPrefabs;
	
	/// <summary>
	/// Adds a row for every entry, naming them 0, 1, 2 and so on in order.
	/// </summary>
	void SetDataForItems(IList list) {
		if (ValueManager.getInstance != null)
			this.itemPrefabs = ValueManager.getInstance.gameObjectValues;

		int count = 0;
		if(this.itemPrefabs != null) {
			foreach(Hashtable hash in list) {
				GameObject item = Instantiate(this.itemPrefabs) as GameObject;
				// Only the texture message may go unhandled; LoadText and setActive need a
				// receiver in the clone.
				item.BroadcastMessage("LoadTextureFromFileOrWWW", hash, SendMessageOptions.DontRequireReceiver);
				item.BroadcastMessage("LoadText", hash);
				item.BroadcastMessage("setActive", hash);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = count.ToString();
				
				count ++;
				Destroy(item.GetComponent<UIPanel>());
			}
		}
		
		
		base.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// obj holds the list, a start index and an exclusive end index. For example, start 10 and last
	/// 20 add rows 10 to 19, named by those indices.
	/// </summary>
	void SetDataForObject(object[] obj) {
		if (ValueManager.getInstance != null)
			this.itemPrefabs = ValueManager.getInstance.gameObjectValues;
		
		IList list = (IList) obj[0];
		int start = (int) obj[1];
		int last = (int) obj[2];
		
		if(this.itemPrefabs != null) {
			for (int iter = start; iter < last; iter ++) {
				GameObject item = Instantiate(this.itemPrefabs) as GameObject;
				Hashtable hash = list[iter] as Hashtable;
				item.BroadcastMessage("LoadTextureFromFileOrWWW", hash, SendMessageOptions.DontRequireReceiver);
				item.BroadcastMessage("LoadText", hash);
				item.BroadcastMessage("setActive", hash);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0, 0, -1);
				item.name = iter.ToString();
				
				Destroy(item.GetComponent<UIPanel>());
			}
		}
		base.GetComponent<UIGrid>().Reposition();
	}
}

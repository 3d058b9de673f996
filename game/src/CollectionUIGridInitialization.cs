/*
 * Builds one grid cell per record received by message, passing each record to the cell's loaders
 * and naming cells by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CollectionUIGridInitialization : MonoBehaviour
{
	public GameObject itemPrefabs;	
	
	void SetDataForItems(IList list)
	{
		int i = 0;
		foreach (Hashtable info in list)
		{
			GameObject item = Instantiate(itemPrefabs) as GameObject;
			item.BroadcastMessage("LoadTextureFromFileOrWWW", info, SendMessageOptions.DontRequireReceiver);
			item.transform.parent = transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, 0, -1);
			item.name = i.ToString();
			i++;
			
			// Removing the prefab's own UIPanel leaves the cell's widgets to the grid's panel.
			Destroy(item.GetComponent<UIPanel>());
		}
		
		gameObject.GetComponent<UIGrid>().Reposition();
	}
}

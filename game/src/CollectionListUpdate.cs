/*
 * Rebuilds a list of item objects from a list of Hashtables. Each call destroys the items made by
 * the previous call, then makes one prefab per entry, broadcasts the entry to the prefab's
 * components, parents it here, and lays out the grid.
 */
using UnityEngine;
using System.Collections;

public class CollectionListUpdate : MonoBehaviour
{
    public GameObject itemPrefabs;
	
	private ArrayList listTemp;
    
    private void SetDataForItems (IList list)
    {
        if (listTemp != null) {
            foreach (GameObject item in listTemp) {
                NGUITools.Destroy (item);
            }
        }
        
        listTemp = new ArrayList ();
         
        foreach (Hashtable hashtable in list) {
            GameObject item = (GameObject)Instantiate (itemPrefabs) as GameObject;
			listTemp.Add(item);
            
            item.BroadcastMessage ("LoadTextureFromFileOrWWW", hashtable);
            item.BroadcastMessage ("LoadText", hashtable);

            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
        }
       
        GetComponent<UIGrid> ().Reposition ();
        // The parent object must carry a UIDraggablePanel. Its scroll is reset only after the grid
        // has been repositioned.
        gameObject.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }
}

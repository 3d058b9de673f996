/*
 * Fills the UIGrid on this object with rows built from Hashtables, each row instantiated from the
 * prefab held in ValueManager.getInstance.gameObjectValues. Each row is sent loading messages with
 * its Hashtable and parented here. Its area label is moved to just after its name label, the row
 * is named by its index and loses its UIPanel, and UIGrid.Reposition then arranges the rows.
 * SetDataForItems takes a whole list, while SetDataForObject takes a slice of one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SearchFriendUIGridInitialization : MonoBehaviour
{

    GameObject itemPrefabs;

    /// <summary>
    /// Returns the first UILabel under root, root included, whose tag matches, or null if none
    /// does.
    /// </summary>
    private static UILabel FindTaggedLabel(GameObject root, string labelTag)
    {
        foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
        {
            if (label.CompareTag(labelTag))
            {
                return label;
            }
        }
        return null;
    }

    void SetDataForItems(IList list)
    {
        if (ValueManager.getInstance != null)
        {
            // Reloaded on each call; when ValueManager has no instance, the prefab from an earlier
            // call is kept.
            itemPrefabs = ValueManager.getInstance.gameObjectValues;
        }

        int i_part = 0;

        if (itemPrefabs != null)
        {
            // The foreach casts each element to Hashtable, so an element of any other type throws
            // InvalidCastException.
            foreach (Hashtable ht in list)
            {
                float fPosX;

                GameObject item = UnityEngine.Object.Instantiate(itemPrefabs) as GameObject;

                item.BroadcastMessage("LoadTextureFromFileOrWWW", ht, SendMessageOptions.DontRequireReceiver);
                // LoadText is broadcast without options, so Unity reports an error if no component
                // in the row receives it; the other two messages may go unanswered.
                item.BroadcastMessage("LoadText", ht);
                item.BroadcastMessage("setActive", ht, SendMessageOptions.DontRequireReceiver);

                item.transform.parent = transform;
                item.transform.localScale = Vector3.one;

                // The labels are looked up under the new item itself, so they pair with this row.
	
				UILabel Unamelabel = FindTaggedLabel(item, "search_name_label");
				UILabel Uarealabel = FindTaggedLabel(item, "search_area_label");
	
				// Area label x = name width (relativeSize.x times font size) + name x + 8; with
				// 3.5, 20 and 10 that gives 88.
				fPosX = Unamelabel.relativeSize.x * Unamelabel.font.size + Unamelabel.transform.localPosition.x + 8;
	
				Uarealabel.transform.localPosition = new Vector3(fPosX, Uarealabel.transform.localPosition.y, Uarealabel.transform.localPosition.z);
                
                item.name = i_part.ToString();
                ++i_part;

                Destroy(item.GetComponent<UIPanel>());
            }
        }

        // Runs even when no prefab was found, repositioning whatever children already exist.
        GetComponent<UIGrid>().Reposition();
    }

    void SetDataForObject(System.Object[] obj)
    {
        // obj holds the list, a start index and an end index. Rows are made for indexes from start
        // up to but not including end, so 2 and 5 build rows 2, 3 and 4.
        IList alist = (IList)obj[0];
        int starti = (int)obj[1];
        int endi = (int)obj[2];
		
		if (ValueManager.getInstance != null)
        {
            itemPrefabs = ValueManager.getInstance.gameObjectValues;
        }
		
        float fPosX;

        for (int i = starti; i < endi; ++i)
        {
            GameObject item = UnityEngine.Object.Instantiate(itemPrefabs) as GameObject;
			
			// An element that is not a Hashtable becomes null and is passed as such to the
			// messages.
			Hashtable ht = alist[i] as Hashtable;
			
            item.BroadcastMessage("LoadTextureFromFileOrWWW", ht, SendMessageOptions.DontRequireReceiver);
            item.BroadcastMessage("LoadText", ht);
            item.BroadcastMessage("setActive", ht, SendMessageOptions.DontRequireReceiver);

			item.transform.parent = transform;
            item.transform.localScale = Vector3.one;

			UILabel Unamelabel = FindTaggedLabel(item, "search_name_label");
			UILabel Uarealabel = FindTaggedLabel(item, "search_area_label");

			fPosX = Unamelabel.relativeSize.x * Unamelabel.font.size + Unamelabel.transform.localPosition.x + 8;

			Uarealabel.transform.localPosition = new Vector3(fPosX, Uarealabel.transform.localPosition.y, Uarealabel.transform.localPosition.z);
            
            item.name = i.ToString();

            // Position is reset before the grid repositions the rows.
            item.transform.localPosition = new Vector3(0, 0, 0);
			
			Destroy(item.GetComponent<UIPanel>());
        }

        GetComponent<UIGrid>().Reposition();
    }
}

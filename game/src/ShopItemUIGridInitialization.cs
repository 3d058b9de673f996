/*
 * Fills the shop item grid with one prefab instance per item Hashtable in the list. Texture, price
 * and text are passed to each instance through BroadcastMessage. Items whose level is above
 * ShopDetailController.member_level get the lock overlay and skip the count badge, the "New"
 * marker and the name. Instances and their "Button" children are named by list index, and the grid
 * is repositioned at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopItemUIGridInitialization : MonoBehaviour 
{
    public GameObject itemPrefabs;

    void SetDataForItems(IList list)
    {
        int count = 0;

        foreach (Hashtable ht in list)
        {
            GameObject item = Instantiate(itemPrefabs) as GameObject;

            item.BroadcastMessage("LoadTextureFromFileOrWWW", ht);
			
			// A missing item_count parses as 0, so the count badge stays hidden.
			int item_count = int.Parse(ht.getObject("item_count", "0").ToString());

			item.BroadcastMessage("LoadNumberWithComma", ht);

            item.transform.parent = this.transform;
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition = new Vector3(0f, 0f, -1f);
			
            int item_level = int.Parse(ht.getObject("item_level", "0").ToString());

			// Example: item_level 5 with member_level 3 locks the item. Equal levels do not lock
			// it.
			if(item_level > ShopDetailController.member_level)
			{
                item.transform.FindChild("Lock").gameObject.SetActive(true);
				item.BroadcastMessage("LoadText", ht);
			}
			else
			{
				if (item_count > 0)
				{
					item.transform.FindChild("Button").FindChild("Count").gameObject.SetActive(true);
				}
				
				if (ht.getObject("new_yn", "N").ToString().Equals("Y"))
				{
					item.transform.FindChild("New").gameObject.SetActive(true);
				}
				
				item.BroadcastMessage("LoadText", ht);
				
				if(Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
				{
					item.transform.FindChild("Descript").FindChild("Label").GetComponent<UILabel>().text = ht.getObject("item_name", string.Empty).ToString().ConvertToArabic();
				}
				else
				{
					item.transform.FindChild("Descript").FindChild("Label").GetComponent<UILabel>().text = ht.getObject("item_name", string.Empty).ToString();
				}
			}
			
            // The rename happens after every FindChild("Button") above, because the child can no
            // longer be found by that name afterwards. The index in the name matches the item's
            // position in the list.
            item.transform.FindChild("Button").name = count.ToString();
            item.name = count.ToString();

            count++;

            Destroy(item.GetComponent<UIPanel>());
        }
        this.GetComponent<UIGrid>().Reposition();
    }
}

/*
 * Builds the feature checklist for one item detail. For each of six "_yn" flags set to "Y", in a
 * fixed order, it adds one row with a fixed English label. Each row's check and cross sprites are
 * set from item_type. Below the rows it places the item's "contents" text. The grid is
 * repositioned at the end.
 */
using UnityEngine;
using System.Collections;

public class ShopItemDetailUIGridInitialization : MonoBehaviour 
{
    public GameObject 	itemPrefabs;
	public GameObject 	itemLabelPrefabs;
	
	/// <summary>
	/// Holds the hash for SetItemType, so it must be set before any row is created.
	/// </summary>
	private Hashtable	mHash;

    void SetDataForItems(Hashtable ht)
    {
		mHash = ht;
		
		// Also the next row's name. Rows are named "0", "1" and so on, in creation order.
		int gridItemCount = 0;

        if (ht != null)
        {
			GameObject item;			

			// A missing flag defaults to "N" and adds no row. Only an exact "Y" counts.
			if (ht.getObject("voca_yn", "N").ToString().Equals("Y"))
			{
				item = Instantiate(itemPrefabs) as GameObject;
				item.transform.FindChild("Label").GetComponent<UILabel>().text = "Vocabulary";
				
				SetItemType(item);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				// The grid's Reposition call at the end moves rows from this shared start position
				// into place.
				item.transform.localPosition = new Vector3(0f, 0f, -1f);
				item.name = gridItemCount.ToString();

				gridItemCount++;
				
				// The instance's own UIPanel is removed, so the row is drawn by the panel above
				// it.
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if (ht.getObject("svoca_yn", "N").ToString().Equals("Y"))
			{
				item = Instantiate(itemPrefabs) as GameObject;
				item.transform.FindChild("Label").GetComponent<UILabel>().text = "Speed Vocabulary";
				SetItemType(item);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0f, 0f, -1f);
				item.name = gridItemCount.ToString();
				
				gridItemCount++;
				
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if (ht.getObject("gram_yn", "N").ToString().Equals("Y"))
			{
				item = Instantiate(itemPrefabs) as GameObject;
				item.transform.FindChild("Label").GetComponent<UILabel>().text = "Sentence Making";
				SetItemType(item);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0f, 0f, -1f);
				item.name = gridItemCount.ToString();
				
				gridItemCount++;
				
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if (ht.getObject("lc_yn", "N").ToString().Equals("Y"))
			{
				item = Instantiate(itemPrefabs) as GameObject;
				item.transform.FindChild("Label").GetComponent<UILabel>().text = "Listening";
				SetItemType(item);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0f, 0f, -1f);
				item.name = gridItemCount.ToString();
				
				gridItemCount++;
				
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if (ht.getObject("speak_yn", "N").ToString().Equals("Y"))
			{
				item = Instantiate(itemPrefabs) as GameObject;
				item.transform.FindChild("Label").GetComponent<UILabel>().text = "Speaking";
				SetItemType(item);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0f, 0f, -1f);
				item.name = gridItemCount.ToString();
				
				gridItemCount++;
				
				Destroy(item.GetComponent<UIPanel>());
			}
			
			if (ht.getObject("dic_yn", "N").ToString().Equals("Y"))
			{
				item = Instantiate(itemPrefabs) as GameObject;
				item.transform.FindChild("Label").GetComponent<UILabel>().text = "Dictation";
				SetItemType(item);
				
				item.transform.parent = this.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0f, 0f, -1f);
				item.name = gridItemCount.ToString();
				
				gridItemCount++;
				
				Destroy(item.GetComponent<UIPanel>());
			}

			GameObject itemLabel = Instantiate(itemLabelPrefabs) as GameObject;
			itemLabel.GetComponent<UILabel>().text = ht.getObject("contents", string.Empty).ToString();
			
			// The label is parented to the grid's parent, not the grid, so Reposition does not
			// move it. Its position is set by hand from the row count.
			itemLabel.transform.parent = transform.parent;
            itemLabel.transform.localScale = new Vector3(24f, 24f, 1f);
			
			// The y value drops as rows are added, so the text sits below the last row. Examples:
			// no rows gives 205, three rows give 30, six rows give -150. Six flags allow at most
			// six rows, so the count-6 branch is the last one reachable.
			if(gridItemCount == 0)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, 205f, -1f);
			}
			else if(gridItemCount == 1)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, 150f, -1f);
			}
			else if(gridItemCount == 2)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, 90f, -1f);
			}
			else if(gridItemCount == 3)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, 30f, -1f);
			}
			else if(gridItemCount == 4)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, -30f, -1f);
			}
			else if(gridItemCount == 5)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, -90f, -1f);
			}
			else if(gridItemCount == 6)
			{
				itemLabel.transform.localPosition = new Vector3(-170f, -150f, -1f);
			}
        }
        // Runs even when ht is null, and then only lays out existing children.
        this.GetComponent<UIGrid>().Reposition();
    }
	
	private void SetItemType(GameObject item)
	{
		UISprite correctImage	= null;
		UISprite wrongImage		= null;
		
		// A missing item_type defaults to "1".
		string item_type = mHash.getObject("item_type", "1").ToString();
		
		// Example: "1" shows the check and a blank cross, "2" shows the reverse, and a value with
		// a comma such as "1,2" shows both checks. Any other value leaves the sprites as the
		// prefab has them.
		if(item_type.Equals("1"))
		{
			correctImage 		= item.transform.FindChild("_CheckImg").GetComponent<UISprite>();
			correctImage.spriteName = "view_detail_check";
			
			wrongImage 			= item.transform.FindChild("_Ximg").GetComponent<UISprite>();
			wrongImage.spriteName 	= "view_detail_check_none";
		}
		else if(item_type.Equals("2"))
		{
			correctImage 		= item.transform.FindChild("_CheckImg").GetComponent<UISprite>();
			correctImage.spriteName = "view_detail_check_none";
			
			wrongImage 			= item.transform.FindChild("_Ximg").GetComponent<UISprite>();
			wrongImage.spriteName 	= "view_detail_check";
		}
		else if(item_type.IndexOf(",") != -1)
		{
			correctImage 		= item.transform.FindChild("_CheckImg").GetComponent<UISprite>();
			correctImage.spriteName = "view_detail_check";
			
			wrongImage 			= item.transform.FindChild("_Ximg").GetComponent<UISprite>();
			wrongImage.spriteName 	= "view_detail_check";
		}
		
		// The null checks skip resizing when no branch matched.
		if(correctImage != null)
		{
			correctImage.MakePixelPerfect();
		}
		
		if(wrongImage != null)
		{
			wrongImage.MakePixelPerfect();
		}
	}
}

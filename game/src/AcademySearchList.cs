/*
 * Builds a scrolling NGUI grid of list items from a list of Hashtables. SetDataForItems destroys
 * the previous items and clones the item prefab once per entry. It passes each entry to the item's
 * own loaders by message and labels the item from its goods_division code. It then re-lays out the
 * grid, resets the parent draggable panel and starts a coroutine that, one frame later, caps the
 * width of each item's logo texture. listTemp holds the live item objects shared by the builder,
 * the coroutine and deleteList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AcademySearchList : MonoBehaviour
{
	public GameObject goAcademyListItem;
	private ArrayList listTemp;
    private UIGrid grid;
    // Use this for initialization
	void Start () {
        grid = GetComponent<UIGrid>();
        // A fixed offset and a slight horizontal stretch are applied once when the component
        // starts.
        grid.transform.localPosition = new Vector3(0f, -88f, -1f);
        grid.transform.localScale = new Vector3(1.03f, 1.0f, 1.0f);
	}
    // Grid의 하위 아이템을 동적으로 생성 한다.
	private void SetDataForItems(IList list) {
		if (listTemp != null) {
			foreach(GameObject _obj in listTemp)
			{
				NGUITools.Destroy(_obj);
			}
		}
		// A fresh list replaces the old one, so the coroutine only walks items created by the
		// current call.
		listTemp = new ArrayList() ;
		foreach (Hashtable ht in list) 
		{
            GameObject go_item = Instantiate(goAcademyListItem) as GameObject;
			listTemp.Add( go_item ) ;

            go_item.transform.position = new  Vector3(0f, 0f, -1f);
			go_item.BroadcastMessage ("LoadTextureFromFileOrWWW", ht);
			go_item.BroadcastMessage ("LoadText", ht);
			// Parenting under the grid lets grid.Reposition lay the item out; the scale is reset
			// to one after parenting so the item keeps its prefab size inside the grid.
			go_item.transform.parent = transform;
            go_item.transform.localScale = Vector3.one;
			go_item.name = "AcademySearchList";

			// 1:그룹사, 2:파트너사, 3:기관회원, 4:개인회원, 5:체험회원, 6:이벤트
			if ("1".Equals(ht.getObject("goods_division", "1").ToString()))
			{
				// Codes 1, 3 and 5 all use the group-member key; a code outside 1 to 6 leaves the
				// label's key as the prefab set it.
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().key = "MAIN_BTN_JOIN_GROUP_MEMBER";
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().Localize();
			}
			else if("2".Equals(ht.getObject("goods_division", "1").ToString()))
			{
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().key = "MAIN_BTN_JOIN_PARTNER_MEMBER";
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().Localize();
			}
			else if("3".Equals(ht.getObject("goods_division", "1").ToString()))
			{
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().key = "MAIN_BTN_JOIN_GROUP_MEMBER";
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().Localize();
			}
			else if("4".Equals(ht.getObject("goods_division", "1").ToString()))
			{
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().key = "MAIN_BTN_JOIN_INDIVIDUAL_MEMBER";
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().Localize();
			}
			else if("5".Equals(ht.getObject("goods_division", "1").ToString()))
			{
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().key = "MAIN_BTN_JOIN_GROUP_MEMBER";
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().Localize();
			}
			else if("6".Equals(ht.getObject("goods_division", "1").ToString()))
			{
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().key = "MAIN_BTN_JOIN_EVENT_MEMBER";
				go_item.transform.FindChild("LabelBusiness").GetComponent<UILocalize>().Localize();
			}
			// The raw code is shown in a second label whichever branch was taken.
			go_item.transform.FindChild("LabelBusiness_N").GetComponent<UILabel>().text = ht.getObject("goods_division", "1").ToString();
		}
        grid.Reposition();
		transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
		StartCoroutine("TextureSizeSetting");
	}

    System.Collections.IEnumerator TextureSizeSetting()
    {
        // Waits one frame so the new items have run a frame before their logos are made pixel
        // perfect and measured.
        yield return null;
		foreach(GameObject _obj in listTemp)
		{
            GameObject objTexture = _obj.transform.FindChild("LogoTexture").gameObject;
            objTexture.GetComponent<UITexture>().MakePixelPerfect();
            Vector3 TextureScale = objTexture.transform.localScale;
			float fx = TextureScale.x;
			float fy = objTexture.transform.localScale.y;
			// After MakePixelPerfect the scale matches the texture's pixel size; if either side
			// exceeds 101, the width is set to 100 and the height is divided by the same factor,
			// so 200x150 becomes 100x75.
			if (fx > 101f || fy > 101f)
			{
				objTexture.transform.localScale = new Vector3(100f, fy / (fx / 100f), 1f);
			}
		}
    }
    // Grid로 리턴된 UI아이템을 동적으로 삭제 한다.
	private void deleteList() {
		// Destroys every item built by the last SetDataForItems call.
		if (listTemp != null) {
			foreach(GameObject _obj in listTemp)
			{
				NGUITools.Destroy(_obj);
			}
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The friend list's grid (tag "rootGrid" of MyFriendList): one row per friend of the page, made from
/// itemPrefabs. Rows are named "fItem", which MyFriendController looks for before it changes them; it
/// writes each row's list index into the row's button labels itself.
/// </summary>
public class FriendUIGridInitialization : MonoBehaviour
{
	public GameObject itemPrefabs;

	/// <summary>obj holds the list, a start index and an exclusive end index.</summary>
	void SetDataForObject(object[] obj)
	{
		IList list = (IList)obj[0];
		for (int i = (int)obj[1]; i < (int)obj[2]; i++)
		{
			GameObject item = Instantiate(itemPrefabs) as GameObject;
			Hashtable hash = list[i] as Hashtable;
			item.BroadcastMessage("LoadTextureFromFileOrWWW", hash, SendMessageOptions.DontRequireReceiver);
			item.BroadcastMessage("LoadText", hash);
			item.transform.parent = transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0, 0, -1);
			item.name = "fItem";
		}
		GetComponent<UIGrid>().Reposition();
	}
}

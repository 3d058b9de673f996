/*
 * Plays a click sound, then forwards the click to the ShopCollection object: the close button asks
 * it to destroyRoot, and the my button asks it to show a detail.
 */
using UnityEngine;

/// <summary>
/// 컬렉션 화면 클릭 이벤트 proxy
/// </summary>
public class CollectionClickEventReceiver : MonoBehaviour 
{
	public string targetName;

	static string COLLECTION_CLOSE_BTN = "COLLECTION_CLOSE_BTN";	
	static string COLLECTION_MY_BTN = "COLLECTION_MY_BTN";

	/// <summary>
	/// Raises the click event.
	/// </summary>
	void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);

		if(COLLECTION_CLOSE_BTN.Equals(targetName))
		{
			GameObject collectionBg = GameObject.Find ("ShopCollection");
			if(collectionBg != null)
			{
				collectionBg.SendMessage("destroyRoot");
			}
		}
		else if(COLLECTION_MY_BTN.Equals(targetName))
		{
			GameObject collectionBg = GameObject.Find ("ShopCollection");
			if(collectionBg != null)
			{
				// This button's own name must be an integer string, because it is parsed and sent
				// as the detail id.
				collectionBg.SendMessage ("ShowCollectionDetail",int.Parse(gameObject.name));
			}
		}
	}
}

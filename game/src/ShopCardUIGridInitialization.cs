/*
 * Builds 26 shop card cells, one per letter A to Z, from a two-element argument: a Hashtable
 * passed to each filled cell and a list of card records. For each letter, matchCardCount shows the
 * count badge for records whose card_char equals that letter with a positive card_count and sends
 * them to the cell. The cell is then either disabled or loaded, depending on a scene label.
 */
using UnityEngine;
using System.Collections;


public class ShopCardUIGridInitialization : MonoBehaviour
{

	public GameObject itemPrefabs;
			
	private string[] arrAlphabet = {"A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"};
	
	/// <summary>
	/// matchCardCount works on this field, so it must hold the new cell before that call.
	/// </summary>
	private GameObject item = null;
	private IList _list = null;
		
	void SetDataForItems(object[] param)
	{
		Hashtable 	info 	= (Hashtable)param[0];
					_list 	= (IList)param[1];
		
		int i = 0;
		string target = string.Empty;
		
		for(int count = 0; count < 26; count ++){
			item = Instantiate(itemPrefabs) as GameObject;
			target = arrAlphabet[count].ToString().Trim().ToUpper();
					
			matchCardCount (target);
			// The label at Message/Label01 is found by path in the scene on each pass, after
			// matchCardCount. If its text is empty, the cell's button collider is turned off and
			// nothing is loaded.
			if(GameObject.Find ("Message/Label01").GetComponent<UILabel>().text.ToString().Equals(string.Empty)){
				item.gameObject.GetComponentInChildren<UIButton>().GetComponentInChildren<BoxCollider>().collider.enabled = false;
			}else{
				item.BroadcastMessage("LoadAlphabet", target.ToLower());		
				item.BroadcastMessage("LoadNumberWithComma", info);
				item.BroadcastMessage("LoadBackground", info);
			}
			
			item.transform.parent		= transform;
			
			// A 4:3 or narrower screen such as 1024x768 gives 1.333…, so cells shrink to 0.8;
			// 1920x1080 gives 1.78 and keeps full size.
			float ratio = ((float)Screen.width/(float)Screen.height);
			if(ratio <= 1.3333334f ){
				item.transform.localScale	= new Vector3(0.8f,0.8f,1);
			}else{
				item.transform.localScale	= Vector3.one;
			}
			
			item.transform.localPosition= new Vector3(0, 0, -1);
			// The Button child and the cell both take the index name, such as "0" for A.
			item.transform.FindChild("Button").name = i.ToString();
			item.name					= i.ToString();
			
			i++;			
			Destroy(item.GetComponent<UIPanel>());
		}		
		gameObject.GetComponent<UIGrid>().Reposition();
	}
	
	void matchCardCount(string mTarget){
		
		string target 	= string.Empty;
		int	card_count 	= 0;
				
		foreach (Hashtable	data in _list){
			target		= data.getObject("card_char", string.Empty).ToString();
			card_count 	= int.Parse( data.getObject("card_count", "0").ToString() );

			if(card_count > 0){
				if( mTarget.Equals(target) && item != null ){
					item.transform.FindChild ("Button").FindChild ("Count").FindChild ("CountBG").gameObject.SetActive(true);
					item.BroadcastMessage("LoadText", data);
				}
			}
		}
	}	
}

/*
 * Builds one card button for each letter of a word. param[0] holds the word data with
 * "correct_word", and param[1] is the list of owned cards. The item field holds the button being
 * built, so matchCardCount, which reads that field, must be called right after each Instantiate.
 * Button scale follows the screen's aspect ratio. The grid is repositioned once every button
 * exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMyCardUIGridInitialization : MonoBehaviour 
{
    public GameObject itemPrefabs;

	private GameObject item = null;
	private IList _list;

    /// <summary>
    /// The object array packs two values, because a single message can carry only one argument.
    /// </summary>
    void SetDataForItems(object[] param)
    {
        int count = 0;
		Hashtable ht = (Hashtable) param[0];
		_list = (IList) param[1];
		
		string correct_word = ht.getObject("correct_word", string.Empty).ToString();

        string temp = string.Empty;
        if (correct_word != null)
        {
            for (int i = 0; i < correct_word.Length; i++)
            {
                // 알파벳 버튼을 프리팹을 이용해서 생성한다.
                item = Instantiate(itemPrefabs) as GameObject;
                // Upper-cased here so it can match card_char. The match is case-sensitive, so
                // card_char must also be upper case.
                temp = correct_word[i].ToString().ToUpper();
				
				matchCardCount(temp);

				item.BroadcastMessage("LoadNumberWithComma", ht);

				// UIGrid가 위치해있는 부모 오브젝트 하위로 이동시킨다.
				item.transform.parent = this.transform;

                // UIGid가 위치해있는 위치에다가 있을 수 있도록 Transform의 Position, Scale설정을 해준다.
                float renderScreenRatio = (float)Screen.width / (float)Screen.height;
                // Example: 1024x768 gives 1.333 and scale 0.8, while 1920x1080 gives 1.78 and
                // scale 1.0, so 4:3 and narrower screens get smaller buttons.
                if (renderScreenRatio <= 1.3333334f)
                {
                    item.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                }
                else
                {
                    item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }

                item.transform.localPosition = new Vector3(0f, 0f, -1f);
                // A repeated letter gets its own button, named by its position in the word.
                item.name = count.ToString();

                count++;

                Destroy(item.GetComponent<UIPanel>());
            }
            this.GetComponent<UIGrid>().Reposition();
        }
    }
	
	/// <summary>
	/// Scans the whole card list for the current letter. If the list has more than one entry for a
	/// letter, each entry sends its messages in turn and the last one is applied last.
	/// </summary>
	private void matchCardCount(string mTarget)
	{
		string card_char = string.Empty;
		int card_count 	= 0;

		foreach(Hashtable ht in _list)
		{
			card_char 	= ht.getObject("card_char", string.Empty).ToString();
			card_count 	= int.Parse(ht.getObject("card_count", "0").ToString());
			
			// A letter with no matching card gets no alphabet or background message and keeps the
			// prefab's look.
			if (mTarget.Equals(card_char) && (item != null))
			{
				// The count badge shows only when the player owns at least one card of that
				// letter. Alphabet and background load for any match.
				if (card_count > 0)
				{
					item.transform.FindChild("Button").FindChild("Count").FindChild("CountBG").gameObject.SetActive(true);
					item.BroadcastMessage("LoadText", ht);
				}
				
				item.BroadcastMessage("LoadAlphabet", mTarget.ToLower());
                item.BroadcastMessage("LoadBackground", ht);
			}
		}
	}
}

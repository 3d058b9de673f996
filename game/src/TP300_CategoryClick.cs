/*
 * Sends the tapped category's group label and object name, as category_group and category_code, to
 * the object tagged UIRoot.
 */
using UnityEngine;
using System.Collections;

public class TP300_CategoryClick : MonoBehaviour {

    TP300_ClickEventReceiver clickEvent = new TP300_ClickEventReceiver();
	
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        // An item whose label contains "(0)" only plays the click sound and sends nothing.
        if (this.transform.Find("category_item").GetComponent<UILabel>().text.IndexOf("(0)") > -1)
        {
            return;
        }

        string categoryGroup = this.transform.Find("txt_category_group").GetComponent<UILabel>().text;
        string categoryCode = this.name.ToString();
        Hashtable ht = new Hashtable();
        ht.Add("category_group", categoryGroup);
        ht.Add("category_code", categoryCode);

        GameObject.FindGameObjectWithTag("UIRoot").SendMessage("BookListSearchCategory", ht);



    }

}

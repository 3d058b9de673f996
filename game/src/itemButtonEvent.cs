/*
 * Handles a click on an item button. It reads the item's sequence and effect codes from its child
 * labels and reports the use to the server. On success it applies the item through ItemManager and
 * asks the tray's Gameitem_Setting to lower the count. The coroutine reads strItemSeq and
 * strItemEffect after the request returns, so it uses the values stored by the most recent click.
 */
using UnityEngine;
using System.Collections;
using System;

public class itemButtonEvent : MonoBehaviour {

    private Camera ParticleCamera;                   // 이펙트 카메라
    private GameObject ParticlePref;                // 이펙트 Prefab

    private GameObject itemCarrier;
	
	private string strItemSeq;
	private string strItemEffect;
	
	void Start()
	{
        // The tray object tagged GameItemCarrier; its Gameitem_Setting is updated after a
        // successful use.
        itemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
	}
	
    void OnClick()
    {
		// The battle sound plays before the label check, so it also plays for a button whose codes
		// are empty.
		if("Battle".Equals(PlayerPrefs.GetString("PLAY_MODE")))
		{
			//배틀모드에서 아이템 전용 효과음
			SoundManager.PlaySound(Sound.EFF_BATTLE_USE_ITEM);
		}

		strItemSeq = gameObject.transform.FindChild("ItemSeq").GetComponent<UILabel>().text;
		strItemEffect = gameObject.transform.FindChild("ItemEffect").GetComponent<UILabel>().text;
		
		// An empty sequence or effect code sends no request.
		if(string.IsNullOrEmpty(strItemSeq) || string.IsNullOrEmpty(strItemEffect))
		{
			return;
		}
		else
		{
			StartCoroutine(initItemData());
		}
    }
	
	
	
	IEnumerator initItemData()
    {
        //1. Input값
        Hashtable ht_input = new Hashtable();
		
		ht_input.Add("item_seq", strItemSeq);

        //2. service 요청 및 리턴
        WWW www = WWWFactory.create("tp1113", ht_input);
        //WWW Retry설정.
        WWWRetry wwwRetry = new WWWRetry(www, "tp1113",  ht_input);
        yield return StartCoroutine(WWWFactory.isResult( wwwRetry ) );

        www = wwwRetry.WWW;

        // A transport error shows the popup and then throws, ending the coroutine before any item
        // is used.
        if (!string.IsNullOrEmpty(www.error))
        {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            throw new Exception(www.error);
        }
		
        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // On code 0000 only four effect codes call ItemManager.UseItem, black ink and earthquake
        // with true as the third argument. Any other code applies nothing but still lowers the
        // count.
        if (ht_output["result_code"].ToString() == "0000")
        {
            //ItemEffect 값을 비교하여 코드별 처리 진행
            if(strItemEffect.Equals(Item.ITEM_LIFE_PLUS_ONE.Attribute()))
				ItemManager.UseItem(Item.ITEM_LIFE_PLUS_ONE, StudyType.All, false);
			else if(strItemEffect.Equals(Item.ITEM_TIME_HOLD.Attribute()))
				ItemManager.UseItem(Item.ITEM_TIME_HOLD, StudyType.All, false);
			else if(strItemEffect.Equals(Item.ITEM_BLACK_INK.Attribute()))
				 ItemManager.UseItem(Item.ITEM_BLACK_INK, StudyType.All, true);
			else if(strItemEffect.Equals(Item.ITEM_EARTHQUAKE.Attribute()))
				ItemManager.UseItem(Item.ITEM_EARTHQUAKE, StudyType.All, true);
			
			//아이템의 개수에 따른 목록 변화 호출
			itemCarrier.GetComponent<Gameitem_Setting>().ItemCountModify(strItemSeq);
        }
        else
        {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
        }
    }
	
	/// <summary>
	/// Popup OK callback; returns to the main scene only when a SceneManager instance exists.
	/// </summary>
	void NetworkOKPressed()
    {
		if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
    }
}

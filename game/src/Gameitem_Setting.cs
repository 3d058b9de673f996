/*
 * Builds and manages the bottom-left item tray. On start it asks the server for the player's
 * items, creates one button per item with a nonzero count side by side over itemBG, and stretches
 * itemBG to fit. The tray slides between a shown and a hidden y position by tween through
 * MoveUpEvent and MoveDownEvent. After an item is used, ItemCountModify lowers its count label,
 * removes spent buttons and repacks the row through ItemPositionSetting. _itemObject is the list
 * of live item buttons that these steps read and change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Gameitem_Setting : MonoBehaviour
{
    public Camera cameraOthSize;                  // 기준 Camera
    public GameObject itemBG;                        // 이벤트 BG
    public GameObject itemCarrier;                    // Carrier Object
    public GameObject ParticleCamera;                // 이펙트 카메라

    /// <summary>
    /// Item entries from the server reply, each a Hashtable with item_count, item_seq and
    /// item_effect.
    /// </summary>
    private ArrayList arrHashList;
    private int iTotalItemCount;
    /// <summary>
    /// x of the next button; starts at 10 and grows by 110 per button.
    /// </summary>
    private float fItemPositionX;
	/// <summary>
	/// Holds only real item buttons; placeholder buttons are never added, so ItemCountModify and
	/// ItemPositionSetting never touch them.
	/// </summary>
	private List<GameObject> _itemObject;

    private CommonFunction _commonfunction = new CommonFunction();

    void Start()
    {
        // Starts the tray in the hidden position, 160 units below the y that MoveUpEvent tweens
        // to. With orthographicSize 1 and a 640-pixel-high screen, hidden y is -400 and shown y is
        // -240.
        itemCarrier.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 150,
                - cameraOthSize.orthographicSize * Screen.height / 2 + 80 - 160, 0);

        ParticleCamera.SetActive(false);
        itemBG.SetActive(true);

        StartCoroutine(initItemData());
    }

    /// <summary>
    /// button click에 대한 이벤트 처리 함수
    /// *gameitem_Collider.cs에서 처리
    /// </summary>
    void MoveUpEvent()
    {
        ParticleCamera.SetActive(false);
        //아이콘 변경
        GameObject btnObject = GameObject.FindGameObjectWithTag("ItemButton");

        if (btnObject != null)
        {
            // Only the sprite change depends on finding the ItemButton object; the tween below
            // runs either way.
            btnObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_item_on";
        }

        TweenPosition position = TweenPosition.Begin(itemCarrier, 0.2f, new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 150,
                -cameraOthSize.orthographicSize * Screen.height / 2 + 80, 0));
        position.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Gameitem_Collider sends this message after clearing Study_TimeGauage_Manager.isitemOnOff.
    /// Unlike MoveUpEvent, both the sprite change and the tween need an object tagged ItemButton;
    /// without one the tray stays where it is.
    /// </summary>
    void MoveDownEvent()
    {
        GameObject btnObject = GameObject.FindGameObjectWithTag("ItemButton");

        if (btnObject != null)
        {
            btnObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btn_item_off";

            ParticleCamera.SetActive(false);

            TweenPosition position = TweenPosition.Begin(itemCarrier, 0.2f, new Vector3(-cameraOthSize.orthographicSize * Screen.width / 2 + 150,
                    -cameraOthSize.orthographicSize * Screen.height / 2 + 80 - 160, 0));
            position.method = UITweener.Method.EaseInOut;
        }
    }


    IEnumerator initItemData()
    {
        //1. Input값
        Hashtable ht_input = new Hashtable();
		
		arrHashList = new ArrayList();
		
		_itemObject = new List<GameObject>();

        // Battle play asks for item type 2 with the battle service type. Any other PLAY_MODE,
        // including an unset one, asks for type 1 with the study kind mapped by SelStudyKind.
        if ("Battle".Equals(PlayerPrefs.GetString("PLAY_MODE")))
        {
            ht_input.Add("item_type", "2");
            ht_input.Add("chap_serv_type", ValueManagerBattle.Battle_Service_Type);
        }
        else
        {
            ht_input.Add("item_type", "1");
            ht_input.Add("chap_serv_type", _commonfunction.SelStudyKind(ValueManager.getInstance.hashValue["study_kind"].ToString()));
        }

        //2. service 요청 및 리턴
        WWW www = WWWFactory.create("tp1111", ht_input);
        //WWW Retry설정.
        WWWRetry wwwRetry = new WWWRetry(www, "tp1111",  ht_input);
        // Waits for WWWFactory.isResult to finish the request with retries; the final WWW is then
        // read back from wwwRetry.
        yield return StartCoroutine(WWWFactory.isResult( wwwRetry ) );

        www = wwwRetry.WWW;

        if (!string.IsNullOrEmpty(www.error))
        {
            // On a transport error the indicator is stopped and a popup is shown whose OK calls
            // NetworkOKPressed on this object. The throw then ends this coroutine, so no buttons
            // are built.
            StartCoroutine("StopIndicator");
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            throw new Exception(www.error);
        }

        Hashtable ht_output = JSonUtils.JSONStringToHashtable(www.text);
        // Only result code 0000 builds the tray; any other code shows the same popup and slides
        // the tray down.
        if (ht_output.getObject("result_code", string.Empty).ToString().Equals("0000"))
        {
            fItemPositionX = 10.0f;

            arrHashList = ht_output["list"] as ArrayList;

            iTotalItemCount = 0;
            if (arrHashList.Count != 0  )
            {
                for (int i = 0; i < arrHashList.Count; ++i)
                {
                    Hashtable ht_ListSet = arrHashList[i] as Hashtable;
                    //현재 개수가 없는 경우에는 아이템을 표시하지 않는다.
                    if (!"0".Equals(ht_ListSet["item_count"].ToString()))
                    {
                        // Counts are compared as strings, so only the exact text "0" hides an
                        // item.
                        ++iTotalItemCount;

                        GameObject mkItem = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MakeItemButton")) as GameObject;

                        mkItem.transform.parent = itemBG.transform.parent;
                        mkItem.transform.localPosition = new Vector3(fItemPositionX, 5, -1);

                        //개수
                        mkItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemCount").GetComponent<UILabel>().text
                            = ht_ListSet.getObject("item_count", "0").ToString();
                        // The sequence number is kept in a label so that ItemCountModify can later
                        // find this button by matching its text.
                        mkItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemSeq").GetComponent<UILabel>().text
                            = ht_ListSet.getObject("item_seq", string.Empty).ToString();
                        //아이템효과
                        mkItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemEffect").GetComponent<UILabel>().text
                            = ht_ListSet.getObject("item_effect", string.Empty).ToString();
						
						//이미지(아이템 이미지 처리, ITEM code로 어떤 이미지인지 구별할 수 있어야 한다.
						mkItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemImage").GetComponent<UISprite>().spriteName =
                            ItemCodeToImage(ht_ListSet.getObject("item_effect", string.Empty).ToString());

                        mkItem.transform.localScale = new Vector3(1, 1, 1);

                        fItemPositionX = fItemPositionX + 110;
						
						_itemObject.Add(mkItem);
                    }
                }

                // Width is 120 per item plus 37, so three items give 397. If every entry has count
                // 0, the width is 37 and no placeholder is made.
                itemBG.transform.localScale = new Vector3(iTotalItemCount * 120 + 37, 140, 1);

                if ("Battle".Equals(PlayerPrefs.GetString("PLAY_MODE")))
                {
                    // Battle mode marks the tray open and slides it up right away.
                    BattleLobbyClickEventReceiver.isitemOnOff = true;
                    MoveUpEvent();
                }
            }
            else
            {
                // An empty list yields a single placeholder with its count, image and number
                // background hidden. It is not added to _itemObject, so later repacking ignores
                // it.
                for (int i = 0; i < 1; ++i)
                {
                    ++iTotalItemCount;

                    GameObject mkItemEmpty = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MakeItemButton")) as GameObject;
                    

                    mkItemEmpty.transform.parent = itemBG.transform.parent;
                    mkItemEmpty.transform.localPosition = new Vector3(fItemPositionX, 5, -1);

                    //개수
                    mkItemEmpty.transform.FindChild("MakeItemButton").transform.FindChild("ItemCount").gameObject.SetActive(false);
                    mkItemEmpty.transform.FindChild("MakeItemButton").transform.FindChild("ItemImage").gameObject.SetActive(false);
                    mkItemEmpty.transform.FindChild("MakeItemButton").transform.FindChild("NumBG").gameObject.SetActive(false);
                    
                    mkItemEmpty.transform.localScale = new Vector3(1, 1, 1);

                    fItemPositionX = fItemPositionX + 110;
                }

                // One slot: 120 + 37 = 157 wide.
                itemBG.transform.localScale = new Vector3(iTotalItemCount * 120 + 37, 140, 1);
            }
        }
        else
        {
			CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            MoveDownEvent();
        }
    }
	
	//아이템 개수에 따라 아이템 수량 및 목록 업데이트
	//아이템 사용후 수량 하나 줄이고, 0개 아이템은 삭제하여 재정렬.
	public void ItemCountModify(string itemSeq)
	{
		// Every button whose ItemSeq label equals itemSeq has its count lowered by one. At zero or
		// below the button is destroyed, removed from _itemObject and the row is repacked: a count
		// of 2 becomes 1, and a count of 1 removes the button.
		for (int i = 0; i < _itemObject.Count; i++)
		{
			GameObject ElementUiItem = _itemObject[i];
			
			if(itemSeq.Equals(ElementUiItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemSeq").GetComponent<UILabel>().text))
			{
				// The label was filled from item_count, and int.Parse throws on any non-numeric
				// text in it.
				int itemCount = int.Parse(ElementUiItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemCount").GetComponent<UILabel>().text);
				
				itemCount--;
				
				if(itemCount <= 0)
				{
					NGUITools.Destroy(ElementUiItem);
					_itemObject.RemoveAt(i);
					ItemPositionSetting();
				}
				else
				{
					ElementUiItem.transform.FindChild("MakeItemButton").transform.FindChild("ItemCount").GetComponent<UILabel>().text = itemCount.ToString();
				}
			}
		}
		
		// In Study mode the tray closes after each use, clearing the same flag that
		// Gameitem_Collider clears.
		if("Study".Equals(PlayerPrefs.GetString("PLAY_MODE")))
		{
			Study_TimeGauage_Manager.isitemOnOff = false;
            MoveDownEvent();
		}
	}
	
	/// <summary>
	/// Places the buttons in _itemObject order at x 10, 120, 230 and so on, and sizes itemBG to
	/// count times 120 plus 37. When the last button is gone, a placeholder like the one in
	/// initItemData is created and itemBG is set to 157.
	/// </summary>
	void ItemPositionSetting()
	{
		fItemPositionX = 10.0f;
		
		if(_itemObject.Count > 0)
		{
			for (int i = 0; i < _itemObject.Count; i++)
			{
				GameObject ElementUiItem = _itemObject[i];
				
				ElementUiItem.transform.localPosition = new Vector3(fItemPositionX, 5, -1);
				
				fItemPositionX = fItemPositionX + 110;
			}

			itemBG.transform.localScale = new Vector3(_itemObject.Count * 120 + 37, 140, 1);
		}
		else
		{
			GameObject mkItemEmpty = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MakeItemButton")) as GameObject;
			
			mkItemEmpty.transform.parent = itemBG.transform.parent;
			mkItemEmpty.transform.localPosition = new Vector3(fItemPositionX, 5, -1);

			//개수
			mkItemEmpty.transform.FindChild("MakeItemButton").transform.FindChild("ItemCount").gameObject.SetActive(false);
			mkItemEmpty.transform.FindChild("MakeItemButton").transform.FindChild("ItemImage").gameObject.SetActive(false);
			mkItemEmpty.transform.FindChild("MakeItemButton").transform.FindChild("NumBG").gameObject.SetActive(false);
			
			mkItemEmpty.transform.localScale = new Vector3(1, 1, 1);

			fItemPositionX = fItemPositionX + 110;
			
			itemBG.transform.localScale = new Vector3(120 + 37, 140, 1);
		}
	}

	
    /// <summary>
    /// Named as the popup callback in NetworkCheckPopup; loads the main scene only when a
    /// SceneManager instance exists.
    /// </summary>
    void NetworkOKPressed()
    {
		if (SceneManager.getInstance() != null)
        {
            SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), false);
		}
    }
	
	/// <summary>
	/// Maps an item_effect code to its tray sprite name. ITM007, ITM009 and any code not listed
	/// give an empty name.
	/// </summary>
	private string ItemCodeToImage(string itemEffect)
    {
		if("ITM001".Equals(itemEffect))
		{
			return "ico_sharp_heart_off";
		}
		else if("ITM002".Equals(itemEffect))
		{
			return "ico_sharp_time_off";
		}
		else if("ITM003".Equals(itemEffect))
		{
			return "ico_sharp_jump_off";
		}
		else if("ITM004".Equals(itemEffect))
		{
			return "ico_sharp_indiaink_off";
		}
		else if("ITM005".Equals(itemEffect))
		{
			return "ico_sharp_reversal_off";
		}
		else if("ITM006".Equals(itemEffect))
		{
            return "ico_sharp_earthquake_off";
		}
		//예비코드
		else if("ITM007".Equals(itemEffect))
		{
			return string.Empty;
		}
		else if("ITM008".Equals(itemEffect))
		{
            return "ico_sharp_shield_off";
		}
		else if("ITM009".Equals(itemEffect))
		{
			return string.Empty;
		}
		else if("ITM010".Equals(itemEffect))
		{
            return "ico_sharp_point_off";
		}
		else if("ITM011".Equals(itemEffect))
		{
            return "ico_sharp_double_off";
		}
        
        return string.Empty;
    }
    

    /// <summary>
    /// 임시 에러 처리
    /// </summary>
    /// <param name="msg"></param>
    void showErrorPopup(string msg)
    {
        // Passes the popup options to PopupManager.Hash as alternating keys and values, with msg
        // as the label text.
        PopupManager.AlertWindow(PopupManager.Hash("Controller_Name", "Prefabs/AlertWindowController"
                                                   , "Sprite_OK", "COMMON_00_SD/btn_greenh106_bg"
                                                   , "Sprite_BG", "Bg_01_SD/img_popup_type03"
                                                   , "Set_Label", msg));
    }
}

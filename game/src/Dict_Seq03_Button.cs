using UnityEngine;

public class Dict_Seq03_Button : MonoBehaviour {

	public GameObject Sequence_03;	//	'Dictation_Sequence03' 오브젝트.

	//	한 문장이 끝났을 때 ComboManager에서 받아오는 comboCount의 값
	public static int iSe03ComboCount;

	//	Timegauage Object
	public GameObject TimeGauage;
	void OnClick() {
		//	Label 값이 inputText로 들어가야 한다.
		//	Button_Item의(1) - Anchors_draw(2)- 넘어온 Anchors_Sub(n)- sequence_03.
		
		TimeGauage = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		// Climbs two parents, from the button up to its Anchors_Sub, which is taken as the
		// sequence object.
		Sequence_03 = gameObject.transform.parent.transform.parent.gameObject;
		
		// The label text is sent first, and the state flag is read only after it.
		Sequence_03.SendMessage("BtnLabelToInputText", gameObject.transform.FindChild("Label").GetComponent<UILabel>().text);

		

		//	정답
		if( PlayerPrefs.GetString("DICT_SE03_BTN_STATE").ToString() == "N" )
		{
			// Unlike Seq02, no CorrectAnswer call is made here; only the current combo is copied.
			iSe03ComboCount = ComboManager.getInstance.comboCount;
			
			//	정답을 맞이 했으니 Item 버튼 없애기.
			gameObject.SetActive(false);
			
		}
	}
}

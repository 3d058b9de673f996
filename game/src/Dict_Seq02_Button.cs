using UnityEngine;

public class Dict_Seq02_Button : MonoBehaviour {

	public GameObject Sequence02;	//	'Dictation_Sequence2' 오브젝트.

	//	Timegauage Object
	public GameObject TimeGauage;
	//	한 문장이 끝났을 때 ComboManager에서 받아오는 comboCount의 값
	public static int iSe02ComboCount;
	
	private float _minusSecond = 0.5F;

	void Start () {

		Sequence02 = GameObject.Find("Dictation_Sequence2");
		TimeGauage = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
	}

	void OnClick() {
		
		// The flag is set to "Y" before the message so that the sequence's ButtonEvent can
		// overwrite it with "N" for a correct answer; the check below reads it back.
		PlayerPrefs.SetString("DICT_SE02_BTN_STATE", "Y");
		Sequence02.SendMessage("ButtonEvent", this.gameObject);
		
		//	정답
		if(PlayerPrefs.GetString("DICT_SE02_BTN_STATE").ToString() == "N")
		{
			ComboManager.getInstance.CorrectAnswer();
			iSe02ComboCount = ComboManager.getInstance.comboCount;
			
			//	정답을 맞이 했으니 Item 버튼 없애기.
			gameObject.SetActive(false);
		}
		//	오답
		else
		{
			ComboManager.getInstance.IncorrectAnswer();
			
			//	오답에 대해서 시간 감소 .
			if (PlayerPrefs.GetString("DICT_GAME_MODE").ToString() == "GAME") 
			{
				if("BASIC".Equals(PlayerPrefs.GetString("DICTATION_MODE")))
				{
					// A wrong press costs 1.1 seconds in BASIC mode and 0.9 seconds in any other
					// mode.
					_minusSecond = 1.1F;
				}
				else
				{
					_minusSecond = 0.9F;
				}
			
				// Only game mode reaches this; the tutorial branch never touches the gauge.
				TimeGauage.SendMessage("MinusTimeGauage", _minusSecond);
			} 
			//	튜토리얼 일 경우.
			else 
			{
				//	 Tutorial Object.
				GameObject _tutorialObject = GameObject.FindGameObjectWithTag("Dictation_Tutorial");
				
				//	한 시퀀스가 끝났을 때 눌린 값 체크,
				PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_INCORRECT");

				//	Mainment Next.
				_tutorialObject.SendMessage("MainMentNext");				
			}
		}
	}
}

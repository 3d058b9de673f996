/*
 * Word button: each click is counted in PlayerPrefs and judged by SentenceMK_LM. The state is set
 * to Y before the synchronous SendMessage, and ButtonEvent rewrites it to N only on a match, so N
 * afterwards means the pick was correct.
 */
using UnityEngine;

public class Sentence_NM_MK_Button : MonoBehaviour {
	private GameObject _sentence_LM_Main;
	void Start()
	{
		_sentence_LM_Main = GameObject.Find("SentenceMK_LM");
	}

	//문장 만들기의 OnClick 이벤트
	void OnClick()
	{
		PlayerPrefs.SetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE" , "Y");
		_sentence_LM_Main.SendMessage("ButtonEvent",this.gameObject);
		
		int iTotalBtnClickCount = PlayerPrefs.GetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT");
		iTotalBtnClickCount ++;
		PlayerPrefs.SetInt("SENTENCE_MAKING_LOW_MODE_CLICK_COUNT" , iTotalBtnClickCount);
		if(PlayerPrefs.GetString("SENTENCE_MAKING_LOW_MODE_BTN_STATE").ToString() == "N")
		{
			ComboManager.getInstance.CorrectAnswer();
			this.gameObject.SetActive(false);
		}
		else
		{
			ComboManager.getInstance.IncorrectAnswer();
			// The gauge penalty is skipped while Sentence_LM_Tutorial has its static flag set.
			if(!Sentence_LM_Tutorial.isSentenceMakingBasicTutorialMode)
			{
				_sentence_LM_Main.SendMessage("OnButtonMinuseGauge");
			}
		}
	}
}

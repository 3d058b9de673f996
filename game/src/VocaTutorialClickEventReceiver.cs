using UnityEngine;

/// <summary>
/// Routes tutorial button clicks by targetName. Each name sends a fixed sequence of messages to the
/// object tagged Voca_Tutorial. The "_EX" names drive a second, longer sequence numbering.
/// </summary>
public class VocaTutorialClickEventReceiver : MonoBehaviour {
	
	public string targetName;
	
	void OnClick() {
		GameObject vocaTutorial = GameObject.FindGameObjectWithTag("Voca_Tutorial");
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		
		// The string passed to the sequence messages is the number of the step being hidden. The
		// next step is made visible, so "1" moves the tutorial to bubble 2.
		if (targetName.Equals("NEXT_BTN00")) {	// A Few seconds later~ Panel 이 활성화되었을 때 다음 버튼을 누르면
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("HiddenTitleLabel");
				vocaTutorial.SendMessage("ShowCube");
				// sequence 1의 말풍선을 숨기고 2번 말풍선 활성화 ==> Participate in Voca Study.....
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "1");
			}
		} else if (targetName.Equals("NEXT_BTN01")) {	//  다음 버튼을 누르면, Participate in Voca study 말풍선 숨김
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "2");
			}
		} else if (targetName.Equals("NEXT_BTN02")) {	//  다음 버튼을 누르면, 터치하면 게임요원이 ..... 말풍선 숨김
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Change2RootCubeLabel");
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "3");
			}
		} else if (targetName.Equals("NEXT_BTN03")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Change2CubeLabel");
				// "nextSequenceToTutorialHidden" hides the tutorial overlay instead of showing the
				// next bubble. This lets the study step run underneath.
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "3");
				vocaTutorial.SendMessage("StartStudy");
			}
		} else if (targetName.Equals("NEXT_BTN04")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "4");
				vocaTutorial.SendMessage("StartStudy02");
			}
		} else if (targetName.Equals("NEXT_BTN06")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Study03AudioPlay");
			}
		} else if (targetName.Equals("NEXT_BTN07")) {	//  다음 버튼을 누르면, calm~ 말풍선 활성화
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "6");
				vocaTutorial.SendMessage("setEnableStudy05Btn", true);
			}
		} else if (targetName.Equals("NEXT_BTN09")) {	//  다음 버튼을 누르면, Play 버튼 누른 후 들은 음성파일 and 발음 녹음됨.
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Study06RecPlay");
			}
		} else if (targetName.Equals("NEXT_BTN11")) {	//  다음 버튼을 누르면, 튜토리얼 끝
            // When the tutorial was reopened ("TutorialAgain"), it exits to the chapter list.
            // Otherwise the study ends normally.
            string action_flag = string.Empty;
            if (ValueManager.getInstance != null)
            {
                action_flag = ValueManager.getInstance.strValues;
            }
			
			if (action_flag != null && action_flag.Equals("TutorialAgain")) {
				if (vocaTutorial != null) {
					vocaTutorial.SendMessage("ExitTutorialWithChapterlist");
				}
			} else {
				if (vocaTutorial != null) {
					vocaTutorial.SendMessage("Study06End");
				}
			}
		} else if (targetName.Equals("NEXT_BTN100")) {	//  다음 버튼을 누르면, Play 버튼 누른 후 들은 음성파일 and 발음 녹음됨.
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "100");
				vocaTutorial.SendMessage("setEnableStudy04Btn", true);
				vocaTutorial.SendMessage("setEnableStudy05Btn", true);
			}
		} else if (targetName.Equals("NEXT_BTN101")) {	//  다시하기 버튼을 누르면, Play 버튼 누른 후 들은 음성파일 and 발음 녹음됨.
			// This branch checks only the _Study06 object. It sends ReRecord there after hiding
			// step 101.
			GameObject vocaStudy06Controller = GameObject.Find("_Study06");
			if (vocaStudy06Controller != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "101");
				vocaStudy06Controller.SendMessage("ReRecord");
			}
		} else if (targetName.Equals("SKIP_BTN")) {	//  건너뛰기 버튼을 누르면, 튜토리얼 끝.
            string action_flag = string.Empty;
            if (ValueManager.getInstance != null)
            {
                action_flag = ValueManager.getInstance.strValues;
            }
			
			if (action_flag != null && action_flag.Equals("TutorialAgain")) {
				if (vocaTutorial != null) {
					vocaTutorial.SendMessage("ExitTutorialWithChapterlist");
				}
			} else {
				if (vocaTutorial != null) {
					vocaTutorial.SendMessage("ExitTutorial");
				}
			}
			
		} else if (targetName.Equals("NEXT_BTN_EX01")) {	// A Few seconds later~ Panel 이 활성화되었을 때 다음 버튼을 누르면
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("HiddenTitleLabel");
				vocaTutorial.SendMessage("ShowCube");
				// sequence 01의 말풍선을 숨기고 2번 말풍선 활성화 ==> Participate in Voca Study.....
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "2");
			}
		} else if (targetName.Equals("NEXT_BTN_EX02")) {	//  다음 버튼을 누르면, Participate in Voca study 말풍선 숨김
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "3");
			}
		} else if (targetName.Equals("NEXT_BTN_EX03")) {	//  다음 버튼을 누르면, 터치하면 게임요원이 ..... 말풍선 숨김
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Change2RootCubeLabel");
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "4");
			}
		} else if (targetName.Equals("NEXT_BTN_EX04")) {
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Change2CubeLabel");
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "5");
			} 
		} else if (targetName.Equals("NEXT_BTN_EX05")) {
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "5");
				vocaTutorial.SendMessage("StartStudy");
			}
		} else if (targetName.Equals("NEXT_BTN_EX06")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "6");
				vocaTutorial.SendMessage("setEnableStudy04Btn", true);
			}
		} else if (targetName.Equals("NEXT_BTN_EX07")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "7");
				// The step number here is sent as an int, while the hide messages take strings.
				vocaTutorial.SendMessage("nextSequence", 9);			
				vocaTutorial.SendMessage("ShowStudy02");
			}	
		} else if (targetName.Equals("NEXT_BTN_EX08")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("StartStudy05");
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "8");
			}
		} else if (targetName.Equals("NEXT_BTN_EX09")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "9");
				vocaTutorial.SendMessage("StartStudy02");
			}
		} else if (targetName.Equals("NEXT_BTN_EX10")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "10");
				vocaTutorial.SendMessage("nextSequence", 12);
			}		
		} else if (targetName.Equals("NEXT_BTN_EX12")) {	//  다음 버튼을 누르면, 
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("Study03AudioPlay");
			}
		} else if (targetName.Equals("NEXT_BTN_EX14")) { // 다음 버튼을 누르면.
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "14");
				vocaTutorial.SendMessage("nextSequence", 15);
			}
		} else if (targetName.Equals("NEXT_BTN_EX15")) {	//  다음 버튼을 누르면, calm~ 말풍선 활성화
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "15");
				vocaTutorial.SendMessage("setEnableStudy05Btn", true);
			}
		} else if (targetName.Equals("NEXT_BTN_EX17")) {	//  다음 버튼을 누르면, calm~ 말풍선 활성화
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToCurrentHiddenNextVisible", "18");
			}
		} else if (targetName.Equals("NEXT_BTN_EX18")) {	//  다음 버튼을 누르면, calm~ 말풍선 활성화
			if (vocaTutorial != null) {
				vocaTutorial.SendMessage("nextSequenceToTutorialHidden", "18");
				vocaTutorial.SendMessage("Study06RecPlay");
			}
		} else if (targetName.Equals("NEXT_BTN_EX20")) {	//  다음 버튼을 누르면, 튜토리얼 끝
            string action_flag = string.Empty;
            if (ValueManager.getInstance != null)
            {
                action_flag = ValueManager.getInstance.strValues;
            }

			// Same exit rule as NEXT_BTN11 and SKIP_BTN: a tutorial opened again returns to the
			// chapter list.
			if (action_flag != null && action_flag.Equals("TutorialAgain")) {
				if (vocaTutorial != null) {
					vocaTutorial.SendMessage("ExitTutorialWithChapterlist");
				}
			} else {
				if (vocaTutorial != null) {
					vocaTutorial.SendMessage("Study06End");
				}
			}
		}
	}
}

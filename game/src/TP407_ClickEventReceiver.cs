using UnityEngine;

public class TP407_ClickEventReceiver : MonoBehaviour {

	/// <summary>
	/// Must match the button name checked in OnClick. Any other value does nothing.
	/// </summary>
	public string targetName;//버튼(btn_****)과 같아야 합니다.

	void OnClick(){
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		GameObject rootObj = GameObject.FindGameObjectWithTag("RootChapterClear");
			
		if( "btn_chapter_next".Equals(targetName)){//챕터 선택(다음 버튼)
			//결과창에서  다음버튼 touch 차단.
			if( !CommonFunction.GuestLoginCheck("2") ){
				return;
			}
			
			CommonFunction.BGMPlayStop();
			if(rootObj != null) {
				rootObj.SendMessage( "ChapterNext" );
			}
		}
		else if( "btn_chapter_prev".Equals(targetName)){//챕터 선택(이전 버튼)
			//결과창에서  이전버튼 touch 차단.
			if( !CommonFunction.GuestLoginCheck("2") ){
				return;
			}
			CommonFunction.BGMPlayStop();
			if(rootObj != null) {
				rootObj.SendMessage( "ChapterPrev" );
			}
		}		
		else if( "btn_chapter_list".Equals(targetName)){//챕터 선택(목록 버튼)
			if(rootObj != null) {
				rootObj.SendMessage("ChapterList");
			}
		}
	}
	
}

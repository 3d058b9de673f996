/*
 * Runs the dictation tutorial scene as a step sequence whose current stage lives in the
 * PlayerPrefs string "DICT_TUTO_NEXT_KEY". Start hides every panel, sizes the message boxes from
 * the camera and screen width, and starts a blinking effect on the next buttons. MentNextButton
 * opens the sequence at MP3_PLAY_01_WAIT; each later press of MainMentNext reads the key, shows or
 * hides panels, and usually writes the next key. DictTuto_Mp3Play reads and advances the same key
 * when its listening countdown ends, so the two classes pass control back and forth through that
 * one stored value.
 */
using UnityEngine;
using System.Collections;
using com.timecontents.tp.client;

public class DictTuto_Main_Setting : MonoBehaviour
{
	/// <summary>
	/// Its orthographicSize times Screen.width is the full width used to lay out every message box
	/// in Start.
	/// </summary>
	public Camera cameraOthSize;
	public GameObject MentBG;
	public GameObject MentCharactor;
	public GameObject MentBtnSkip;
	public GameObject MentBtnNext;
	public GameObject MentLabel;
	
	public GameObject MainMent;
	public GameObject MainMentBG;
	public GameObject MainMentCharactor;
	public GameObject MainMentBtnSkip;
	public GameObject MainMentBtnNext;
	public GameObject MainMentLabel;
	
	public GameObject NonCharMentBG;
	public GameObject NonCharMentLabel;
	public GameObject NoncharMentBtnNext;

	public GameObject Mp3Play;
	public GameObject Timegauage;
	
	public GameObject Se01;
	public GameObject Se02;
	public GameObject Se03;
	
	
 	public GameObject MainPage;
	// Use this for initialization
	void Start () {

		// Start sets the channel state to None here and OnDestroy sets it back to Idle.
		BattleSocketManager.ChangeChannelState(SessionStateType.None);
		ComboManager.getInstance.Init();
		// Written on every scene start, so the mode is always TUTORIAL while this scene is open.
		PlayerPrefs.SetString("DICT_GAME_MODE", "TUTORIAL");
		
		SoundManager.PlayBGSound(Sound.BGM_STU_TT, true);

		
		// Every panel except the first page starts hidden; MentNextButton and MainMentNext turn
		// them on stage by stage.
		Se01.SetActive(false);
		Se02.SetActive(false);
		Se03.SetActive(false);
		
		MainMent.SetActive(false);
 
		NonCharMentBG.transform.parent.gameObject.SetActive(false);
		
		Mp3Play.transform.parent.gameObject.SetActive(false);
		
		
		MainMentBtnSkip.SetActive(false);
		
		 // Puts the gauge at half the full width on the negative side, the left edge; if
		 // orthographicSize times Screen.width is 1000, x is -500.
		 Timegauage.transform.FindChild("TimeGauageObj").transform.localPosition = new Vector3(cameraOthSize.orthographicSize * -Screen.width * 0.5f, 0, -1);


//___________________________Basic Message______________________________//
		MentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width/2 + 110, -66, 1);
		
		MentBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 220, 180, 0);
		
		MentCharactor.transform.localPosition = new Vector3(MentBG.transform.localPosition.x, -28, 0);
		
		MentBtnSkip.transform.localPosition = new Vector3(MentBG.transform.localPosition.x+75, -248, 0);
		
		// The next button sits 55 inside the box's right edge: with the numbers above, -390 + 780
		// - 55 = 335.
		MentBtnNext.transform.localPosition = new Vector3(MentBG.transform.localPosition.x+MentBG.transform.localScale.x - 55, -248, 0);
		
		MentLabel.transform.localPosition = new Vector3(MentCharactor.transform.localPosition.x + MentCharactor.transform.localScale.x +20, -10, 0);
		
		// The label wraps inside the box width less the character's width and a 50 margin; with a
		// 780 box that is 730 minus the character scale.
		MentLabel.GetComponent<UILabel>().lineWidth =  (int)(MentBG.transform.localScale.x - MentCharactor.transform.localScale.x - 50);

//___________________________MainBasic Message______________________________//
		MainMentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width/2 + 20, 90, 1);
		
		MainMentBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 40, 180, 0);
		
		MainMentCharactor.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x,  128, 0);
		
		// The skip button is placed from the top-right corner of the screen, not from the box, so
		// it keeps that corner at any screen size.
		MainMentBtnSkip.transform.localPosition = new Vector3(cameraOthSize.orthographicSize * Screen.width / 2 -100 , cameraOthSize.orthographicSize * Screen.height / 2 - 220, -2);
		
		MainMentBtnNext.transform.localPosition = new Vector3(MainMentBG.transform.localPosition.x+MainMentBG.transform.localScale.x - 106, MainMentBG.transform.localPosition.y, -3);
		
		MainMentLabel.transform.localPosition = new Vector3(MainMentCharactor.transform.localPosition.x +MainMentCharactor.transform.localScale.x +20, MainMentBG.transform.localScale.y / 2+50, 0);

		// A further 130 comes off the wrap width on top of the basic box's 50, so the text keeps
		// clear of the next button placed 106 inside the right edge.
		MainMentLabel.GetComponent<UILabel>().lineWidth = (int)(MainMentBG.transform.localScale.x - MainMentCharactor.transform.localScale.x - 50 -130);

		
//___________________________NonChar Message______________________________//

		NonCharMentBG.transform.localPosition = new Vector3(-cameraOthSize.orthographicSize * Screen.width/2 + 20, 90, -2);
		
		NonCharMentBG.transform.localScale = new Vector3(cameraOthSize.orthographicSize * Screen.width - 40, 180, 0);
		
		NonCharMentLabel.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x + 40, NonCharMentBG.transform.localScale.y/2+40, -3);
		
		NonCharMentLabel.GetComponent<UILabel>().lineWidth = (int)(cameraOthSize.orthographicSize * Screen.width -250);
		
		NoncharMentBtnNext.transform.localPosition = new Vector3(NonCharMentBG.transform.localPosition.x+NonCharMentBG.transform.localScale.x - 106, NonCharMentBG.transform.localPosition.y, -2.5f);
		
		StartCoroutine("EffectButton");
	}
	
	/// <summary>
	/// Loops forever, tweening all three next buttons to magenta and back to white over a 0.8
	/// second cycle; Unity stops it only when this behaviour's object is disabled or destroyed.
	/// </summary>
	IEnumerator EffectButton()
	{
		while(true)
		{
			TweenColor.Begin(MainMentBtnNext, 0.4f, Color.magenta);
			TweenColor.Begin(MentBtnNext, 0.4f, Color.magenta);
			TweenColor.Begin(NoncharMentBtnNext, 0.4f, Color.magenta);
			yield return new WaitForSeconds(0.4f);
			
			TweenColor.Begin(MainMentBtnNext, 0.4f, Color.white);
			TweenColor.Begin(MentBtnNext, 0.4f, Color.white);
			TweenColor.Begin(NoncharMentBtnNext, 0.4f, Color.white);
			yield return new WaitForSeconds(0.4f);
		}
	}
	
	void MentSkipButton()
	{
		// The played flag is written before the scene load, so it is saved even when no
		// SceneManager instance exists and nothing loads.
		PlayerPrefs.SetString("DICTATION_BASIC_TUTORIAL_PLAYED", "Y");
		if(SceneManager.getInstance() != null) {
		    SceneManager.getInstance().LoadScene(Scene.SC_DT.Attribute(), true);
		}
	}
	
	void MentNextButton()
	{
		Mp3Play.transform.parent.gameObject.SetActive(true);
		MainMentBtnSkip.SetActive(true);
		MainMent.SetActive(true);
		
		MainPage.SetActive(false);
		
		// Starts, or restarts, the step sequence; whatever value the key held from an earlier run
		// is overwritten here.
		PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "MP3_PLAY_01_WAIT");
		UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
		localize.key = "TUTO_DIC_MSG_2";
		localize.Localize();
	}
	/// <summary>
	/// Each branch matches one stored key value, and a press in a stage not listed here does
	/// nothing. Several branches leave the key unchanged, so the next stage begins only when
	/// another component writes a new value.
	/// </summary>
	void MainMentNext()
	{
		if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="MP3_PLAY_01_WAIT")
		{
			NonCharMentBG.transform.parent.gameObject.SetActive(true);
			MainMent.SetActive(false);
			
			UILocalize localize = NonCharMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_3";
			localize.Localize();
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "MP3_PLAY_01_ON");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="MP3_PLAY_01_ON")
		{
			// The key stays MP3_PLAY_01_ON here; DictTuto_Mp3Play moves it to SE01_IN when its
			// countdown ends.
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			Mp3Play.SendMessage("PlayMp3");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE01_IN")
		{
			MainMent.SetActive(false);
			
			Mp3Play.transform.parent.gameObject.SetActive(false);
			
			Se01.SetActive(true);
			ArrayList arrList = new ArrayList();
			// When the stored language is Arabic, each localized text is passed through
			// ConvertToArabic before it is handed on.
			if(Language.Arabic.ToString().Equals( PlayerPrefs.GetString("Language")))
			{
				arrList.Add( ExtensionMethods.ConvertToArabic(Localization.Localize("TUTO_LNS_MSG_CONTENTS")));
				arrList.Add( ExtensionMethods.ConvertToArabic(Localization.Localize("TUTO_LNS_MSG_CONTENTS1")));
				arrList.Add( ExtensionMethods.ConvertToArabic(Localization.Localize("TUTO_LNS_MSG_CONTENTS2"))  );
			}
			else
			{
				arrList.Add( Localization.Localize("TUTO_LNS_MSG_CONTENTS"));
				arrList.Add( Localization.Localize("TUTO_LNS_MSG_CONTENTS1"));
				arrList.Add( Localization.Localize("TUTO_LNS_MSG_CONTENTS2")  );
			}
			
			// The three texts go to Se01 as one ArrayList, in the order they were added.
			Se01.SendMessage("InitData", arrList);
			NonCharMentBG.transform.parent.gameObject.SetActive(true);

			UILocalize localize = NonCharMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_5";
			localize.Localize();
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_START");
			
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE01_START")
		{
			MainMent.SetActive(false);
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
			
			// The key is not advanced here; this branch only hides both message panels and sends
			// Se01TutoStart.
			Se01.SendMessage("Se01TutoStart");
			
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE01_CORRECT")
		{
			MainMent.SetActive(true);
			
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_7";
			localize.Localize();
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_END_AND_MP3_PLAY");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE01_INCORRECT")
		{
			MainMent.SetActive(true);
			
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_6";
			localize.Localize();
			// Setting the key back to SE01_START means the next press sends Se01TutoStart again,
			// so the stage repeats until it ends correctly.
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE01_START");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE01_END_AND_MP3_PLAY")
		{
			MainMent.SetActive(false);
			Se01.SetActive(false);
			
			Mp3Play.transform.parent.gameObject.SetActive(true);
			
			// The key stays SE01_END_AND_MP3_PLAY, which is the value DictTuto_Mp3Play checks when
			// its countdown ends to set up Se02.
			Mp3Play.SendMessage("PlayMp3");
			
		}
		
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_START")
		{
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_INCORRECT")
		{
			MainMent.SetActive(true);

			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_11";
			localize.Localize();
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_REPLAY");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_REPLAY")
		{
			
			MainMent.SetActive(false);
			
			ArrayList arrList = new ArrayList();
			arrList.Add("I am a student.");
			arrList.Add("you are teacher girl boy where");
			// Sends the same two strings that DictTuto_Mp3Play gives Se02 on its first setup,
			// without changing the key.
			Se02.SendMessage("InitData", arrList);
			
			
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_END")
		{
			
			MainMent.SetActive(true);
			
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_9";
			localize.Localize();
			
			// Two steps in a row on the main panel: this press shows MSG_9, the next shows MSG_10,
			// and the press after that starts playback.
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_WAIT1");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_END_AND_WAIT1")
		{
			
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_10";
			localize.Localize();
			
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_WAIT");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE02_END_AND_WAIT")
		{
			
			MainMent.SetActive(false);
			Se02.SetActive(false);
			
			Mp3Play.transform.parent.gameObject.SetActive(true);
			
			Mp3Play.SendMessage("PlayMp3");
			
			// The key is written after PlayMp3 is sent, which still works because DictTuto_Mp3Play
			// reads it only after its 3 second loop has finished.
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE02_END_AND_MP3_PLAY");
			
		}
		
		
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE03_START")
		{
			NonCharMentBG.transform.parent.gameObject.SetActive(false);
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE03_INCORRECT")
		{
			MainMent.SetActive(true);

			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_13";
			localize.Localize();
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "SE03_REPLAY");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE03_REPLAY")
		{
			MainMent.SetActive(false);
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="SE03_END")
		{
			
			MainMent.SetActive(true);
			
			UILocalize localize = MainMentLabel.GetComponent<UILocalize>();
			localize.key = "TUTO_DIC_MSG_14";
			localize.Localize();
			
			PlayerPrefs.SetString("DICT_TUTO_NEXT_KEY", "END_TUTORIAL");
		}
		else if(PlayerPrefs.GetString("DICT_TUTO_NEXT_KEY")=="END_TUTORIAL")
		{
			// The last press leaves the scene the same way the skip button does, setting the
			// played flag first.
			MentSkipButton();
		}
		
	}

	void OnDestroy() {
		BattleSocketManager.ChangeChannelState(SessionStateType.Idle);
		// The as cast gives null when the stored entry is not an AudioSource, and the check below
		// then skips the Stop.
		AudioSource bgAudioSource = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
	        if (bgAudioSource != null){
				bgAudioSource.Stop();
				
			}
	}
}

/*
 * Drives the battle screen's tug-of-war bar and its two-digit countdown. Start tags the play mode,
 * hooks the slider's change event and places the bar. The countdown and bar-value methods are
 * private, so outside code reaches them only through Unity messaging by name; they update shared
 * static settings and the slider. A round ends when the countdown passes zero or when the slider
 * reaches either end, and both paths send the same finish message, chosen by the battle service
 * type. The event hook made in Start is removed in OnDestroy.
 */
using UnityEngine;
using System;

public class BattleBalanceBar : MonoBehaviour {
	
	/// <summary>
	/// Number of points that moves the bar from the centre to one end. Init turns it into a
	/// per-point step, so it must be set before Start runs to take effect.
	/// </summary>
	public static int balanceBarScale = 20;
	/// <summary>
	/// Sign selects which side gains: positive pushes the bar up from 0.5, negative mirrors it
	/// down, and zero leaves the slider untouched.
	/// </summary>
	public static int balanceBarDirection = 0;
	/// <summary>
	/// Seconds left in the countdown, shared statically; StartCountdown resets it to 70.
	/// </summary>
	public static int balanceBarTimeout = 0;
	
	public Camera orthCamera;
	public GameObject MyPhoto, RivalPhoto;
	
	public UISprite timeLabel1, timeLabel2;
	public UISlider balanceBar;
	
	//local member
	private float balanceBarStepValue;
	
	//EventListeners
	void Start () {
		PlayerPrefs.SetString("PLAY_MODE", "Battle");
		
		EventRegister();		
		
		Init();
	}
	
	private void Init() {
		// Half the bar per full scale: with scale 20 each point is 0.025, so a ratio of 20 reaches
		// 0.5 + 0.5 = 1.
		balanceBarStepValue = 0.5f / balanceBarScale;
		Vector3 objPosition = gameObject.transform.localPosition;
		// Places the bar at the left edge in scaled units: a 960-pixel screen with orthographic
		// size 1 gives x = -480 - 2 = -482.
		gameObject.transform.localPosition = new Vector3((-(Screen.width) * (orthCamera.orthographicSize) / 2) - 2, objPosition.y, objPosition.z);
		
		if (MyPhoto != null) {
			MyPhoto.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_MyInfo);
		}
		
		if (RivalPhoto != null) {
			RivalPhoto.SendMessage("LoadTextureFromFileOrWWW", ValueManagerBattle.Battle_RivalInfo);
		}
	}
	
	private void StartCountdown() {
		// Guard keeps a second call from restarting the timer or stacking another repeat.
		if (IsInvoking("SettingCountdownTimeLabel") == true) {
			return;
		}
		BattleBalanceBar.balanceBarTimeout = 70;
			
		// First tick comes after one second, so the label first shows 69.
		InvokeRepeating("SettingCountdownTimeLabel", 1.0f, 1.0f);
	}
	
	private void StopCountdown() {
		if (IsInvoking("SettingCountdownTimeLabel") == true) {
			CancelInvoke("SettingCountdownTimeLabel");
		}
	}
	
	private void SettingCountdownTimeLabel() {
		balanceBarTimeout--;
		// Reaching -1 means the 0 display has had its full second. The timer stops and the active
		// game type is told to finish the round; any other service type gets no message.
		if (balanceBarTimeout < 0) {
			CancelInvoke("SettingCountdownTimeLabel");
			if(ValueManagerBattle.Battle_Service_Type.Equals("WR2")) { //for Grammar
				GameObject SentenceMaking = GameObject.Find("SentenceMaking");
				if(SentenceMaking != null) {
					SentenceMaking.SendMessage("FinishOneRound");	
				}
				
			} else if(ValueManagerBattle.Battle_Service_Type.Equals("VO")) {  //for Vocabulary
				GameObject VocaBattleRoot = GameObject.Find("VocaBattleRoot");
				if(VocaBattleRoot != null) {
					VocaBattleRoot.SendMessage("FinishRound");	
				}
			}
			
			return;
		}
		
		// Splits the count into tens and ones sprites: 69 shows 6 and 9, while 5 shows 0 and 5.
		string tempString = balanceBarTimeout.ToString();
		if(tempString.Length > 1 ) {			
			timeLabel1.spriteName="img_score_num"+tempString.Substring(0,1);
			timeLabel2.spriteName="img_score_num"+tempString.Substring(1,1);
		} else {
			timeLabel1.spriteName = "img_score_num" + 0;
			timeLabel2.spriteName="img_score_num"+tempString.Substring(0,1);	
		}
	}
	
	private void BalanceBarValue( int pointRatio = 0 ) {
		
		if(BattleBalanceBar.balanceBarDirection > 0) { //In the case of Player Win.
			// Example with step 0.025: a ratio of 8 gives 0.7 for the player, and the reversed
			// branch gives 0.3.
			balanceBar.sliderValue = ( pointRatio * balanceBarStepValue ) + 0.5f;
		} else if(BattleBalanceBar.balanceBarDirection < 0) { //Reverse
			balanceBar.sliderValue = 1 - ( ( pointRatio * balanceBarStepValue ) + 0.5f);
		}
	}
	
	private void OnValueChanged(float val) {
		// Either end of the slider ends the round early: the countdown is cancelled and the same
		// finish message as a timeout goes to the current game type.
		if(val >= 1.0f || val <= 0.0f) {
			CancelInvoke("SettingCountdownTimeLabel");
			if(ValueManagerBattle.Battle_Service_Type.Equals("WR2")) { //for Grammar
				GameObject SentenceMaking = GameObject.Find("SentenceMaking");
				if(SentenceMaking != null) {
					SentenceMaking.SendMessage("FinishOneRound");	
				}
				
			} else if (ValueManagerBattle.Battle_Service_Type.Equals("VO")) { 	//for Vocabulary
				GameObject VocaBattleRoot = GameObject.Find("VocaBattleRoot");	
				if(VocaBattleRoot != null) {
					VocaBattleRoot.SendMessage("FinishRound");	
				}
			}
		}
	}
	
	//EventRegister
	private void EventRegister() {
		// NGUI slider delegate; OnDestroy removes it so the slider keeps no handler of a destroyed
		// object.
		balanceBar.onValueChange += OnValueChanged;
	}
	
	private void EventUnRegister() {
		balanceBar.onValueChange -= OnValueChanged;
	}
	
	private void OnDestroy() {
		EventUnRegister();
	}
}

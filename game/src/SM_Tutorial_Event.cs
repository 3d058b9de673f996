/*
 * Steps a tutorial forward on taps. Each OnClick compares targetName with a step key, swaps which
 * Tutorials panel is active and stores the next key. At swipe, pinch and tap steps it hides the
 * Next button and enables a gesture recognizer on DiceController instead. Blink, CheckZoom,
 * SetEventTarget and SetErrorMessage then show a panel and the button again once the player's
 * action is seen. Start must run first, since it finds Camera3D, SentenceManager and
 * DiceController by name and records the camera height and the button position.
 */
using UnityEngine;
using System.Collections;

public class SM_Tutorial_Event : MonoBehaviour {
	
	/// <summary>
	/// The code indexes these panels up to 9, so ten entries are needed.
	/// </summary>
	public GameObject[]	Tutorials;	// 説明画面.
	
	/// <summary>
	/// Only dices[1] is read, by Blink.
	/// </summary>
	public GameObject[]	dices;		// ダイス.
	
	// for gray layer.
	public GameObject	grayLayer;
	
	// Attached Obj.
	private GameObject	sentenceManager;
	private GameObject	controller;
	private GameObject	camera;
	
	// カメラの高さ.
	private float		cameraOrgHeight;
	
	// ボタンを追加.
	public GameObject	btnSkip;
	public GameObject	btnNext;
	/// <summary>
	/// Set at the end of Start so ShowButtons can put the Next button back at its original x after
	/// HideButtons moves it away.
	/// </summary>
	private Vector3 _vPosNext;
	
	/// <summary>
	/// The current step key. "Tutorial_Skip" turns the tap into a scene change and also stops the
	/// blinking effect in Start.
	/// </summary>
	public string		targetName;
	
	// ダイスの点滅フラグ.
	private bool		flag = false;
	
	// Use this for initialization
	private void Start () {
		// Camera	.
		camera = GameObject.Find ("Camera3D");
		// CheckZoom treats any camera y below this as a finished zoom.
		cameraOrgHeight = camera.transform.localPosition.y;
		
		sentenceManager = GameObject.Find ("SentenceManager");
		
		if (sentenceManager != null) {
			// Controllerを全部停止.
			sentenceManager.SendMessage ("DisableAllControllers");
		}
		
		controller = GameObject.Find ("DiceController");
		
		// ボタンの点滅.
		if (!"Tutorial_Skip".Equals (targetName)) {
			// Runs forever at 0.4 s per color, a 0.8 s magenta-white cycle.
			StartCoroutine ("EffectButton");
		}
		
		_vPosNext = btnNext.transform.localPosition;
	}
	
	// for Effect.
	private IEnumerator EffectButton()
	{
		while (true) {
			// 色を変える.
			TweenColor.Begin (gameObject, 0.4f, Color.magenta);
			
			// 0.4秒の間待つ.
			yield return new WaitForSeconds (0.4f);
			
			// 色を変える.
			TweenColor.Begin (gameObject, 0.4f, Color.white);
			
			// 0.4秒の間待つ.
			yield return new WaitForSeconds (0.4f);
		}
	}
	
	// Tap.
	private void OnClick () {
		// チュートリアルのスキップ.
		if ("Tutorial_Skip".Equals (targetName)) {
			// シーン遷移.
			if(SceneManager.getInstance() != null) {
				// If no SceneManager instance exists, tapping skip does nothing.
				SceneManager.getInstance().LoadScene(Scene.SC_SM_EXP.Attribute(), true);
			}
		}
		// 説明１.
		else if ("Tutorial_Next_1".Equals (targetName)) {
			// The key is advanced before the panels swap so the next tap takes the next branch.
			// The chain runs 1 to 3, then Blink sets 7 or OnClick goes 4 to 6, where CheckZoom
			// sets 7, then 7 to 8.
			gameObject.GetComponent<SM_Tutorial_Event> ().targetName = "Tutorial_Next_2";
			
			// グレイレイヤー隠す.
			grayLayer.SetActive (false);
			
			// SM.0.説明１を非表示 / 説明２を表示.
			Tutorials [0].SetActive (false);
			Tutorials [1].SetActive (true);
		}
		// 説明２.
		else if ("Tutorial_Next_2".Equals (targetName)) {
			gameObject.GetComponent<SM_Tutorial_Event> ().targetName = "Tutorial_Next_3";
			
			// SM.0.説明２を非表示 / 説明３を表示.
			Tutorials [1].SetActive (false);
			Tutorials [2].SetActive (true);
		}
		// 説明３.
		else if ("Tutorial_Next_3".Equals (targetName)) {
			// SwipeRecognizer Enabled.
			controller.GetComponent<SwipeRecognizer>().enabled = true;
			
			// SM.0.説明３を非表示.
			Tutorials [2].SetActive (false);
			
			// ボタンを隠す.
			HideButtons();
			
			// call Blink.
			InvokeRepeating ("Blink", 0.0f, 0.8f);
		}
		// 説明４.
		else if ("Tutorial_Next_4".Equals (targetName)) {
			gameObject.GetComponent<SM_Tutorial_Event> ().targetName = "Tutorial_Next_5";
			
			// SM.0.説明４を非表示 / 説明５を表示.
			Tutorials [3].SetActive (false);
			Tutorials [4].SetActive (true);
		}
		// 説明５.
		else if ("Tutorial_Next_5".Equals (targetName)) {
			gameObject.GetComponent<SM_Tutorial_Event> ().targetName = "Tutorial_Next_6";
			
			// SM.0.説明５を非表示 / 説明６を表示.
			Tutorials [4].SetActive (false);
			Tutorials [5].SetActive (true);
		}
		// 説明６.
		else if ("Tutorial_Next_6".Equals (targetName)) {
			// An empty key matches no branch, so taps are ignored until CheckZoom sets step seven.
			gameObject.GetComponent<SM_Tutorial_Event> ().targetName = "";
			
			// SM.0.説明６を非表示.
			Tutorials [5].SetActive (false);
			
			// ボタンを隠す.
			HideButtons();

			// Pinched Enable.
			controller.GetComponent<PinchRecognizer>().enabled = true;
			sentenceManager.SendMessage ("Tutorial");
			// Polls every 0.3 s, and CheckZoom cancels itself once it fires.
			InvokeRepeating ("CheckZoom", 0.0f, 0.3f);
		}
		// 説明７.
		else if ("Tutorial_Next_7".Equals (targetName)) {
			gameObject.GetComponent<SM_Tutorial_Event> ().targetName = "Tutorial_Next_8";
			
			// SM.0.説明７を非表示 / 説明８を表示.
			Tutorials [6].SetActive (false);
			Tutorials [7].SetActive (true);
			// Also hides panel nine, which SetErrorMessage shows when it returns here.
			Tutorials [8].SetActive (false);
		}
		// 説明８.
		else if ("Tutorial_Next_8".Equals (targetName)) {
			// SM.0.説明８を非表示.
			Tutorials [7].SetActive (false);
			Tutorials [8].SetActive (false);
			
			// ボタンを隠す.
			HideButtons();
			
			// Taprecognizer Enabled.
			TapRecognizer[] v_tprzr = controller.GetComponents<TapRecognizer>();
			// Enables every TapRecognizer on the controller, not just the first.
			foreach(TapRecognizer tr in v_tprzr) {
				tr.enabled = true;
			}
		}
	}
	
	// 次の説明を設定.
	private IEnumerator SetEventTarget (string targetName) {
		// 効果音.
		SoundManager.PlaySound (Sound.TUT_WR);
		
		// ちょっと待つ.
		yield return new WaitForSeconds (1.2f);
		
		// targetNameを設定.
		gameObject.GetComponent<SM_Tutorial_Event>().targetName = targetName;
		
		// 説明９を非表示 / 説明１０を表示.
		Tutorials[8].SetActive (false);
		// Shows panel ten 1.2 s after the sound, then brings back the Next button.
		Tutorials[9].SetActive (true);
		
		// ボタンを表示する.
		ShowButtons();
	}
	
	// Error message.
	private void SetErrorMessage () {
		// ボタンを表示する.
		ShowButtons();
		
		// Taprecognizer False.
		TapRecognizer[] v_tprzr = controller.GetComponents<TapRecognizer>();
		// Taps are disabled and the key goes back to eight, so the next Next tap re-enables them.
		foreach(TapRecognizer tr in v_tprzr) {
			tr.enabled = false;
		}
		
		// 説明８に戻す.
		gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_8";
		
		// 説明９を表示.
		Tutorials [8].SetActive (true);
	}
	
	// ボタンを隠す.
	private void HideButtons () {
		// Moves the button to x 10000 and z 1000 instead of deactivating it, keeping y.
		btnNext.transform.localPosition = new Vector3(
			10000f,
			btnNext.transform.localPosition.y,
			1000f
		);
	}
	
	// ボタンを表示.
	private void ShowButtons () {
		// Restores the saved x but puts z at -2 rather than the saved z.
		btnNext.transform.localPosition = new Vector3(
			_vPosNext.x,
			btnNext.transform.localPosition.y,
			-2f
		);
	}
	
	// Blink.
	private void Blink () {
		// Called every 0.8 s, so until the face reads "love" one red-and-original cycle takes 1.6
		// s.
		string diceValue = dices [1].GetComponent<Dice> ().DiceTopFaceLabel ();
		
		// loveでなければダイスを点滅.
		if (!"love".Equals(diceValue)) {
			flag = !flag;
			if (flag) {
				dices[1].SendMessage ("SetDiceColor", Color.red);
			} else {
				dices[1].SendMessage ("SetDiceOriginalColor");
			}
		} else {
			// ダイスを元の色に.
			dices[1].SendMessage ("SetDiceOriginalColor");
			
			// Stop Blink.
			CancelInvoke ("Blink");
			
			// 説明７を表示.
			gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_7";
			// Shows step seven, and re-enables pinch and notifies SentenceManager as the step-six
			// branch does.
			Tutorials [6].SetActive (true);
			controller.GetComponent<PinchRecognizer>().enabled = true;
			sentenceManager.SendMessage ("Tutorial");
			
			// ボタンを表示.
			ShowButtons();
		}
	}
	
	// check Zoom.
	private void CheckZoom () {
		// For example, a camera that starts at 10 and is now at 9.5 counts as zoomed.
		if (cameraOrgHeight > camera.transform.localPosition.y) {
			// Stop Repeat.
			CancelInvoke ("CheckZoom");
			
			// 説明７を表示.
			gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_7";
			Tutorials [6].SetActive (true);
			
			// ボタンを表示.
			ShowButtons();
		}
	}
}

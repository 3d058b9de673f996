/*
 * Runs a listening tutorial as a chain of step panels. Start lays out the backgrounds and gauge
 * from the camera size and screen width, shows step 0, starts the background music and posts the
 * tutorial flags to the server. Each call to OnStepController with a name such as "Step3" takes
 * its digits as the index, hides that step, usually shows the next one, and runs the handler for
 * the step that follows. Later steps ask for a typed word and then a multiple choice word. While
 * the player answers, a coroutine replays the clip until _isLoopState is cleared, and a success or
 * failure opens the next step or the StepIncorrect panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using com.timecontents.tp.client;

public class ListeningTutoManager : MonoBehaviour {
	public Camera OrthoCamera;

	public GameObject SkipButton;

	public GameObject Bg00;
	public GameObject Bg01;
	public GameObject Stars;

	public GameObject TimeGauge;
	public UISprite SpeedIcon;
	public GameObject Mp3PlayIcon;

	public GameObject CustomKeyboard;
	public GameObject ThreeTwoOneCount;
	public GameObject CalbezoExplain;
	
	public GameObject Calbezo_MaxWidth;

	public GameObject MultiChoiceParent;
	public GameObject StepIncorrect;

	public GameObject WordParent;
	public GameObject LinkingWord;
	public GameObject SimilarWord;

	/// <summary>
	/// Ordered step panels: the digits of a step name index into this array, and a name whose index
	/// + 1 reaches its length ends the tutorial by loading the listening scene.
	/// </summary>
	public GameObject[] Steps;

	private AudioSource _mp3File;
	
	/// <summary>
	/// Index of the step last reported to OnStepController; OnStep6, OnSubmitButton and
	/// OnSimilarButtonReceive open Steps[_currentIndex + 1] from it.
	/// </summary>
	private int _currentIndex = 0;

	/// <summary>
	/// Pause in seconds between the beats of the speed demonstration in OnStep4PlayMp3.
	/// </summary>
	private float _mp3WaitTime = 1.4f;

	/// <summary>
	/// Gates Update's physical keyboard handling; OnStep8 and SetPcModeKeyboardActiveSetting set
	/// it, and every submit clears it.
	/// </summary>
	private bool _isKeyboardInputMode = false;

	//Step8의 Loop State
	private bool _isLoopState = false;

	void Start() {
		// Skip button x is half of orthographicSize * Screen.width less 100; it stays hidden until
		// OnStepController moves past a step.
		SkipButton.transform.localPosition = new Vector3(OrthoCamera.orthographicSize * Screen.width / 2 - 100, 230, -15);
		SkipButton.SetActive(false);

		BattleSocketManager.ChangeChannelState(SessionStateType.STUDY_TUTORIAL);

		// These are static events, so OnDestroy must remove the handlers or the events would keep
		// referencing this destroyed component.
		CustomKeyboardManager.OnWordReceiver += OnWordReceiver;
		CustomKeyboardManager.OnSubmitPress += OnSubmitButton;
		CustomKeyboardManager.OnBackSpacePress += OnBackSpaceButton;
		
		// bgScale is the layout width reused below; e.g. orthographicSize 0.5 and width 1280 give
		// 640, putting the background parent at x = -220 and making both bars 520 wide.
		float bgScale = Screen.width * OrthoCamera.orthographicSize;

		Bg00.transform.parent.transform.localPosition = new Vector3(-bgScale / 2 + 100, 360, 0);
		Bg00.transform.localScale = new Vector3(bgScale - 120, Bg00.transform.localScale.y, Bg00.transform.localScale.z);
		Bg01.transform.localScale = new Vector3(bgScale - 120, Bg01.transform.localScale.y, Bg01.transform.localScale.z);
		
		Stars.transform.localPosition = new Vector3(Bg00.transform.localScale.x - 25, -11, 0);

		// Width is (Bg01 width - 100) / 0.7; with Bg01 at 520 that gives 600.
		Calbezo_MaxWidth.transform.localScale = new Vector3((Bg01.transform.localScale.x - 100) / 0.7f, Bg01.transform.localScale.y, Bg01.transform.localScale.z);

		TimeGauge.transform.localPosition = new Vector3(-bgScale / 2, 0, -10);

		Mp3PlayIcon.SetActive(false);

		WordParent.SetActive(false);

		MultiChoiceParent.SetActive(false);

		Steps[_currentIndex].SetActive(true);

		SoundManager.PlayBGSound(Sound.BGM_STU_DT, true);
		
		// Both tutorial flags are sent as Y as soon as the tutorial opens, and loadScene is false
		// so the current scene stays.
		Hashtable result = new Hashtable();
		result.Add("tutorial_li_basic_yn", "Y");
		result.Add("tutorial_li_expert_yn", "Y");

		StartCoroutine(SavePlayingLog(result, false));
	}

	/// <summary>
	/// Sends ht_input as request tp1053 through WWWRetry, waits on WWWFactory.isResult, then reads
	/// the result from retry.WWW instead of the first request object. A non-empty error is thrown
	/// inside the coroutine, which ends it before any scene load.
	/// </summary>
	IEnumerator SavePlayingLog(Hashtable ht_input,bool loadScene=false)
	{
		
		WWW www = WWWFactory.create ("tp1053", ht_input);
		WWWRetry retry = new WWWRetry (www, "tp1053",ht_input);
		
		yield return StartCoroutine(WWWFactory.isResult(retry));
		
		www = retry.WWW;

		if (!string.IsNullOrEmpty (www.error)) {
			throw new Exception(www.error);
		}
		
		if(loadScene)
			SceneManager.getInstance().LoadScene(Scene.SC_STU_MAN.Attribute());
	}

	/// <summary>
	/// Removes the handlers added in Start and stops the stored study music; the as cast yields
	/// null when the stored entry is not an AudioSource, and then nothing is stopped.
	/// </summary>
	void OnDestroy() {
		CustomKeyboardManager.OnWordReceiver -= OnWordReceiver;
		CustomKeyboardManager.OnSubmitPress -= OnSubmitButton;
		CustomKeyboardManager.OnBackSpacePress -= OnBackSpaceButton;
		
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;
		if(bgm != null)
			bgm.Stop();
	}

	/// <summary>
	/// Physical keyboard path for the typed answer, run only in a frame with typed text while input
	/// mode is on. Enter submits, Backspace drops the last character, and any other input is
	/// appended while the label has at most 12 characters. One frame's whole inputString is
	/// appended at once, so the text can pass 12.
	/// </summary>
	void Update() {
		if(!string.IsNullOrEmpty(Input.inputString) && _isKeyboardInputMode) {
			if(Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) {
				OnSubmitButton(this, null);
			} else if(Input.GetKey(KeyCode.Backspace)) {
				if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0) {
					if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
						LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length - 1);
				}
			} else {
				if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length <= 12)
					LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + Input.inputString;
			}
		}
	}

	/// <summary>
	/// currentStep을 받아 Node 컨트롤러 합니다.
	/// </summary>
	public void OnStepController(string currentStep) {
		// StepInCorrect is the retry key: it hides the panel and restarts the clip loop without
		// changing _currentIndex, so the step being answered stays current.
		if("StepInCorrect".Equals(currentStep)) {
			StepIncorrect.SetActive(false);
			
			_isLoopState = true;
			StartCoroutine(OnStep8Mp3LoopPlay());
			return;
		}

		//마지막 Step String만 가져오기(ID)
		_currentIndex = Convert.ToInt32(Regex.Replace(currentStep, "[^0-9 _]", string.Empty).ToString());

		// Digits are kept from the name, so "Step3" gives 3; if Steps has 10 entries, "Step9"
		// gives 10 <= 10 and loads the listening scene instead of showing another step.
		if(Steps.Length <= _currentIndex + 1) {
			if(SceneManager.getInstance() != null)
				SceneManager.getInstance().LoadScene(Scene.SC_LISTENING.Attribute(), false);
		} else {
			Steps[_currentIndex].SetActive(false);
		
			// Indexes 4 and 7 open nothing here: step 5 is opened by OnStep6 after the audio demo,
			// and step 8 by a correct typed answer in OnSubmitButton. Index 9 only restarts the
			// clip loop.
			if(_currentIndex == 4 || _currentIndex == 7) {
			} else if(_currentIndex == 9) {
				_isLoopState = true;
				StartCoroutine(OnStep8Mp3LoopPlay());
			} else {
				SkipButton.SetActive(true);
				
				Steps[_currentIndex + 1].SetActive(true);
			}
		
			// The handler run belongs to the following step: "Step0" runs OnStep1, and so on up to
			// "Step8" running OnStep9; any other name runs none.
			if("Step0".Equals(currentStep)) {
				OnStep1();
			} else if("Step1".Equals(currentStep)) {
				OnStep2();
			} else if("Step2".Equals(currentStep)) {
				OnStep3();
			} else if("Step3".Equals(currentStep)) {
				OnStep4();
			} else if("Step4".Equals(currentStep)) {
				OnStep5();
			} else if("Step5".Equals(currentStep)) {
				OnStep6();
			} else if("Step6".Equals(currentStep)) {
				OnStep7();
			} else if("Step7".Equals(currentStep)) {
				OnStep8();
			} else if("Step8".Equals(currentStep)) {
				OnStep9();
			}
		}
	}

	private void OnStep1() {
		Mp3PlayIcon.SetActive(true);
		
		WordParent.SetActive(true);
	}

	private void OnStep2() {
		// Started by name so that OnStep3 can stop it by the same name.
		StartCoroutine("OnStep2Animation");
	}

	/// <summary>
	/// Blinks the five stars and the time gauge between clear and white, 0.9 s each way.
	/// </summary>
	IEnumerator OnStep2Animation() {
		GameObject timegauage = TimeGauge.transform.FindChild("TimeGauageObj").transform.FindChild("TimeGauage").gameObject;
		GameObject star1 = Stars.transform.FindChild("STAR1").gameObject;
		GameObject star2 = Stars.transform.FindChild("STAR2").gameObject;
		GameObject star3 = Stars.transform.FindChild("STAR3").gameObject;
		GameObject star4 = Stars.transform.FindChild("STAR4").gameObject;
		GameObject star5 = Stars.transform.FindChild("STAR5").gameObject;

		// Endless loop; only OnStep3 ends it.
		while(true) {
			TweenColor.Begin (star1, 0.9f, Color.clear);
			TweenColor.Begin (star2, 0.9f, Color.clear);
			TweenColor.Begin (star3, 0.9f, Color.clear);
			TweenColor.Begin (star4, 0.9f, Color.clear);
			TweenColor.Begin (star5, 0.9f, Color.clear);
			
			TweenColor.Begin (timegauage, 0.9f, Color.clear);

			yield return new WaitForSeconds(0.9f);	
			
			TweenColor.Begin (star1, 0.9f, Color.white);
			TweenColor.Begin (star2, 0.9f, Color.white);
			TweenColor.Begin (star3, 0.9f, Color.white);
			TweenColor.Begin (star4, 0.9f, Color.white);
			TweenColor.Begin (star5, 0.9f, Color.white);

			TweenColor.Begin (timegauage, 0.9f, Color.white);

			yield return new WaitForSeconds(0.9f);
		}
	}

	private void OnStep3() {
		StopCoroutine("OnStep2Animation");
		// This ends every coroutine this component started, not only the blink loop.
		StopAllCoroutines();

		GameObject timegauage = TimeGauge.transform.FindChild("TimeGauageObj").transform.FindChild("TimeGauage").gameObject;
		GameObject star1 = Stars.transform.FindChild("STAR1").gameObject;
		GameObject star2 = Stars.transform.FindChild("STAR2").gameObject;
		GameObject star3 = Stars.transform.FindChild("STAR3").gameObject;
		GameObject star4 = Stars.transform.FindChild("STAR4").gameObject;
		GameObject star5 = Stars.transform.FindChild("STAR5").gameObject;

		// Fading to white over 0.4 s leaves the icons fully visible, whatever blink phase they
		// stopped in.
		TweenColor.Begin (star1, 0.4f, Color.white);
		TweenColor.Begin (star2, 0.4f, Color.white);
		TweenColor.Begin (star3, 0.4f, Color.white);
		TweenColor.Begin (star4, 0.4f, Color.white);
		TweenColor.Begin (star5, 0.4f, Color.white);
		
		TweenColor.Begin (timegauage, 0.4f, Color.white);
	}

	private void OnStep4() {
	}

	/// <summary>
	/// Turns the music volume toward 0 through SoundManager, then runs the speed demo, which calls
	/// OnStep6 itself when it finishes.
	/// </summary>
	private void OnStep5() {
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;

		if(bgm != null)
			SoundManager.TweenVolumeTo(bgm, 0, 0.6f);

		StartCoroutine(OnStep4PlayMp3());
	}

	/// <summary>
	/// Plays the tutorial clip three times, with TweenPitchTo values 2, 1.5 and 1.2. It sets the
	/// speed sprite to velocity_img07, 05 and 03 in turn and pulses the play icon on each beat.
	/// Counting one 1 s wait and six waits of _mp3WaitTime at 1.4 s, it calls OnStep6 about 9.4 s
	/// after it starts.
	/// </summary>
	private IEnumerator OnStep4PlayMp3() {
		iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));
		
		yield return new WaitForSeconds(1);
		
		_mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
		SoundManager.TweenPitchTo(_mp3File, 2f, 0);

		SpeedIcon.spriteName = "velocity_img07";
		iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));

		yield return new WaitForSeconds(_mp3WaitTime);
		iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));
		SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);
		
		SpeedIcon.spriteName = "velocity_img05";
		yield return new WaitForSeconds(_mp3WaitTime);
		
		_mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
		SoundManager.TweenPitchTo(_mp3File, 1.5f, 0f);
		iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));

		yield return new WaitForSeconds(_mp3WaitTime);
		iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));
		SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);

		SpeedIcon.spriteName = "velocity_img03";
		yield return new WaitForSeconds(_mp3WaitTime);
		
		_mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
		SoundManager.TweenPitchTo(_mp3File, 1.2f, 0);
		iTween.PunchScale(Mp3PlayIcon, iTween.Hash("x", 0.06f, "y", 0.06f, "time", 0.9f));
		
		yield return new WaitForSeconds(_mp3WaitTime);
		SoundManager.PlaySound(Sound.EFF_STU_DT_EFF_01);

		yield return new WaitForSeconds(_mp3WaitTime);

		OnStep6();
	}

	/// <summary>
	/// Reached from the demo coroutine instead of a button, so it opens the next step itself,
	/// resets the speed sprite, raises the music toward 0.3, and starts the linking word's blank
	/// animation with its number hidden.
	/// </summary>
	private void OnStep6() {
		Steps[_currentIndex + 1].SetActive(true);
		
		SpeedIcon.spriteName = "velocity_img05";

		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;

		if(bgm != null)
			SoundManager.TweenVolumeTo(bgm, 0.3f, 0.6f);

		LinkingWord.GetComponent<ListeningBlankLabelManager>().LabelNumber.SetActive(false);
		LinkingWord.GetComponent<ListeningBlankLabelManager>().OnBlankAnimation();
	}

	private void OnStep7() {
		Mp3PlayIcon.SetActive(false);

		LinkingWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LINKING);
		// Pre-fills the blank with a partial phrase; the player types the rest, and OnSubmitButton
		// compares the whole label text with CorrectWord.
		LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = "Think abou";
	}

	/// <summary>
	/// Turns on typed input, lowers the music to 0 and starts the repeating clip that plays until
	/// an answer is submitted.
	/// </summary>
	private void OnStep8() {
		_isKeyboardInputMode = true;
		
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;

		if(bgm != null)
			SoundManager.TweenVolumeTo(bgm, 0, 0.6f);

		_isLoopState = true;
		StartCoroutine(OnStep8Mp3LoopPlay());
	}

	/// <summary>
	/// Waits 1 s, then replays the clip every 1.6 s while _isLoopState holds. Clearing the flag
	/// ends the loop at its next check, but the clip already playing is not stopped here.
	/// </summary>
	private IEnumerator OnStep8Mp3LoopPlay() {
		yield return new WaitForSeconds(1);
		
		while(_isLoopState) {
			_mp3File = SoundManager.PlaySound(Sound.TUT_LISTENING);
			SoundManager.TweenPitchTo(_mp3File, 1.5f, 0);
			
			yield return new WaitForSeconds(1.6f);
		}
	}
	
	/// <summary>
	/// Lets other code switch physical keyboard input on or off; Update reads the flag every frame.
	/// </summary>
	public void SetPcModeKeyboardActiveSetting(bool isState) {
		_isKeyboardInputMode = isState;
	}

	/// <summary>
	/// For the on-screen keyboard the sender is the key text itself; it is appended while the label
	/// holds at most 12 characters.
	/// </summary>
	private void OnWordReceiver(object sender, EventArgs e) {
		if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length <= 12)
			LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text + sender.ToString();
	}

	/// <summary>
	/// Removes the last character; an empty label is left as it is.
	/// </summary>
	private void OnBackSpaceButton(object sender, EventArgs e) {
		if(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length > 0)
			LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Remove(LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text.Length - 1);
	}

	/// <summary>
	/// Compares the label with CorrectWord after lowering both. Either result stops typed input and
	/// the clip loop. A match shows the correct word, the O animation and the next step, and
	/// restores the music. A miss shows the StepIncorrect panel, whose StepInCorrect key restarts
	/// the loop through OnStepController.
	/// </summary>
	private void OnSubmitButton(object sender, EventArgs e) {
		string correctWord = LinkingWord.GetComponent<ListeningBlankLabelManager>().CorrectWord;
		string inputWord = LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text;

		_isKeyboardInputMode = false;

		if(correctWord.ToLower().Equals(inputWord.ToLower())) {
			SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			
			// Replaces the typed text with CorrectWord, so its stored casing is what is shown.
			LinkingWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = LinkingWord.GetComponent<ListeningBlankLabelManager>().CorrectWord;

			LinkingWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(true);
			LinkingWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);

			Steps[_currentIndex + 1].SetActive(true);
			
			_isLoopState = false;

			AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;

			if(bgm != null)
				SoundManager.TweenVolumeTo(bgm, 0.3f, 0.6f);
		} else {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			LinkingWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(false);
			StepIncorrect.SetActive(true);
			
			_isLoopState = false;
		}
	}

	/// <summary>
	/// Switches from typing to choosing: lowers the music, sets up the similar-word blank with its
	/// number hidden, hides the custom keyboard and shows the choice buttons.
	/// </summary>
	private void OnStep9() {
		AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;

		if(bgm != null)
			SoundManager.TweenVolumeTo(bgm, 0, 0.6f);
		
		SimilarWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.SIMILAR);
		SimilarWord.GetComponent<ListeningBlankLabelManager>().OnBlankAnimation();
		SimilarWord.GetComponent<ListeningBlankLabelManager>().LabelNumber.SetActive(false);

		CustomKeyboard.SetActive(false);
		
		MultiChoiceParent.SetActive(true);
	}

	/// <summary>
	/// btn is the parent of the clicked button; its Button/Label text is compared with
	/// SimilarWord's CorrectWord after lowering both. A right choice hides that button, opens the
	/// next step and restores the music. A wrong one shows the StepIncorrect panel.
	/// </summary>
	public void OnSimilarButtonReceive(GameObject btn) {
		string imputWord = btn.transform.FindChild("Button").transform.FindChild("Label").GetComponent<UILabel>().text.ToLower();
		string correctWord = SimilarWord.GetComponent<ListeningBlankLabelManager>().CorrectWord.ToLower();
		
		if(correctWord.ToLower().Equals(imputWord.ToLower())) {
			SoundManager.PlaySound(Sound.EFF_STU_DT_COR);
			
			SimilarWord.GetComponent<ListeningBlankLabelManager>().Label.GetComponent<UILabel>().text = SimilarWord.GetComponent<ListeningBlankLabelManager>().CorrectWord;

			SimilarWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(true);
			SimilarWord.GetComponent<ListeningBlankLabelManager>().OnWordState(ListeningBlankType.LABEL);

			Steps[_currentIndex + 1].SetActive(true);
			btn.SetActive(false);
			
			_isLoopState = false;

			AudioSource bgm = SoundManager.StoredAudioSource[Sound.BGM_STU_DT.Name()] as AudioSource;

			if(bgm != null)
				SoundManager.TweenVolumeTo(bgm, 0.3f, 0.6f);
		} else {
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			SimilarWord.GetComponent<ListeningBlankLabelManager>().OnOXAnimation(false);
			StepIncorrect.SetActive(true);

			_isLoopState = false;

			// Sets the shared incorrect panel's next button to report Next, so pressing it no
			// longer sends whatever key it held before.
			StepIncorrect.transform.FindChild("Ment").transform.FindChild("Next").transform.FindChild("Btn_Next").GetComponent<ListeningTutoButtonEvent>().KeyName = "Next";
		}
	}
}

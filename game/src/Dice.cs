/*
 * Lets a word die be thrown, spun by swipes and tapped to answer with the word on its top face.
 * DiceController sets the static torqueFrames and then sends a Rotate message. RotateDice stores a
 * torque, and FixedUpdate applies it once per physics step until the shared counter runs out. A
 * tap picks the UILabel child now above 0.9 × diceSize and checks it in CheckAnswer or
 * CheckAnswerTutorial. A correct answer hides the die, shows a particle and destroys it; a wrong
 * one flashes a color for one second and then restores originalColor.
 */
using UnityEngine;
using System.Collections;
using System;

public class Dice : MonoBehaviour {
	public GameObject diceRenderLayer;
	public GameObject particle;
	public GameObject OtherParticle;
	/// <summary>
	/// Shared by every Dice: DiceController writes it from the swipe speed before sending a Rotate
	/// message, and FixedUpdate counts it down.
	/// </summary>
	public static int torqueFrames;
	public static int stopedDiceNum;
	/// <summary>
	/// Set in Awake from the box collider's z size, so it holds the size of whichever die woke
	/// last; a label counts as the top face when its world y exceeds 0.9 times this value.
	/// </summary>
	public static float diceSize;
	private Vector3 torque = Vector3.zero;
	/// <summary>
	/// The color restored after a wrong-answer flash; OnFakeWords overwrites it, so a fake-word die
	/// returns to the fake color rather than the material's first color.
	/// </summary>
	private Color originalColor;
	private float mass;
	public static float castForce = 3.4f;
	public static int torqueMin = 3;
	public static int torqueMax = 20;
	public static float diceColliderDelta = 0.25f;
	
	private Color wrongAnswerColor = new Color(1f,0.2f,0.2f,1f);
	private Color fakeColor = new Color(0.24705882f,0.8980392f,0.9372549f,1f);
	private Color hintColor = new Color(1f,0.9019608f,0.25490198f,1f);
	
	float sleepVelocity = 0.5f;
	
	/// <summary>
	/// The new keyword hides the camera member inherited from Component.
	/// </summary>
	new Camera camera;
	
	public bool disableSwipe = false;
	private GameObject _sentenceManager;
	
	private string[] labels;
	
	/// <summary>
	/// Set by RotateDice and cleared by FixedUpdate once torqueFrames reaches zero.
	/// </summary>
	bool isUpdate = false;
	
	/// <summary>
	/// Requires a scene object named "Camera" and a BoxCollider on this die; a missing
	/// SentenceManager is allowed and is checked later in CheckAnswer.
	/// </summary>
	void Awake () {
		_sentenceManager = GameObject.Find("SentenceManager");

		mass = rigidbody.mass;
		diceSize = (collider as BoxCollider).size.z;
		
		camera = GameObject.Find("Camera").GetComponent<Camera>();
		originalColor = diceRenderLayer.renderer.material.color;
	}
	
	/// <summary>
	/// VelocityChange ignores mass, so multiplying by mass scales the kick by it. With force 1,
	/// mass 1 and castForce 3.4, each of the 5 frames adds about 3.4 units of velocity along the
	/// up-forward direction, and 20 spin frames follow.
	/// </summary>
	IEnumerator Gogo (float force) {
		// 던졌을 때 보이는 효과
		for (int i = 0; i < 5; i++) {
			rigidbody.AddForce( (new Vector3(0f, 0.1f, 1f)).normalized * force * mass * castForce ,ForceMode.VelocityChange);
			yield return null;
		}
		
		for (int i = 0; i < 20; i++) {
			rigidbody.AddTorque( Vector3.right * mass * force ,ForceMode.VelocityChange);
			yield return null;
		}
	}
	
	/// <summary>
	/// Only direct children of diceRenderLayer are tested, and the first label above the threshold
	/// wins; if none is high enough, for example when the die is tilted on an edge, the tap does
	/// nothing.
	/// </summary>
	void OnTapDice () {
		if (!PlayerPrefs.HasKey("IS_TUTORIAL")) {
			foreach (Transform child in diceRenderLayer.transform) {
				UILabel childLabel = child.GetComponent<UILabel>();
				if (childLabel != null) {
					Vector3 lPos = childLabel.transform.position;
					if (lPos.y > diceSize * 0.9f){
						StartCoroutine(CheckAnswer(childLabel.text));
						break;
					}
				} // if child is label
			} // foreach
		} 
		else {
			foreach (Transform child in diceRenderLayer.transform) {
				UILabel childLabel = child.GetComponent<UILabel>();
				if (childLabel != null) {
					if (childLabel.transform.position.y > diceSize * 0.9f){
						StartCoroutine(CheckAnswerTutorial(childLabel.text));
						break;
					}
				} // if child is label
			} // foreach
		}

	}

	
	/// <summary>
	/// Same top-face test as OnTapDice, but it returns an empty string when no label is high
	/// enough.
	/// </summary>
	public string DiceTopFaceLabel() {
		foreach (Transform child in diceRenderLayer.transform) {
			UILabel childLabel = child.GetComponent<UILabel>();
			if (childLabel != null) {
				Vector3 lPos = childLabel.transform.position;
				if (lPos.y > diceSize * 0.9f){
					return(childLabel.text);
				}
			} // if child is label
		} // foreach
		return (string.Empty);
	}
	
	void OnLongPressDice () {
	}
	
	/// <summary>
	/// Keeps the words and writes them onto the faces at once.
	/// </summary>
	void InitDice(string[] words) {
		labels = words;
		SetLabel(words);
	}
	
	void OnFakeWords () {
		diceRenderLayer.renderer.material.color = fakeColor;
		originalColor = fakeColor;
	}

	void SetDiceColor(Color color) {
		diceRenderLayer.renderer.material.color = color;
	}

	void SetDiceOriginalColor() {
		diceRenderLayer.renderer.material.color = originalColor;
	}
	
	/// <summary>
	/// Faces whose text is "X" are never overwritten. A single word is copied onto every other
	/// face. Otherwise the shuffled label order makes each word land on a random face, and words
	/// needs at least as many entries as there are non-X labels.
	/// </summary>
	void SetLabel (string[] words) {
		UILabel[] labelComps = diceRenderLayer.GetComponentsInChildren<UILabel>();
		if(words.Length == 1){
			foreach(UILabel labelComp in labelComps){
				if (labelComp != null && !labelComp.text.Equals("X") )
				{
					labelComp.text = words[0];
				}
			}
		}else{
			int index = 0;
			ExtensionMethods.ShuffleArray(labelComps);
			foreach(UILabel labelComp in labelComps){
				if (labelComp != null && !labelComp.text.Equals("X") )
				{
					labelComp.text = words[index++];
				}
			}
		}
	}
	
	public void OnDiceColorChange(){
		diceRenderLayer.renderer.material.color = Color.green;
	}
	
	/// <summary>
	/// The collider is disabled first so the die can't be tapped again during the 0.6 s before it
	/// is destroyed; isMy selects which of the two particle objects plays.
	/// </summary>
	public void OnDiceDestoryParticle(bool isMy) {
		(gameObject.GetComponent<BoxCollider>() as Collider).enabled = false;
		diceRenderLayer.SetActive(false);
		if (isMy) {
			particle.SetActive(true);
		} else {
			OtherParticle.SetActive(true);
			diceRenderLayer.renderer.material.color = Color.red;
		}

		Destroy(gameObject, .6f);
	}
	
	/// <summary>
	/// In the battle scene, OnSelectWordCheck must run before IsCorrect is read. A correct word is
	/// also sent by RPC so the other player removes it. The sentence-clear check runs after either
	/// outcome, and after a wrong answer only once the one-second flash has ended.
	/// </summary>
	IEnumerator CheckAnswer(string selectedWord) {
		if (Application.loadedLevelName.Equals(Scene.SC_SM_BAT.Attribute()))
        {
            string me = String.Empty;
            if (_sentenceManager == null)
                yield break;
            me = _sentenceManager.GetComponent<NewSentenceBattleManager>().OnSelectWordCheck(selectedWord);

			// In battle mode this line runs only when _sentenceManager was found, because the
			// null check above ends the coroutine otherwise.
			if (_sentenceManager.GetComponent<NewSentenceBattleManager>().IsCorrect)
			{
				SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
				OnDiceDestoryParticle(true);
				(BattleSocketManager._room).RPC("OnRemoveCorrectDice", selectedWord);
			}
			else
			{
                SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
                diceRenderLayer.renderer.material.color = wrongAnswerColor;
                yield return new WaitForSeconds(1f);
                diceRenderLayer.renderer.material.color = originalColor;
			}

			if (_sentenceManager.GetComponent<NewSentenceBattleManager>().IsSentenceClear())
			{
				(BattleSocketManager._room).RPC("OnSentenceClearAndRemoveAllDice");
				_sentenceManager.GetComponent<NewSentenceBattleManager>().OnRemoveAllDiceAndNextSentence();
			}

			yield return null;
        }
        else
        {
		// Outside battle, the word must equal wordsOrder[currentWordIndex]; each correct tap
		// advances the index, so the dice have to be tapped in sentence order.
		if (SentenceManager.wordsOrder[SentenceManager.currentWordIndex].Equals(selectedWord)) {

			GameObject.Find("SentenceMaking").SendMessage("CorrectAnswer", SendMessageOptions.DontRequireReceiver);

			// Advanced before the finish check, so after the last word the index equals
			// wordsOrder.Length and the game ends after a 0.6 s pause.
			SentenceManager.currentWordIndex++;
			diceRenderLayer.SetActive(false);
			if( particle != null )
				particle.SetActive(true);
			ComboManager.getInstance.CorrectAnswer();
			SentenceManager.SettingLabelA();

			// finish
			if (SentenceManager.wordsOrder.Length == SentenceManager.currentWordIndex) {
				GameObject.Find("SentenceMaking").SendMessage("PauseTimeGauage");
				yield return new WaitForSeconds(0.6f);
				GameObject.Find("SentenceMaking").SendMessage("FinishTheGame");
				Destroy(gameObject);
			} // finish if
			
			Destroy(gameObject, .6f);
		} else { // wrong answer
            // A wrong answer breaks the combo and shortens the time gauge before the red flash.
            GameObject.Find("SentenceMaking").SendMessage("WrongAnswer", SendMessageOptions.DontRequireReceiver);
			ComboManager.getInstance.IncorrectAnswer();
			GameObject.Find("SentenceMaking").SendMessage("MinusTimeGauage");
			diceRenderLayer.renderer.material.color = wrongAnswerColor;
			yield return new WaitForSeconds(1f);
			diceRenderLayer.renderer.material.color = originalColor;
			
		} // else
        } // else
	} // IEnumerator CheckAnswer

	/// <summary>
	/// Tutorial version of the single-player check, with no combo or time-gauge penalty; finishing
	/// the sentence points the next button at Tutorial_Skip.
	/// </summary>
	IEnumerator CheckAnswerTutorial(string selectedWord) {
		if (SentenceManager.wordsOrder[SentenceManager.currentWordIndex].Equals(selectedWord)) {
			diceRenderLayer.SetActive(false);
			if( particle != null )
				particle.SetActive(true);
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			SentenceManager.currentWordIndex++;
			SentenceManager.SettingLabelA();

			if (SentenceManager.wordsOrder.Length == SentenceManager.currentWordIndex) {
				yield return new WaitForSeconds(0.6f);
				GameObject.Find("Btn_next").BroadcastMessage("SetEventTarget","Tutorial_Skip");
				Destroy(gameObject);
			} // finish if
			
			Destroy(gameObject, .6f);			
		}else{ // wrong answer
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);

			GameObject.Find("Btn_next").BroadcastMessage("SetErrorMessage");
			diceRenderLayer.renderer.material.color = wrongAnswerColor;
			yield return new WaitForSeconds(1f);
			diceRenderLayer.renderer.material.color = originalColor;
		}
	}
	
	void OnFinished() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Message targets sent by DiceController.OnSwipe, one per swipe direction.
	/// </summary>
	void RotateUp () { StartCoroutine(RotateDice(Vector3.right)); }
	void RotateDown () { StartCoroutine(RotateDice(-Vector3.right)); }
	void RotateLeft () { StartCoroutine(RotateDice(Vector3.forward)); }
	void RotateRight () { StartCoroutine(RotateDice(-Vector3.forward)); }
	
	/// <summary>
	/// The diagonal axes are normalized in RotateDice, so a diagonal swipe spins with the same
	/// strength as a straight one.
	/// </summary>
	void RotateLowerLeft () { StartCoroutine(RotateDice(new Vector3(-1f,0f,1f))); }
	void RotateLowerRight () { StartCoroutine(RotateDice(new Vector3(-1f,0f,-1f))); }
	void RotateUpperLeft () { StartCoroutine(RotateDice(new Vector3(1f,0f,1f))); }
	void RotateUpperRight () { StartCoroutine(RotateDice(new Vector3(1f,0f,-1f))); }
	
	/// <summary>
	/// When disableSwipe is set, no torque is stored, but the roll sound still plays after one
	/// frame with a 0.15 s delay.
	/// </summary>
	IEnumerator RotateDice(Vector3 vector) {
		if (!disableSwipe) {
			// Sets how many physics steps get torque. A swipe at 1000 px/s gives round(8.0) = 8
			// steps, 200 px/s gives 2 and is raised to 3, and 3000 px/s gives 24 and is cut to 20.
			torqueFrames = Mathf.Clamp(torqueFrames, torqueMin, torqueMax);

			torque = vector.normalized * mass;

			isUpdate = true;
		}
		yield return null;
		AudioSource source = SoundManager.PlaySound(Sound.EFF_STU_SM_DIC_ROL);
        source.PlayDelayed(0.15f);
	}
	
	/// <summary>
	/// Each physics step adds one velocity-changing torque impulse. Because torqueFrames is static,
	/// every die with isUpdate set decrements the same counter.
	/// </summary>
	void FixedUpdate () {
		if (isUpdate && torqueFrames > 0) {
        	--torqueFrames;
			rigidbody.AddTorque (torque, ForceMode.VelocityChange);
		} else {
			isUpdate = false;
		}
	}
}

/*
 * Runs a vocabulary tutorial as a chain of panels: Start reads VOCA_MODE to choose the BASIC or
 * EXPERT panel names, StartStudy takes the word and meaning on 0Cube as the answer, and ShowGame
 * opens each _Study panel and fills its labels from them. Steps advance through messages sent by
 * name, as VocaTutorialListen, VocaTutorialListenToStudy02 and VocaTutorialSEQEventReceiver do
 * with StartStudy05, Study02End and the two validation methods. nextSequence keeps nextBtn on the
 * newest instruction panel for EffectButton to pulse. OnDestroy undoes Start's changes by
 * re-enabling the pause controls and stopping the music.
 */
using UnityEngine;
using System.Collections;
using com.timecontents.tp.client;

public class VocaTutorialController : MonoBehaviour
{
	public Texture red;
	public UILabel Spell_Answer_Label;
	
	public UILabel Spell_Label_01;
	public UILabel Spell_Label_02;
	
	public UISprite S6_RESULT_LABEL_IMAGE;
	
	/// <summary>
	/// Index i of each word array goes to the child named i+"Cube", so all three arrays must hold
	/// nine entries for the nine cube faces.
	/// </summary>
	string[] strArr01 = new string[]{"Dog","Bird","Lion","Cat","Bear","Cow","Dear","Fish","Pig"};
	string[] strArr02 = new string[]{"ject","subject","object","inject","reject","deject","project","abject","eject"};
	/// <summary>
	/// Korean meanings matched to strArr01 by index; Change2CubeLabel writes each pair into a
	/// cube's Label and HLabel.
	/// </summary>
	string[] strKrArr01 = new string[]{"개","새","사자","고양이","곰","소","사슴","물고기","돼지"};
	
	private GameObject TutorialPanel;
	private UIButton nextBtn;
	
	private GameObject TutorialCube;
	private GameObject mainCamera;
	
	private GameObject Study02;
	private GameObject Study03;
	private GameObject Study04;
	private GameObject Study05;
	private GameObject Study06;
	
	private GameObject targetCube;
	
	/// <summary>
	/// Index into Answer_spell of the letter the spelling step expects next; StartStudy05 sets it
	/// to 1 and ValidationSpell raises it to 2 at most.
	/// </summary>
	private int no;
	/// <summary>
	/// Read from the 0Cube labels in StartStudy and used by every later step; it stays null if no
	/// 0Cube is found.
	/// </summary>
	private string Answer_spell;
	private string Answer_Hangul;
	private string incorrectMessage;
	
	/// <summary>
	/// BASIC or EXPERT selects the panel names; any other value matches no branch, so nextBtn stays
	/// unset and the sequence keys stay empty.
	/// </summary>
	private string level_mode;
	
	private AudioSource source;
	
	/// <summary>
	/// Kept so OnDestroy can re-enable what Start disables on it.
	/// </summary>
	private GameObject timegauageObject;
	
	void Start()
	{
		//Multi,Tutorial socket 통신 관련
		BattleSocketManager.ChangeChannelState(SessionStateType.STUDY_TUTORIAL);
		
		// An object with this tag must exist before the tutorial starts; its item and pause
		// controls stay off until OnDestroy.
		timegauageObject = GameObject.FindGameObjectWithTag("Study_TimeGauageAndPause");
		timegauageObject.SendMessage("ItemAndPauseDisable");
		
		// Kept so ShowGame and showBottom can fade this music; OnDestroy stops it through
		// SoundManager's stored sources.
		source = SoundManager.PlayBGSound(Sound.BGM_STU_TT, true);
		
		TutorialPanel = GameObject.Find("TutorialPanel");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		level_mode = PlayerPrefs.GetString("VOCA_MODE");
		GameObject.Find("ModeLabel").GetComponent<UILabel>().text = level_mode+" Mode";
		// The spelled word starts with its first letter shown, and ValidationSpell appends letters
		// from index 1 onward, so for Dog the label goes d, do, dog.
		Spell_Answer_Label.text = "d";
		
		// These children must exist under TutorialPanel; ShowGame compares its argument with these
		// references to decide which labels to fill.
		Study02 = TutorialPanel.transform.FindChild("_Study02").gameObject;
		Study03 = TutorialPanel.transform.FindChild("_Study03").gameObject;
		Study04 = TutorialPanel.transform.FindChild("_Study04").gameObject;
		Study05 = TutorialPanel.transform.FindChild("_Study05").gameObject;
		Study06 = TutorialPanel.transform.FindChild("_Study06").gameObject;
		
		// nextBtn has to be set here, because EffectButton starts pulsing it straight after.
		if(level_mode.Equals("BASIC")){
			GameObject obj = TutorialPanel.transform.FindChild("0Tutorial").gameObject;
			obj.SetActive(true);
			nextBtn = obj.transform.FindChild("ParentNext").FindChild("NextButton").GetComponent<UIButton>();
		}else if(level_mode.Equals("EXPERT")){
			GameObject obj = TutorialPanel.transform.FindChild("Ex1Tutorial").gameObject;
			obj.SetActive(true);
			nextBtn = obj.transform.FindChild("ParentNext").FindChild("NextButton").GetComponent<UIButton>();
		}
		
		//메세지 세팅
		setMessage();
		//NextBtn bling..
		StartCoroutine("EffectButton");
	}
	
	private void setMessage(){
		// Cached once so each wrong pick in ValidationSpell can show it through ShowIncorrectMsg.
		incorrectMessage = Localization.Localize("TUTO_VOCA_MSG_16");
	}
	
	/// <summary>
	/// GameObject.Find only sees active objects, so the three labels must still be active when this
	/// runs.
	/// </summary>
	void HiddenTitleLabel(){
		GameObject.Find("ModeLabel").SetActive(false);
		GameObject.Find("TutorialLabel").SetActive(false);
		GameObject.Find("TitleLabel").SetActive(false);
	}
	
	void ShowCube()
	{
		// HiddenCube destroys this same instance; Change2RootCubeLabel and Change2CubeLabel look
		// up its children 0Cube to 8Cube.
		TutorialCube = Instantiate(Resources.Load("Prefabs/VocaTutorialCube")) as GameObject;
		TutorialCube.name = "VocaTutorialCube";
	}
	
	void HiddenCube()
	{
		Destroy(TutorialCube);
	}
	
	// Root Cube Label Change 
	void Change2RootCubeLabel()
	{
		// Only the first face, the one StartStudy later targets, is tinted red; all nine get a
		// root word from strArr02.
		for(int i=0;i<9;i++){
			if(i==0){
				TutorialCube.transform.FindChild(i+"Cube").renderer.material.mainTexture = red;
			}
			TutorialCube.transform.FindChild(i+"Cube").FindChild("Label").GetComponent<UILabel>().text = strArr02[i].ToString();
		}
	}
	
	// Cube Label Change 
	void Change2CubeLabel()
	{
		// Once this has run, 0Cube reads Dog and 개, which StartStudy takes as the answer pair.
		for(int i=0;i<9;i++){
			TutorialCube.transform.FindChild(i+"Cube").FindChild("Label").GetComponent<UILabel>().text = strArr01[i].ToString();
			TutorialCube.transform.FindChild(i+"Cube").FindChild("HLabel").GetComponent<UILabel>().text = strKrArr01[i].ToString();
		}
	}
	
	// Study01 Start 
	void StartStudy()
	{
		// GameObject.Find searches the whole scene for an active object of this name, so 0Cube
		// must be active here.
		targetCube = GameObject.Find("0Cube");
		// Moves the camera to the given point over 0.2 s; ZoomOut returns it to (0, 0, -2).
		ZoomIn(-0.012f,0f,-1.07f);//Cube Zoomin
		
		//Answer Save
		if(targetCube != null){
			Answer_spell = targetCube.transform.FindChild("Label").GetComponent<UILabel>().text;
			Answer_Hangul = targetCube.transform.FindChild("HLabel").GetComponent<UILabel>().text;
		}
		// BASIC goes to the listening panel first, while EXPERT opens the meaning quiz with its
		// buttons locked until setEnableStudy04Btn(true) is called.
		if(level_mode.Equals("BASIC")){
			ShowGame(Study02);
			nextSequence (4);
		}else if(level_mode.Equals("EXPERT")){
			ShowGame(Study04);
			setEnableStudy04Btn(false);
			nextSequence (6);
		}
	}
	
	/// <summary>
	/// Builds the panel name from mode and step: 4 becomes 4Tutorial in BASIC and Ex4Tutorial in
	/// EXPERT. It shows that panel and makes its Next button the one EffectButton pulses; earlier
	/// panels stay active.
	/// </summary>
	void nextSequence(int num){
		string key = string.Empty;
		if(level_mode.Equals("BASIC")){
			key = num+"Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			key = "Ex"+num+"Tutorial";
		}
		
		GameObject target = TutorialPanel.transform.FindChild(key).gameObject;
		target.SetActive(true);
		nextBtn = target.transform.FindChild("ParentNext").FindChild("NextButton").GetComponent<UIButton>();
	}
	
	//이전 튜토리얼 숨기기
	void nextSequenceToTutorialHidden(string num){
		// Same naming as nextSequence, but the number arrives as a string and nextBtn keeps
		// pointing where it was.
		string key = string.Empty;
		
		if(level_mode.Equals("BASIC")){
			key = num+"Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			key = "Ex"+num+"Tutorial";
		}
		
		GameObject target = TutorialPanel.transform.FindChild(key).gameObject;
		target.SetActive(false);
	}
	
	/// <summary>
	/// Swaps one panel for the next: for "7" in BASIC it hides 6Tutorial, shows 7Tutorial and moves
	/// nextBtn there. The argument must parse as an integer, or int.Parse throws before anything
	/// changes.
	/// </summary>
	void nextSequenceToCurrentHiddenNextVisible(string num){
		int num2 = int.Parse(num);
		string key = string.Empty;
		
		if(level_mode.Equals("BASIC")){
			key = num+"Tutorial";
			TutorialPanel.transform.FindChild((num2-1)+"Tutorial").gameObject.SetActive(false);
		}else if(level_mode.Equals("EXPERT")){
			key = "Ex"+num+"Tutorial";
			TutorialPanel.transform.FindChild("Ex"+(num2-1)+"Tutorial").gameObject.SetActive(false);
		}
		
		GameObject target = TutorialPanel.transform.FindChild(key).gameObject;
		target.SetActive(true);
		nextBtn = target.transform.FindChild("ParentNext").FindChild("NextButton").GetComponent<UIButton>();
	}
	
	/// <summary>
	/// Panel 100 is the error popup; its Label is overwritten with the given text on each call.
	/// </summary>
	void ShowIncorrectMsg(string msg){
		string key = string.Empty;
		if(level_mode.Equals("BASIC")){
			key = "100Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			key = "Ex100Tutorial";
		}
		
		GameObject target = TutorialPanel.transform.FindChild(key).gameObject;
		target.transform.FindChild("Label").GetComponent<UILabel>().text = msg;
		target.SetActive(true);
	}
	
	/// <summary>
	/// Activates panel 101 of the current mode without changing its contents.
	/// </summary>
	void ShowIncorrectRecord(){
		string key = string.Empty;
		if(level_mode.Equals("BASIC")){
			key = "101Tutorial";
		}else if(level_mode.Equals("EXPERT")){
			key = "Ex101Tutorial";
		}
		
		GameObject target = TutorialPanel.transform.FindChild(key).gameObject;
		target.SetActive(true);
	}
	
	// Show Study02 
	void ShowStudy02()
	{
		// Hides the quiz panel first, so only the listening panel is visible.
		Study04.SetActive(false);
		ShowGame(Study02);
	}
	
	// Start Study02 
	void StartStudy02()
	{
		// VocaTutorialListenToStudy02 handles ListenPlay and sends Study02End back when its clip
		// stops.
		if(Study02 != null){
			Study02.SendMessage("ListenPlay");
		}
	}
	
	// End Study02 
	IEnumerator Study02End()
	{
		// After 0.5 s it swaps Study02 for Study03 and opens step 5 in BASIC or step 10 in EXPERT.
		yield return new WaitForSeconds(0.5f);
		Study02.SetActive(false);
		ShowGame(Study03);
		if(level_mode.Equals("BASIC")){
			nextSequence(5);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(10);
		}
	}
	
	// Start play and stop study03 sound 
	void Study03AudioPlay(){
		// Hides the step 5 or step 12 prompt before Study03's audio starts.
		if(level_mode.Equals("BASIC")){
			nextSequenceToTutorialHidden("5");
		}else if(level_mode.Equals("EXPERT")){
			nextSequenceToTutorialHidden("12");
		}
		
		if(Study03 != null){
			Study03.SendMessage("ListenPlay");
		}
	}
	
	/// <summary>
	/// Study03 disappears at once and Study04 appears a quarter second later with its answer
	/// buttons locked.
	/// </summary>
	IEnumerator StartStudy04(){
		Study03.SetActive(false);
		yield return new WaitForSeconds(0.25f);
		ShowGame(Study04);
		setEnableStudy04Btn(false);
	}
	
	void setEnableStudy04Btn(bool isCollider){
		// Does nothing while Study04 is inactive, so it must run after ShowGame(Study04). Loops
		// over Group01 to Group04; enabling also tweens each button back to white, while disabling
		// leaves its colour.
		if(Study04.activeSelf){
			for(int i=1; i < 5; i++){
				Study04.transform.FindChild("_ButtonArea").FindChild("Group0"+i).FindChild("Button").collider.enabled = isCollider;
				if(isCollider)
					TweenColor.Begin(Study04.transform.FindChild("_ButtonArea").FindChild("Group0"+i).FindChild("Button").gameObject, .1f, Color.white);
			}
		}
	}
	
	void setEnableStudy05Btn(bool isCollider){
		// Same rule as setEnableStudy04Btn for the two letter buttons, whose colliders sit on the
		// labels' parents.
		if(Study05.activeSelf){
			Spell_Label_01.transform.parent.collider.enabled = isCollider;
			Spell_Label_02.transform.parent.collider.enabled = isCollider;
			if(isCollider){
				TweenColor.Begin(Spell_Label_01.transform.parent.gameObject, .1f, Color.white);
				TweenColor.Begin(Spell_Label_02.transform.parent.gameObject, .1f, Color.white);
			}
		}
	}
	
	IEnumerator StartStudy05()
	{
		Study03.SetActive(false); // Hidden Study03
		yield return new WaitForSeconds(0.5f);
		if(level_mode.Equals("BASIC")){
			nextSequence(6);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(14);
		}
			
		// The spelling step starts at index 1, so button 1 holds the correct second letter and
		// button 2 holds a; for Dog the choice is o or a.
		no = 1;
		ShowGame(Study05);
		Spell_Label_01.text = Answer_spell[1].ToString();
		Spell_Label_02.text = "a";//Init
		setEnableStudy05Btn(false);
	}
	
	void StartStudy06(){
		ShowGame(Study06);
		Study06.SendMessage("Init",Answer_spell); 
	}
	
	void Study06RecPlay(){
		// Hides the step 8 or step 13 prompt and the result area before Study06 starts its own
		// sounds.
		if(level_mode.Equals("BASIC")){
			nextSequenceToTutorialHidden("8");
		}else if(level_mode.Equals("EXPERT")){
			nextSequenceToTutorialHidden("13");
		}
		
		HideBottom();
		Study06.SendMessage("StartMp3AndBeepSound");
	}
	
	void Study06End(){
		Study06.SetActive(false);
		ExitTutorial();
	}
	
	/// <summary>
	/// Ends the tutorial: the cube and this controller are removed, and a VocaCube in the scene, if
	/// one is found, gets ZoomOut and SetReadygo.
	/// </summary>
	void ExitTutorial(){
		HiddenCube();
		// Unity defers Destroy to the end of the frame, so the lines below still run; OnDestroy
		// then restores the pause controls and stops the music.
		Destroy(gameObject);
		
		// zoom out
		GameObject obj = GameObject.Find("VocaCube");
		if(obj != null){
			obj.SendMessage("ZoomOut");
			obj.SendMessage("SetReadygo");
		}
	}
	
	void ExitTutorialWithChapterlist()
	{
		// Loads the chapter list scene, and does nothing if the scene manager has no instance.
		if(SceneManager.getInstance() != null){
			SceneManager.getInstance().LoadScene(Scene.SC_VC.Attribute(), true);
		}
	}
	
	// 보캡 튜토리얼 수명이 길어서 땜빵 처방
	void OnDestroy()
	{
		// Skipped when the gauge object was never found or has already been destroyed.
		if(timegauageObject != null){
			timegauageObject.SendMessage("ItemAndPauseEnable");
		}
		//튜토리얼 강제종료되어도 Bgm사운드 정지시키는 코드추가.
		AudioSource tutorialSounds = SoundManager.StoredAudioSource[Sound.BGM_STU_TT.Name()] as AudioSource;
		if(tutorialSounds != null){
			tutorialSounds.Stop();
			tutorialSounds.clip = null;
		}
	}
	
	/// <summary>
	/// Only 1 counts as correct, since ShowGame puts Answer_Hangul on Group01's button. Both marks
	/// drop to zero alpha first, so each click fades its mark in from nothing.
	/// </summary>
	void ValidationAnswer(string idx){
		int num = int.Parse(idx);
		GameObject ob = TutorialPanel.transform.FindChild("_Study04").FindChild("_AnswerImg").gameObject;
		GameObject nt = TutorialPanel.transform.FindChild("_Study04").FindChild("_IncorrectImg").gameObject;
		TweenAlpha.Begin (ob, 0f, 0f);
		TweenAlpha.Begin (nt, 0f, 0f);
		
		// Correct: fade in the O, lock the buttons, and hiddenO closes the quiz after 0.3 s and
		// opens step 8. Wrong: fade in the X, open step 7 and lock the buttons, with the quiz left
		// open.
		if(num == 1){
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			TweenAlpha.Begin (ob, .3f, 1f);
			ob.SetActive (true);
			setEnableStudy04Btn(false);
			StartCoroutine ("hiddenO");
		}else{
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			TweenAlpha.Begin (nt, .3f, 1f);
			nt.SetActive (true);
			StartCoroutine ("hiddenX");
			nextSequence(7);
			setEnableStudy04Btn(false);
		}
	}
	
	IEnumerator hiddenO() {
		yield return new WaitForSeconds (.3f);
		TweenAlpha.Begin (TutorialPanel.transform.FindChild("_Study04").FindChild("_AnswerImg").gameObject, 0.3f, 0f);
		Study04.SetActive (false);
		nextSequence(8);
	}
	
	IEnumerator hiddenX() {
		yield return new WaitForSeconds (.3f);
		TweenAlpha.Begin (TutorialPanel.transform.FindChild("_Study04").FindChild("_IncorrectImg").gameObject, 0.3f, 0f);
	}
	
	void ValidationSpell(string spell){
		// Clears the O and X marks on AnswerBtn01 and AnswerBtn02 instantly before judging the new
		// pick.
		for(int i=1; i<3; i++){
			TweenAlpha.Begin (TutorialPanel.transform.FindChild("_Study05").FindChild("AnswerBtn0"+i).transform.FindChild("o").gameObject, 0f, 0f);
			TweenAlpha.Begin (TutorialPanel.transform.FindChild("_Study05").FindChild("AnswerBtn0"+i).transform.FindChild("x").gameObject, 0f, 0f);
		}
	    
		// The pick is matched case-sensitively against the letter at index no, while the
		// completion check below lowercases the whole answer.
		if(spell.Equals(Answer_spell[no].ToString())){
			SoundManager.PlaySound(Sound.EFF_STU_BT_COR);
			if(no == 1)
				TweenAlpha.Begin (Spell_Label_01.transform.parent.FindChild("o").gameObject , 0.3f, 1f);
			else if(no == 2)
				TweenAlpha.Begin (Spell_Label_02.transform.parent.FindChild("o").gameObject, 0.3f, 1f);
			
			Spell_Answer_Label.text += spell;
			
			StartCoroutine("hiddenO2");
			
			// Done when the built label equals the lowercased answer: for Dog, picking o then g
			// gives dog. Otherwise no moves to 2, button 1 gets k and button 2 gets
			// Answer_spell[2], which for Dog is g.
			if(Answer_spell.ToLower().Equals(Spell_Answer_Label.text)){
				setEnableStudy05Btn(false);
				StartCoroutine ("hiddenO2WithNextSeq");
			}else{
				if(no < 2){
					no++;
				}
				//set Label
				Spell_Label_01.text = "k";
				Spell_Label_02.text = Answer_spell[2].ToString();
			}
		}else{
			SoundManager.PlaySound(Sound.EFF_STU_BT_WRN);
			// At step 1 the right letter is on button 1, so a wrong pick is button 2 and its X is
			// shown; at step 2 it is the reverse. The error popup opens and both buttons lock.
			if(no == 1){
				TweenAlpha.Begin(Spell_Label_02.transform.parent.FindChild("x").gameObject, 0.5f, 1f);
			}else if(no==2){
				TweenAlpha.Begin(Spell_Label_01.transform.parent.FindChild("x").gameObject, 0.5f, 1f);
			}
			
			StartCoroutine("hiddenX2");
			ShowIncorrectMsg(incorrectMessage);
			setEnableStudy05Btn(false);
		}
	}
	
	IEnumerator hiddenO2() {
		yield return new WaitForSeconds (0.2f);
		TweenAlpha.Begin (Spell_Label_01.transform.parent.FindChild("o").gameObject , 0.3f, 0f);
		TweenAlpha.Begin (Spell_Label_02.transform.parent.FindChild("o").gameObject, 0.3f, 0f);
	}
	
	/// <summary>
	/// Fades the O marks, then 0.2 s later clears the built word, closes the spelling panel and
	/// opens Study06 with step 8 in BASIC or step 17 in EXPERT.
	/// </summary>
	IEnumerator hiddenO2WithNextSeq() {
		yield return new WaitForSeconds (0.2f);
		TweenAlpha.Begin (Spell_Label_01.transform.parent.FindChild("o").gameObject , 0.3f, 0f);
		TweenAlpha.Begin (Spell_Label_02.transform.parent.FindChild("o").gameObject, 0.3f, 0f);
		
		yield return new WaitForSeconds (0.2f);
		Spell_Answer_Label.text = string.Empty;
		Study05.SetActive(false);
		
		StartStudy06();
		
		if(level_mode.Equals("BASIC")){
			nextSequence(8);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(17);
		}
	}
	
	IEnumerator hiddenX2() {
		yield return new WaitForSeconds (0.2f);
		TweenAlpha.Begin (Spell_Label_01.transform.parent.FindChild("x").gameObject , 0.3f, 0f);
		TweenAlpha.Begin (Spell_Label_02.transform.parent.FindChild("x").gameObject, 0.3f, 0f);
	}
	
	/// <summary>
	/// Opens any study panel: it activates the panel, fills whichever labels it has from
	/// Answer_spell and Answer_Hangul, and grows it from 1% scale over 0.2 s. Panels are told apart
	/// by reference, so target must be one of the Study fields.
	/// </summary>
	void ShowGame(GameObject target){
		target.SetActive(true);
		
		//Hide
		if(target == Study02 || target == Study03){
			
		}else if(target == Study06){
			// Study06 mutes the tutorial music at once; showBottom brings it back to 0.3.
			SoundManager.TweenVolumeTo(source, 0f, 0f);
		}
		
		//Show
		if(target == Study06){
			HideBottom();
			Study06.SendMessage("Init",Answer_spell); 
		}
		
		//해당 Text 값을 Update
		if(target.transform.FindChild("Label") != null){
			target.transform.FindChild("Label").GetComponent<UILabel>().text = Answer_spell;
		}
		
		if(target == Study02){
			// The bracketed hex codes are NGUI colour tags that show the word in yellow inside the
			// white sentence.
			target.transform.FindChild("EngDescription").GetComponent<UILabel>().text = "I Love my [FFFF00]"+Answer_spell+"[FFFFFF]";
		}
		
		if(target == Study03){
			target.transform.FindChild("Description").GetComponent<UILabel>().text = Answer_Hangul;
		}
		
		if(target == Study04){
			target.transform.FindChild("_ButtonArea").FindChild("Group01").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = Answer_Hangul;
		}
		
		if(target == Study05){
			target.transform.FindChild("Label").GetComponent<UILabel>().text = Answer_Hangul;
		}
		
		if(target == Study06){
			target.transform.FindChild("Contents").FindChild("Label").GetComponent<UILabel>().text = Answer_spell;
			target.transform.FindChild("Contents").FindChild("Description").GetComponent<UILabel>().text = Answer_Hangul;
		}
		
		// 애니메이션 효과
		target.transform.localScale = 0.01f*Vector3.one;
		TweenScale.Begin(target, .2f, Vector3.one);
	}
	
	void ShowNextButton()
	{
		// Acts on whichever button nextSequence or Start assigned last.
		nextBtn.gameObject.SetActive(true);
	}
	
	void HiddenNextButton()
	{
		nextBtn.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Loops until this object is destroyed, alternating magenta and white every 0.4 s; nextBtn is
	/// re-read on each pass, so the pulse follows the newest panel's button.
	/// </summary>
	IEnumerator EffectButton(){
		while(true) {
			TweenColor.Begin(nextBtn.gameObject, 0.4f, Color.magenta);
			yield return new WaitForSeconds (0.4f);
			TweenColor.Begin(nextBtn.gameObject, 0.4f, Color.white);
			yield return new WaitForSeconds (0.4f);
		}
	}
	
	// StoryMode sample Code
	IEnumerator showBottom(){
		SoundManager.TweenVolumeTo(source, 0.3f, 0f);

		int score = 70;//임시
		
		Study06.transform.FindChild("Hidden").gameObject.SetActive(true);
		
		// With score 70 the chain picks result_title_03; every score below 60 uses
		// result_title_05.
		if(score>=90){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_01";
		}else if(score>=80 && score<90){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_02";
		}else if(score>=70 && score<80){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_03";
		}else if(score>=60 && score<70){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_04";
		}else if(score>=50 && score<60){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}else if(score>=0 && score<50){
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}else{
			S6_RESULT_LABEL_IMAGE.spriteName = "result_title_05";
		}
		S6_RESULT_LABEL_IMAGE.MakePixelPerfect();
		
		// The result stays visible for 1.5 s before step 10 in BASIC or step 20 in EXPERT opens.
		yield return new WaitForSeconds (1.5f);
		
		if(level_mode.Equals("BASIC")){
			nextSequence(10);
		}else if(level_mode.Equals("EXPERT")){
			nextSequence(20);
		}
	}
	
	void HideBottom(){
		Study06.transform.FindChild("Hidden").gameObject.SetActive(false);
	}
	
	void ZoomIn(float x, float y, float z){
		iTween.MoveTo(mainCamera, iTween.Hash("x", x, "y", y, "z", z, "easeType", iTween.EaseType.easeInExpo, "time", .2f));
	}

	void ZoomOut(){
		iTween.MoveTo(mainCamera, iTween.Hash("x", 0f, "y", 0f, "z", -2f, "easeType", iTween.EaseType.easeInExpo, "time", .2f));
	}
}
